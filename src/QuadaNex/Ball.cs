using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

namespace QuadaNex
{
	/// <summary>
	/// A pooled chain or shot ball; one instance is reused, so every field set per shot or spawn
	/// must be reset by SetBallId or Shoot before reuse.
	/// </summary>
	public class Ball : MonoBehaviour
	{
		#region Код для тестирования

		private bool _mustBeDestroyed = true;

		#endregion

		#region Публичные поля

		/// <summary>
		/// true, если мяч летит и в этом случае не обрабатывается соприкосновения с шарами ловушки.
		/// </summary>
		public bool MustMove { get; set; }

		public int BallId { get; private set; }

		/// <summary>
		/// true, если мяч бонусный. В таком случае возможны различные бонусы
		/// </summary>
		public EBonusType BonusType { get; set; }

		/// <summary>
		/// Координата в SceneSpace следующей ноды пути. Если шар замуровали в ловушке, то кординаты шара не увеличиваются после смещения всей цепочки, но устанавливается NextNode. Это нужно для тех шаров, которые отскакивают. А NextNode потом поле обновляется в классе BezierPath
		/// </summary>
		public Vector3 NextNode { get; set; }

		#endregion

		#region Приватные поля

		private Transform _transform;
		private BombParticles _bombParticles;
		private LevelsManager _levelmaManager;
		private tk2dSprite _sprite;
		private Rigidbody2D _rigidbody2D;
		private List<Vector3> _positionsAiming;
		private int _currentAimingPosition;
		private bool _readyInsertBallInSequence;
		private TweenColortk2d _ballTweenColor;
		private TweenAlphatk2d _shine1;
		private TweenAlphatk2d _shine2;
		private tk2dSprite _bonusSprite;
		private Blink _blink;
		private float _shootSpeed;
		private float _shootLength;
		private TrailRenderer _ballTrail;

		#endregion

		#region События Unity

		private void Start()
		{
			Initialize();
		}

		#endregion

		private void Initialize()
		{
			_transform = transform;

			_levelmaManager = LevelsManager.Instance;

			_rigidbody2D = GetComponent<Rigidbody2D>();
			_rigidbody2D.simulated = false;

			_ballTweenColor = _transform.GetComponent<TweenColortk2d>();
			_shine1 = _transform.GetChild(0).GetComponent<TweenAlphatk2d>();
			_shine2 = _transform.GetChild(1).GetComponent<TweenAlphatk2d>();
			_bonusSprite = _transform.GetChild(3).GetComponent<tk2dSprite>();

			_blink = _transform.GetComponent<Blink>();
		}

		/// <summary>
		/// Установка типа бонуса и его отображение
		/// </summary>
		/// <param name="id"></param>
		/// <param name="bonusType"></param>
		public void SetBallId(int id, int bonusType = 0)
		{
			// Physics is off while the ball sits in the pool and is switched on only when it gets
			// a colour, so idle pooled balls raise no triggers.
			_rigidbody2D.simulated = true;
			BallId = id;

			_sprite = GetComponent<tk2dSprite>();
			if (id == -1)
			{
				_sprite.color = ColorManager.Instance._bubbleColors[id];
			}
			else
			{
				_sprite.color = ColorManager.Instance._bubbleColors[id];
			}

			BonusType = (EBonusType)bonusType;
			if (bonusType > 0)
			{
				// The bonus value doubles as the sprite index on the overlay; zero means no bonus
				// and hides the overlay by clearing its colour.
				_bonusSprite.SetSprite(bonusType);
				_bonusSprite.color = Color.white;
			}
			else
			{
				_bonusSprite.color = Color.clear;
			}
		}

		/// <summary>
		/// Уничтожение шара без анимации его разрушения. Обычно назначается для шаров ловушки. Задержка делается для того, чтобы шар не скрылся за линией, прежде чем игрок получит сообщение об окончании игры.
		/// </summary>
		private IEnumerator SelfDestroyCoroutine(float delay)
		{
			yield return new WaitForSeconds(delay);
			if (_mustBeDestroyed)
			{
				// Skipped once the ball has joined the chain, because then the chain owns it and
				// must free it itself.
				// Dropped as a shot leaving through the top gap is: flight stopped, chain restarted.
				StopAllCoroutines();
				DestroyBall(0);
				_levelmaManager.CurrentBezierPath.StartSequence(0);
			}
		}

		/// <summary>
		/// Уничтожение шара при соударении с другим шаром с проигрыванием звуков и эффектов.
		/// </summary>
		/// <param name="delay">задержка перед появлением взрыва</param>
		/// <param name="bonusEffect">Есть эффект разного типа от бонуса. 0 - нет бонуса, 1 - бобма, 2 - изменение цвета всех шаров на цвет, 3 - взрыв окружающих шаров. При использовании бонусов нельзя делать повторный вызов этого метода - будет потеряна ссылка на бонусный объет.</param>
		public void DestroyBall(float delay, int bonusEffect = 0)
		{
			switch (bonusEffect)
			{
				//взрыв бобма
				case 1:
					BobmExplosion bombSprite = (BobmExplosion)PoolCollection.GetPool(5).GetElement()._script as BobmExplosion;
					bombSprite.Spawn(_transform.position, BallId, delay, 3);
					_ballTweenColor.duration = delay;
					_ballTweenColor.from = _sprite.color;
					_ballTweenColor.ResetToBeginning();
					_ballTweenColor.PlayForward();
					break;
				//окраска всех аналогичных шаров после того, как погашена последовательность из трех и более шаров
				case 2:
				//повторный вызов метода от окружающих шаров из за бонуса меняющего окружющие шары и предотвращающего бомбу.
				case 3:
				case 4:
					if (BonusType > 0)
					{
						BonusEffect be = (BonusEffect)PoolCollection.GetPool(6).GetElement()._script as BonusEffect;
						be.Spawn(_transform.position, BallId, delay, 3);
					}

					Explosion explosionEffect = (Explosion)PoolCollection.GetPool(1).GetElement()._script;
					explosionEffect.Spawn(_transform.position, BallId, 0, 3);
					break;
				default:
					if (!BallsTrap._gameOver)
					{
						Explosion explosionEffect1 =
							(Explosion)PoolCollection.GetPool(1).GetElement()._script;
						explosionEffect1.Spawn(_transform.position, BallId, 0, 3);
					}
					break;
			}

			// Clearing the slot in BonusOnField lets the factory spawn that bonus kind again;
			// BonusType is reset here so a second call does not clear the slot twice.
			if (BonusType > 0)
			{
				_levelmaManager.CurrentBezierPath.BonusOnField[(int)BonusType] = 0;
				BonusType = EBonusType.None;
				_bonusSprite.color = Color.clear;
			}

			// With a delay the ball stays visible until the explosion plays and is freed by the
			// coroutine; otherwise it is parked far off screen and returned to the pool at once.
			if (delay > 0)
			{
				// Out of the chain it takes no part in contacts while it waits to burst.
				_rigidbody2D.simulated = false;
				StartCoroutine(DestroyExplodeBall(delay));
			}
			else
			{
				_rigidbody2D.simulated = false;
				// Parking at 1000,1000,1000 keeps the pooled ball out of every trigger zone and
				// the visible field.
				_transform.position = new Vector3(1000, 1000, 1000);
				PoolCollection.GetPool(0).FreeElement(_transform);
			}

			_blink.StopBlink();
		}

		/// <summary>
		/// Уничтожение шара при соударении с другим шаром с проигрыванием звуков и эффектов.
		/// </summary>
		/// <param name="delay">задержка перед появлением взрыва</param>
		private IEnumerator DestroyExplodeBall(float delay)
		{
			yield return new WaitForSeconds(delay);

			VisualizeScore vs = (VisualizeScore)PoolCollection.GetPool(2).GetElement()._script;
			vs.Show(_transform.position, 2, false);

			SoundController.Instance.PlayClip(13);
			iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactHeavy);

			_rigidbody2D.simulated = false;
			_transform.position = new Vector3(1000, 1000, 1000);

			PoolCollection.GetPool(0).FreeElement(_transform);
		}

		private void OnTriggerEnter2D(Collider2D other)
		{
			ColliderDetect(other);
		}

		private void ColliderDetect(Collider2D other)
		{
			if (_levelmaManager == null)
			{
				Initialize();
			}

			// Balls already in the chain are moved by the path, so only flying shots react to
			// contacts here.
			if (_levelmaManager.CurrentBezierPath.BallSequence.Contains(this))
			{
				return;
			}

			//пробиваем ловушку
			if (other.gameObject.tag == "BallsTrap")
			{
				return;
			}

			if (other.gameObject.tag == "Ball")
			{
				// A shot can touch several chain balls in the same frame; this flag makes it join
				// the chain only once.
				if (_readyInsertBallInSequence)
				{
					return;
				}
				_readyInsertBallInSequence = true;

				// Stops the flight and the self-destroy timer so the path alone positions the ball
				// from now on.
				StopAllCoroutines();

				if (_ballTrail != null)
				{
					_ballTrail.enabled = false;
					_ballTrail.transform.position = new Vector3(1000, 1000, 1000);
				}

				iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.SelectionChange);

				// Must run before the ball is treated as part of the chain; after it, the Contains
				// check at the top returns early for this ball.
				_levelmaManager.CurrentBezierPath.InsertBallInSequence(this, other.GetComponent<Ball>());
				_mustBeDestroyed = false;
			}
			//отскакиваем от левой и правой границ
			else if (other.gameObject.tag == "Border")
			{
				//если шар попал в дырку с верху, то удаляем его и считаем и запускаем вновь генератор шаров
				if (_transform.position.y > 15.5f)
				{
					// A shot above y 15.5 has left through the top gap, so it is dropped and the
					// chain is restarted.
					StopAllCoroutines();
					DestroyBall(0);
					_levelmaManager.CurrentBezierPath.StartSequence(0);
					return;
				}

				BounceEffect be = (BounceEffect)PoolCollection.GetPool(3).GetElement()._script;
				be.Spawn(_transform.position);

				_levelmaManager.CurrentBezierPath.BounceDestroyBall = true;
				// Each wall hit advances to the next aiming segment; with points A,B,C the first
				// flight is A to B, and the hit at B starts B to C. When no point remains, the
				// ball keeps its last position.
				_currentAimingPosition++;
				if (_positionsAiming.Count > (_currentAimingPosition + 1))
				{
					StartCoroutine(ShootCoroutine(_positionsAiming[_currentAimingPosition + 1],
						Vector3.Distance(_positionsAiming[_currentAimingPosition], _positionsAiming[_currentAimingPosition + 1]) / _shootSpeed));
				}
			}
		}

		/// <summary>
		/// Короутина, перемещающаяя шар по пути
		/// </summary>
		private IEnumerator ShootCoroutine(Vector3 target, float time)
		{
			float passedTime = 0;
			Vector3 startPosition = transform.position;
			while (passedTime < time)
			{
				passedTime += Time.deltaTime;
				// passedTime/time can exceed 1 on the last frame; Vector3.Lerp clamps, so the ball
				// ends exactly on the target.
				transform.position = Vector3.Lerp(startPosition, target, passedTime / time);

				yield return new WaitForEndOfFrame();
			}
		}

		/// <summary>
		/// positions needs at least two points: the start and the first target.
		/// </summary>
		public void Shoot(List<Vector3> positions, float shootLength, float shootSpeed, TrailRenderer ballTrail, EBonusType bonusType)
		{
			BonusType = bonusType;

			_readyInsertBallInSequence = false;
			_mustBeDestroyed = true;
			_positionsAiming = positions;
			_currentAimingPosition = 0;
			_shootLength = shootLength;
			_shootSpeed = shootSpeed;

			MustMove = true;

			_ballTrail = ballTrail;
			_ballTrail.transform.parent = _transform;
			_ballTrail.transform.localPosition = Vector3.zero;
			_ballTrail.Clear();
			_ballTrail.enabled = true;

			StartCoroutine(ShootCoroutine(_positionsAiming[_currentAimingPosition + 1],
					Vector3.Distance(_positionsAiming[_currentAimingPosition], _positionsAiming[_currentAimingPosition + 1]) / _shootSpeed));
			//Код для тестирования. Шар будет уничтожен после истечения времени, необходимого на область видимости. Это нужно для тестирования, иначе шары бы улетали за границы экрана.
			StartCoroutine(SelfDestroyCoroutine(Vector3.Distance(_positionsAiming[_currentAimingPosition], _positionsAiming[_currentAimingPosition + 1])*_shootLength/_shootSpeed));
		}

		/// <summary>
		/// Перевычесление начальной и конечной позиции альфы для мерцающих эффектов. Скаладывается с другими анимациями объекта
		/// </summary>
		public void Shine(float delay, float to)
		{
			_shine1.to = to;
			_shine1.delay = delay;
			_shine1.ResetToBeginning();
			_shine1.PlayForward();

			_shine2.to = to;
			_shine2.delay = delay;
			_shine2.ResetToBeginning();
			_shine2.PlayForward();
		}

		public void Blink()
		{
			_blink.StartBlink();
		}
	}
}
