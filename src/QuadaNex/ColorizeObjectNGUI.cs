/*
 * Cycles a UIWidget's colour at a fixed interval, through the inspector _flicker array when it has
 * entries and otherwise through ColorManager's shared flicker colours. _state records that cycling
 * was started, so OnEnable starts it again after the object is reactivated. StopColorCoroutine
 * stops both named coroutines, clears _state and sets the widget to white.
 */
using UnityEngine;
using System.Collections;

namespace QuadaNex
{
public class ColorizeObjectNGUI : MonoBehaviour
{
    #region variables

    [SerializeField]
    private float _delay = 0.2f;

    private UIWidget _sprite;
    [SerializeField]
    private bool _runOnStart;

    [SerializeField]
    public Color[] _flicker;

    private bool _state;
    #endregion

    #region default methods

    private void OnEnable()
    {
        // _runOnStart or a cycle left running before deactivation both restart cycling on enable.
        if (_runOnStart || _state)
        {
            StartColorCoroutine();
        }
    }

    #endregion

    #region public methods

    public void StartColorCoroutine()
    {
        if (_flicker.Length > 0)
        {
            // Coroutines are started by name so StopCoroutine with the same string in
            // StopColorCoroutine can stop them.
            StartCoroutine("SetColorFlicker");
        }
        else
        {
            StartCoroutine("SetColor");
        }
        _state = true;
    }

    public void StopColorCoroutine()
    {
        StopCoroutine("SetColorFlicker");
        StopCoroutine("SetColor");
        _state = false;
        if (_sprite == null)
        {
            _sprite = GetComponent<UIWidget>();
        }
        _sprite.color = Color.white;
    }

    #endregion

    #region private methods

    private IEnumerator SetColor()
    {
        if (_sprite == null)
        {
            _sprite = GetComponent<UIWidget>();
        }

        int counter = 0;
        // The length is read once when the coroutine starts, so the loop keeps that count for as
        // long as it runs.
        int counterMax = MonoSingleton<ColorManager>.Instance._flickerColors.Length;

        while (true)
        {
            _sprite.color = MonoSingleton<ColorManager>.Instance._flickerColors[counter];
            counter++;
            // Wraps to the first colour after the last; with three colours the index runs 0, 1, 2,
            // 0, 1 and so on.
            if (counter >= counterMax)
            {
                counter = 0;
            }
            yield return new WaitForSeconds(_delay);
        }
    }

    private IEnumerator SetColorFlicker()
    {
        if (_sprite == null)
        {
            _sprite = GetComponent<UIWidget>();
        }

        int counter = 0;
        int counterMax = _flicker.Length;

        while (true)
        {
            _sprite.color = _flicker[counter];
            counter++;
            if (counter >= counterMax)
            {
                counter = 0;
            }
            yield return new WaitForSeconds(_delay);
        }
    }
    #endregion
}
}
