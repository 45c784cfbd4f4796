using UnityEngine;

/// <summary>
/// Tween the camera's background colour.
/// </summary>
[AddComponentMenu("NGUI/Tween/TweenColorCamera")]
public class TweenColorCamera : UITweener {
	bool mCached = false;
	Camera mWidget;
	/// <summary>
	/// Found once only. With no camera on the object or its children, value stays white and writes are dropped.
	/// </summary>
	void Cache()
	{
		mCached = true;
		mWidget = GetComponentInChildren<Camera>();
	}
	
	/// <summary>
	/// Colour the tween starts from.
	/// </summary>
	public Color from = Color.white;
	
	/// <summary>
	/// Colour the tween ends at.
	/// </summary>
	public Color to = Color.white;
	
	/// <summary>
	/// Tween's current value.
	/// </summary>
	[System.Obsolete("Use 'value' instead")]
	public Color color { get { return this.value; } set { this.value = value; } }
	
	/// <summary>
	/// Proxies the camera's background colour.
	/// </summary>
	public Color value
	{
		get
		{
			if (!mCached)
			{
				Cache();
			}

			if (mWidget != null)
			{
				return mWidget.backgroundColor;
			}
			return Color.white;
		}
		set
		{
			if (!mCached)
			{
				Cache();
			}
			if (mWidget != null)
			{
				mWidget.backgroundColor = value;
			}
		}
	}

	/// <summary>
	/// Tween the value.
	/// </summary>
	
	protected override void OnUpdate (float factor, bool isFinished) { value = Color.Lerp(from, to, factor); }
	
	/// <summary>
	/// Start the tweening operation.
	/// </summary>
	
	static public TweenColorCamera Begin (GameObject go, float duration, Color color)
	{
		TweenColorCamera comp = UITweener.Begin<TweenColorCamera>(go, duration);
		// The start point is taken from the tween's current value.
		comp.from = comp.value;
		comp.to = color;
		
		// A non-positive duration samples the end at once and leaves the tween disabled.
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
	
	[ContextMenu("Set 'From' to current value")]
	public override void SetStartToCurrentValue () { from = value; }

	[ContextMenu("Set 'To' to current value")]
	public override void SetEndToCurrentValue () { to = value; }

	[ContextMenu("Assume value of 'From'")]
	void SetCurrentValueToStart () { value = from; }
	
	[ContextMenu("Assume value of 'To'")]
	void SetCurrentValueToEnd () { value = to; }
}
