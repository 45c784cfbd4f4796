using UnityEngine;

/// <summary>
/// Tween the sprite's colour.
/// </summary>
[AddComponentMenu("2D Toolkit/Tween/TweenColortk2d")]
public class TweenColortk2d : UITweener {
	bool mCached = false;
	tk2dBaseSprite mWidget;
	/// <summary>
	/// Found once only. With no child sprite, value stays white and writes are dropped.
	/// </summary>
	void Cache()
	{
		mCached = true;
		mWidget = GetComponentInChildren<tk2dBaseSprite>();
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
	/// Proxies the sprite's colour.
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
				return mWidget.color;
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
				mWidget.color = value;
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
	
	static public TweenColortk2d Begin (GameObject go, float duration, Color color)
	{
		TweenColortk2d comp = UITweener.Begin<TweenColortk2d>(go, duration);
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
