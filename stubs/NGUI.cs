// Replacement for NGUI, the UI framework: widgets that hold text, alpha, colour, sprite name and
// fill, buttons that pass a click to their handlers, and tweens that really run over frames
// (delay, duration, curve, forward, reverse, toggle, reset, Begin, Sample, onFinished).
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName;
	public float fillAmount = 1f;
}

public class UITexture : UIWidget { }

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
}

public class UIButton : MonoBehaviour
{
	/// <summary>What the scene wired to the click.</summary>
	public List<Action> onClick = new List<Action>();

	public bool isEnabled { get { return enabled; } set { enabled = value; } }

	private void OnClick()
	{
		if (!isEnabled) return;
		foreach (var handler in onClick) handler();
	}
}

/// <summary>A method of a scene object, named in the inspector, that an NGUI event calls.</summary>
[Serializable]
public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	public static void Execute(List<EventDelegate> list)
	{
		foreach (var d in list.ToArray())
			if (d.target != null) Host.Call(d.target, d.methodName);
	}
}

/// <summary>
/// Moves a factor from 0 to 1 (forward) or back (reverse) over duration seconds after delay,
/// and hands the curve's value to OnUpdate each frame; it switches itself off at the end.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public AnimationCurve animationCurve = AnimationCurve.Linear(0, 0, 1, 1);
	public float duration = 1f;
	public float delay;

	/// <summary>Called each time the tween reaches its end.</summary>
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	private bool _started;
	private float _startTime;
	private float _factor;
	private float _sign = 1f;

	public float tweenFactor { get { return _factor; } set { _factor = Mathf.Clamp01(value); } }

	/// <summary>True while the tween plays towards 'from'.</summary>
	public bool IsReverse { get { return _sign < 0; } }

	protected abstract void OnUpdate(float factor, bool isFinished);

	public virtual void SetStartToCurrentValue() { }
	public virtual void SetEndToCurrentValue() { }

	protected virtual void Start() { Tick(); }
	private void Update() { Tick(); }

	private void Tick()
	{
		float delta = Time.deltaTime;
		if (!_started)
		{
			delta = 0;
			_started = true;
			_startTime = Time.time + delay;
		}
		if (Time.time < _startTime - 1e-4f) return;

		_factor += duration <= 0 ? _sign : _sign * delta / duration;
		bool finished = _sign > 0 ? _factor >= 1f : _factor <= 0f;
		_factor = Mathf.Clamp01(_factor);
		Sample(_factor, finished);
		if (!finished) return;
		enabled = false;
		EventDelegate.Execute(onFinished);
	}

	public void Sample(float factor, bool isFinished)
	{
		float value = Mathf.Clamp01(factor);
		OnUpdate(animationCurve != null ? animationCurve.Evaluate(value) : value, isFinished);
	}

	public void Play(bool forward)
	{
		_sign = forward ? 1f : -1f;
		enabled = true;
		Tick();
	}

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	public void Toggle()
	{
		_sign = _factor > 0 ? -_sign : 1f;
		enabled = true;
	}

	public void ResetToBeginning()
	{
		_started = false;
		_factor = _sign < 0 ? 1f : 0f;
		Sample(_factor, false);
	}

	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>() ?? go.AddComponent<T>();
		comp._started = false;
		comp.duration = duration;
		comp._factor = 0;
		comp._sign = 1f;
		comp.enabled = true;
		return comp;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;

	public float value
	{
		get
		{
			var widget = GetComponent<UIWidget>();
			if (widget != null) return widget.alpha;
			var panel = GetComponent<UIPanel>();
			return panel != null ? panel.alpha : 1f;
		}
		set
		{
			var widget = GetComponent<UIWidget>();
			if (widget != null) widget.alpha = value;
			var panel = GetComponent<UIPanel>();
			if (panel != null) panel.alpha = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }
}

public class TweenColor : UITweener
{
	public Color from = Color.white, to = Color.white;

	public Color value
	{
		get { var widget = GetComponent<UIWidget>(); return widget != null ? widget.color : Color.white; }
		set { var widget = GetComponent<UIWidget>(); if (widget != null) widget.color = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = Color.Lerp(from, to, factor); }
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;

	public Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }

	protected override void OnUpdate(float factor, bool isFinished) { value = Vector3.Lerp(from, to, factor); }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;

	public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }

	protected override void OnUpdate(float factor, bool isFinished) { value = Vector3.Lerp(from, to, factor); }
}

public class TweenFill : UITweener
{
	public float from = 1f, to = 1f;

	public float value
	{
		get { var sprite = GetComponent<UISprite>(); return sprite != null ? sprite.fillAmount : 1f; }
		set { var sprite = GetComponent<UISprite>(); if (sprite != null) sprite.fillAmount = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }
}
