// Stand-in for the Android Native / Google Play plug-in, a device and sign-in service: connecting
// signs in at once and raises the events, the leaderboard list arrives a frame after it is asked
// for (no board is found before), leaderboards keep the scores submitted to them, dialogs
// wait for the host's yes or no, a package check answers "not installed", and share, rating page
// and messages are recorded.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GPConnectionState { STATE_UNCONFIGURED, STATE_DISCONNECTED, STATE_CONNECTING, STATE_CONNECTED }

public class GooglePlayConnectionResult
{
	public bool IsSuccess;
}

public class GooglePlayResult
{
	public bool IsSucceeded = true;
	public string Message = "";
}

public class GP_LeaderboardResult : GooglePlayResult { }

public class GooglePlayConnection
{
	public static event Action ActionPlayerConnected;
	public static event Action ActionPlayerDisconnected;
	public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;

	public static GPConnectionState State { get; private set; } = GPConnectionState.STATE_DISCONNECTED;
	public static bool IsDestroyed { get { return false; } }
	public static GooglePlayConnection Instance { get; } = new GooglePlayConnection();
	public static int ConnectCalls { get; private set; }

	public void Connect()
	{
		ConnectCalls++;
		State = GPConnectionState.STATE_CONNECTED;
		Debug.Log("[GooglePlay] Connected");
		ActionConnectionResultReceived?.Invoke(new GooglePlayConnectionResult { IsSuccess = true });
		ActionPlayerConnected?.Invoke();
	}

	/// <summary>Host: the player signs out.</summary>
	public static void SignOut()
	{
		State = GPConnectionState.STATE_DISCONNECTED;
		Debug.Log("[GooglePlay] Disconnected");
		ActionPlayerDisconnected?.Invoke();
	}

	/// <summary>Host: signed out, nobody listening.</summary>
	public static void Reset()
	{
		State = GPConnectionState.STATE_DISCONNECTED;
		ActionPlayerConnected = null;
		ActionPlayerDisconnected = null;
		ActionConnectionResultReceived = null;
		ConnectCalls = 0;
		GooglePlayManager.Instance.Boards.Clear();
		GooglePlayManager.Instance.Loaded = false;
		GooglePlayManager.ActionLeaderboardsLoaded = null;
		GooglePlayManager.ActionScoreSubmited = null;
	}
}

public class GPLeaderBoard
{
	public string Id;
	public readonly List<long> Scores = new List<long>();
}

public class GooglePlayManager
{
	public static Action<GooglePlayResult> ActionLeaderboardsLoaded;
	public static Action<GP_LeaderboardResult> ActionScoreSubmited;
	public static GooglePlayManager Instance { get; } = new GooglePlayManager();
	public readonly Dictionary<string, GPLeaderBoard> Boards = new Dictionary<string, GPLeaderBoard>();
	public int LeaderboardsShown { get; private set; }
	public bool Loaded;

	public void LoadLeaderBoards()
	{
		Host.After(0, () =>
		{
			Loaded = true;
			ActionLeaderboardsLoaded?.Invoke(new GooglePlayResult { Message = "loaded" });
		});
	}

	/// <summary>The server's board, once the list has loaded.</summary>
	public GPLeaderBoard GetLeaderBoard(string id)
	{
		return Loaded ? Board(id) : null;
	}

	/// <summary>Host: the board as the server keeps it.</summary>
	public GPLeaderBoard Board(string id)
	{
		if (!Boards.TryGetValue(id, out var board)) Boards[id] = board = new GPLeaderBoard { Id = id };
		return board;
	}

	public void SubmitScoreById(string id, long score, string tag)
	{
		Board(id).Scores.Add(score);
		Debug.Log("[GooglePlay] Score " + score + " submitted to " + id);
		ActionScoreSubmited?.Invoke(new GP_LeaderboardResult());
	}

	public void ShowLeaderBoardsUI()
	{
		LeaderboardsShown++;
		Debug.Log("[GooglePlay] Leaderboards shown");
	}
}

public enum AndroidDialogResult { YES, NO, CLOSED }

public class AndroidDialog
{
	public event Action<AndroidDialogResult> ActionComplete;
	public string Title, Message;
	/// <summary>The dialog on screen, waiting for the host's answer.</summary>
	public static AndroidDialog Open { get; private set; }

	public static AndroidDialog Create(string title, string message)
	{
		Debug.Log("[AndroidDialog] " + title + ": " + message);
		return Open = new AndroidDialog { Title = title, Message = message };
	}

	/// <summary>Host: answers the open dialog.</summary>
	public static void Answer(bool yes)
	{
		var dialog = Open;
		Open = null;
		dialog?.ActionComplete?.Invoke(yes ? AndroidDialogResult.YES : AndroidDialogResult.NO);
	}
}

public class AN_PackageCheckResult
{
	public bool IsSucceeded;
}

public class AndroidNativeUtility
{
	public static event Action<AN_PackageCheckResult> OnPackageCheckResult;
	public static AndroidNativeUtility Instance { get; } = new AndroidNativeUtility();

	public void CheckIsPackageInstalled(string packageName)
	{
		Debug.Log("[AndroidNative] " + packageName + " not installed");
		OnPackageCheckResult?.Invoke(new AN_PackageCheckResult { IsSucceeded = false });
	}

	public static void OpenAppRatingPage(string url)
	{
		Debug.Log("[AndroidNative] Rating page " + url);
		Application.OpenURL(url);
	}

	public static void Reset() { OnPackageCheckResult = null; }
}

public static class AndroidSocialGate
{
	public static readonly List<string> Shared = new List<string>();

	public static void StartShareIntent(string caption, string message, Texture2D texture, string packageNamePattern)
	{
		Shared.Add(message);
		Debug.Log("[Share] " + caption + ": " + message);
	}
}

public class AndroidMessage
{
	public string Title, Message;

	public static AndroidMessage Create(string title, string message)
	{
		Debug.Log("[AndroidMessage] " + message);
		return new AndroidMessage { Title = title, Message = message };
	}
}

public enum IOSDialogResult { RESULT_OK, RESULT_CANCEL }

public class IOSDialog
{
	public event Action<IOSDialogResult> OnComplete;
}
