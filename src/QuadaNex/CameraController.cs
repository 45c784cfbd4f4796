/*
 * Drives two camera effects on request: a shake run at the same moment on every configured shaker,
 * and a ripple at a given position, passed to the wave effect script. Both are public so that
 * other code can trigger them through the singleton.
 */
using UnityEngine;
using Sirenix.OdinInspector;

namespace QuadaNex
{
    public class CameraController : MonoSingleton<CameraController>
    {
        [InfoBox("Скрипты эффекта тряски")] [SerializeField] EZCameraShake.CameraShaker[] _cameraShakers;
        [InfoBox("Скрипт эффекта волны")] [SerializeField] CameraEffect _cameraEffect;
        [FoldoutGroup("Тряска камеры")]
        [InfoBox("Интенсивность стряски")]
        [SerializeField]
        float _magnitude = 0.5f;
        [FoldoutGroup("Тряска камеры")]
        [InfoBox("Резкость тряски (чем значение ниже - плавнее, выше - резче)")]
        [SerializeField]
        float _roughness = 0.5f;
        [FoldoutGroup("Тряска камеры")]
        [InfoBox("Скорость тряски")]
        [SerializeField]
        float _fadeInTime = 0.5f;
        [FoldoutGroup("Тряска камеры")]
        [InfoBox("Продолжительность тряски")]
        [SerializeField]
        float _fadeOutTime = 0.5f;

        void Start()
        {

        }

        /// <summary>
        /// Every shaker receives one shake with the same four inspector values, so all cameras
        /// shake in step.
        /// </summary>
        public void CamerasShaker()
        {
            foreach (var item in _cameraShakers)
            {
                item.ShakeOnce(_magnitude, _roughness, _fadeInTime, _fadeOutTime);
            }
        }

        public void RippleEffect(Vector3 position)
        {
            _cameraEffect.CreareRippleClick(position);
        }
    }
}
