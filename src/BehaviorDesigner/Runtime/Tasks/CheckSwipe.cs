/*
 * Succeeds once the player swipes over a UI element in the direction named by goal. Without an
 * Image this happens on the first matching swipe; with one, repeated swipes must push its fill to
 * MAX_FILL_AMOUNT. OnStart subscribes Swipe and OnUIElementTouchUp to EasyTouch events and points
 * the Image's fill toward the goal direction. Swipe grows the fill and sets _isCorrect, which
 * OnUpdate polls. OnUIElementTouchUp keeps the best fill reached so the next touch builds on it,
 * and OnEnd or OnBehaviorComplete unsubscribes both handlers and restores a vertical, top-origin
 * fill.
 */
using System;
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using HedgehogTeam.EasyTouch;
using UnityEngine.UI;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("If direction is same to goal, return success. Otherwise, return running.\n Down, Up, Left, Right is available.")]
    [TaskCategory("Welravia")]
    public class CheckSwipe : Conditional
    {
        public SharedString goal;

        [Tooltip("This is optional. Image that set to Image.Filled")]
        public SharedGameObject image;

        bool _isCorrect;

        const float MAX_FILL_AMOUNT = 0.88f;
        /// <summary>
        /// Fill level kept from earlier touches; each new swipe's fill is measured from this base
        /// rather than from zero.
        /// </summary>
        float _curFillAmount;

        Image _filledImage;

        float _maxActionTime = 1f;
        float _minSwipeLength = 30f;

        public override void OnAwake()
        {
            base.OnAwake();

            if (image.Value != null)
                _filledImage = image.Value.GetComponent<Image>();
        }

        public override void OnStart()
        {
            _curFillAmount = 0f;
            EasyTouch.On_OverUIElement += Swipe;
            EasyTouch.On_UIElementTouchUp += OnUIElementTouchUp;
            _isCorrect = false;
            if (_filledImage == null) return;

            // Chooses fill method and origin so the bar grows in the swipe direction; goal text
            // other than the four named cases leaves the Image's current fill settings unchanged.
            switch (goal.Value)
            {
                case "Down":
                    _filledImage.fillMethod = Image.FillMethod.Vertical;
                    _filledImage.fillOrigin = (int)Image.OriginVertical.Top;
                    break;
                case "Up":
                    _filledImage.fillMethod = Image.FillMethod.Vertical;
                    _filledImage.fillOrigin = (int)Image.OriginVertical.Bottom;
                    break;
                case "Left":
                    _filledImage.fillMethod = Image.FillMethod.Horizontal;
                    _filledImage.fillOrigin = (int)Image.OriginHorizontal.Right;
                    break;
                case "Right":
                    _filledImage.fillMethod = Image.FillMethod.Horizontal;
                    _filledImage.fillOrigin = (int)Image.OriginHorizontal.Left;
                    break;
            }

            _filledImage.fillAmount = 0f;
        }

        void OnUIElementTouchUp(Gesture gesture)
        {
            if (_filledImage == null) return;
            if (_curFillAmount < _filledImage.fillAmount)
            {
                _curFillAmount = _filledImage.fillAmount;
            }
        }


        public override TaskStatus OnUpdate()
        {
            return _isCorrect ? TaskStatus.Success : TaskStatus.Running;
        }

        public void Swipe(Gesture gesture)
        {
            // Success is only noticed on the next event after the fill crosses the threshold, not
            // in the call that raised it.
            if (_filledImage != null && _filledImage.fillAmount >= MAX_FILL_AMOUNT)
            {
                _isCorrect = true;
                return;
            }


            float swipeLength = (gesture.startPosition - gesture.position).magnitude;

            // Direction is a substring match on the swipe enum's name, so any name containing the
            // goal text passes.
            if (gesture.actionTime < _maxActionTime && swipeLength >= _minSwipeLength && gesture.swipe.ToString().Contains(goal.Value))
            {
                if (_filledImage == null)
                {
                    _isCorrect = true;
                    return;
                }
                // Fill only grows within a touch: with _curFillAmount 0.3 and a 240-unit swipe the
                // target is 0.3 + 240 / 800 = 0.6, and a shorter later swipe in the same touch
                // leaves it there.
                if (_filledImage.fillAmount < _curFillAmount + swipeLength / 800f)
                {
                    _filledImage.fillAmount = _curFillAmount + swipeLength / 800f;
                }
            }
        }

        public override void OnEnd()
        {
            _isCorrect = false;
            EasyTouch.On_OverUIElement -= Swipe;
            EasyTouch.On_UIElementTouchUp -= OnUIElementTouchUp;
            if (_filledImage == null) return;
            _filledImage.fillMethod = Image.FillMethod.Vertical;
            _filledImage.fillOrigin = (int)Image.OriginVertical.Top;
        }

        public override void OnBehaviorComplete()
        {
            _isCorrect = false;
            EasyTouch.On_OverUIElement -= Swipe;
            EasyTouch.On_UIElementTouchUp -= OnUIElementTouchUp;
            if (_filledImage == null) return;
            _filledImage.fillMethod = Image.FillMethod.Vertical;
            _filledImage.fillOrigin = (int)Image.OriginVertical.Top;
        }

        public override void OnBehaviorRestart()
        {}
    }
}
