using System;
using System.Collections.Generic;
using UnityEngine;

namespace ETModel
{
    /// <summary>
    /// Millisecond timers on the game clock, the sum of Time.deltaTime over the frames. Due timers
    /// complete in Update, on the main thread; a timer started during Update completes in a later
    /// one.
    /// </summary>
    public sealed class TimerComponent : Component, IAwake
    {
        public static TimerComponent Instance { get; private set; }

        private struct Timer
        {
            public double Due;
            public long Id;
            public ETTaskCompletionSource Tcs;
        }

        private readonly List<Timer> timers = new List<Timer>();
        private double now;
        private long nextId;

        void IAwake.Awake()
        {
            Instance = this;
        }

        public ETTask WaitAsync(long ms)
        {
            ETTaskCompletionSource tcs = new ETTaskCompletionSource();
            this.timers.Add(new Timer { Due = this.now + ms, Id = ++this.nextId, Tcs = tcs });
            return tcs.Task;
        }

        public void Update()
        {
            if (this.IsDisposed)
            {
                return;
            }
            this.now += Time.deltaTime * 1000.0;
            List<Timer> due = this.timers.FindAll(t => t.Due <= this.now);
            if (due.Count == 0)
            {
                return;
            }
            this.timers.RemoveAll(t => t.Due <= this.now);
            due.Sort((a, b) => a.Due != b.Due ? a.Due.CompareTo(b.Due) : a.Id.CompareTo(b.Id));
            foreach (Timer timer in due)
            {
                if (this.IsDisposed)
                {
                    return;
                }
                try
                {
                    timer.Tcs.SetResult();
                }
                catch (Exception e)
                {
                    Log.Error(e);
                }
            }
        }

        /// <summary>
        /// Pending timers are dropped and never complete.
        /// </summary>
        public override void Dispose()
        {
            if (this.IsDisposed)
            {
                return;
            }
            base.Dispose();
            this.timers.Clear();
            if (Instance == this)
            {
                Instance = null;
            }
        }
    }
}
