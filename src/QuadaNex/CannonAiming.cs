/*
 * Turns a touch drag into an aiming path for the ball cannon and fires along it when the touch is
 * released. The touch handlers set a drag vector, and CalculateAimingLine casts it from the player
 * as a ray that bounces off border colliders until it meets a bubble. DrawAimingLine then lays
 * pooled line segments along the resulting points and places the target sprite where the last
 * segments first reach a bubble. On release, Shoot hides the preview and passes the last computed
 * point list to BallsCannon.
 */
using System.Collections.Generic;
using UnityEngine;
using HedgehogTeam.EasyTouch;
using Sirenix.OdinInspector;

namespace QuadaNex
{
    public class CannonAiming : MonoSingleton<CannonAiming>
    {
        [FoldoutGroup("Настройка игрока")]
        [InfoBox("Трансформ игрока")]
        [SerializeField]
        private Transform _playerTransform;
        [FoldoutGroup("Настройка игрока")]
        [InfoBox("Трансформ прицела")]
        [SerializeField]
        private Transform _targetTransform;
        private tk2dSprite _targetSpritre;
        [FoldoutGroup("Настройка игрока")]
        [InfoBox("Трансформ пунктирной линии прицеливания")]
        [SerializeField]
        private GameObject _aimingLine;
        [FoldoutGroup("Настройка игрока")]
        [InfoBox("Смещение цели от точки соприкосновения (для эффекта ширины шаров)")]
        [SerializeField]
        private float _shiftingTarget = 0.7f;
        [FoldoutGroup("Настройка игрока")]
        [InfoBox("Камера с которой детектим нпозицию мышки")]
        [SerializeField]
        private Camera _camera;
        [FoldoutGroup("Настройка игрока")]
        [InfoBox("Максимальное расстояние по высоте от точки выстрела до крайней точки прицеливаиня (блокирует прицеливание вниз)")]
        [SerializeField]
        private float _yRange = 1f;
        private Ray2D _ray;
        private RaycastHit2D _hitWall;
        private RaycastHit2D _hitBall;

        public Vector3 GunPosition
        {
            get { return _playerTransform.position; }
        }

        private Vector3 _hiddenPosition;
        private List<GameObject> _lineSegments = new List<GameObject>();
        private bool _shtotEnabled;
        
        private Vector3 _mousePosition;
		/// <summary>
		/// This is the current drag threshold. Each touch start resets it to the full swipe length,
		/// and it drops to the minimal length once aiming begins. With the defaults, a drag must
		/// pass 200 to start aiming but only stops below 60.
		/// </summary>
		private float _aimingTouchLengthCurrentf;
        [FoldoutGroup("Настройка игрока")]
        [InfoBox("Длина свайпа для прицеливания")]
        [SerializeField]
        private float _aimingTouchLength = 200f;
        [FoldoutGroup("Настройка игрока")]
        [InfoBox("Длина свайпа для отключения прицеливания")]
        [SerializeField]
        private float _aimingTouchLengthMinimal = 60f;
        private GameController _gameController;
        private ColorManager _colorManager;
        private BallsFactory Factory;

        private void Start()
        {
            _gameController = MonoSingleton<GameController>.Instance;
            _colorManager = MonoSingleton<ColorManager>.Instance;
            Factory = MonoSingleton<BallsFactory>.Instance;
            _targetSpritre = _targetTransform.GetComponent<tk2dSprite>();
            _hiddenPosition = new Vector3(-1000, -1000, -1f);
        }

		List<Vector2> _listHitWalls;
		List<Vector3> _listHitWallsLocal;
        bool _ballDetected;
        int _counterShoot;
        bool firstTap;
        void CalculateAimingLine()
        {
            // The y of the drag is raised to at least _yRange so the ray always points upward.
            // With the default of 1, a drag of (50, -30) becomes (50, 1), which is close to
            // horizontal.
            if (_mousePosition.y < _yRange)
                _mousePosition = new Vector3(_mousePosition.x, _yRange, 0);

            _ray = new Ray2D(_playerTransform.position, _mousePosition);
            _listHitWalls = new List<Vector2>();
            _listHitWallsLocal = new List<Vector3>();

			// The point list starts with the ray origin, so segment i runs from point i to point
			// i+1, and N points draw N-1 segments.
			_listHitWalls.Add(_ray.origin);
            _listHitWalls.AddRange(RaycastRecursive(_ray));
            _listHitWalls.ForEach((Vector2 v) =>
            {
                _listHitWallsLocal.Add(v);
            });
            
            PrepareLines(_listHitWallsLocal.Count);
            _ballDetected = false;
            for (int i = 0; i < _listHitWallsLocal.Count - 1; i++)
            {
                // Only the last two segments (i >= Count - 3) are checked against bubbles for
                // placing the target. Earlier segments are drawn at full length. The loop stops
                // once a segment has placed the target.
                DrawAimingLine(_lineSegments[i], _listHitWallsLocal[i], _listHitWallsLocal[i + 1], i >= _listHitWallsLocal.Count - 3);
                if (_ballDetected)
                {
                    break;
                }
            }            
        }

        List<Vector2> RaycastRecursive(Ray2D ray)
        {
            var list = new List<Vector2>();
            // Both casts reach 20 units. A bubble hit anywhere within that reach ends the path
            // first, even when a border is nearer, and a zero direction also ends it. If neither
            // layer is hit, nothing is added and the recursion stops.
            _hitWall = Physics2D.Raycast(ray.origin, ray.direction, 20, 1 << LayerMask.NameToLayer("border"));
            _hitBall = Physics2D.Raycast(ray.origin, ray.direction, 20, 1 << LayerMask.NameToLayer("bubble"));
            if (_hitBall.collider != null || ray.direction.Equals(Vector2.zero))
            {
                Debug.DrawLine(ray.origin, _hitBall.point, Color.blue);
                list.Add(_hitBall.point);
                return list;
            }

			if (_hitWall.collider != null)
			{
				Debug.DrawLine(ray.origin, _hitWall.point, Color.red);
				Vector2 dir = FindOppositePoint(ray.origin, _hitWall.point) - _hitWall.point;
				list.Add(_hitWall.point);
				// The bounced ray starts one unit along the new direction from the hit point,
				// which moves its origin off the border it just hit.
				list.AddRange(RaycastRecursive(new Ray2D(_hitWall.point + dir.normalized, dir)));
            }
            return list;
        }

        /// <summary>
        /// Mirrors p across the horizontal line through pline, giving (p.x, 2*pline.y - p.y).
        /// Subtracting the hit point flips x and keeps y, which is a bounce off a vertical wall.
        /// For example, origin (0,0) and hit (2,4) give the direction (-2,4).
        /// </summary>
        Vector2 FindOppositePoint(Vector2 p, Vector2 pline)
        {
            var pb = new Vector2(p.x, pline.y);
            return pb * 2 - p;
        }

        void PrepareLines(int count)
        {
            // Adds only the segments that are missing, then hides all of them; DrawAimingLine
            // re-activates the ones it uses.
            var length = count - _lineSegments.Count;
            
            for (int i = 0; i < length; i++)
            {
                var go = Instantiate(_aimingLine);
                go.transform.parent = _playerTransform;
                go.transform.localScale = Vector3.one;
                go.transform.name = string.Format("AimingLine_{0}", _lineSegments.Count);
                _lineSegments.Add(go);
            }
            _lineSegments.ForEach((obj) => obj.SetActive(false));
        }

        void DrawAimingLine(GameObject line, Vector2 start, Vector2 end, bool colliderEnabled)
        {
            line.transform.position = start;
            line.transform.up = end - start;
            line.SetActive(true);
            // Segments that are not near the end are stretched over the full distance to the next
            // point, multiplied by 333 to get the sprite height.
            if (!colliderEnabled)
            {
                line.transform.GetComponent<tk2dTiledSprite>().dimensions = new Vector2(350f, (end - start).magnitude * 333f);
                return;
            }
            var length = line.GetComponent<CannonAimingLine>().GetMaxLenght();
            // GetMaxLenght returns 100 when none of its three rays hits a bubble, so any value
            // above 90 means this segment is drawn in full.
            if (length > 90f)
            {
                line.transform.GetComponent<tk2dTiledSprite>().dimensions = new Vector2(350f, (end - start).magnitude * 333f);
                return;
            }
            // Pulls the target back from the contact point by _shiftingTarget, with a floor of
            // 0.1. A nearest hit at 3.2 with the default 0.7 gives a segment length and target
            // offset of 2.5.
            length -= _shiftingTarget;
            if (length <= 0f) length = 0.1f;
            line.transform.GetComponent<tk2dTiledSprite>().dimensions = new Vector2(350f, length * 333f);
            _targetTransform.position = start;
            _targetTransform.up = end - start;
            _targetTransform.Translate(0, length, 0, Space.Self);

            _ballDetected = true;
        }

        public void SetTargetColor(int color)
        {
            _targetSpritre.color = _colorManager._bubbleColors[color];
        }

        /// <summary>
        /// Returns the list itself, not a copy. The next CalculateAimingLine builds a new list
        /// instead of changing the returned one.
        /// </summary>
        public List<Vector3> Shoot()
        {
            _lineSegments.ForEach((obj) => obj.SetActive(false));
            _targetTransform.position = _hiddenPosition;

            return _listHitWallsLocal;
        }

        #region Input
        private void OnEnable()
        {
            EasyTouch.On_TouchStart += On_TouchStart;
            EasyTouch.On_TouchDown += On_TouchDown;
            EasyTouch.On_TouchUp += On_TouchUp;
        }

        private void OnDisable()
        {
            EasyTouch.On_TouchStart -= On_TouchStart;
            EasyTouch.On_TouchDown -= On_TouchDown;
            EasyTouch.On_TouchUp -= On_TouchUp;
        }

        private void OnDestroy()
        {
            EasyTouch.On_TouchStart -= On_TouchStart;
            EasyTouch.On_TouchDown -= On_TouchDown;
            EasyTouch.On_TouchUp -= On_TouchUp;
        }
        private void On_TouchStart(Gesture gesture)
        {
			_aimingTouchLengthCurrentf = _aimingTouchLength;
            MonoSingleton<GUIController>.Instance.HideHowto();
        }

        private void On_TouchDown(Gesture gesture)
        {
            if (Factory.IsFactoring() && MonoSingleton<BallsCannon>.Instance._canShoot)
            {
                // The drag is taken as start minus current position, so the aim points opposite to
                // the finger's motion.
                _mousePosition = gesture.startPosition - gesture.position;
				if (_mousePosition.magnitude > _aimingTouchLengthCurrentf)
				{
                    _aimingTouchLengthCurrentf = _aimingTouchLengthMinimal;
					CalculateAimingLine();
				}
				else
				{
					_lineSegments.ForEach((obj) => obj.SetActive(false));
					_targetTransform.position = _hiddenPosition;
				}
            }
        }

        private void On_TouchUp(Gesture gesture)
        {
			if (_mousePosition.magnitude > _aimingTouchLengthCurrentf)
			{
				if (BallsTrap._gameOver == false && BallsTrap._win == false)
				{
					if (Factory.IsFactoring() && MonoSingleton<BallsCannon>.Instance._canShoot)
					{
						MonoSingleton<SoundController>.Instance.PlayClip(9);
						MonoSingleton<BallsCannon>.Instance.Shoot(Shoot());
                        MonoSingleton<GUIController>.Instance.HideHowto();
                        
                        _counterShoot++;
                        // This is an equality check, not a modulo, so banners are reloaded only on
                        // the third shot made by this instance.
                        if(_counterShoot == 3)
                        {
                            MonoSingleton<AdsController>.Instance.ReloadBanners();
                        }
					}
				}
			}
        }

        #endregion
    }
}
