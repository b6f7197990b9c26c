// Stand-in for the phone's main thread: a queue with timers, run on the caller's thread while it pumps.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Platform
{
    sealed class Loop : SynchronizationContext
    {
        public static Loop Main;
        readonly Queue<(SendOrPostCallback d, object s)> queue = new();
        readonly List<(long due, long every, Func<bool> cb)> timers = new();
        readonly AutoResetEvent signal = new(false);
        int ops;
        public int ThreadId = Environment.CurrentManagedThreadId;
        public Action<Exception> Error;
        public Action Idle;

        static long Now => Environment.TickCount64;

        public override void Post(SendOrPostCallback d, object state)
        {
            lock (queue) queue.Enqueue((d, state));
            signal.Set();
        }

        public override SynchronizationContext CreateCopy() => this;
        public override void OperationStarted() => Interlocked.Increment(ref ops);
        public override void OperationCompleted() => Interlocked.Decrement(ref ops);

        public void AddTimer(TimeSpan every, Func<bool> cb)
        {
            var ms = Math.Max(1, (long)every.TotalMilliseconds);
            lock (queue) timers.Add((Now + ms, ms, cb));
            signal.Set();
        }

        // Runs work until quiet: nothing ran for quietMs and no async handler is still running (or waitsOnUser says it waits
        // on the user); stops anyway after idleMs with nothing run, or at capMs.
        public void Pump(Func<bool> waitsOnUser, int quietMs = 150, int idleMs = 2000, int capMs = 15000)
        {
            var prev = SynchronizationContext.Current;
            SetSynchronizationContext(this);
            ThreadId = Environment.CurrentManagedThreadId;
            long start = Now, last = Now;
            bool dirty = true;
            try
            {
                while (Now - start < capMs)
                {
                    Action work = null;
                    long next = long.MaxValue;
                    lock (queue)
                    {
                        if (queue.Count > 0) { var (d, s) = queue.Dequeue(); work = () => d(s); }
                        else
                            for (int i = 0; i < timers.Count; i++)
                            {
                                var t = timers[i];
                                if (t.due <= Now)
                                {
                                    timers.RemoveAt(i);
                                    work = () => { if (t.cb()) lock (queue) timers.Add((Now + t.every, t.every, t.cb)); };
                                    break;
                                }
                                next = Math.Min(next, t.due);
                            }
                    }
                    if (work != null)
                    {
                        Run(work);
                        last = Now; dirty = true;
                        continue;
                    }
                    if (dirty) { dirty = false; Run(Idle); continue; }
                    long quiet = Now - last;
                    // Unlike a phone's main loop, which runs for the app's whole life, this one
                    // returns here, so work posted afterwards waits for the next Pump.
                    if (quiet >= idleMs || quiet >= quietMs && (Volatile.Read(ref ops) <= 0 || waitsOnUser())) break;
                    signal.WaitOne((int)Math.Clamp(Math.Min(next - Now, quietMs - quiet), 1, 20));
                }
            }
            finally { SetSynchronizationContext(prev); }
        }

        void Run(Action work)
        {
            // Exceptions go to Error and the loop carries on, where an unhandled exception on a
            // phone's main thread would end the app.
            try { work?.Invoke(); }
            catch (Exception e) { Error?.Invoke(e); }
        }
    }
}
