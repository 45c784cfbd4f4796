/*
 * Applies timed bonus effects to LevelsManager's current Bezier path. A pause sets the path's
 * PauseBonusEffect flag and a rollback replaces its BallsSpeed, each for a given number of
 * seconds. Both run as coroutines on this singleton, and counters are shared between overlapping
 * calls.
 */
using System.Collections;
using UnityEngine;

namespace QuadaNex
{
    public class BonusesController : MonoSingleton<BonusesController>
    {
        private LevelsManager _levelsManager;
        private float _oldSpeed;
        private int _pauses;
        private int _rollbacks;

        private void Start()
        {
            // The effect coroutines read _levelsManager, so Start must have run before any effect
            // is triggered.
            _levelsManager = LevelsManager.Instance;
        }

        public void PauseEffect(float delay)
        {
            StartCoroutine(PauseEffectCoroutine(delay));
        }

        public IEnumerator PauseEffectCoroutine(float delay)
        {
            // The pause flag is cleared when the last of overlapping pauses ends.
            _pauses++;
            _levelsManager.CurrentBezierPath.PauseBonusEffect = true;
            yield return new WaitForSeconds(delay);
            // The path is read again after the wait, so if CurrentBezierPath changed meanwhile,
            // the flag is cleared on the new path rather than the one that was paused.
            if (--_pauses == 0) _levelsManager.CurrentBezierPath.PauseBonusEffect = false;
        }

        public void RollbackEffect(float delay, float speed)
        {
            StartCoroutine(RollbackEffectCoroutine(delay, speed));
        }

        public IEnumerator RollbackEffectCoroutine(float delay, float speed)
        {
            // Overlapping rollbacks keep the speed saved by the first, restored when the last ends.
            if (_rollbacks++ == 0) _oldSpeed = _levelsManager.CurrentBezierPath.BallsSpeed;
            _levelsManager.CurrentBezierPath.BallsSpeed = speed;
            yield return new WaitForSeconds(delay);
            // The same re-read applies here: a path swapped during the wait receives the saved
            // speed.
            if (--_rollbacks == 0) _levelsManager.CurrentBezierPath.BallsSpeed = _oldSpeed;
        }
    }
}
