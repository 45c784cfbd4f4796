// Stand-ins for the renderer effects EZCameraShake.CameraShaker and CameraEffect (ripple): they
// record the shakes and ripples they are asked for.
using System.Collections.Generic;
using UnityEngine;

public class CameraEffect : MonoBehaviour
{
	public readonly List<Vector3> Ripples = new List<Vector3>();
	public void CreareRippleClick(Vector3 position) { Ripples.Add(position); }
}

namespace EZCameraShake
{
	public class CameraShaker : MonoBehaviour
	{
		public int Shakes;
		public void ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime)
		{
			Shakes++;
			Debug.Log("[CameraShaker] ShakeOnce " + magnitude);
		}
	}
}
