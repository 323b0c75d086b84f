/*
 * Tests how Nui chooses the control that receives a touch, with no game loaded. xUnit creates a
 * new instance for each test; its constructor resets Player and builds a 640 x 960 camera, two
 * renderers and a root. Each button adds its name to fired when a touch ends on it. Touch queues
 * one touch phase and runs one frame. Test parallelization is off for the whole assembly, because
 * Player and the game's comp fields are static.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Nui's touch rules, driven through the engine stand-in's frames and Input as the host drives them.
/// </summary>
public class NuiTests
{
	readonly NuiRoot root;
	readonly NuiControlRenderer main;
	readonly NuiControlRenderer popup;
	readonly List<string> fired = new List<string>();

	public NuiTests()
	{
		// Player is static, so it is reset at the start of each test.
		Player.Reset();
		Camera camera = new GameObject("camera").AddComponent<Camera>();
		// An orthographicSize of 480 gives 960 units of height, and an aspect of 2/3 gives 640
		// units of width, matching the pixel size Touch assumes.
		camera.orthographicSize = 480f;
		camera.aspect = 2f / 3f;
		TextureAtlas atlas = TextureAtlas.Load("Atlas");
		main = new NuiControlRenderer { textureAtlas = atlas, renderingCamera = camera, order = 1 };
		// Renderer order ranks controls: popup, with order 4, is in front of main, with order 1,
		// whatever their depths.
		popup = new NuiControlRenderer { textureAtlas = atlas, renderingCamera = camera, order = 4 };
		root = NuiRoot.Create("root");
	}

	NuiButton Button(string name, NuiControlRenderer renderer, float x, float y, float depth, NuiControl parent = null)
	{
		// Button_X.png is 64 x 64.
		NuiButton b = NuiButton.Create(name, renderer, new Vector2(x, y), "Button_X.png", "Button_X.png", depth);
		// A button with no parent given is attached to root.
		b.parent = parent ?? root;
		b.onTouchEnded += (button, touch) => fired.Add(button.name);
		return b;
	}

	static void Touch(TouchPhase phase, float x, float y)
	{
		// World units to pixels: the screen is 640 x 960 pixels and 640 x 960 units, centred.
		Player.QueueTouch(0, new Vector2(x + 320f, y + 480f), phase);
		Player.RunFrame();
	}

	static void Tap(float x, float y)
	{
		Touch(TouchPhase.Began, x, y);
		Touch(TouchPhase.Ended, x, y);
	}

	[Fact]
	public void TapGoesToTheFrontMostButton()
	{
		Button("main near", main, 0f, 0f, 1f);
		Button("popup far", popup, 10f, 0f, 9f);
		Button("popup near, older", popup, 0f, 10f, 2f);
		Button("popup near, newer", popup, 0f, 0f, 2f);
		// All four 64 x 64 buttons cover (5, 5). Popup's order beats main, depth 2 beats 9, and
		// between the two at equal depth the newer one wins.
		Tap(5f, 5f);
		Assert.Equal(new[] { "popup near, newer" }, fired);
	}

	[Fact]
	public void HiddenAncestorHidesAndBlocks()
	{
		NuiContainer box = NuiContainer.Create("box", new Vector2(100f, 0f));
		box.parent = root;
		NuiButton inner = Button("inner", popup, -100f, 0f, 1f, box);
		Button("behind", main, 0f, 0f, 1f);
		// The box sits at (100, 0), so inner's -100 puts it at the origin; while hidden it takes
		// no touch, and the tap reaches "behind".
		box.hidden = true;
		Assert.False(inner.shown);
		Tap(0f, 0f);
		box.hidden = false;
		Tap(0f, 0f);
		Assert.Equal(new[] { "behind", "inner" }, fired);

		// After hiddenRecursive, clearing only the box's own hidden flag leaves inner hidden.
		box.hiddenRecursive = true;
		box.hidden = false;
		Assert.False(inner.shown);
	}

	[Fact]
	public void LockedAndDisabledButtonsTakeNoTouch()
	{
		NuiContainer box = NuiContainer.Create("box", Vector2.zero);
		box.parent = root;
		NuiButton locked = Button("locked", popup, 0f, 0f, 1f, box);
		NuiButton disabled = Button("disabled", popup, 200f, 0f, 1f);
		// A locked box keeps its child from firing, and a disabled button fires nothing either.
		box.locked = true;
		disabled.disabled = true;
		Tap(0f, 0f);
		Tap(200f, 0f);
		Assert.Empty(fired);

		// Clearing lockedRecursive unlocks the box and its child.
		box.lockedRecursive = false;
		disabled.disabled = false;
		Tap(0f, 0f);
		Tap(200f, 0f);
		Assert.Equal(new[] { "locked", "disabled" }, fired);
	}

	[Fact]
	public void TouchEndingOutsideItsButtonFiresNothing()
	{
		Button("a", main, 0f, 0f, 1f);
		Button("b", main, 200f, 0f, 1f);
		// A touch that begins on a and ends on b fires neither button.
		Touch(TouchPhase.Began, 0f, 0f);
		Touch(TouchPhase.Moved, 100f, 0f);
		Touch(TouchPhase.Ended, 200f, 0f);
		Assert.Empty(fired);
	}

	[Fact]
	public void UpTouchOffsetWidensTheBox()
	{
		NuiButton b = Button("b", main, 0f, 0f, 1f);
		// With no offset, 40 is outside the half width of 32. An offset of 10 reaches 42 and the
		// tap fires. At scale 0.5 the half width of 16 plus the offset falls short of 40.
		Tap(40f, 0f);
		b.upTouchOffset = new Nui.TouchOffset(10f);
		Tap(40f, 0f);
		b.scale = new Vector2(0.5f, 0.5f);
		Tap(40f, 0f);
		Assert.Equal(new[] { "b" }, fired);
	}

	[Fact]
	public void TouchAreaGetsBeganMovedAndEnded()
	{
		NuiTouchArea area = NuiTouchArea.Create("area", main, Vector2.zero, new Vector2(400f, 400f));
		area.parent = root;
		Button("button", main, 150f, 150f, 5f);
		area.onTouchBegan += (a, t) => fired.Add("began " + t.position);
		area.onTouchMoved += (a, t) => fired.Add("moved " + t.position);
		area.onTouchEnded += (a, t) => fired.Add("ended " + t.position);
		Touch(TouchPhase.Began, 0f, 0f);
		Touch(TouchPhase.Moved, 160f, 240f);
		Touch(TouchPhase.Ended, 320f, -480f);
		// The button sits in front of the area, though its depth is larger.
		Tap(150f, 150f);
		// Positions are fractions of half the screen: (160, 240) / (320, 480) = (0.5, 0.5). The
		// end at (320, -480) lies outside the area but is still reported, and the later tap goes
		// to the button alone.
		Assert.Equal(new[] { "began (0.0, 0.0)", "moved (0.5, 0.5)", "ended (1.0, -1.0)", "button" }, fired);
	}
}
