/*
 * ETTask and ETTask<T> serve as their own awaiters: await checks IsCompleted, registers its
 * continuation through UnsafeOnCompleted, and calls GetResult once resumed. Continuations collect
 * in one multicast delegate. Complete stores the outcome, sets IsCompleted and invokes them in
 * order on the completing thread. The completion sources each own one task and are the public way
 * to reach its internal SetResult and SetException. A task completes once; a second completion
 * throws.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace ETModel
{
    /// <summary>
    /// A single-threaded awaitable without a result. Continuations run synchronously on whoever
    /// completes the task; an exception is rethrown to the awaiter.
    /// </summary>
    [AsyncMethodBuilder(typeof(ETAsyncTaskMethodBuilder))]
    public sealed class ETTask : ICriticalNotifyCompletion
    {
        /// <summary>
        /// Every waiter registered before completion, combined. Complete clears it after taking it,
        /// so each waiter is called once.
        /// </summary>
        private Action continuation;
        /// <summary>
        /// Null after success. After a failure it holds the captured exception, so GetResult
        /// rethrows it with its original stack trace.
        /// </summary>
        private ExceptionDispatchInfo exception;

        public bool IsCompleted { get; private set; }

        public ETTask GetAwaiter()
        {
            return this;
        }

        public void GetResult()
        {
            if (!this.IsCompleted)
            {
                throw new InvalidOperationException("ETTask is not completed");
            }
            // A successful task returns normally; a failed one rethrows here in every awaiter that
            // calls GetResult.
            this.exception?.Throw();
        }

        public void OnCompleted(Action action)
        {
            this.UnsafeOnCompleted(action);
        }

        public void UnsafeOnCompleted(Action action)
        {
            // The task has already completed and Complete will not run again, so a stored action
            // would never be called; it runs inline on the caller instead.
            if (this.IsCompleted)
            {
                action();
                return;
            }
            // += lets several awaiters wait on the same task; they are invoked in the order they
            // were added.
            this.continuation += action;
        }

        /// <summary>
        /// Fire and forget: a failure is logged.
        /// </summary>
        public void Coroutine()
        {
            // If the task has already finished, this logging continuation runs at once. Other
            // awaiters still see the exception through their own GetResult.
            this.UnsafeOnCompleted(() =>
            {
                if (this.exception != null)
                {
                    Log.Error(this.exception.SourceException);
                }
            });
        }

        internal void SetResult()
        {
            this.Complete(null);
        }

        internal void SetException(Exception e)
        {
            this.Complete(ExceptionDispatchInfo.Capture(e));
        }

        private void Complete(ExceptionDispatchInfo e)
        {
            // Enforces single completion: a source given both a result and an exception throws on
            // the second call.
            if (this.IsCompleted)
            {
                throw new InvalidOperationException("ETTask is already completed");
            }
            this.exception = e;
            // IsCompleted is set before the continuations run, so their GetResult calls succeed
            // instead of throwing "not completed".
            this.IsCompleted = true;
            // Taking and clearing the delegate before invoking it drops the task's references to
            // the waiters. Any continuation added during the invoke runs inline, because
            // IsCompleted is already true.
            Action action = this.continuation;
            this.continuation = null;
            action?.Invoke();
        }
    }

    /// <summary>
    /// A single-threaded awaitable with a result, like ETTask.
    /// </summary>
    [AsyncMethodBuilder(typeof(ETAsyncTaskMethodBuilder<>))]
    public sealed class ETTask<T> : ICriticalNotifyCompletion
    {
        private Action continuation;
        private ExceptionDispatchInfo exception;
        private T result;

        public bool IsCompleted { get; private set; }

        public ETTask<T> GetAwaiter()
        {
            return this;
        }

        public T GetResult()
        {
            if (!this.IsCompleted)
            {
                throw new InvalidOperationException("ETTask is not completed");
            }
            this.exception?.Throw();
            return this.result;
        }

        public void OnCompleted(Action action)
        {
            this.UnsafeOnCompleted(action);
        }

        public void UnsafeOnCompleted(Action action)
        {
            if (this.IsCompleted)
            {
                action();
                return;
            }
            this.continuation += action;
        }

        internal void SetResult(T value)
        {
            // The result is stored before Complete runs the continuations, so their GetResult
            // returns it.
            this.result = value;
            this.Complete(null);
        }

        internal void SetException(Exception e)
        {
            this.Complete(ExceptionDispatchInfo.Capture(e));
        }

        private void Complete(ExceptionDispatchInfo e)
        {
            if (this.IsCompleted)
            {
                throw new InvalidOperationException("ETTask is already completed");
            }
            this.exception = e;
            this.IsCompleted = true;
            Action action = this.continuation;
            this.continuation = null;
            action?.Invoke();
        }
    }

    /// <summary>
    /// Completes an ETTask from outside (timers, network replies).
    /// </summary>
    public sealed class ETTaskCompletionSource
    {
        /// <summary>
        /// Created with the source, one task per source. Outside this assembly, the source is the
        /// only way to complete it.
        /// </summary>
        public ETTask Task { get; } = new ETTask();

        public void SetResult()
        {
            this.Task.SetResult();
        }

        public void SetException(Exception e)
        {
            this.Task.SetException(e);
        }
    }

    /// <summary>
    /// Completes an ETTask&lt;T&gt; from outside.
    /// </summary>
    public sealed class ETTaskCompletionSource<T>
    {
        public ETTask<T> Task { get; } = new ETTask<T>();

        public void SetResult(T result)
        {
            this.Task.SetResult(result);
        }

        public void SetException(Exception e)
        {
            this.Task.SetException(e);
        }
    }
}
