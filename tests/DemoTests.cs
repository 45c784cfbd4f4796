/*
 * Drives the touch demo scene through text commands such as taps, toggles and clicks, then checks
 * cube colours and the picking settings that result. Each test relaunches the scene first, so no
 * state carries over between them.
 */
using System.Linq;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using Xunit;
using static Game;

/// <summary>The touch demo scene's jobs, run through the start's commands.</summary>
public class DemoTests
{
	/// <summary>
	/// Finds the one mesh renderer sitting exactly at (x, y, 0) and reads its material colour.
	/// Single throws if no renderer or several renderers share that point, so cube positions must
	/// stay distinct.
	/// </summary>
	private static Color ColorAt(float x, float y)
	{
		return Object.FindObjectsOfType<MeshRenderer>().Single(r => r.transform.position == new Vector3(x, y, 0)).material.color;
	}

	[Fact]
	public void CubeSelect_ATappedCubeTurnsRedAndThePreviousOneGoesBack()
	{
		Launch("Demo");
		Do("tap 156 960");
		Assert.Equal(Color.red, ColorAt(-2, 0));
		Do("tap 540 960");
		Assert.Equal(Color.red, ColorAt(0, 0));
		Assert.Equal(new Color(60f / 255f, 143f / 255f, 201f / 255f), ColorAt(-2, 0));
	}

	[Fact]
	public void MultiLayerUI_LayersAndAutoSelectDecideWhatCanBePicked()
	{
		Launch("Demo");
		Do("toggle Layer1 off");
		// With Layer1 off the mask is 0x600. Turning it back on adds bit 0x100, which gives the
		// 0x700 checked below.
		Assert.Equal(0x600, EasyTouch.Get3DPickableLayer().value);
		Do("tap 156 960");
		Assert.NotEqual(Color.red, ColorAt(-2, 0));
		// Every layer is pickable again here, but with AutoSelect off the tap still turns no cube
		// red.
		Do("toggle Layer1 on", "toggle AutoSelect off", "tap 156 960");
		Assert.Equal(0x700, EasyTouch.Get3DPickableLayer().value);
		Assert.NotEqual(Color.red, ColorAt(-2, 0));
		Do("toggle AutoSelect on", "toggle AutoUpdate off", "tap 156 960");
		Assert.False(EasyTouch.AutoUpdatePickedObject);
		Assert.Equal(Color.red, ColorAt(-2, 0));
	}

	[Fact]
	public void MultiCameraUI_AddedCamerasCanPickTheirCubes()
	{
		Launch("Demo");
		Do("tap 540 1500");
		Assert.NotEqual(Color.red, ColorAt(100, 2.8f));
		Do("toggle Camera2 on", "tap 540 1500");
		Assert.Equal(Color.red, ColorAt(100, 2.8f));
		// Turning Camera3 on and straight off again must leave its cube unpickable.
		Do("toggle Camera3 on", "toggle Camera3 off", "tap 540 420");
		Assert.NotEqual(Color.red, ColorAt(200, -2.8f));
	}

	[Fact]
	public void LoadExamples_LoadsTheSceneByName()
	{
		Launch("Demo");
		Do("click LoadGame", "wait 1");
		Assert.Equal("Game", Host.ActiveScene);
		Assert.NotNull(Object.FindObjectOfType<QuadaNex.GameController>());
	}
}
