/*
 * Plays a pooled colored explosion. Spawn tints the colored particle system and the sprite with
 * the bubble color at the given index. A coroutine then waits the delay, places the effect, starts
 * both particle systems and restarts both alpha tweens. After the duration it parks the object at
 * (1000,1000,1000) and frees it into pool 1.
 */
using UnityEngine;

namespace QuadaNex
{
	public class Explosion : MonoBehaviour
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
			_whiteParticleSystem = _transform.GetChild(0).GetComponent<ParticleSystem>();
			_sprite = _transform.GetChild(1).GetComponent<tk2dSprite>();
			_coloredTweenAlpha = _transform.GetChild(1).GetComponent<TweenAlphatk2d>();
			_whiteTweenAlpha = _transform.GetChild(2).GetComponent<TweenAlphatk2d>();
		}

		//Spawn
		public void Spawn(Vector3 position, int color, float delay, float duration)
		{
			if (_transform == null)
			{
				Initialize();
			}

			//Set color
			var sprite = _sprite;
			// color indexes ColorManager's bubble color list, so it must be in range. The tint
			// applies immediately, while positioning and playback wait for the delay.
			var color1 = ColorManager.Instance._bubbleColors[color];
			_coloredParticleSystem.startColor = color1;
			sprite.color = color1;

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
			var fatherTransform = PoolCollection.GetPool(1);
			fatherTransform.FreeElement(_transform);
		}
	}
}
