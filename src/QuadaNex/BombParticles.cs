/*
 * Drives a pooled particle effect. Spawn moves it to a position and restarts emission from a
 * cleared state. Despawn stops emission and detaches it, then after a delay parks it at
 * (1000,1000,1000) and frees it into pool 4.
 */
using UnityEngine;

namespace QuadaNex
{
	public class BombParticles : MonoBehaviour
	{
		//Private field
		private Transform _transform;
		private ParticleSystem _particleSystem;

		//UnityCallbacks
		private void Start()
		{
			Initialize();
		}

		//Private methods
		private void Initialize()
		{
			_transform = transform;
			_particleSystem = _transform.GetComponent<ParticleSystem>();
			_particleSystem.Stop();
			_particleSystem.Clear();
		}

		//Spawn
		public void Spawn(Vector3 position)
		{
			if (_transform == null)
			{
				Initialize();
			}

			_transform.position = position;

			// Clearing before Play drops any particles left over from the previous use of this
			// pooled instance.
			_particleSystem.Clear();
			_particleSystem.Play();
		}

		//Despawn
		public void Despawn(float delay)
		{
			_particleSystem.Stop();
			// Unparented at once, so during the delay it sits at the scene root, independent of
			// its former parent.
			_transform.parent = null;
			StartCoroutine(DespawnCoroutine(delay));
		}

		private System.Collections.IEnumerator DespawnCoroutine(float delay)
		{
			yield return new WaitForSeconds(delay);

			_transform.position = new Vector3(1000f, 1000f, 1000f);

			//Sent this object to free objects
			var fatherTransform = PoolCollection.GetPool(4);
			fatherTransform.FreeElement(_transform);
		}
	}
}
