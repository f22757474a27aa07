/*
 * Start places the left curtain one width left of its anchor; OnButtonClicked then tweens both
 * curtains half a screen width outward over three seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class TestGump : MonoBehaviour
{
   
    public Transform curtainLeft;
    public Transform curtainRight;

    public CanvasScaler canvasScaler;

    public struct TestClass
    {
        public float fadeInDuration;
        public float fadeOutDuration;
        
        /// <summary>
        /// Calling new TestClass() with no arguments uses the struct's default constructor instead,
        /// so both fields stay 0 and nothing is logged.
        /// </summary>
        public TestClass(float fadeInDuration = 1.5f, float fadeOutDuration = 1.5f)
        {
            Debug.Log("TestClass(float, float)");
            this.fadeInDuration = fadeInDuration;
            this.fadeOutDuration = fadeOutDuration;
        }
    }

    public void OnButtonClicked()
    {
        Debug.Log("OnButtonClicked : "+gameObject.name);

        Debug.Log("screen.width : "+Screen.width);
        // Integer division truncates toward zero, so a 1081-pixel-wide screen gives targets of
        // -540 and 540.
        curtainLeft.DOLocalMoveX(-Screen.width / 2,3f);
        curtainRight.DOLocalMoveX(Screen.width / 2,3f);

    }

    private Coroutine _coroutine;

    void Test(float value)
    {
        Debug.Log("value : "+value);
        Camera.main.orthographicSize = value;
    }

    void OnKill()
    {
        Debug.Log("OnKill");
    }

    void OnCompleted()
    {
        Debug.Log("OnCompleted");
    }

    IEnumerator TestCoroutine()
    {
        yield return new WaitForSeconds(10);
        // Clearing the field after ten seconds marks the coroutine as finished.
        _coroutine = null;
    }

    private DateTime standard = DateTime.MinValue;
    private DateTime deadLine = DateTime.MinValue;
    void Update()
    {
        
    }

    // Start is called before the first frame update
    void Start()
    {
        DOTween.Init(true);

        var newPos = new Vector2(curtainLeft.rectTransform().GetWidth(), 0);
        Debug.Log("newPos : "+newPos);
        // Negating puts x at minus the width and y at 0, so a width of 400 gives (-400, 0).
        curtainLeft.rectTransform().anchoredPosition = -newPos;
    }



}
