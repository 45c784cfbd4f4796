/*
 * Toggles this object's MeshRenderer on and off at a fixed interval by scheduling BlinkMethod with
 * InvokeRepeating; StopBlink cancels the schedule and leaves the renderer visible.
 */
using UnityEngine;

namespace QuadaNex
{
    public class Blink : MonoBehaviour
    {
        [SerializeField] private bool runOnStart;

        [SerializeField] private float _delay = 0.1f;

        private MeshRenderer _cachedRenderer;

        private void Awake()
        {
            _cachedRenderer = GetComponent<MeshRenderer>();
            // Awake and OnEnable both run on first activation, and the IsInvoking check in
            // StartBlink keeps this from scheduling twice.
            if (runOnStart)
            {
                StartBlink();
            }
        }

        private void OnEnable()
        {
            _cachedRenderer = GetComponent<MeshRenderer>();
            if (runOnStart)
            {
                StartBlink();
            }
        }

        public void StartBlink()
        {
            StartBlink(0);
        }

        public void StartBlink(float delay)
        {
            if (!IsInvoking())
            {
                // The first toggle comes after delay seconds, then one every _delay seconds, so
                // 0.1 gives five on/off cycles per second.
                InvokeRepeating("BlinkMethod", delay, _delay);
            }
        }

        public void StopBlink()
        {
            CancelInvoke();
            if (_cachedRenderer == null)
            {
                _cachedRenderer = GetComponent<MeshRenderer>();
            }

            _cachedRenderer.enabled = true;
        }

        private void BlinkMethod()
        {
            _cachedRenderer.enabled = !_cachedRenderer.enabled;
        }
    }
}
