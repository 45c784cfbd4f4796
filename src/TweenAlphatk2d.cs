using UnityEngine;

/// <summary>
/// Tween the sprite's alpha.
/// </summary>
[AddComponentMenu("2D Toolkit/Tween/TweenAlphatk2d")]
public class TweenAlphatk2d : UITweener {
	bool mCached = false;
	tk2dBaseSprite mWidget;
	/// <summary>
	/// Found once only. With no child sprite, value stays 1 and writes are dropped.
	/// </summary>
	void Cache()
	{
		mCached = true;
		mWidget = GetComponentInChildren<tk2dBaseSprite>();
	}
	
	/// <summary>
	/// Alpha the tween starts from.
	/// </summary>
	public float from = 1f;
	
	/// <summary>
	/// Alpha the tween ends at.
	/// </summary>
	public float to = 1f;
	
	/// <summary>
	/// Tween's current value.
	/// </summary>
	[System.Obsolete("Use 'value' instead")]
	public float color { get { return this.value; } set { this.value = value; } }
	
	/// <summary>
	/// Proxies the alpha of the sprite's colour; the other channels are kept.
	/// </summary>
	public float value
	{
		get
		{
			if (!mCached)
			{
				Cache();
			}

			if (mWidget != null)
			{
				return mWidget.color.a;
			}
			return 1f;
		}
		set
		{
			if (!mCached)
			{
				Cache();
			}
			if (mWidget != null)
			{
				Color c = mWidget.color;
				c.a = value;
				mWidget.color = c;
			}
		}
	}

	/// <summary>
	/// Tween the value.
	/// </summary>
	
	protected override void OnUpdate (float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }
	
	/// <summary>
	/// Start the tweening operation.
	/// </summary>
	
	static public TweenAlphatk2d Begin (GameObject go, float duration, float alpha)
	{
		TweenAlphatk2d comp = UITweener.Begin<TweenAlphatk2d>(go, duration);
		// The start point is taken from the tween's current value.
		comp.from = comp.value;
		comp.to = alpha;
		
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
