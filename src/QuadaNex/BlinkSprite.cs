/*
 * Makes a UIWidget blink by flipping its alpha between 0 and 1 every _delay seconds through
 * InvokeRepeating. A positive delay passed to StartBlink starts a coroutine that calls StopBlink
 * after that time. StopBlink cancels every invoke on the behaviour and leaves the widget fully
 * opaque.
 */
using UnityEngine;
using System.Collections;

namespace QuadaNex
{
public class BlinkSprite : MonoBehaviour
{
    #region variables

    [SerializeField]
    private float _delay = 0.1f;
    [SerializeField]
    private bool runOnStart;

    private UIWidget _cachedRenderer;

    #endregion

    #region default methods

    private void Awake()
    {
        _cachedRenderer = GetComponent<UIWidget>();
        // Awake and OnEnable both run on first activation, so StartBlink can be called twice; the
        // IsInvoking guard keeps only one repeat running.
        if (runOnStart)
        {
            StartBlink();
        }
    }

    private void OnEnable()
    {
        _cachedRenderer = GetComponent<UIWidget>();
        if (runOnStart)
        {
            StartBlink();
        }
    }

    #endregion

    #region public methods

    public void StartBlink()
    {
        StartBlink(0);
    }

    public void StartBlink(float delay)
    {
        // IsInvoking with no argument checks for any pending invoke, so a call made while blinking
        // is ignored, including its stop delay.
        if (!IsInvoking())
        {
            InvokeRepeating("BlinkMethod", 0, _delay);
            if (delay > 0)
            {
                StartCoroutine(StopedBlink(delay));
            }
        }
    }

    public void StopBlink()
    {
        CancelInvoke();
        if (_cachedRenderer == null)
        {
            _cachedRenderer = GetComponent<UIWidget>();
        }
        _cachedRenderer.alpha = 1;
    }

    #endregion

    #region private methods

    private void BlinkMethod()
    {
        // Any alpha above 0 becomes 0, so a partly transparent widget goes fully transparent first
        // and then alternates.
        _cachedRenderer.alpha = _cachedRenderer.alpha > 0 ? 0 : 1;
    }

    private IEnumerator StopedBlink(float delay)
    {
        yield return new WaitForSeconds(delay);
        StopBlink();
    }

    #endregion  
}
}
