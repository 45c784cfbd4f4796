// Replacement for EasyTouch (HedgehogTeam), the touch input plug-in: the host feeds one finger
// (down, move, up); the scene's EasyTouch object raises touch start, touch down every frame while
// held, touch up, and a simple tap whose pickedObject is found through the registered cameras on
// the 3D pick layers when auto-select is on. BoxCollider stands in for the 3D collider it picks.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityEngine
{
	/// <summary>3D box collider, only as the pick target of touches.</summary>
	public class BoxCollider : Component
	{
		public Vector3 size = Vector3.one;
	}
}

namespace HedgehogTeam.EasyTouch
{
	public class Gesture
	{
		public Vector2 startPosition;
		public Vector2 position;
		public GameObject pickedObject;
	}

	public class EasyTouch : MonoBehaviour
	{
		public delegate void TouchHandler(Gesture gesture);

		public static event TouchHandler On_TouchStart;
		public static event TouchHandler On_TouchDown;
		public static event TouchHandler On_TouchUp;
		public static event TouchHandler On_SimpleTap;

		private static readonly List<Camera> _cameras = new List<Camera>();
		private static LayerMask _pickableLayers3D = 1;
		private static bool _autoSelect = true;
		private static bool _autoUpdatePickedObject = true;
		private static Gesture _finger;
		private static float _downTime;
		private static bool _moved;

		/// <summary>Longest touch, in seconds, that still counts as a tap.</summary>
		public const float TapTime = 0.3f;

		public static IList<Camera> Cameras { get { return _cameras.AsReadOnly(); } }
		public static bool AutoUpdatePickedObject { get { return _autoUpdatePickedObject; } }

		public static void AddCamera(Camera cam, bool guiCam = false) { if (!_cameras.Contains(cam)) _cameras.Add(cam); }
		public static void RemoveCamera(Camera cam) { _cameras.Remove(cam); }
		public static void SetEnableAutoSelect(bool enable) { _autoSelect = enable; }
		public static void SetAutoUpdatePickedObject(bool value) { _autoUpdatePickedObject = value; }
		public static LayerMask Get3DPickableLayer() { return _pickableLayers3D; }
		public static void Set3DPickableLayer(LayerMask mask) { _pickableLayers3D = mask; }

		/// <summary>Host: clears cameras, layers and the finger for a new run.</summary>
		public static void ResetInput(LayerMask pickable)
		{
			_cameras.Clear();
			_pickableLayers3D = pickable;
			_autoSelect = true;
			_autoUpdatePickedObject = true;
			_finger = null;
		}

		public static void FingerDown(Vector2 position)
		{
			_finger = new Gesture { startPosition = position, position = position, pickedObject = _autoSelect ? Pick(position) : null };
			_downTime = Time.time;
			_moved = false;
			Raise(On_TouchStart);
		}

		public static void FingerMove(Vector2 position)
		{
			if (_finger == null) return;
			_finger.position = position;
			_moved |= (position - _finger.startPosition).magnitude > 10f;
		}

		public static void FingerUp()
		{
			if (_finger == null) return;
			Raise(On_TouchUp);
			if (!_moved && Time.time - _downTime <= TapTime) Raise(On_SimpleTap);
			_finger = null;
		}

		private void Update()
		{
			if (_finger != null) Raise(On_TouchDown);
		}

		private static void Raise(TouchHandler handler)
		{
			if (handler == null || _finger == null) return;
			var gesture = new Gesture { startPosition = _finger.startPosition, position = _finger.position, pickedObject = _finger.pickedObject };
			if (_autoUpdatePickedObject && _autoSelect) gesture.pickedObject = Pick(gesture.position);
			handler(gesture);
		}

		/// <summary>The nearest box on a pickable layer under the screen point, through each camera.</summary>
		private static GameObject Pick(Vector2 screen)
		{
			foreach (var cam in _cameras.Where(c => c && c.isActiveAndEnabled))
			{
				Vector3 point = cam.ScreenToWorldPoint(screen);
				var hit = Object.FindObjectsOfType<BoxCollider>()
					.Where(b => (_pickableLayers3D.value & (1 << b.gameObject.layer)) != 0)
					.Where(b =>
					{
						Vector3 c = b.transform.position, e = Vector3.Scale(b.size, b.transform.lossyScale) / 2;
						return System.Math.Abs(point.x - c.x) <= e.x && System.Math.Abs(point.y - c.y) <= e.y;
					})
					.OrderBy(b => b.transform.position.z).FirstOrDefault();
				if (hit != null) return hit.gameObject;
			}
			return null;
		}
	}
}
