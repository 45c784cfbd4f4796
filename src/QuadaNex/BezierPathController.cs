using System.Collections;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

namespace QuadaNex
{
	/// <summary>
	/// A level's path and the chain of balls on it: the balls roll from the path start, the back
	/// pushing the front, towards the trap at the path end.
	/// </summary>
	public class BezierPathController : MonoBehaviour
	{
		#region Поля из инспектора

		[FoldoutGroup("Настройки пути")]
		[InfoBox("Контрольные точки кубических кривых Безье (конец одной кривой - начало следующей)")]
		[SerializeField]
		private Vector3[] _controlPoints;

		[FoldoutGroup("Настройки пути")]
		[InfoBox("Количество нод на одну кривую")]
		[SerializeField]
		private int _nodesPerCurve = 20;

		[FoldoutGroup("Настройки цепочки")]
		[InfoBox("Скорость цепочки")]
		public float BallsSpeed = 2f;

		[FoldoutGroup("Настройки цепочки")]
		[InfoBox("Скорость цепочки при уничтожении всех шаров")]
		[SerializeField]
		private float _moveToDestroySpeed = 25f;

		[FoldoutGroup("Настройки цепочки")]
		[InfoBox("Задержка между взрывами шаров последовательности")]
		[SerializeField]
		private float _destroyDelayStep = 0.08f;

		[FoldoutGroup("Настройки бонусов")]
		[InfoBox("Период появления бонусов (в шарах)")]
		public int _PeriodCreateBonusMin = 15;

		[FoldoutGroup("Настройки бонусов")]
		public int _PeriodCreateBonusMax = 25;

		[FoldoutGroup("Настройки бонусов")]
		[InfoBox("Появление первого бонуса (в шарах)")]
		public int _CreateFirstBonusMin = 8;

		[FoldoutGroup("Настройки бонусов")]
		public int _CreateFirstBonusMax = 12;

		[FoldoutGroup("Настройки бонусов")]
		[InfoBox("Количество шаров с каждой стороны, на которые действует бонус")]
		[SerializeField]
		private int _bonusRange = 2;

		#endregion

		#region Публичные поля

		public List<Vector3> PathNodes { get; private set; }

		/// <summary>
		/// Index 0 is the ball nearest the path start.
		/// </summary>
		public List<Ball> BallSequence = new List<Ball>();

		/// <summary>
		/// 1 while a bonus of that kind is on the field.
		/// </summary>
		public int[] BonusOnField = new int[3];

		public bool BounceDestroyBall { get; set; }

		public bool PauseBonusEffect { get; set; }

		#endregion

		#region Приватные поля

		/// <summary>
		/// Path length from the first node to each node.
		/// </summary>
		private List<float> _nodeDistances;

		/// <summary>
		/// Each chain ball's distance along the path.
		/// </summary>
		private readonly Dictionary<Ball, float> _ballDistances = new Dictionary<Ball, float>();

		private bool _sequenceRun;

		#endregion

		#region Путь

		/// <summary>
		/// Samples the curves into world points from the path start to its end.
		/// </summary>
		public void Initialize()
		{
			PathNodes = new List<Vector3>();
			_nodeDistances = new List<float>();
			for (var i = 0; i + 3 < _controlPoints.Length; i += 3)
			{
				for (var j = PathNodes.Count == 0 ? 0 : 1; j <= _nodesPerCurve; j++)
				{
					var t = (float) j / _nodesPerCurve;
					var u = 1 - t;
					var point = _controlPoints[i] * (u * u * u) + _controlPoints[i + 1] * (3 * u * u * t) +
					            _controlPoints[i + 2] * (3 * u * t * t) + _controlPoints[i + 3] * (t * t * t);
					PathNodes.Add(transform.position + point);
					_nodeDistances.Add(_nodeDistances.Count == 0 ? 0 : _nodeDistances[_nodeDistances.Count - 1] + Vector3.Distance(PathNodes[PathNodes.Count - 2], PathNodes[PathNodes.Count - 1]));
				}
			}
		}

		private float PathLength
		{
			get { return _nodeDistances[_nodeDistances.Count - 1]; }
		}

		/// <summary>
		/// Index of the first node past the distance; the last node at the end of the path.
		/// </summary>
		private int NextNodeIndex(float distance)
		{
			var index = _nodeDistances.FindIndex(d => d > distance);
			return index < 0 ? PathNodes.Count - 1 : index;
		}

		private Vector3 PointOnPath(float distance)
		{
			var next = NextNodeIndex(distance);
			if (next == 0 || distance >= PathLength)
			{
				return PathNodes[next];
			}

			var segment = _nodeDistances[next] - _nodeDistances[next - 1];
			return Vector3.Lerp(PathNodes[next - 1], PathNodes[next], (distance - _nodeDistances[next - 1]) / segment);
		}

		private float DistanceOf(Ball ball)
		{
			float distance;
			return _ballDistances.TryGetValue(ball, out distance) ? distance : 0f;
		}

		#endregion

		#region Движение цепочки

		private void Update()
		{
			if (!_sequenceRun || PauseBonusEffect || BallSequence.Count == 0)
			{
				return;
			}

			_ballDistances[BallSequence[0]] = DistanceOf(BallSequence[0]) + BallsSpeed * Time.deltaTime;
			Correction();
		}

		/// <summary>
		/// Pushes every ball ahead so neighbours stay DistanceBetweenBalls apart along the path, and
		/// puts each ball on its place. A ball new to the chain starts at the path start.
		/// </summary>
		public void Correction()
		{
			var spacing = BallsFactory.Instance.DistanceBetweenBalls;
			for (var i = 0; i < BallSequence.Count; i++)
			{
				var distance = DistanceOf(BallSequence[i]);
				if (i > 0)
				{
					distance = Mathf.Max(distance, DistanceOf(BallSequence[i - 1]) + spacing);
				}
				distance = Mathf.Min(distance, PathLength);
				_ballDistances[BallSequence[i]] = distance;

				BallSequence[i].transform.position = PointOnPath(distance);
				BallSequence[i].NextNode = PathNodes[NextNodeIndex(distance)];
			}
		}

		public void StopSequence()
		{
			_sequenceRun = false;
			StopCoroutine("StartSequenceCoroutine");
		}

		public void StartSequence(float delay)
		{
			StopCoroutine("StartSequenceCoroutine");
			StartCoroutine("StartSequenceCoroutine", delay);
		}

		private IEnumerator StartSequenceCoroutine(float delay)
		{
			yield return new WaitForSeconds(delay);
			// A run lost while a shot flew stays stopped.
			if (BallsTrap._gameOver)
			{
				yield break;
			}
			_sequenceRun = true;
			BallsFactory.Instance.StartFactory();
		}

		#endregion

		#region Игра

		public void StartGame()
		{
			StopAllCoroutines();
			BallSequence.Clear();
			_ballDistances.Clear();
			BonusOnField = new int[BonusOnField.Length];
			BounceDestroyBall = false;
			PauseBonusEffect = false;
			BallsTrap._win = false;
			BallsTrap.Instance.StopCoroutine("CheckWinCoroutine");
			BallsTrap.Instance.StartCoroutine("CheckWinCoroutine");

			BallsCannon.Instance._canShoot = true;
			BallsCannon.Instance.SetBulletOnInitPosition();

			if (SavingData.GetData("FirstRun") == 1)
			{
				GUIController.Instance.ShowHowto();
				SavingData.SetData("FirstRun", 0);
			}

			_sequenceRun = true;
		}

		/// <summary>
		/// The run goes on after a watched video: the old chain bursts without score and a new one
		/// comes in.
		/// </summary>
		public void ContinueGame()
		{
			foreach (var ball in BallSequence.ToArray())
			{
				DestroyBall(ball, 0, 4);
			}

			BallsTrap._gameOver = false;
			GameController.Instance.GameState = EGameState.GameWait;
			BallsCannon.Instance._canShoot = true;
			_sequenceRun = true;
			BallsFactory.Instance.ContinueGame();
		}

		/// <summary>
		/// Rolls the chain fast into the path end, removing each ball there; the menu follows once
		/// the chain is empty and the level has changed.
		/// </summary>
		public void MoveToDestroyAll()
		{
			StopSequence();
			StartCoroutine(MoveToDestroyAllCoroutine());
		}

		private IEnumerator MoveToDestroyAllCoroutine()
		{
			do
			{
				yield return null;
				foreach (var ball in BallSequence.ToArray())
				{
					var distance = DistanceOf(ball) + _moveToDestroySpeed * Time.deltaTime;
					if (distance >= PathLength)
					{
						DestroyBall(ball, 0, 0);
						continue;
					}
					_ballDistances[ball] = distance;
				}
				Correction();
			} while (BallSequence.Count > 0);

			// The level changes as the chain rolls out; Play must start on the new path.
			while (LevelsManager.Instance.CurrentBezierPath == this)
			{
				yield return null;
			}
			GameController.Instance.GameState = EGameState.Menu;
		}

		/// <summary>
		/// Takes the ball out of the chain, once, and destroys it.
		/// </summary>
		public void DestroyBall(Ball ball, float delay, int bonusEffect)
		{
			if (!BallSequence.Remove(ball))
			{
				return;
			}

			_ballDistances.Remove(ball);
			ball.DestroyBall(delay, bonusEffect);
		}

		#endregion

		#region Вставка шара и взрыв последовательности

		/// <summary>
		/// Puts the shot into the chain beside the ball it hit, on the side it came from; a row of
		/// three or more of one colour bursts.
		/// </summary>
		public void InsertBallInSequence(Ball ball, Ball hitBall)
		{
			var hitIndex = BallSequence.IndexOf(hitBall);
			if (hitIndex < 0)
			{
				ball.DestroyBall(0);
				StartSequence(0);
				return;
			}

			var spacing = BallsFactory.Instance.DistanceBetweenBalls;
			var hitDistance = DistanceOf(hitBall);
			var ahead = Vector3.Distance(ball.transform.position, PointOnPath(hitDistance + spacing)) <
			            Vector3.Distance(ball.transform.position, PointOnPath(hitDistance - spacing));
			var index = ahead ? hitIndex + 1 : hitIndex;

			BallSequence.Insert(index, ball);
			_ballDistances[ball] = ahead ? hitDistance + spacing : hitDistance;
			ball.MustMove = true;
			Correction();

			if (!DestroySequence(index))
			{
				StartSequence(0);
			}
		}

		/// <summary>
		/// Bursts the row of one colour around the index when it holds three or more touching
		/// balls, with the effects of the bonuses in it. Returns false when there is no such row.
		/// </summary>
		private bool DestroySequence(int index)
		{
			var id = BallSequence[index].BallId;
			var spacing = BallsFactory.Instance.DistanceBetweenBalls * 1.1f;
			var first = index;
			var last = index;
			while (first > 0 && BallSequence[first - 1].BallId == id && DistanceOf(BallSequence[first]) - DistanceOf(BallSequence[first - 1]) <= spacing)
			{
				first--;
			}
			while (last < BallSequence.Count - 1 && BallSequence[last + 1].BallId == id && DistanceOf(BallSequence[last + 1]) - DistanceOf(BallSequence[last]) <= spacing)
			{
				last++;
			}

			if (last - first + 1 < 3)
			{
				return false;
			}

			var row = BallSequence.GetRange(first, last - first + 1);
			var bomb = row.Exists(b => b.BonusType == EBonusType.Bomb);
			var color = row.Exists(b => b.BonusType == EBonusType.Color);
			var sides = new List<Ball>();
			if (bomb || color)
			{
				sides.AddRange(BallSequence.GetRange(Mathf.Max(0, first - _bonusRange), first - Mathf.Max(0, first - _bonusRange)));
				sides.AddRange(BallSequence.GetRange(last + 1, Mathf.Min(_bonusRange, BallSequence.Count - 1 - last)));
			}

			var delay = 0f;
			foreach (var rowBall in row)
			{
				delay += _destroyDelayStep;
				var effect = rowBall.BonusType == EBonusType.Bomb ? 1 : rowBall.BonusType == EBonusType.Color ? 2 : 0;
				DestroyBall(rowBall, delay, effect);
			}

			foreach (var sideBall in sides)
			{
				delay += _destroyDelayStep;
				if (bomb)
				{
					DestroyBall(sideBall, delay, 3);
				}
				else
				{
					sideBall.SetBallId(id, (int) sideBall.BonusType);
					DestroyBall(sideBall, delay, 2);
				}
			}

			if (bomb)
			{
				CameraController.Instance.CamerasShaker();
			}

			StartSequence(delay);
			return true;
		}

		#endregion
	}
}
