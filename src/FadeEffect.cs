/*
 * Fades a persistent sprite's alpha from 0 to 1 or back over a set time, then runs an optional
 * callback. FadeIn and FadeOut share one stored coroutine, so starting either stops a fade in
 * progress, and that fade's callback never runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class FadeEffect : MonoBehaviour
{
    [SerializeField]
    SpriteRenderer _sprite;

    [SerializeField]
    float _totalTimeIn = 2;

    [SerializeField]
    float _totalTimeOut = 2;

    IEnumerator _Coroutine;

    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    IEnumerator FadeCoroutine(float startAlpha, float targetAlpha, float _totalTime, Action callback)
    {
        Color startColor = _sprite.color;
        Color newColor = _sprite.color;
        newColor.a = targetAlpha;
        startColor.a = startAlpha;
        _sprite.color = startColor;

        float step = 0;
        float _time = 0;
        // A total time of zero or less skips the loop, leaving the start alpha set and calling the
        // callback at once.
        while (_time < _totalTime)
        {
            _time += Time.deltaTime;
            // Progress is elapsed over total time: 0.5 s into a 2 s fade gives step 0.25. The
            // clamp pins the last frame, which can overshoot, to the exact target alpha.
            step = Mathf.Clamp(_time / _totalTime, 0f, 1f);
            _sprite.color = Color.Lerp(startColor, newColor, step);
            yield return null;
        }
        if (callback != null)
        {
            callback();
        }
    }

    public void FadeIn(Action callback = null)
    {
        if (_Coroutine != null)
        {
            StopCoroutine(_Coroutine);
        }
        _Coroutine = FadeCoroutine(0, 1, _totalTimeIn, callback);
        StartCoroutine(_Coroutine);
    }

    public void FadeOut(Action callback = null)
    {
        if (_Coroutine != null)
        {
            StopCoroutine(_Coroutine);
        }
        _Coroutine = FadeCoroutine(1, 0, _totalTimeOut, callback);
        StartCoroutine(_Coroutine);
    }
}
