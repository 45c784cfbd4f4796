/*
 * Calls single parts of the game, such as GUI tween groups, tk2d tweens, blinkers, pooled effects,
 * protected numbers, button haptics and native text, in the way the scene calls them. Most tests
 * launch the game scene first so that singletons and pools exist, then step the host clock and
 * read the results. Pool indices 1, 3, 4, 5 and 6 each hand out a different effect type, which the
 * casts rely on.
 */
using System.Linq;
using QuadaNex;
using UnityEngine;
using Xunit;
using static Game;

/// <summary>One test a part the scene uses, each called the way the scene or game calls it.</summary>
public class PartsTests
{
	[Fact]
	public void GUIAnimator_PlaysAGroupWithItsDurationDelayDirectionAndPop()
	{
		Launch();
		var panel = Host.Find<TweenAlpha>("ContinuePanel");
		// Group 4 plays with a 0.5 second delay and the panel's own 0.3 second duration. At 0.45
		// seconds it has not started and no pop sound plays. By 0.85 seconds it has passed the 0.8
		// second end, so it is fully shown and clip 0 has played.
		GUIAnimator.Instance.PlayTweenersGroup(4, 0.5f);
		Assert.Equal(0.5f, panel.delay);
		Assert.Equal(0.3f, panel.duration);
		Host.Run(0.45f);
		Assert.Equal(0f, panel.value);
		Assert.False(Played(0));
		Host.Run(0.4f);
		Assert.Equal(1f, panel.value);
		Assert.True(Played(0));
		// The "ContinueGame" group, played by name, fades the same panel back to 0.
		GUIAnimator.Instance.PlayTweenersGroup("ContinueGame");
		Host.Run(0.4f);
		Assert.Equal(0f, panel.value);
	}

	[Fact]
	public void Tweens_ZeroDurationBeginJumpsToTheEndAndTk2dTweensRunOverFrames()
	{
		Launch();
		var go = new GameObject("TweenTarget");
		var text = new GameObject("Text").AddComponent<tk2dTextMesh>();
		text.transform.parent = go.transform;
		var sliced = new GameObject("Sliced").AddComponent<tk2dSlicedSprite>();
		sliced.transform.parent = go.transform;
		var mask = new GameObject("Mask").AddComponent<tk2dUIMask>();
		mask.transform.parent = go.transform;
		// A zero duration makes Begin set the end value at once and leave the tween disabled. This
		// holds for the text scale, the sliced sprite size and the mask size alike.
		var scale = TweenScaleText2dtk.Begin(go, 0, new Vector3(2, 2, 1));
		Assert.Equal(new Vector3(2, 2, 1), text.scale);
		Assert.False(scale.enabled);
		Assert.False(TweenScaleSliced2dtk.Begin(go, 0, new Vector3(80, 40, 0)).enabled);
		Assert.Equal(new Vector2(80, 40), (Vector2)sliced.dimensions);
		Assert.False(TweenScaleMask2dtk.Begin(go, 0, new Vector2(3, 4)).enabled);
		Assert.Equal(new Vector2(3, 4), mask.size);

		var sprite = go.AddComponent<tk2dSprite>();
		var alpha = go.AddComponent<TweenAlphatk2d>();
		alpha.from = 1;
		alpha.to = 0;
		alpha.duration = 0.5f;
		// At 0.25 seconds, half of the 0.5 second fade, alpha sits near 0.5. After 0.55 seconds it
		// is 0 and the tween turns itself off.
		alpha.PlayForward();
		Host.Run(0.25f);
		Assert.InRange(sprite.color.a, 0.4f, 0.6f);
		Host.Run(0.3f);
		Assert.Equal(0f, sprite.color.a);
		Assert.False(alpha.enabled);
	}

	[Fact]
	public void Blinks_StopAfterTheirDelayAndColorizeCyclesItsOwnOrTheManagersColours()
	{
		Launch();
		var score = Host.Find<BlinkSprite>("ScoreLabel");
		// The blink keeps invoking until its 0.5 second delay is over, then stops and leaves the
		// label fully visible.
		score.StartBlink(0.5f);
		Host.Step();
		Assert.True(score.IsInvoking());
		Host.Run(0.6f);
		Assert.False(score.IsInvoking());
		Assert.Equal(1f, score.GetComponent<UIWidget>().alpha);

		var blink = PoolCollection.GetPool(0).GetElement()._transform.GetComponent<Blink>();
		var renderer = blink.GetComponent<MeshRenderer>();
		// A pooled ball's blink hides its renderer from the next frame on. StopBlink makes it
		// visible again within 0.3 seconds.
		blink.StartBlink();
		Host.Step();
		Assert.False(renderer.enabled);
		blink.StopBlink();
		Host.Run(0.3f);
		Assert.True(renderer.enabled);

		var colorize = Host.Find<ColorizeObjectNGUI>("RecordText");
		var widget = colorize.GetComponent<UIWidget>();
		var shown = widget.color;
		// Left running, the colouriser moves through the colour manager's flicker colours.
		Host.Run(0.2f);
		Assert.Contains(widget.color, ColorManager.Instance._flickerColors);
		Assert.NotEqual(shown, widget.color);
		colorize.StopColorCoroutine();
		// A list of its own replaces the manager's colours. Restarting shows the first of them at
		// once.
		colorize._flicker = new[] { Color.blue, Color.green };
		colorize.StartColorCoroutine();
		Assert.Equal(Color.blue, widget.color);
	}

	[Fact]
	public void Effects_PlayAndGoBackToTheirPools()
	{
		Launch();
		var explosion = PoolCollection.GetPool(1).GetElement();
		((Explosion)explosion._script).Spawn(new Vector3(1, 2, 0), 2, 0.1f, 0.5f);
		var bomb = PoolCollection.GetPool(5).GetElement();
		((BobmExplosion)bomb._script).Spawn(new Vector3(1, 2, 0), 2, 0, 0.5f);
		var bonus = PoolCollection.GetPool(6).GetElement();
		((BonusEffect)bonus._script).Spawn(new Vector3(1, 2, 0), 1, 0, 0.5f);
		var particles = PoolCollection.GetPool(4).GetElement();
		((BombParticles)particles._script).Spawn(new Vector3(1, 2, 0));
		((BombParticles)particles._script).Despawn(0.5f);
		var bounce = PoolCollection.GetPool(3).GetElement();
		((BounceEffect)bounce._script).Spawn(new Vector3(-3, 4, 0));
		// The bounce effect is placed at (-5.83, 4, 0.1), not at the given point. Only the y value
		// is kept.
		Assert.Equal(new Vector3(-5.83f, 4, 0.1f), bounce._transform.position);
		Host.Run(0.3f);
		Assert.Equal(new Vector3(1, 2, 0), explosion._transform.position);
		Assert.True(explosion._transform.GetComponent<ParticleSystem>().isPlaying);
		Assert.Equal("B", Session.ColorName(explosion._transform.GetChild(1).GetComponent<tk2dSprite>().color));
		Host.Run(0.5f);
		// By 0.8 seconds every effect has given itself back: none is busy or active.
		Assert.All(new[] { explosion, bomb, bonus, particles, bounce }, e => Assert.False(e.IsBusy || e._transform.gameObject.activeSelf));
		// A freed bounce effect is parked at 500 on every axis.
		Assert.Equal(new Vector3(500, 500, 500), bounce._transform.position);

		CameraController.Instance.CamerasShaker();
		CameraController.Instance.RippleEffect(Vector3.one);
		Assert.Equal(1, Host.Find<EZCameraShake.CameraShaker>("Main Camera").Shakes);
		Assert.Equal(Vector3.one, Host.Find<CameraEffect>("Main Camera").Ripples.Single());
	}

	[Fact]
	public void SafeVariables_KeepTheirValueBehindTheOffsetAndAddAndSubtract()
	{
		var a = new EncryptedVariables.SafeInt(40);
		var b = new EncryptedVariables.SafeInt(2);
		// Sums and differences come out right even though each value is stored behind its offset.
		Assert.Equal(42, (a + b).GetValue());
		Assert.Equal(38, (a - b).GetValue());
		Assert.Equal(2.5f, (new EncryptedVariables.SafeFloat(1.25f) + new EncryptedVariables.SafeFloat(1.25f)).GetValue(), 3);
	}

	[Fact]
	public void ButtonHaptic_GivesFeedbackOnlyWhenItAndItsButtonAreEnabled()
	{
		Launch();
		var haptics = iOSHapticFeedback.Instance.Triggered;
		var count = haptics.Count;
		Do("click Rate");
		Assert.Equal(count + 1, haptics.Count);
		// A disabled button gives no feedback, and neither does a disabled haptic component. The
		// count stays at one more than it started.
		Host.Find<UIButton>("Rate").isEnabled = false;
		Do("click Rate");
		Host.Find<UIButton>("Leaderboards").GetComponent<ButtonHaptic>().enabled = false;
		Do("click Leaderboards");
		Assert.Equal(count + 1, haptics.Count);
	}

	[Fact]
	public void Native_MessagesAndKeysAreLocalized()
	{
		Launch();
		// The Android message goes to the log in localized form, and the iOS side holds localized
		// titles and a share key that takes the score.
		NativeAndroid.Instance.OpenMessage("FacebookMessage");
		Assert.Contains("[AndroidMessage] Open our page on Facebook?", Host.Log);
		Assert.Equal("Facebook", Field<string>(NativeIOS.Instance, "_openFacebookTitle"));
		Assert.StartsWith("I scored {0}", Field<string>(NativeIOS.Instance, "_locolizedKeyShareHiScore"));
	}
}
