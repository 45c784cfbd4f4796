// The host's part: turns the start's typed commands into frames, touches, clicks, keys, console
// lines, dialog answers and ad outcomes, and describes what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Heyzap;
using HedgehogTeam.EasyTouch;
using Opencoding.CommandHandlerSystem;
using QuadaNex;
using UnityEngine;

public static class Session
{
	private static Vector2 Centre { get { return new Vector2(Screen.width / 2f, Screen.height / 2f); } }

	private static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

	/// <summary>Runs one command line; returns false when the command is unknown.</summary>
	public static bool Run(string line)
	{
		var words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		switch (words[0].ToLowerInvariant())
		{
			case "wait":
				Host.Run(Number(words[1]));
				return true;
			case "click":
				var button = Host.Find<UIButton>(words[1]);
				if (button == null) return false;
				button.SendMessage("OnClick");
				break;
			case "drag":
				var delta = new Vector2(Number(words[1]), Number(words[2]));
				EasyTouch.FingerDown(Centre);
				for (int i = 1; i <= 6; i++)
				{
					Host.Step();
					EasyTouch.FingerMove(Centre + delta * (i / 6f));
				}
				Host.Step();
				LastAim = Aim();
				EasyTouch.FingerUp();
				break;
			case "tap":
				EasyTouch.FingerDown(new Vector2(Number(words[1]), Number(words[2])));
				Host.Step();
				EasyTouch.FingerUp();
				break;
			case "key":
				if (words[1].ToLowerInvariant() != "escape") return false;
				Host.PressKey(KeyCode.Escape);
				break;
			case "console":
				if (!CommandHandlers.Run(line.Trim().Substring("console".Length))) return false;
				break;
			case "dialog":
				AndroidDialog.Answer(words[1].ToLowerInvariant() == "yes");
				break;
			case "ad":
				HZIncentivizedAd.NextComplete = words[1].ToLowerInvariant() == "complete";
				return true;
			case "toggle":
				return Toggle(words[1], words[2].ToLowerInvariant() == "on");
			case "relaunch":
				Scenes.Start("Game", true);
				return true;
			case "signout":
				GooglePlayConnection.SignOut();
				break;
			default:
				return false;
		}
		Host.Step();
		return true;
	}

	private static bool Toggle(string name, bool on)
	{
		var layers = UnityEngine.Object.FindObjectOfType<MultiLayerUI>();
		var cameras = UnityEngine.Object.FindObjectOfType<MultiCameraUI>();
		if (layers == null || cameras == null) return false;
		switch (name)
		{
			case "AutoSelect": layers.SetAutoSelect(on); break;
			case "AutoUpdate": layers.SetAutoUpdate(on); break;
			case "Layer1": layers.Layer1(on); break;
			case "Layer2": layers.Layer2(on); break;
			case "Layer3": layers.Layer3(on); break;
			case "Camera2": cameras.AddCamera2(on); break;
			case "Camera3": cameras.AddCamera3(on); break;
			default: return false;
		}
		Host.Step();
		return true;
	}

	#region screen

	/// <summary>The aiming line as it showed just before the finger was lifted.</summary>
	public static string LastAim { get; private set; }

	public static string Aim()
	{
		var segments = UnityEngine.Object.FindObjectsOfType<CannonAimingLine>().Where(l => l.gameObject.activeSelf).ToList();
		if (segments.Count == 0) return "none";
		var target = Host.Find("Target").transform.position;
		return segments.Count + " segment(s) from " + segments[0].transform.position + ", target " + (target.x < -999 ? "hidden" : target.ToString());
	}

	public static string ColorName(Color color)
	{
		int index = Array.FindIndex(Scenes.BubbleColors, c => c.r == color.r && c.g == color.g && c.b == color.b);
		return index < 0 ? "-" : Scenes.ColorLetters[index].ToString();
	}

	/// <summary>The chain from start to trap: a colour letter a ball, * for a bomb, ~ for a colour bonus.</summary>
	public static string Chain()
	{
		var path = LevelsManager.Instance.CurrentBezierPath;
		return string.Join(" ", path.BallSequence.Select(b => Scenes.ColorLetters[b.BallId] + (b.BonusType == EBonusType.Bomb ? "*" : b.BonusType == EBonusType.Color ? "~" : "")));
	}

	public static string Cannon()
	{
		return string.Join(" ", new[] { "Bullet", "NextBall", "NextNextBall" }.Select(n => ColorName(Host.Find<tk2dSprite>(n).color)));
	}

	private static bool Shown(string name)
	{
		var go = Host.Find(name);
		var widget = go.GetComponent<UIWidget>();
		var panel = go.GetComponent<UIPanel>();
		return widget != null ? widget.alpha > 0.5f : panel != null && panel.alpha > 0.5f;
	}

	public static string Describe()
	{
		var screen = new StringBuilder();
		if (Host.ActiveScene == "Demo")
		{
			var red = UnityEngine.Object.FindObjectsOfType<MeshRenderer>().Where(r => r.material.color == Color.red).Select(r => r.transform.position);
			screen.AppendLine("scene: Demo");
			screen.AppendLine("red cube at: " + string.Join(" ", red));
			screen.AppendLine("pick layers: 0x" + EasyTouch.Get3DPickableLayer().value.ToString("X") + "  cameras: " + string.Join(" ", EasyTouch.Cameras.Select(c => c.name)));
			return screen.ToString();
		}

		screen.AppendLine(string.Format("state: {0}  score: {1}  best: {2}  level: {3}", GameController.Instance.GameState,
			Host.Find<UILabel>("ScoreLabel").text, Host.Find<UILabel>("BestLabel").text, Host.Find<UILabel>("LevelLabel").text));
		screen.AppendLine("chain (start -> trap): " + Chain());
		screen.AppendLine("cannon (bullet, next, next-next): " + Cannon());
		screen.AppendLine("sound: " + (UnityEngine.Object.FindObjectOfType<SoundController>().GetComponents<AudioSource>().All(s => s.mute) ? "muted" : "on"));
		var showing = new[] { "Menu", "Game", "ContinuePanel", "OtherGamesButton", "Howto", "BestLabel", "RecordLabel", "Crown", "ShareButton", "NotWatched", "VideoNotReady" }.Where(Shown).ToList();
		if (showing.Contains("ContinuePanel")) showing.Add("Counter " + Host.Find<UILabel>("Counter").text);
		if (showing.Contains("RecordLabel")) showing.Add("record colour " + Host.Find<UILabel>("RecordText").color);
		if (KetchappPromo.SquareShown) showing.Add("PromoSquare");
		if (HZBannerAd.Showing) showing.Add("Banner");
		if (AndroidDialog.Open != null) showing.Add("Dialog \"" + AndroidDialog.Open.Title + "\"");
		screen.AppendLine("showing: " + string.Join(", ", showing));
		if (LastAim != null) screen.AppendLine("aimed before release: " + LastAim);
		LastAim = null;
		return screen.ToString();
	}

	#endregion
}
