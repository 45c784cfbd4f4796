using UnityEngine;

/// <summary>
/// Tween the sliced sprite's dimensions.
/// </summary>
[AddComponentMenu("2D Toolkit/Tween/TweenScaleSliced2dtk")]
public class TweenScaleSliced2dtk : UITweener {
	bool mCached = false;
	tk2dSlicedSprite mWidget;
	/// <summary>
	/// Looked up once only. With no child sliced sprite, value stays (1, 1, 1) and writes are
	/// dropped, even if a sprite is added later.
	/// </summary>
	void Cache()
	{
		mCached = true;
		mWidget = GetComponentInChildren<tk2dSlicedSprite>();
	}
	
	/// <summary>
	/// Dimensions the tween starts from.
	/// </summary>
	
	public Vector3 from = Vector3.one;
	
	/// <summary>
	/// Dimensions the tween ends at.
	/// </summary>
	public Vector3 to = Vector3.one;
	
	/// <summary>
	/// Tween's current value.
	/// </summary>
	[System.Obsolete("Use 'value' instead")]
	public Vector3 color { get { return this.value; } set { this.value = value; } }
	
	/// <summary>
	/// Reads and writes the first child sliced sprite's dimensions. Every tween step writes through
	/// here.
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
				return mWidget.dimensions;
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
				mWidget.dimensions = value;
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
	
	static public TweenScaleSliced2dtk Begin (GameObject go, float duration, Vector3 scale)
	{
		TweenScaleSliced2dtk comp = UITweener.Begin<TweenScaleSliced2dtk>(go, duration);
		// Begin takes the sprite's current dimensions as the start, so a new call continues from
		// wherever the sprite is.
		comp.from = comp.value;
		comp.to = scale;
		
		// A zero or negative duration applies the end value at once and disables the component.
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
