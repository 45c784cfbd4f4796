using System.Collections;
using UnityEngine;

namespace QuadaNex
{
	/// <summary>
	/// Pooled "+score" that grows where a ball burst, adds the score and goes back to pool 2.
	/// </summary>
	public class VisualizeScore : MonoBehaviour
	{
		[SerializeField] private float _showTime = 0.8f;

		private Transform _transform;
		private tk2dTextMesh _textMesh;
		private TweenScaleText2dtk _tweenScale;

		private void Initialize()
		{
			_transform = transform;
			_textMesh = GetComponentInChildren<tk2dTextMesh>();
			_tweenScale = GetComponent<TweenScaleText2dtk>();
		}

		/// <summary>
		/// The flag is passed on by the caller and not used here.
		/// </summary>
		public void Show(Vector3 position, int score, bool flag)
		{
			if (_transform == null)
			{
				Initialize();
			}

			_transform.position = position;
			_textMesh.text = "+" + score;
			_tweenScale.ResetToBeginning();
			_tweenScale.PlayForward();
			GUIController.Instance.AddScore(score);
			StartCoroutine(Despawn());
		}

		private IEnumerator Despawn()
		{
			yield return new WaitForSeconds(_showTime);
			_transform.position = new Vector3(1000f, 1000f, 1000f);
			PoolCollection.GetPool(2).FreeElement(_transform);
		}
	}
}
