/*
 * Runs a pooled bounce visual. Spawn places it at x = ±5.83, chosen by the sign of the given x,
 * keeps y, and replays its own alpha and scale tweens. It also plays sound clip 12. Despawn parks
 * the object far away and frees it to pool 3.
 */
using UnityEngine;

namespace QuadaNex
{
    public class BounceEffect : MonoBehaviour
    {
        private Transform _transform;
        private TweenAlphatk2d _tweenAlpha;
        private TweenScale2dtk _tweenScale;
        private Pool _pool;
        private float _shiftXPosition;
        private float _shiftRightPosition;

        private void Start()
        {
            Initialize();
        }

        private void Initialize()
        {
            _transform = transform;
            _tweenAlpha = _transform.GetComponent<TweenAlphatk2d>();
            _tweenScale = _transform.GetComponent<TweenScale2dtk>();
            _pool = PoolCollection.GetPool(3);
            _shiftXPosition = 5.83f;
        }

        public void Spawn(Vector3 position)
        {
            // Spawn can run before Start, so the references are initialized lazily here.
            if (_transform == null)
            {
                Initialize();
            }

            // For example, x = 2 gives 5.83 and x = -2 gives -5.83; x = 0 counts as the left side
            // and gives -5.83.
            _transform.position = new Vector3(_shiftXPosition * (position.x > 0 ? 1 : -1), position.y, 0.1f);
            _tweenAlpha.ResetToBeginning();
            _tweenAlpha.PlayForward();
            _tweenScale.ResetToBeginning();
            _tweenScale.PlayForward();
            SoundController.Instance.PlayClip(12);
        }

        public void Despawn()
        {
            _transform.position = new Vector3(500f, 500f, 500f);
            _pool.FreeElement(_transform);
        }
    }
}
