// Stands in for the Android device's main (UI) thread: one loop that runs the app's UI work, its
// await continuations and its timers in order, and tells when the app has gone quiet.
using System;
using System.Collections.Concurrent;
using System.Threading;
using Microsoft.Maui.Dispatching;

namespace Launcher
{
    public sealed class MainThread : SynchronizationContext, IDispatcherProvider, IDispatcher
    {
        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        private Thread _thread;

        public Action<string> Print { get; set; } = Console.WriteLine;

        public IDispatcher GetForCurrentThread() => this;

        public bool IsDispatchRequired => Thread.CurrentThread != _thread;

        public bool Dispatch(Action action)
        {
            _queue.Add(action);
            return true;
        }

        public bool DispatchDelayed(TimeSpan delay, Action action)
        {
            Timer timer = null;
            timer = new Timer(_ =>
            {
                timer.Dispose();
                Dispatch(action);
            }, null, delay, Timeout.InfiniteTimeSpan);
            return true;
        }

        public IDispatcherTimer CreateTimer() => new LoopTimer(this);

        public override void Post(SendOrPostCallback callback, object state) => Dispatch(() => callback(state));

        public override void Send(SendOrPostCallback callback, object state)
        {
            if (!IsDispatchRequired)
            {
                callback(state);
                return;
            }

            using var done = new ManualResetEventSlim();
            Dispatch(() =>
            {
                try { callback(state); } finally { done.Set(); }
            });
            done.Wait();
        }

        /// <summary>
        /// The loop goes on at least until then, even when the app is quiet.
        /// </summary>
        public DateTime NotBefore { get; set; }

        /// <summary>
        /// Makes the calling thread the main thread.
        /// </summary>
        public void Attach()
        {
            _thread = Thread.CurrentThread;
            SetSynchronizationContext(this);
        }

        /// <summary>
        /// Runs the queued work until none has come for <paramref name="quiet"/>, or until
        /// <paramref name="limit"/> has passed.
        /// </summary>
        public void RunUntilQuiet(TimeSpan quiet, TimeSpan limit)
        {
            var end = DateTime.UtcNow + limit;
            while (DateTime.UtcNow < end)
            {
                var wait = NotBefore - DateTime.UtcNow;
                if (!_queue.TryTake(out var action, wait > quiet ? wait : quiet))
                {
                    return;
                }

                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    Print("[device] the app threw: " + ex);
                }
            }
        }

        private sealed class LoopTimer : IDispatcherTimer
        {
            private readonly MainThread _loop;
            private Timer _timer;

            public LoopTimer(MainThread loop) => _loop = loop;

            public TimeSpan Interval { get; set; }

            public bool IsRepeating { get; set; } = true;

            public bool IsRunning => _timer != null;

            public event EventHandler Tick;

            public void Start()
            {
                Stop();
                _timer = new Timer(_ => _loop.Dispatch(() =>
                {
                    if (!IsRepeating) Stop();
                    Tick?.Invoke(this, EventArgs.Empty);
                }), null, Interval, IsRepeating ? Interval : Timeout.InfiniteTimeSpan);
            }

            public void Stop()
            {
                _timer?.Dispose();
                _timer = null;
            }
        }
    }
}
