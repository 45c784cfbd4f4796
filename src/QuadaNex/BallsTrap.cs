using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace QuadaNex
{
	/// <summary>
	/// Управляет ловушкой
	/// </summary>
	public class BallsTrap : MonoSingleton<BallsTrap>
	{
		#region Публичные поля
		/// <summary>
		/// Когда проигрыш
		/// </summary>
		public static bool _gameOver;

		/// <summary>
		/// Когда выигрыш
		/// </summary>
		public static bool _win;

		/// <summary>
		/// Когда выигрыш в процессе игры
		/// </summary>
		public static bool _ballInHole; //сделано как поле- для того, чтобы запускать повторно короутину
		#endregion

		#region Приватные поля

		private LevelsManager _levelmaManager;

		private BallsFactory BallsFactory;
		private GUIController _guiController;

		#endregion

		#region События Unity

		private void Start()
		{
			_guiController = GUIController.Instance;
			_levelmaManager = LevelsManager.Instance;
			BallsFactory = BallsFactory.Instance;
		}
		#endregion

		#region Утилиты

		/// <summary> 
		/// Запускается в начале каждой игры и ждёт, когда фабрика закончит генерировать и не останется ни одного шарика в процессе - математически это верно, но на практие что-то, что представляется непроходимым, удивительно легко проходит. Иногда шар застывает в пространстве так, что не получает импулей вообще - это редкий случай и поэтому иногда игго можно игнорировать.
		/// Если что-то такое происходит, то нужно, наверное, написать короутину проверки скорости. Но в таком случае будет проблемой назвать время проверки между запусками (с каким шагом?).
		/// </summary>
		private IEnumerator CheckWinCoroutine()
		{
			while (true)
			{
				// Win needs the factory finished, an empty chain and no loss in the same frame.
				if (BallsFactory.Instance.GeneratedBalls == BallsFactory.Instance.GeneratedBallsAmount && _levelmaManager.CurrentBezierPath.BallSequence.Count == 0 && !_gameOver)
				{
					_win = true;
					yield break;
				}
				yield return new WaitForEndOfFrame();
			}
		}
		#endregion

		#region События Unity

		private void OnTriggerEnter2D(Collider2D other)
		{
			ColliderDetect(other);
		}

		private void OnTriggerStay2D(Collider2D other)
		{
			ColliderDetect(other);
		}

		private void ColliderDetect(Collider2D other)
		{
			// While the factory is paused, balls in the trap only set the flag and cannot end the
			// game.
			if (!BallsFactory.IsFactoring())
			{
				if (other.gameObject.tag == "Ball")
				{
					_ballInHole = true;
				}
				return;
			}

			//если шар в ловушке, происходит проигрыш
			if (other.gameObject.tag == "Ball")
			{
				Ball b = other.GetComponent<Ball>();
				// Only chain balls count; a flying shot passing the trap is ignored.
				if (_levelmaManager.CurrentBezierPath.BallSequence.Contains(b))
				{
					//если не Game Over это первое соприкосновение с ловушкой, то анимируем шар, если же уже всё - то удаляем, но в любом случае новый шар создавать не надо.
					if (!_gameOver)
					{
						b.Blink();
						GameOver();
					}
					else
					{
						// After the loss has started, further chain balls reaching the trap are
						// removed without effects.
						_levelmaManager.CurrentBezierPath.DestroyBall(b, 0, 0);
					}
				}
				_ballInHole = false;
			}
		}

		private void OnTriggerExit2D(Collider2D other)
		{
			if (other.gameObject.tag == "Ball")
			{
				_ballInHole = false;
			}
		}
		#endregion

		#region Обработка ситуации, когда шар выкатился в ловушку

		/// <summary>
		/// Определяет метод завершения игры
		/// </summary>
		public void GameOver()
		{
			StartCoroutine(GameOverCoroutine());
		}

		private IEnumerator GameOverCoroutine()
		{
			_gameOver = true;
			BallsCannon.Instance._canShoot = false;
			// Making the count equal the limit ends the Factory loop, so no more balls are
			// spawned.
			BallsFactory.GeneratedBalls = BallsFactory.GeneratedBallsAmount;
			_levelmaManager.CurrentBezierPath.StopSequence();
			
			//Останавливаем шары пушки
			CannonAiming.Instance.Shoot();
			BallsCannon.Instance.HideBullet();
			
			//ожидания смещения последнего шара, ложим его в яму и проигрываем short sound
			SoundController.Instance.PlayClip(8); //SND_malus_1;
			//если продолжение игры разрешено пусть предлагает продолжить. Если же нет - закончить и посылает ошибку
			if (ContinueGame.Instance.CheckContinue() && _guiController.ContinueGameEnabled)
			{
				// Both branches wait one second so the losing ball stays visible; only without a
				// continue option is the whole chain cleared.
				yield return new WaitForSeconds(1f);
			}
			else
			{
				yield return new WaitForSeconds(1f);
				_levelmaManager.CurrentBezierPath.MoveToDestroyAll();
			}

			//Открывается диалоговое окно, очищается список последовательности шаров
			_guiController.GameOver();
		}
		#endregion
	}
}
