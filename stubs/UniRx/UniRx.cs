// Stand-in for UniRx (Reactive Extensions for Unity) on System.IObservable<T>/IObserver<T>: Observable.Start
// runs its work on a worker thread, ObserveOnMainThread hands the notifications to MainThreadDispatcher,
// whose queue (thread-safe) runs on the frame loop from a hidden runner. Members the game calls only.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

namespace UniRx
{
    public struct Unit : IEquatable<Unit>
    {
        public static Unit Default { get { return default(Unit); } }
        public bool Equals(Unit other) { return true; }
        public override bool Equals(object obj) { return obj is Unit; }
        public override int GetHashCode() { return 0; }
        public override string ToString() { return "()"; }
    }

    public interface ISubject<T> : IObserver<T>, IObservable<T> { }

    public class EventPattern<TEventArgs>
    {
        public EventPattern(object sender, TEventArgs e) { Sender = sender; EventArgs = e; }
        public object Sender { get; private set; }
        public TEventArgs EventArgs { get; private set; }
    }

    public static class Disposable
    {
        public static readonly IDisposable Empty = new ActionDisposable(null);
        public static IDisposable Create(Action dispose) { return new ActionDisposable(dispose); }

        sealed class ActionDisposable : IDisposable
        {
            Action dispose;
            public ActionDisposable(Action dispose) { this.dispose = dispose; }
            public void Dispose() { Interlocked.Exchange(ref dispose, null)?.Invoke(); }
        }
    }

    // An observer from delegates; once stopped (completed, failed or disposed) it passes nothing on.
    sealed class AnonymousObserver<T> : IObserver<T>, IDisposable
    {
        readonly Action<T> onNext;
        readonly Action<Exception> onError;
        readonly Action onCompleted;
        int stopped;
        public IDisposable Upstream;

        public AnonymousObserver(Action<T> onNext, Action<Exception> onError, Action onCompleted)
        {
            this.onNext = onNext; this.onError = onError; this.onCompleted = onCompleted;
        }

        public bool IsStopped { get { return Volatile.Read(ref stopped) != 0; } }
        public void OnNext(T value) { if (!IsStopped) onNext(value); }
        public void OnError(Exception error) { if (Interlocked.Exchange(ref stopped, 1) == 0) { Upstream?.Dispose(); onError(error); } }
        public void OnCompleted() { if (Interlocked.Exchange(ref stopped, 1) == 0) { Upstream?.Dispose(); onCompleted(); } }
        public void Dispose() { Interlocked.Exchange(ref stopped, 1); Upstream?.Dispose(); }
    }

    sealed class AnonymousObservable<T> : IObservable<T>
    {
        readonly Func<IObserver<T>, IDisposable> subscribe;
        public AnonymousObservable(Func<IObserver<T>, IDisposable> subscribe) { this.subscribe = subscribe; }
        public IDisposable Subscribe(IObserver<T> observer) { return subscribe(observer) ?? Disposable.Empty; }
    }

    // Multicasts to the current observers; used by the triggers.
    sealed class Subject<T> : ISubject<T>
    {
        readonly List<IObserver<T>> observers = new List<IObserver<T>>();
        bool done;

        IObserver<T>[] Snapshot() { lock (observers) return observers.ToArray(); }
        public void OnNext(T value) { foreach (var o in Snapshot()) o.OnNext(value); }
        public void OnError(Exception error) { done = true; foreach (var o in Snapshot()) o.OnError(error); lock (observers) observers.Clear(); }
        public void OnCompleted() { done = true; foreach (var o in Snapshot()) o.OnCompleted(); lock (observers) observers.Clear(); }
        public IDisposable Subscribe(IObserver<T> observer)
        {
            // A subscriber that comes after OnError gets OnCompleted here, while UniRx's Subject
            // sends it the stored error.
            if (done) { observer.OnCompleted(); return Disposable.Empty; }
            lock (observers) observers.Add(observer);
            return Disposable.Create(() => { lock (observers) observers.Remove(observer); });
        }
    }

    // The result of work started at once: whoever subscribes, before or after it ends, gets its value and completion or its error.
    sealed class AsyncResult<T> : IObservable<T>
    {
        readonly List<IObserver<T>> waiting = new List<IObserver<T>>();
        bool finished;
        T value;
        Exception error;

        public void Finish(T result, Exception failure)
        {
            IObserver<T>[] observers;
            lock (waiting) { value = result; error = failure; finished = true; observers = waiting.ToArray(); waiting.Clear(); }
            foreach (var o in observers) Deliver(o);
        }

        void Deliver(IObserver<T> o)
        {
            if (error != null) o.OnError(error);
            else { o.OnNext(value); o.OnCompleted(); }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            lock (waiting)
            {
                if (!finished)
                {
                    waiting.Add(observer);
                    return Disposable.Create(() => { lock (waiting) waiting.Remove(observer); });
                }
            }
            Deliver(observer);
            return Disposable.Empty;
        }
    }

    public static class Observable
    {
        [ThreadStatic] internal static bool t_OnWorker;

        public static IObservable<T> Start<T>(Func<T> function)
        {
            MainThreadDispatcher.Initialize();
            var result = new AsyncResult<T>();
            ThreadPool.QueueUserWorkItem(_ =>
            {
                t_OnWorker = true;
                try
                {
                    T value = default(T);
                    Exception failure = null;
                    try { value = function(); }
                    catch (Exception e) { failure = e; }
                    result.Finish(value, failure);
                }
                finally { t_OnWorker = false; }
            });
            return result;
        }

        public static IObservable<EventPattern<TEventArgs>> FromEventPattern<TDelegate, TEventArgs>(Func<EventHandler<TEventArgs>, TDelegate> conversion, Action<TDelegate> addHandler, Action<TDelegate> removeHandler)
        {
            return new AnonymousObservable<EventPattern<TEventArgs>>(observer =>
            {
                TDelegate handler = conversion((sender, e) => observer.OnNext(new EventPattern<TEventArgs>(sender, e)));
                addHandler(handler);
                return Disposable.Create(() => removeHandler(handler));
            });
        }

        static IObservable<TResult> Operator<TSource, TResult>(IObservable<TSource> source, Func<IObserver<TResult>, Action<TSource>> onNext)
        {
            return new AnonymousObservable<TResult>(observer =>
            {
                var inner = new AnonymousObserver<TSource>(onNext(observer), observer.OnError, observer.OnCompleted);
                inner.Upstream = source.Subscribe(inner);
                return inner;
            });
        }

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            // A predicate that throws here throws out of OnNext back into the source, while
            // UniRx's Where sends the exception on as OnError.
            return Operator<T, T>(source, observer => x => { if (predicate(x)) observer.OnNext(x); });
        }

        public static IObservable<T> Take<T>(this IObservable<T> source, int count)
        {
            return new AnonymousObservable<T>(observer =>
            {
                int left = count;
                AnonymousObserver<T> inner = null;
                inner = new AnonymousObserver<T>(x =>
                {
                    if (left <= 0) return;
                    left--;
                    observer.OnNext(x);
                    if (left == 0) inner.OnCompleted();
                }, observer.OnError, observer.OnCompleted);
                // A negative count completes at once here, while UniRx's Take throws
                // ArgumentOutOfRangeException.
                if (count <= 0) { inner.OnCompleted(); return Disposable.Empty; }
                var upstream = source.Subscribe(inner);
                if (inner.IsStopped) upstream.Dispose(); else inner.Upstream = upstream;
                return inner;
            });
        }

        public static IObservable<T> Merge<T>(this IObservable<T> first, IObservable<T> second)
        {
            return new AnonymousObservable<T>(observer =>
            {
                object gate = new object();
                int running = 2;
                IDisposable a = null, b = null;
                Action completed = () => { if (Interlocked.Decrement(ref running) == 0) lock (gate) observer.OnCompleted(); };
                a = first.Subscribe(new AnonymousObserver<T>(x => { lock (gate) observer.OnNext(x); }, e => { lock (gate) observer.OnError(e); }, completed));
                b = second.Subscribe(new AnonymousObserver<T>(x => { lock (gate) observer.OnNext(x); }, e => { lock (gate) observer.OnError(e); }, completed));
                return Disposable.Create(() => { a.Dispose(); b.Dispose(); });
            });
        }

        public static IObservable<TResult> Zip<TLeft, TRight, TResult>(this IObservable<TLeft> left, IObservable<TRight> right, Func<TLeft, TRight, TResult> selector)
        {
            return new AnonymousObservable<TResult>(observer =>
            {
                object gate = new object();
                var lefts = new Queue<TLeft>();
                var rights = new Queue<TRight>();
                bool leftDone = false, rightDone = false;
                // A selector that throws here throws into whichever source called, while UniRx's
                // Zip sends the exception on as OnError.
                Action pair = () =>
                {
                    while (lefts.Count > 0 && rights.Count > 0) observer.OnNext(selector(lefts.Dequeue(), rights.Dequeue()));
                    if ((leftDone && lefts.Count == 0) || (rightDone && rights.Count == 0)) observer.OnCompleted();
                };
                var a = left.Subscribe(new AnonymousObserver<TLeft>(x => { lock (gate) { lefts.Enqueue(x); pair(); } }, e => { lock (gate) observer.OnError(e); }, () => { lock (gate) { leftDone = true; pair(); } }));
                var b = right.Subscribe(new AnonymousObserver<TRight>(x => { lock (gate) { rights.Enqueue(x); pair(); } }, e => { lock (gate) observer.OnError(e); }, () => { lock (gate) { rightDone = true; pair(); } }));
                return Disposable.Create(() => { a.Dispose(); b.Dispose(); });
            });
        }

        public static IObservable<T> ObserveOnMainThread<T>(this IObservable<T> source)
        {
            MainThreadDispatcher.Initialize();
            return new AnonymousObservable<T>(observer => source.Subscribe(new AnonymousObserver<T>(
                x => MainThreadDispatcher.Post(_ => observer.OnNext(x), null),
                e => MainThreadDispatcher.Post(_ => observer.OnError(e), null),
                () => MainThreadDispatcher.Post(_ => observer.OnCompleted(), null))));
        }
    }

    public static class ObservableExtensions
    {
        static readonly Action<Exception> Throw = e => throw e;
        static readonly Action Nop = () => { };

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) { return Subscribe(source, onNext, Throw, Nop); }
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError) { return Subscribe(source, onNext, onError, Nop); }
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action onCompleted) { return Subscribe(source, onNext, Throw, onCompleted); }
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError, Action onCompleted)
        {
            var observer = new AnonymousObserver<T>(onNext, onError, onCompleted);
            var upstream = source.Subscribe(observer);
            if (observer.IsStopped) upstream.Dispose(); else observer.Upstream = upstream;
            return observer;
        }
    }

    public sealed class MainThreadDispatcher : MonoBehaviour
    {
        static readonly ConcurrentQueue<KeyValuePair<Action<object>, object>> s_Queue = new ConcurrentQueue<KeyValuePair<Action<object>, object>>();
        static MainThreadDispatcher s_Runner;

        // Runs the action at the next frame, on the frame loop; callable from any thread.
        public static void Post(Action<object> action, object state)
        {
            Initialize();
            s_Queue.Enqueue(new KeyValuePair<Action<object>, object>(action, state));
        }

        // Creates the hidden runner on the calling (frame loop's) thread; Observable.Start's workers leave it
        // to the caller that built the chain. A new runner (after EngineLoop.Reset) drops the old world's posts.
        public static void Initialize()
        {
            if (Observable.t_OnWorker || s_Runner != null) return;
            while (s_Queue.TryDequeue(out _)) { }
            var go = new GameObject("MainThreadDispatcher");
            DontDestroyOnLoad(go);
            s_Runner = go.AddComponent<MainThreadDispatcher>();
        }

        void Update()
        {
            for (int n = s_Queue.Count; n > 0 && s_Queue.TryDequeue(out var item); n--)
            {
                try { item.Key(item.Value); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}

namespace UniRx.Triggers
{
    public sealed class ObservableUpdateTrigger : MonoBehaviour
    {
        Subject<Unit> update;

        void Update() { update?.OnNext(Unit.Default); }
        void OnDestroy() { update?.OnCompleted(); }

        public IObservable<Unit> UpdateAsObservable() { return update ?? (update = new Subject<Unit>()); }
    }

    public static class ObservableTriggerExtensions
    {
        public static IObservable<Unit> UpdateAsObservable(this Component component)
        {
            var trigger = component.GetComponent<ObservableUpdateTrigger>();
            if (trigger == null) trigger = component.gameObject.AddComponent<ObservableUpdateTrigger>();
            return trigger.UpdateAsObservable();
        }
    }
}
