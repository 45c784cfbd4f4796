using System.Linq;
using QuadaNex;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game the way play/ does and reaches into it the way the scene and the host do.
/// </summary>
public static class Game
{
	/// <summary>Launches the scene and lets the start-up invokes and the first ad fetch run.</summary>
	public static void Launch(string scene = "Game")
	{
		Scenes.Start(scene);
		Host.Run(4);
	}

	public static void Do(params string[] commands)
	{
		foreach (var command in commands) Assert.True(Session.Run(command), command);
	}

	public static BezierPathController Path { get { return LevelsManager.Instance.CurrentBezierPath; } }

	public static T Field<T>(object target, string name) { return (T)Scenes.Get(target, name); }

	public static object Call(object target, string method, params object[] args)
	{
		return target.GetType().GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).Invoke(target, args);
	}

	/// <summary>Starts a run, then stands the chain and the factory and lays out the given colours from start to trap.</summary>
	public static void Chain(params int[] ids)
	{
		Do("click Play");
		Path.StopSequence();
		BallsFactory.Instance.StopFactory();
		foreach (var ball in Path.BallSequence.ToArray()) Path.DestroyBall(ball, 0, 4);
		foreach (var id in ids.Reverse()) AddBall(id);
	}

	/// <summary>A ball from the pool put at the path start, as the factory does.</summary>
	private static void AddBall(int id)
	{
		Path.BallSequence.Insert(0, Shot(id, Path.PathNodes[0]));
		Path.Correction();
	}

	/// <summary>A free pool ball of the colour, placed at a point.</summary>
	public static QuadaNex.Ball Shot(int id, Vector3 position)
	{
		var ball = PoolCollection.GetPool(0).GetElement()._transform.GetComponent<QuadaNex.Ball>();
		ball.SetBallId(id);
		ball.transform.position = position;
		return ball;
	}

	public static int[] Ids { get { return Path.BallSequence.Select(b => b.BallId).ToArray(); } }

	public static int Score { get { return GUIController.Instance.Scores; } }

	public static bool Played(int clip)
	{
		return Object.FindObjectOfType<SoundController>().GetComponents<AudioSource>().Any(s => s.Played.Any(c => c.name == "clip" + clip));
	}
}
