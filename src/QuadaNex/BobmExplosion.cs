/*
 * Plays a pooled explosion effect. Spawn starts a coroutine that waits the given delay, moves the
 * object to the position, starts two particle systems and restarts two alpha tweens. After the
 * duration it parks the object at (1000,1000,1000) and frees it into pool 5. References are cached
 * on Start or on the first Spawn, whichever runs first.
 */
using UnityEngine;

namespace QuadaNex
{
	public class BobmExplosion : MonoBehaviour
	{
		//Private field
		private Transform _transform;
		private ParticleSystem _coloredParticleSystem;
		private ParticleSystem _whiteParticleSystem;
		private tk2dSprite _sprite;
		private TweenAlphatk2d _coloredTweenAlpha;
		private TweenAlphatk2d _whiteTweenAlpha;

		//UnityCallbacks
		private void Start()
		{
			Initialize();
		}

		//Private methods
		private void Initialize()
		{
			_transform = transform;
			_coloredParticleSystem = _transform.GetComponent<ParticleSystem>();
			// Depends on the prefab's child order: child 0 holds the white particles, child 1 the
			// sprite and the colored tween, and child 2 the white tween.
			_whiteParticleSystem = _transform.GetChild(0).GetComponent<ParticleSystem>();
			_sprite = _transform.GetChild(1).GetComponent<tk2dSprite>();
			_coloredTweenAlpha = _transform.GetChild(1).GetComponent<TweenAlphatk2d>();
			_whiteTweenAlpha = _transform.GetChild(2).GetComponent<TweenAlphatk2d>();
		}

		//Spawn
		public void Spawn(Vector3 position, int color, float delay, float duration)
		{
			// A pooled instance can receive Spawn before Unity calls Start, so the cache is filled
			// here on demand.
			if (_transform == null)
			{
				Initialize();
			}

			StartCoroutine(Despawn(position, delay, duration));
		}

		//Despawn
		private System.Collections.IEnumerator Despawn(Vector3 position, float delay, float duration)
		{
			yield return new WaitForSeconds(delay);
			_transform.position = position;
			_coloredParticleSystem.Play();
			_whiteParticleSystem.Play();
			_coloredTweenAlpha.ResetToBeginning();
			_coloredTweenAlpha.PlayForward();
			_whiteTweenAlpha.ResetToBeginning();
			_whiteTweenAlpha.PlayForward();

			yield return new WaitForSeconds(duration);
			_transform.position = new Vector3(1000f, 1000f, 1000f);

			//Sent this object to free objects
			var fatherTransform = PoolCollection.GetPool(5);
			fatherTransform.FreeElement(_transform);
		}
	}
}
