/*
 * Counts how long the player holds a UI button down and succeeds once the held time reaches
 * time.Value, optionally growing a filled Image to show progress. OnAwake caches the Button and
 * the optional Image, OnStart subscribes to pointer-down and pointer-up streams that toggle
 * buttonTouched, and OnUpdate adds frame time only while that flag is set. OnEnd disposes both
 * subscriptions and clears the count and the fill, so OnStart must have run before OnEnd.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine.UI;
using UniRx.Triggers;
using UniRx;
using System;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory ("Welravia")]
    [TaskDescription ("If holding button for spacified time, returns success")]
    public class ButtonHold : Action
    {
        public SharedGameObject buttonObject;
        public SharedFloat time;

        [Tooltip("This is optional. Image that you want to filled.")]
        public SharedGameObject filledImage;

        IDisposable downStream, upStream;
        bool buttonTouched;

        Button button;
        Image image;
        float passedTime;

    	public override void OnAwake ()
    	{
            button = buttonObject.Value.GetComponent<Button>();
            if (!filledImage.IsNone && filledImage.Value != null)
            {
                image = filledImage.Value.GetComponent<Image>();
            }

            passedTime = 0f;
            buttonTouched = false;
    	}

        public override void OnStart ()
    	{
            base.OnStart ();
    		// Repeat resubscribes if the trigger stream completes, which keeps the flag following
    		// the button for the task's whole run.
    		downStream = button.OnPointerDownAsObservable ().Repeat ().Subscribe ((x) => {
                buttonTouched = true;
            });

    		upStream = button.OnPointerUpAsObservable ().Repeat ().Subscribe ((x) => {
                buttonTouched = false;
            });
    	}
    		
        public override TaskStatus OnUpdate()
        {
            if(buttonTouched)
            {
                FillImage();
            }

            // Releasing the button pauses passedTime without resetting it, so several short
            // presses add up toward the goal.
            return ( passedTime >= time.Value ) ? TaskStatus.Success : TaskStatus.Running;
        }

        void FillImage()
        {
            passedTime += Time.deltaTime;
            if (image == null || image.fillAmount >= 1f)
            {
                return;
            }
            
            // Fills the same fraction of the bar as of the goal time: with time.Value 2 and a 0.02
            // s frame, fill rises by 0.01, reaching 1 after 2 s of holding.
            image.fillAmount += Time.deltaTime * (1f / time.Value);
        }

    	public override void OnEnd ()
    	{
            downStream.Dispose ();
            upStream.Dispose ();

            buttonTouched = false;
            passedTime = 0f;
            if (image != null) image.fillAmount = 0f;
    	}

        public override void OnBehaviorComplete()
        {
            if (image != null) image.fillAmount = 0f;
            passedTime = 0f;
        }
    }
}
