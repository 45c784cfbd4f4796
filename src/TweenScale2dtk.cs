using UnityEngine;

/// <summary>
/// Tween the sprite's scale.
/// </summary>
[AddComponentMenu("2D Toolkit/Tween/TweenScale2dtk")]
public class TweenScale2dtk : UITweener {
	bool mCached = false;
	tk2dBaseSprite mWidget;
	/// <summary>
	/// Found once only. With no child sprite, value stays (1, 1, 1) and writes are dropped.
	/// </summary>
	void Cache()
	{
		mCached = true;
		mWidget = GetComponentInChildren<tk2dBaseSprite>();
	}
	
	/// <summary>
	/// Scale the tween starts from.
	/// </summary>
	public Vector3 from = Vector3.one;
	
	/// <summary>
	/// Scale the tween ends at.
	/// </summary>
	public Vector3 to = Vector3.one;
	
	/// <summary>
	/// Tween's current value.
	/// </summary>
	[System.Obsolete("Use 'value' instead")]
	public Vector3 color { get { return this.value; } set { this.value = value; } }
	
	/// <summary>
	/// Proxies the sprite's scale.
	/// </summary>
	public Vector3 value
	{
		get
		{
			if (!mCached)
			{
				Cache();
			}

			if (mWidget != null)
			{
				return mWidget.scale;
			}
			return Vector3.one;
		}
		set
		{
			if (!mCached)
			{
				Cache();
			}
			if (mWidget != null)
			{
				mWidget.scale = value;
			}
		}
	}

	/// <summary>
	/// Tween the value.
	/// </summary>
	
	protected override void OnUpdate (float factor, bool isFinished) { value = Vector3.Lerp(from, to, factor); }
	
	/// <summary>
	/// Start the tweening operation.
	/// </summary>
	
	static public TweenScale2dtk Begin (GameObject go, float duration, Vector3 scale)
	{
		TweenScale2dtk comp = UITweener.Begin<TweenScale2dtk>(go, duration);
		// The start point is taken from the tween's current value.
		comp.from = comp.value;
		comp.to = scale;
		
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
