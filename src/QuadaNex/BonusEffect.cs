/*
 * Runs a pooled bonus visual. Spawn tints the first child's tk2dSprite with a bubble color and
 * starts a coroutine. After the delay, the coroutine moves the object to the given position and
 * replays the child's alpha and scale tweens. After the duration, it parks the object at a distant
 * position and returns it to pool 6.
 */
using System.Collections;
using UnityEngine;

namespace QuadaNex
{
    public class BonusEffect : MonoBehaviour
    {
        private Transform _transform;
        private tk2dSprite _sprite;
        private TweenAlphatk2d _bonusTweenAlpha;
        private TweenScale2dtk _bonusTweenScale;

        private void Start()
        {
            Initialize();
        }

        private void Initialize()
        {
            _transform = transform;
            _sprite = _transform.GetChild(0).GetComponent<tk2dSprite>();
            _bonusTweenAlpha = _transform.GetChild(0).GetComponent<TweenAlphatk2d>();
            _bonusTweenScale = _transform.GetChild(0).GetComponent<TweenScale2dtk>();
        }

        public void Spawn(Vector3 position, int color, float delay, float duration)
        {
            // Spawn can be called before Start has run, so the references are filled in lazily
            // here.
            if (_transform == null)
            {
                Initialize();
            }

            // The color argument indexes ColorManager's bubble color list.
            _sprite.color = ColorManager.Instance._bubbleColors[color];
            StartCoroutine(Despawn(position, delay, duration));
        }

        private IEnumerator Despawn(Vector3 position, float delay, float duration)
        {
            yield return new WaitForSeconds(delay);
            _transform.position = position;
            _bonusTweenAlpha.ResetToBeginning();
            _bonusTweenAlpha.PlayForward();
            _bonusTweenScale.ResetToBeginning();
            _bonusTweenScale.PlayForward();

            yield return new WaitForSeconds(duration);
            // The object is moved away before being freed, so an idle pooled object stays out of
            // view.
            _transform.position = new Vector3(1000, 1000, 1000);
            PoolCollection.GetPool(6).FreeElement(_transform);
        }
    }
}
