// Stand-in for UniRx's operators (UniRx.Observable / ObservableExtensions): the forms the game calls, handed on to System.Reactive.
// Subscribe keeps UniRx's optional onError/onCompleted shape, so where a file also imports System (System.ObservableExtensions)
// the compiler prefers the exact System overload instead of reporting an ambiguity; both do the same thing.
using System;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError = null, Action onCompleted = null)
        {
            return System.ObservableExtensions.Subscribe(source, onNext, onError ?? (e => { throw e; }), onCompleted ?? (() => { }));
        }
    }

    public static class Observable
    {
        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) { return Rx.Where(source, predicate); }
        /// UniRx's First is the first value as a one-value stream (Rx.NET's FirstAsync), not a blocking wait.
        public static IObservable<T> First<T>(this IObservable<T> source) { return Rx.FirstAsync(source); }
        public static IObservable<T> Repeat<T>(this IObservable<T> source) { return Rx.Repeat(source); }
        /// Drops the values that arrive during the first `duration` of game time after subscribing.
        public static IObservable<T> Skip<T>(this IObservable<T> source, TimeSpan duration) { return Rx.Skip(source, duration, Scheduler.MainThread); }
    }
}
