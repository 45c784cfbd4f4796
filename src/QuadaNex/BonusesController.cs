using System.Collections;
using UnityEngine;

namespace QuadaNex
{
    public class BonusesController : MonoSingleton<BonusesController>
    {
        private LevelsManager _levelsManager;
        private float _oldSpeed;

        private void Start()
        {
            _levelsManager = LevelsManager.Instance;
        }

        public void PauseEffect(float delay)
        {
            StartCoroutine(PauseEffectCoroutine(delay));
        }

        public IEnumerator PauseEffectCoroutine(float delay)
        {
            // The pause flag is cleared when the first coroutine ends, so overlapping pauses
            // finish early.
            _levelsManager.CurrentBezierPath.PauseBonusEffect = true;
            yield return new WaitForSeconds(delay);
            _levelsManager.CurrentBezierPath.PauseBonusEffect = false;
        }

        public void RollbackEffect(float delay, float speed)
        {
            StartCoroutine(RollbackEffectCoroutine(delay, speed));
        }

        public IEnumerator RollbackEffectCoroutine(float delay, float speed)
        {
            // Overlapping rollbacks are unsafe to stack: the second call saves the already changed
            // speed, so the original speed is lost once both end.
            _oldSpeed = _levelsManager.CurrentBezierPath.BallsSpeed;
            _levelsManager.CurrentBezierPath.BallsSpeed = speed;
            yield return new WaitForSeconds(delay);
            _levelsManager.CurrentBezierPath.BallsSpeed = _oldSpeed;
        }
    }
}
