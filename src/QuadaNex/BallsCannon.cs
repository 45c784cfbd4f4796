using System;
using System.Collections.Generic;
using UnityEngine;
using Opencoding.Console;
using Sirenix.OdinInspector;

namespace QuadaNex
{
	/// <summary>
	/// Shows three balls: the loaded bullet, the next one and the one after it, and launches pooled
	/// balls from the trunk.
	/// </summary>
	public class BallsCannon : MonoSingleton<BallsCannon>
	{
		#region Публичные поля

		//пуля-шар с цветом, ожидания выстрела
		[InfoBox("Префаб направляющего выстрела")]
		public Transform _trunk;

		[InfoBox("Спрайт шара-пули")]
		[SerializeField]
		private Transform _bulletTransform;
		private tk2dSprite _bulletSprite;
		private TweenPosition _bulletTweenPosition;

		[InfoBox("Спрайт следующего шара")]
		[SerializeField]
		private Transform _nextBallTransform;
		private tk2dSprite _nextBallSprite;
		private TweenPosition _nextBallTweenPosition;
		private TweenScale _nextBallTweenScale;

		[InfoBox("Спрайт следующего следующего шара")]
		[SerializeField]
		private Transform _nextNextBallTransform;
		private tk2dSprite _nextNextBallSprite;
		private TweenPosition _nextNextBallTweenPosition;

		[InfoBox("Трансформ трейла - следа за шаром")]
		[SerializeField]
		private TrailRenderer _ballTrailTransform;

		private LevelsManager _levelmaManager;
		private BallsFactory Factory;

		/// <summary>
		/// Следующий цвета шара. Он всегда отображается, даже когда шар остановился, он идентификатор цвета следующего вылетающего шара
		/// </summary>
		private int _nextIndex;

		private System.Random _random = new System.Random();

		[HideInInspector]
		public bool
			_canShoot;

		/// <summary>
		/// Задержка между выстрелами
		/// </summary>
		[HideInInspector]
		public float
			ShootDelay;

		#endregion

		#region Редактируемые поля из инспектора

		[InfoBox("Максимальная дальность выстрела")]
		public float
			ShootLength;

		[InfoBox("Скорость шара")]
		public float
			ShootSpeed;

		#endregion

		#region События Unity

		private void Start()
		{
			_levelmaManager = LevelsManager.Instance;
			Factory = BallsFactory.Instance;
			//инициализация глобальных переменных StaticCode, они и остануться неизменными до перезагрузки Unity
			BallsTrap._gameOver = false;
			BallsTrap._win = false;
			//устанавливает начальную позицию пули

			_bulletSprite = _bulletTransform.GetComponent<tk2dSprite>();
			_bulletTweenPosition = _bulletTransform.GetComponent<TweenPosition>();

			_nextBallSprite = _nextBallTransform.GetComponent<tk2dSprite>();
			_nextBallTweenPosition = _nextBallTransform.GetComponent<TweenPosition>();
			_nextBallTweenScale = _nextBallTransform.GetComponent<TweenScale>();

			_nextNextBallSprite = _nextNextBallTransform.GetComponent<tk2dSprite>();
			_nextNextBallTweenPosition = _nextNextBallTransform.GetComponent<TweenPosition>();

			// -1 marks the next colour as not chosen yet; SetBulletOnInitPosition fills it lazily.
			_nextIndex = -1;
		}

		#endregion

		#region Выстрел

		/// <summary>
		/// Текущий стреляющгий идентификатор шара
		/// </summary>
		private int _currentIndex;

		/// <summary>
		/// Выстрел из пушки
		/// </summary>
		/// <param name="aimingPositions">Массив координат цели для движения пули</param>
		public void Shoot(List<Vector3> aimingPositions)
		{
			// The bullet is moved away instantly and chain feeding stops while the shot flies.
			HideBullet(false);
			Factory.StopFactory();
			_levelmaManager.CurrentBezierPath.StopSequence();

			// With an empty chain there is nothing to hit, so no ball is launched.
			if (_levelmaManager.CurrentBezierPath.BallSequence.Count == 0)
			{
				return;
			}
			//устанавилвает  цвет для следующего шара - его увидит игрок после выстрела.
			Vector3 offsetVector = -_trunk.up; //наложить ограничение ствола на выстрел
			Transform ballTransform = PoolCollection.GetPool(0).GetElement()._transform;
			ballTransform.parent = Factory.BallsRoot.transform;
			ballTransform.position = _trunk.position;
			Ball ball = ballTransform.GetComponent<Ball>();
			// The shot gets the colour currently shown on the bullet; the queue shifts only after
			// launch.
			ball.SetBallId(_currentIndex);
			ball.Shoot(aimingPositions, ShootLength, ShootSpeed, _ballTrailTransform, EBonusType.None);
			//анимация появления
			_nextBallTweenScale.tweenFactor = 0;
			_nextBallTweenScale.PlayForward();
			_nextBallTweenPosition.from.y = -1.36f;
			_nextBallTweenPosition.to.y = -0;
			_nextBallTweenPosition.tweenFactor = 0;
			_nextBallTweenPosition.PlayForward();

			//генерация следующих шаров

			_currentIndex = _nextIndex;
			_nextIndex = Factory.GetNextIdForCannon();
			_nextNextBallSprite.color = ColorManager.Instance._bubbleColors[_nextIndex];

			//анимация появления следующего шара
			_nextNextBallTweenPosition.tweenFactor = 0;
			_nextNextBallTweenPosition.PlayForward();
		}

		/// <summary>
		/// Устанавливает начальный вид для пули в соответствии с идентификатором цвета шара
		/// </summary>
		public void SetBulletOnInitPosition()
		{
			// Does nothing once shooting is disabled, such as after game over.
			if (!_canShoot)
			{
				return;
			}

			if (_nextIndex == -1)
			{
				_nextIndex = Factory.GetNextIdForCannon();
			}
			_bulletSprite.color = ColorManager.Instance._bubbleColors[_currentIndex];
			CannonAiming.Instance.SetTargetColor(_currentIndex);
			_nextBallSprite.color = ColorManager.Instance._bubbleColors[_nextIndex];
			_nextBallTweenScale.enabled = false;
			// Resets the next ball to its small waiting slot so the appear tweens in Shoot start
			// from known values.
			_nextBallTransform.localScale = new Vector3(0.6f, 0.6f, 1);
			_nextBallTransform.localPosition = new Vector3(0f, -1.36f, -1);
			_nextNextBallTransform.localPosition = new Vector3(0f, -4f, -1);
			//анимация появления пули и из пули следующего шара
			_bulletTweenPosition.PlayForward();
			_bulletTransform.localPosition = new Vector3(0f, 0f, -1f);
		}

		/// <summary>
		/// Скрывает шар
		/// </summary>
		public void HideBullet(bool useTweener = true)
		{
			if (useTweener)
			{
				_bulletTweenPosition.PlayReverse();
				_nextBallTweenPosition.to.y = -4f;
				_nextBallTweenPosition.tweenFactor = 1;
				_nextBallTweenPosition.PlayForward();

				_nextNextBallTransform.localPosition = new Vector3(0f, -4f, -1);
			}
			else // это нужно на случай, когда пуля вылетает, а ее надо спрятать до появиления - иначе результиат будет незапланированным 
			{
				// Moves the bullet off screen without a tween so it cannot be seen flying back
				// before it reappears.
				_bulletTransform.localPosition = new Vector3(-1000f, 0f, 0f);
			}
		}

		#endregion
	}
}
