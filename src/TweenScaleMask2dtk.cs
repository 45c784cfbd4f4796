/*
 * Tweens the size of the first tk2dUIMask found on this object or its children, and rebuilds the
 * mask after each write. UITweener supplies the factor, and OnUpdate lerps from to to; the z of to
 * is dropped when it converts to a Vector2. Begin gets the tweener through UITweener.Begin and
 * takes the current size as the start. For a duration of zero or less, Begin samples the end at
 * once and disables the tweener.
 */
using UnityEngine;

/// <summary>
/// Tween the object's scale.
/// </summary>
[AddComponentMenu("2D Toolkit/Tween/TweenScaleMask2dtk")]
public class TweenScaleMask2dtk : UITweener {
	bool mCached = false;
	tk2dUIMask mWidget;
	/// <summary>
	/// mCached becomes true even when no mask is found, so a missing mask is never searched for
	/// again.
	/// </summary>
	void Cache()
	{
		mCached = true;
		mWidget = GetComponentInChildren<tk2dUIMask>();
	}
	
	/// <summary>
	/// Size the tween starts from.
	/// </summary>
	public Vector2 from = Vector2.one;
	
	/// <summary>
	/// Size the tween ends at.
	/// </summary>
	public Vector3 to = Vector2.one;
	

	public Vector2 value
	{
		get
		{
			if (!mCached)
			{
				Cache();
			}

			if (mWidget != null)
			{
				return mWidget.size;
			}
			// With no mask the getter returns (1,1), and setting the value does nothing. In that
			// case Begin starts the tween from (1,1).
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
				mWidget.size = value;
				mWidget.Build();
			}
		}
	}

	/// <summary>
	/// Tween the value.
	/// </summary>
	
	protected override void OnUpdate (float factor, bool isFinished) { value = Vector2.Lerp(from, to, factor); }
	
	/// <summary>
	/// Start the tweening operation.
	/// </summary>
	
	static public TweenScaleMask2dtk Begin (GameObject go, float duration, Vector2 scale)
	{
		TweenScaleMask2dtk comp = UITweener.Begin<TweenScaleMask2dtk>(go, duration);
		comp.from = comp.value;
		comp.to = scale;
		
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
