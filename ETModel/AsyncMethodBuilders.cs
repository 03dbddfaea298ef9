/*
 * Method builders for async methods returning ETVoid, ETTask and ETTask<T>. Each builder's Start
 * runs the state machine on the caller's stack until it reaches an await that has not completed.
 * At that point the awaiter gets a MoveNext delegate from MoveNextAction, so every later resume
 * advances the same boxed machine. The ETTask builders pass the result or exception into the task
 * they expose, while the ETVoid builder exposes no task and only logs a failure.
 */
using System;
using System.Runtime.CompilerServices;

namespace ETModel
{
    /// <summary>
    /// The builders box the state machine once, at its first real await, and resume it through
    /// that box afterwards.
    /// </summary>
    internal static class MoveNextAction
    {
        /// <summary>
        /// The cache is a field of the builder. Because the builder is a class, the builder copy
        /// inside the boxed machine is the same object, and later awaits reuse the delegate instead
        /// of boxing again. Boxing copies the machine, so from here on only the boxed copy
        /// advances.
        /// </summary>
        public static Action Get<TStateMachine>(ref Action moveNext, ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine
        {
            if (moveNext == null)
            {
                IAsyncStateMachine box = stateMachine;
                moveNext = box.MoveNext;
            }
            return moveNext;
        }
    }

    /// <summary>
    /// Builder of `async ETVoid` methods: exceptions are logged with Log.Error.
    /// </summary>
    public sealed class AsyncETVoidMethodBuilder
    {
        public static AsyncETVoidMethodBuilder Create()
        {
            return new AsyncETVoidMethodBuilder();
        }

        public ETVoid Task
        {
            get
            {
                // Returns an empty value, so a caller of an async ETVoid method can neither await
                // it nor observe its outcome.
                return default(ETVoid);
            }
        }

        public void SetResult()
        {
        }

        public void SetException(Exception e)
        {
            // The exception ends here as a log entry; nothing rethrows it to the caller.
            Log.Error(e);
        }

        private Action moveNext;

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine
        {
            stateMachine.MoveNext();
        }

        /// <summary>
        /// Nothing is stored here: the delegate cached in moveNext already targets the boxed
        /// machine.
        /// </summary>
        public void SetStateMachine(IAsyncStateMachine stateMachine)
        {
        }

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            awaiter.OnCompleted(MoveNextAction.Get(ref this.moveNext, ref stateMachine));
        }

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            awaiter.UnsafeOnCompleted(MoveNextAction.Get(ref this.moveNext, ref stateMachine));
        }
    }

    /// <summary>
    /// Builder of `async ETTask` methods.
    /// </summary>
    public sealed class ETAsyncTaskMethodBuilder
    {
        public static ETAsyncTaskMethodBuilder Create()
        {
            return new ETAsyncTaskMethodBuilder();
        }

        /// <summary>
        /// The task is created together with the builder, so the caller holds it from the first
        /// synchronous return. It completes when SetResult or SetException runs.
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

        private Action moveNext;

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine
        {
            stateMachine.MoveNext();
        }

        public void SetStateMachine(IAsyncStateMachine stateMachine)
        {
        }

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            awaiter.OnCompleted(MoveNextAction.Get(ref this.moveNext, ref stateMachine));
        }

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            awaiter.UnsafeOnCompleted(MoveNextAction.Get(ref this.moveNext, ref stateMachine));
        }
    }

    /// <summary>
    /// Builder of `async ETTask&lt;T&gt;` methods.
    /// </summary>
    public sealed class ETAsyncTaskMethodBuilder<T>
    {
        public static ETAsyncTaskMethodBuilder<T> Create()
        {
            return new ETAsyncTaskMethodBuilder<T>();
        }

        public ETTask<T> Task { get; } = new ETTask<T>();

        public void SetResult(T result)
        {
            // The value the async method returns becomes the task's result here.
            this.Task.SetResult(result);
        }

        public void SetException(Exception e)
        {
            this.Task.SetException(e);
        }

        private Action moveNext;

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine
        {
            stateMachine.MoveNext();
        }

        public void SetStateMachine(IAsyncStateMachine stateMachine)
        {
        }

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            awaiter.OnCompleted(MoveNextAction.Get(ref this.moveNext, ref stateMachine));
        }

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            awaiter.UnsafeOnCompleted(MoveNextAction.Get(ref this.moveNext, ref stateMachine));
        }
    }
}
