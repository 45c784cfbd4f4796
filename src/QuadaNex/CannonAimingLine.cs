/*
 * Measures how far a segment can reach before touching a bubble. It casts 20-unit rays along the
 * local up of the segment and of its first two children, and returns the shortest of the three
 * distances.
 */
using UnityEngine;

namespace QuadaNex
{
    public class CannonAimingLine : MonoBehaviour
    {
        private Transform _transform;
        private Transform _lb;
        private Transform _rb;
        float _lenghtL;
        float _lenghtC;
        float _lenghtR;
        private RaycastHit2D _hit;

        private void Awake()
        {
            _transform = transform;
            _lb = _transform.GetChild(0);
            _rb = _transform.GetChild(1);
        }

        public float GetMaxLenght()
        {
            _lenghtL = CheckLenght(_lb);
            _lenghtC = CheckLenght(_transform);
            var length = Mathf.Min(_lenghtL, _lenghtC);
            _lenghtR = CheckLenght(_rb);
            return Mathf.Min(length, _lenghtR);
        }

        float CheckLenght(Transform ray)
        {
            _hit = Physics2D.Raycast(ray.position, ray.up, 20, 1 << LayerMask.NameToLayer("bubble"));
            if (_hit.collider != null)
            {
                return (_hit.point - (Vector2)ray.position).magnitude;
            }

            // A result of 100 means there is no bubble within the 20-unit reach; DrawAimingLine
            // treats any value above 90 as a miss.
            return 100f;
        }
    }
}
