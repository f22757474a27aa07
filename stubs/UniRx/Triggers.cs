// Stand-in for UniRx.Triggers' pointer triggers: a component added on demand that turns the EventSystem's
// OnPointerDown/OnPointerUp calls on its object into streams (OnPointerDownAsObservable / OnPointerUpAsObservable);
// the destroy trigger disposes what AddTo(gameObject) hands it when its object is destroyed.
using System;
using System.Reactive.Subjects;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UniRx.Triggers
{
    public class ObservablePointerDownTrigger : MonoBehaviour, IPointerDownHandler
    {
        Subject<PointerEventData> onPointerDown;
        void IPointerDownHandler.OnPointerDown(PointerEventData eventData) { if (onPointerDown != null) onPointerDown.OnNext(eventData); }
        public IObservable<PointerEventData> OnPointerDownAsObservable() { return onPointerDown ?? (onPointerDown = new Subject<PointerEventData>()); }
        void OnDestroy() { if (onPointerDown != null) onPointerDown.OnCompleted(); }
    }

    public class ObservablePointerUpTrigger : MonoBehaviour, IPointerUpHandler
    {
        Subject<PointerEventData> onPointerUp;
        void IPointerUpHandler.OnPointerUp(PointerEventData eventData) { if (onPointerUp != null) onPointerUp.OnNext(eventData); }
        public IObservable<PointerEventData> OnPointerUpAsObservable() { return onPointerUp ?? (onPointerUp = new Subject<PointerEventData>()); }
        void OnDestroy() { if (onPointerUp != null) onPointerUp.OnCompleted(); }
    }

    public class ObservableDestroyTrigger : MonoBehaviour
    {
        readonly CompositeDisposable disposablesOnDestroy = new CompositeDisposable();
        public void AddDisposableOnDestroy(IDisposable disposable) { disposablesOnDestroy.Add(disposable); }
        void OnDestroy() { disposablesOnDestroy.Dispose(); }
    }

    public static class ObservableTriggerExtensions
    {
        internal static T GetOrAdd<T>(GameObject go) where T : Component
        {
            var c = go.GetComponent<T>();
            return c != null ? c : go.AddComponent<T>();
        }

        /// <summary>
        /// A null component throws here; UniRx returns an empty stream for a null component or one
        /// without a game object, and the up trigger below behaves the same way.
        /// </summary>
        public static IObservable<PointerEventData> OnPointerDownAsObservable(this UIBehaviour component)
        {
            return GetOrAdd<ObservablePointerDownTrigger>(component.gameObject).OnPointerDownAsObservable();
        }

        public static IObservable<PointerEventData> OnPointerUpAsObservable(this UIBehaviour component)
        {
            return GetOrAdd<ObservablePointerUpTrigger>(component.gameObject).OnPointerUpAsObservable();
        }
    }
}
