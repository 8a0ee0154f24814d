// Part of the stand-in device: the one main (UI) thread that Android runs an app on. Work posted
// from other threads, timers and await continuations run here, one after another.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;

namespace StandIn
{
    public static class MainThread
    {
        private static readonly BlockingCollection<Action> Queue = new BlockingCollection<Action>();

        private static readonly ConcurrentDictionary<Timer, DateTime> TimersDue = new ConcurrentDictionary<Timer, DateTime>();

        private static Thread thread;

        private static int pending;

        public static bool IsCurrent => Thread.CurrentThread == thread;

        public static void Start()
        {
            thread = new Thread(Run) { IsBackground = true, Name = "main" };
            thread.Start();
        }

        public static void Post(Action action)
        {
            Interlocked.Increment(ref pending);
            Queue.Add(action);
        }

        /// <summary>
        /// Runs the action on the main thread and waits for it.
        /// </summary>
        public static void Invoke(Action action)
        {
            if (IsCurrent)
            {
                action();
                return;
            }

            using (var done = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try
                    {
                        action();
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                done.Wait();
            }
        }

        /// <summary>
        /// Calls back on the main thread after each interval while the callback returns true.
        /// </summary>
        public static void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => Post(() =>
            {
                if (callback())
                {
                    TimersDue[timer] = DateTime.UtcNow + interval;
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                }
                else
                {
                    TimersDue.TryRemove(timer, out var _);
                    timer.Dispose();
                }
            }));
            TimersDue[timer] = DateTime.UtcNow + interval;
            timer.Change(interval, Timeout.InfiniteTimeSpan);
        }

        /// <summary>
        /// Waits until the main thread, the thread pool and the timers due soon have been quiet
        /// for a moment, or at most a few seconds.
        /// </summary>
        public static void Settle()
        {
            var deadline = DateTime.UtcNow.AddSeconds(3);
            var quietSince = DateTime.UtcNow;
            var completed = ThreadPool.CompletedWorkItemCount;
            while (DateTime.UtcNow < deadline)
            {
                Thread.Sleep(15);
                var now = DateTime.UtcNow;
                var busy = pending > 0
                    || ThreadPool.PendingWorkItemCount > 0
                    || ThreadPool.CompletedWorkItemCount != completed
                    || TimersDue.Values.Any(due => due < now.AddMilliseconds(300));
                completed = ThreadPool.CompletedWorkItemCount;
                if (busy)
                {
                    quietSince = now;
                }
                else if (now - quietSince > TimeSpan.FromMilliseconds(150))
                {
                    return;
                }
            }
        }

        private static void Run()
        {
            SynchronizationContext.SetSynchronizationContext(new MainContext());
            foreach (var action in Queue.GetConsumingEnumerable())
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    Phone.Crash(ex);
                }
                finally
                {
                    Interlocked.Decrement(ref pending);
                }
            }
        }

        /// <summary>
        /// Brings await continuations back to the main thread, as Android's looper does.
        /// </summary>
        private sealed class MainContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => MainThread.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state) => Invoke(() => d(state));

            public override SynchronizationContext CreateCopy() => this;
        }
    }
}
