using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

namespace QuadaNex
{
	/// <summary>
	/// Feeds new balls into the start of the path and chooses colours for chain and cannon.
	/// </summary>
	public class BallsFactory : MonoSingleton<BallsFactory>
	{
		#region Публичные поля и поля из инспектора

		[FoldoutGroup("Настройки шара")]
		[InfoBox("Префаб шара")]
		public Transform BallPrefab;

		[FoldoutGroup("Настройки шара")]
		[InfoBox("Размер шара")]
		public float BallsDistanceMultiplicity = 1.3f;
		public float BallsDiameter { get; private set; }
		public float DistanceBetweenBalls { get; private set; }

		[FoldoutGroup("Настройки шара")]
		[InfoBox("Префаб родителя шаров")]
		public Transform BallsRoot;

		[HideInInspector]
		public int GeneratedBalls;

		/// <summary>
		/// Effectively unlimited; GameOverCoroutine sets GeneratedBalls to this value, which ends
		/// the Factory loop.
		/// </summary>
		[HideInInspector]
		public int GeneratedBallsAmount = 999999999;

		[FoldoutGroup("Настройки игры")]
		[InfoBox("Общее количество цветов")]
		public int ColorsInLevel = 4;

		[FoldoutGroup("Настройки игры")]
		[InfoBox("Количество цветов в игре")]
		public int UseColorsInLevel = 3;

		[FoldoutGroup("Настройки игры")]
		[InfoBox("Максимальное количество шаров одного цвета")]
		public int ChainSequenceColors = 3;

		[FoldoutGroup("Настройки игры")]
		[InfoBox("Максимальное количество шаров одного цвета на старте")]
		public int ChainSequenceColorsOnStart = 2;

		[FoldoutGroup("Настройки игры")]
		[InfoBox("Количество шаров на старте, к которым применим правило ограничения стартовой длинны цепочки")]
		public int AmountBallsOnStartForColorize = 20;

		[FoldoutGroup("Настройки игры")]
		[InfoBox("Частота появления большой последовательности одноцветных шаров")]
		public int PeriodLengtheningSequenceOneColorMin = 10;

		[FoldoutGroup("Настройки игры")]
		public int PeriodLengtheningSequenceOneColorMax = 20;
		private int _currentPeriodLengtheningSequenceOneColor;

		[FoldoutGroup("Настройки игры")]
		[InfoBox("Максимальная и минимальная длина большой последовательности одноцветных шаров")]
		public int LengtheningSequenceOneColorMin = 5;

		[FoldoutGroup("Настройки игры")]
		public int LengtheningSequenceOneColorMax = 8;
		private int _currentLengtheningSequenceOneColor;

		[HideInInspector]
		public double BonusProbability = 0;

		[HideInInspector]
		public double ProbabilityColorChange = 0.8;

		#endregion

		#region Приватные поля

		private LevelsManager _levelmaManager;

		private bool _factoring;
		private bool _alreadyStarted;
		private System.Random _random = new System.Random();

		/// <summary>
		/// Случайные цвета из доступных для мячей. Не дает вытаскивать одинаковые мячи чаще chainSequenceColors
		/// </summary>
		[InfoBox("Динамический список индексов цвета")]
		[SerializeField]
		private int[] _bubblesColors;

		private int _counterChainBubblesColors;
		private int _currentBubbleColor;
		private int _oldBubbleColor;
		private int _prevId = -3;

		//------------------------------ шары для выстрелов
		private int _counterShotingBallColor;

		private int _curretnShotingBallColor;
		private int _oldShotingBallColor;

		private int _periodSpawnBonus;
		private bool _fistBonus;

		private int _bombCounter;

		#endregion

		#region Фабрика

		private void Start()
		{
			_levelmaManager = LevelsManager.Instance;
			_bubblesColors = new int[UseColorsInLevel];
		}

		private IEnumerator Factory()
		{
			BallsDiameter = BallPrefab.localScale.x;
			// The spacing at which a new ball is added: with scale 1 and multiplier 1.3 the first
			// ball must move 1.3 units from the first node.
			DistanceBetweenBalls = BallsDiameter * BallsDistanceMultiplicity;

			GeneratedBalls = 0;
			// The loop ends when GeneratedBalls reaches GeneratedBallsAmount; StopFactory only
			// pauses it, since _factoring is checked each frame.
			while (GeneratedBalls < GeneratedBallsAmount)
			{
				//генерирует шары

				if (_factoring)
				{
					//если есть шары в последовательности
					if (_levelmaManager.CurrentBezierPath.BallSequence.Count > 0)
					{
						Ball nextPoint = _levelmaManager.CurrentBezierPath.BallSequence[0];
						//если дистанция, которую прошел первый шар больше дистанции между мячами - генерируем новый шар
						//((Vector3)(ballSequence[0].transform.position) - BezierPath.PathNodes[0]).magnitude - длинна пути от первой ноды до первого шара
						if ((nextPoint.transform.position - _levelmaManager.CurrentBezierPath.PathNodes[0]).magnitude > DistanceBetweenBalls)
						{
							GenerateNewBall();

							//перемещаем шары
							_levelmaManager.CurrentBezierPath.Correction();

							//будет +1 к созданному шару
							GeneratedBalls++;
						}
					}
					//если в последовательности нет шаров - добавляем шар
					else
					{
						GenerateNewBall();

						//перемещаем шары
						_levelmaManager.CurrentBezierPath.Correction();

						//будет +1 к созданному шару
						GeneratedBalls++;
					}
				}
				yield return new WaitForEndOfFrame();
			}
		}

		/// <summary>
		/// Получить id шарика
		/// </summary>
		/// <returns></returns>
		public int GetNextId()
		{
			// Starts a long single-colour run when the countdown is spent and no run is active;
			// the run colour always differs from the previous colour.
			if (_currentPeriodLengtheningSequenceOneColor <= 0 && _currentLengtheningSequenceOneColor == 0)
			{
				_currentPeriodLengtheningSequenceOneColor = _random.Next(PeriodLengtheningSequenceOneColorMin, PeriodLengtheningSequenceOneColorMax);
				// Random.Next excludes the upper bound, so with 5 and 8 a run lasts 5 to 7 balls,
				// counting this one.
				_currentLengtheningSequenceOneColor = _random.Next(LengtheningSequenceOneColorMin, LengtheningSequenceOneColorMax);
				do
				{
					_currentBubbleColor = _bubblesColors[_random.Next(0, UseColorsInLevel)];
				} while (_currentBubbleColor == _oldBubbleColor);

				_currentLengtheningSequenceOneColor--;

				_counterChainBubblesColors = ChainSequenceColors;
			}
			else if (_currentLengtheningSequenceOneColor > 0)
			{
				_currentLengtheningSequenceOneColor--;
			}
			else
			{
				_currentPeriodLengtheningSequenceOneColor--;
				// Normal case: a random palette colour, limited below so equal colours do not
				// repeat too long.
				_currentBubbleColor = _bubblesColors[_random.Next(0, UseColorsInLevel)];

				if (_currentBubbleColor == _oldBubbleColor)
				{
					_counterChainBubblesColors++;
					//количество шаров на старте, к которым применим правило ограничения стартовой длинны цепочки
					if (GeneratedBalls < AmountBallsOnStartForColorize)
					{
						//определяет есть ли последовательности более одного цвета подряд и в каоком месте
						if (_counterChainBubblesColors >= ChainSequenceColorsOnStart)
						{
							_counterChainBubblesColors = 0;
							do
							{
								_currentBubbleColor = _bubblesColors[_random.Next(0, UseColorsInLevel)];
							} while (_currentBubbleColor == _oldBubbleColor);
						}
					}
					//определяет есть ли последовательности более одного цвета подряд и в каоком месте
					else if (_counterChainBubblesColors >= ChainSequenceColors)
					{
						_counterChainBubblesColors = 0;
						do
						{
							_currentBubbleColor = _bubblesColors[_random.Next(0, UseColorsInLevel)];
						} while (_currentBubbleColor == _oldBubbleColor);
					}
				}
				else
				{
					_counterChainBubblesColors = 0;
				}
			}

			_oldBubbleColor = _currentBubbleColor;

			return _currentBubbleColor;
		}

		/// <summary>
		/// Получить id шарика
		/// </summary>
		/// <returns></returns>
		public int GetNextIdForCannon()
		{
			// The shot colour may repeat, but once the repeat counter reaches UseColorsInLevel a
			// different colour is forced.
			_curretnShotingBallColor = _bubblesColors[_random.Next(0, UseColorsInLevel)];
			
			if (_curretnShotingBallColor == _oldShotingBallColor)
			{
				_counterShotingBallColor++;
				if (_counterShotingBallColor >= UseColorsInLevel)
				{
					_counterShotingBallColor = 0;
					do
					{
						_curretnShotingBallColor = _bubblesColors[_random.Next(0, UseColorsInLevel)];
					} while (_curretnShotingBallColor == _oldShotingBallColor);
				}
			}
			
			_oldShotingBallColor = _curretnShotingBallColor;
			
			return _curretnShotingBallColor;
		}

		/// <summary>
		/// генерирует один шар
		/// </summary>
		private void GenerateNewBall()
		{
			Transform newBall = PoolCollection.GetPool(0).GetElement()._transform;
			newBall.position = _levelmaManager.CurrentBezierPath.PathNodes[1];
			newBall.parent = BallsRoot.transform;
			// The ball ends on the first node; the second node only becomes its NextNode target.
			newBall.transform.position = _levelmaManager.CurrentBezierPath.PathNodes[0];

			//получение компонента и устантовка в нём случайно идентификатора цвета из массива с учетом шансов
			Ball b = newBall.GetComponent<Ball>();
			int bonusIndex = 0;

			//создание бонусов

			_periodSpawnBonus--;
			if (_periodSpawnBonus <= 0)
			{
				// Bonuses appear every random number of balls within the path's period range,
				// upper bound excluded.
				_periodSpawnBonus = _random.Next(_levelmaManager.CurrentBezierPath._PeriodCreateBonusMin, _levelmaManager.CurrentBezierPath._PeriodCreateBonusMax);

				// The first bonus is always index 1 (bomb); later ones are 1 or 2, since Next(1,
				// 3) gives 1 or 2.
				bonusIndex = _fistBonus ? _random.Next(1, 3) : 1;

				_fistBonus = true;

				bool getBonus = false;

				if (bonusIndex == 1)
				{
					_bombCounter++;
				}

				//защита от такого события, когда вытащили 3 бомбы подряд
				if (_bombCounter == 3)
				{
					// After the third bomb a non-bomb bonus is forced; Next(2, 3) always yields 2.
					bonusIndex = _random.Next(2, 3);
					_bombCounter = 0;
				}

				if (bonusIndex > 1)
				{
					// A non-bomb bonus is taken only if none of its kind is on the field;
					// otherwise it rerolls until it gets a free kind or falls back to a bomb.
					do
					{
						if (_levelmaManager.CurrentBezierPath.BonusOnField[bonusIndex] == 0)
						{
							getBonus = true;
							_levelmaManager.CurrentBezierPath.BonusOnField[bonusIndex] = 1;
						}

						if (!getBonus)
						{
							bonusIndex = _random.Next(1, 3);
							if (bonusIndex == 1)
							{
								getBonus = true;
							}
						}

					} while (!getBonus);
				}
			}

			b.SetBallId(GetNextId(), bonusIndex);
			b.MustMove = true;
			b.NextNode = _levelmaManager.CurrentBezierPath.PathNodes[1];

			// New balls go to index 0, so BallSequence[0] is always the ball nearest the path
			// start.
			_levelmaManager.CurrentBezierPath.BallSequence.Insert(0, b);
		}

		#endregion

		#region Запуск, остановка и продолжение игры

		/// <summary>
		/// Запускает фабрику
		/// </summary>
		public void StartFactory()
		{
			_factoring = true;
			if (!_alreadyStarted)
			{
				_alreadyStarted = true;
			}

			BallsCannon.Instance.SetBulletOnInitPosition();
		}

		/// <summary>
		/// Останавливает фабрику
		/// </summary>
		public void StopFactory()
		{
			_factoring = false;
		}

		/// <summary>
		/// Возвращает true, если шары генерируются и появляются из ловушки
		/// </summary>
		public bool IsFactoring()
		{
			return _factoring;
		}

		public void StartGame()
		{
			// Delays the first long run until after the start section: with 20 start balls and a
			// 10 to 20 period, it comes after 30 to 39 balls.
			_currentPeriodLengtheningSequenceOneColor =
				AmountBallsOnStartForColorize + UnityEngine.Random.Range(PeriodLengtheningSequenceOneColorMin, PeriodLengtheningSequenceOneColorMax);

			_periodSpawnBonus = _random.Next(_levelmaManager.CurrentBezierPath._CreateFirstBonusMin, _levelmaManager.CurrentBezierPath._CreateFirstBonusMax);
			_fistBonus = false;
			_bombCounter = 0;

			GenerateColorPalete();
			GeneratedBalls = 0;
			StartCoroutine(Factory());
			StartFactory();
		}

		/// <summary>
		/// Обычный запуск шаров после перезапуска шара
		/// </summary>
		public void ContinueGame()
		{
			StartCoroutine(Factory());
			StartFactory();
		}

		#endregion

		#region Задание цветовой палитры игры

		private void GenerateColorPalete()
		{
			//заобляем в колоды в случайном цвета в виде id
			int[] bubblesColors = new int[ColorsInLevel];
			// Reads three slots, so the palette array must hold at least three entries.
			int[] oldColors = new int[] { _bubblesColors[0], _bubblesColors[1], _bubblesColors[2] };
			int counterEquals;
			do
			{
				for (int i = 0; i < ColorsInLevel; i++)
				{
					bubblesColors[i] = i;
				}

				int rIndex;
				//перебор и заполнение шаров в случайном порядке
				for (int i = 0; i < UseColorsInLevel; i++)
				{
					do
					{
						// Draws colours without repeats by marking taken ones as -1;
						// UseColorsInLevel must not exceed ColorsInLevel or this never ends.
						rIndex = UnityEngine.Random.Range(0, ColorsInLevel);
					} while (bubblesColors[rIndex] == -1);

					_bubblesColors[i] = bubblesColors[rIndex];
					bubblesColors[rIndex] = -1;
				}

				//если все UseColorsInLevel старых и новых элементов цветов совпали (не хотим несколько одинаковых последоваетльностей) - значит надо перегенерировать массив
				counterEquals = 0;
				foreach (int color in _bubblesColors)
				{
					if (color == oldColors[0] || color == oldColors[1] || color == oldColors[2])
					{
						counterEquals++;
					}
				}
				// With every colour in use each palette holds the old colours, so it is kept.
			} while (counterEquals == UseColorsInLevel && UseColorsInLevel < ColorsInLevel);
		}

		#endregion
	}
}
