// One test for each thing the game does, played through the example's levels as the host plays them; engine
// state is static, so the tests run one at a time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	/// <summary>
	/// The camera's offset from the ground point it follows, as the follow asserts below add it to
	/// the player or clamped position.
	/// </summary>
	private static readonly Vector3 offset = new Vector3(64, 190, 90);

	private static void Start(string level)
	{
		// Resets what an earlier test may have left behind: choosing Quit sets Engine.quit, the
		// menu fade lowers AudioListener.volume, and fed input is cleared to no keys, no axes and
		// the mouse at zero.
		Host.Register();
		Engine.quit = false;
		AudioListener.volume = 1f;
		Input.Feed(new string[0], new Dictionary<string, float>(), Vector3.zero);
		Engine.Load(level);
	}

	private static void Menu()
	{
		// Eleven seconds of the title are past the fade-in and pan, so the tests that call this
		// start with the menu taking input.
		Start("LoadTitleScreen");
		Host.Run(11);
	}

	private static GameObject Get(string name) => Engine.objects.Find(o => o.name == name);
	private static T Script<T>(string name) where T : Component => (T)Get(name).GetComponent(typeof(T));
	private static Draw Drawn(Func<Draw, bool> which) => Engine.draws.FirstOrDefault(which);
	private static Draw Overlay() => Drawn(d => d.kind == "texture");
	private static Draw CreditsLine() => Drawn(d => d.style == "Credits");
	private static string Clip(string name) => Get(name).animation.playing;
	private static bool Near(Vector3 a, Vector3 b, float within) => Vector3.Distance(a, b) < within;

	private static string Click(Vector3 ground)
	{
		// Viewport coordinates run 0..1, so scaling by the screen size gives the pixel the mouse
		// must be at. Invariant formatting keeps a decimal comma out of the "mouse=x,y" string.
		Vector3 seen = Camera.main.WorldToViewportPoint(ground);
		return FormattableString.Invariant($"mouse={seen.x * Screen.width},{seen.y * Screen.height}");
	}

	private static List<T> EachFrame<T>(int frames, Func<T> read)
	{
		// Reads one value after each frame, so a result of length n holds n consecutive frames.
		List<T> seen = new List<T>();
		for (int i = 0; i < frames; i++)
		{
			Host.Run(Time.deltaTime);
			seen.Add(read());
		}
		return seen;
	}

	// The next level loaded within that time, or null.
	private static string NextLevel(float seconds)
	{
		// Stops early once Engine.quit is set, because choosing Quit loads nothing. Chained calls
		// therefore read the loading screen first and then the level that screen loads.
		string level = Application.loadedLevelName;
		for (float t = 0; t < seconds && !Engine.quit; t += Time.deltaTime)
		{
			Host.Run(Time.deltaTime);
			if (Application.loadedLevelName != level)
				return Application.loadedLevelName;
		}
		return null;
	}

	/// <summary>
	/// Holding -1 reports a press only on the first frame. Returning to 0 releases the stick, so
	/// the next -1 counts as a new press.
	/// </summary>
	[Fact]
	public void StickPushIsOneStepAndANewPushAnother()
	{
		JoystickKeyEmulator stick = new JoystickKeyEmulator();
		bool Down(float vertical)
		{
			Input.Feed(new string[0], new Dictionary<string, float> { ["Vertical"] = vertical }, Vector3.zero);
			stick.Update();
			return stick.DownThisFrame;
		}
		Assert.Equal(new[] { true, false, false, true }, new[] { Down(-1), Down(-1), Down(0), Down(-1) });
	}

	/// <summary>
	/// Five seconds in, the fade is partway and the camera is between its start and end heights. By
	/// twelve seconds it rests at y 10, the overlay is clear and Play has focus as control "0".
	/// </summary>
	[Fact]
	public void TitleFadesInAndPansThenTheMenuAppears()
	{
		Start("LoadTitleScreen");
		Host.Run(5);
		Assert.Null(Drawn(d => d.kind == "button"));
		Assert.InRange(Overlay().alpha, 0.1f, 0.9f);
		Assert.InRange(Camera.main.transform.position.y, 11f, 39f);
		Host.Run(7);
		Assert.Equal(10f, Camera.main.transform.position.y, 2);
		Assert.True(Overlay().alpha < 0.01f);
		Assert.Equal("0", Drawn(d => d.text == "Play").controlName);
		Assert.Equal("0", Engine.focused);
	}

	[Fact]
	public void MenuStepsOncePerPushAndWrapsBothWays()
	{
		Menu();
		// Holding the stick for half a second still moves focus by one entry. The 0.1 s at rest
		// releases it, so each call is exactly one push.
		string Push(string axis)
		{
			Host.Run(0.5f, axis);
			Host.Run(0.1f);
			return Engine.focused;
		}
		// Three pushes down go 0 to 1 to 2 and then wrap to 0. One push up from 0 wraps to 2.
		Assert.Equal(new[] { "1", "2", "0", "2" }, new[] { Push("Vertical=-1"), Push("Vertical=-1"), Push("Vertical=-1"), Push("Vertical=1") });
	}

	/// <summary>
	/// The number of downs picks Play, Credits or Quit. Quit loads no level and only sets
	/// Engine.quit, so both NextLevel calls give null.
	/// </summary>
	[Theory]
	[InlineData(0, "LoadGameWorld", "GameWorld")]
	[InlineData(1, "LoadCredits", "Credits")]
	[InlineData(2, null, null)]
	public void SelectFadesOutAndActsOnTheFocusedEntryOnly(int downs, string loading, string level)
	{
		Menu();
		for (int i = 0; i < downs; i++)
		{
			Host.Run(0.1f, "Vertical=-1");
			Host.Run(0.1f);
		}
		Host.Run(0.1f, "return");
		Host.Run(1.5f);
		Assert.InRange(Overlay().alpha, 0.1f, 0.9f);
		// Master volume tracks the fade: at overlay alpha 0.3 the volume should read 0.7.
		Assert.Equal(1f - Overlay().alpha, AudioListener.volume, 3);
		Assert.Equal(loading, NextLevel(3));
		Assert.Equal(level, NextLevel(1));
		Assert.Equal(loading == null, Engine.quit);
	}

	/// <summary>
	/// The loading screen's text is fully opaque on its first frame, and the target level is
	/// already loaded by then.
	/// </summary>
	[Fact]
	public void LoadingScreenShowsItsTextAndLoadsItsLevel()
	{
		Start("LoadCredits");
		Host.Run(Time.deltaTime);
		Assert.Equal(1f, Drawn(d => d.text == "Loading ...").alpha);
		Assert.Equal("Credits", Application.loadedLevelName);
	}

	/// <summary>
	/// At 1 s a line is about half faded in, at 6 s fully shown, and at 8.5 s fading out. By 10 s
	/// the next line has replaced it. A space then returns to the title through its loading screen
	/// within 3.5 s.
	/// </summary>
	[Fact]
	public void CreditsFadeInHoldAndFadeOutInTurnAndAnyKeyReturnsToTheTitle()
	{
		Start("Credits");
		Host.Run(1);
		string first = CreditsLine().text;
		Assert.InRange(CreditsLine().alpha, 0.4f, 0.6f);
		Host.Run(5);
		Assert.Equal(1f, CreditsLine().alpha);
		Host.Run(2.5f);
		Assert.InRange(CreditsLine().alpha, 0.1f, 0.4f);
		Host.Run(1.5f);
		Assert.NotEqual(first, CreditsLine().text);
		Host.Run(Time.deltaTime, "space");
		Assert.Equal("LoadTitleScreen", NextLevel(3.5f));
	}

	/// <summary>
	/// After 66 s every line has been shown. For ten more seconds the drawn line stays empty and
	/// transparent rather than restarting.
	/// </summary>
	[Fact]
	public void CreditsStopAtTheLastLine()
	{
		Start("Credits");
		Host.Run(66);
		for (int i = 0; i < 10; i++)
		{
			Host.Run(1);
			Assert.Equal(0f, CreditsLine().alpha);
			Assert.Equal(string.Empty, CreditsLine().text);
		}
	}

	/// <summary>
	/// One second of Horizontal moves the player about 20 units along the camera's right, not the
	/// world's x. With Run held, the second covers 40 units. The clip stays "run" while moving and
	/// turns "idle" within 0.1 s of release.
	/// </summary>
	[Fact]
	public void PlayerWalksAndRunsRelativeToTheCamera()
	{
		Start("GameWorld");
		Vector3 right = Camera.main.transform.TransformDirection(new Vector3(1, 0, 0));
		Host.Run(1, "Horizontal=1");
		Vector3 walked = Get("Player").transform.position;
		Assert.True(Near(walked, right * 20, 1));
		Assert.Equal("run", Clip("Player"));
		Host.Run(1, "Horizontal=1", "Run");
		Assert.Equal(40f, Vector3.Distance(walked, Get("Player").transform.position), 0);
		Host.Run(0.1f);
		Assert.Equal("idle", Clip("Player"));
	}

	[Fact]
	public void MovementIsFrozenInDialog()
	{
		Start("GameWorld");
		// Keys, a ground click and the mouse button are all sent together. In dialog state the
		// player stays at the origin and the walker at its start of (-30, 0, 0).
		Script<StageManagerScript>("Stage Manager").gamePlayState = GamePlayState.dialog;
		Host.Run(1, "Horizontal=1", "Fire1", Click(new Vector3(-10, 0, 20)));
		Assert.Equal(Vector3.zero, Get("Player").transform.position);
		Assert.Equal(new Vector3(-30, 0, 0), Get("Walker").transform.position);
	}

	[Fact]
	public void ClickOnTheGroundWalksTheWalkerThereAndAMissWalksToTheLastTargetAgain()
	{
		Start("GameWorld");
		Vector3 target = new Vector3(-10, 0, 20);
		Host.Run(Time.deltaTime, "Fire1", Click(target));
		Host.Run(0.5f);
		Assert.Equal("walk", Clip("Walker"));
		Host.Run(3);
		Assert.True(Near(target, Get("Walker").transform.position, 0.1f));
		Assert.Equal("idle", Clip("Walker"));
		Get("Walker").transform.position = new Vector3(-30, 0, 0);
		// Off layer 8 the ground no longer takes the click, so the miss sends the walker back to
		// the earlier target, (-10, 0, 20).
		Get("Ground").layer = 0;
		Host.Run(Time.deltaTime, "Fire1", Click(new Vector3(20, 0, 0)));
		Host.Run(4);
		Assert.True(Near(target, Get("Walker").transform.position, 0.1f));
		Get("Ground").layer = 8;
		// A step of 1, as at a low frame rate, is more than twice the stop distance; 28.5 to go.
		Script<PlayerMovement>("Walker").speed = 50;
		Host.Run(Time.deltaTime, "Fire1", Click(new Vector3(-10, 0, -8.5f)));
		Host.Run(1);
		Assert.True(Near(new Vector3(-10, 0, -8.5f), Get("Walker").transform.position, 0.1f));
		Assert.Equal("idle", Clip("Walker"));
	}

	/// <summary>
	/// Going to (50, 10) logs a path with a single waypoint at (30, 0, 0). The point (30, -60) lies
	/// behind the wall and logs the error instead. Console output is captured, and only the start
	/// of it is compared.
	/// </summary>
	[Theory]
	[InlineData(50, 10, "got path:\n(30.0, 0.0, 0.0)\n")]
	[InlineData(30, -60, "Pathfinding error.")]
	public void ClickToPathLogsThePathOrTheErrorWhenTheWallBlocks(float x, float z, string logged)
	{
		Start("GameWorld");
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		Host.Run(Time.deltaTime, "Fire1", Click(new Vector3(x, 0, z)));
		Assert.StartsWith(logged.Replace("\n", Environment.NewLine), log.ToString());
	}

	/// <summary>
	/// (50, 50) lies inside the bounds and is followed as is. (500, -400) is clamped to (200,
	/// -248). Viewport x of 0.5 shows the followed point centred across the screen.
	/// </summary>
	[Theory]
	[InlineData(50, 50, 50, 50)]
	[InlineData(500, -400, 200, -248)]
	public void OverworldCameraFollowsThePlayerInsideTheBounds(float x, float z, float seenX, float seenZ)
	{
		Start("GameWorld");
		Get("Player").transform.position = new Vector3(x, 0, z);
		Host.Run(4);
		Assert.True(Near(new Vector3(seenX, 0, seenZ) + offset, Camera.main.transform.position, 0.5f));
		Assert.Equal(0.5f, Camera.main.WorldToViewportPoint(new Vector3(seenX, 0, seenZ)).x, 2);
	}

	/// <summary>
	/// Walking forward for a second reaches the perch. Two seconds later the camera sits exactly at
	/// the "Camera" object's position and faces its way. Walking back and waiting four seconds
	/// returns it to the player plus offset.
	/// </summary>
	[Fact]
	public void PerchWithARabbitFliesTheCameraToItsViewAndLeavingReturns()
	{
		Start("GameWorld");
		Transform view = Get("Camera").transform;
		Host.Run(1, "Vertical=1");
		Host.Run(2);
		Assert.Equal(view.position, Camera.main.transform.position);
		Assert.True(Near(view.TransformDirection(Vector3.forward), Camera.main.transform.TransformDirection(Vector3.forward), 0.001f));
		Host.Run(1, "Vertical=-1");
		Host.Run(4);
		Assert.True(Near(Get("Player").transform.position + offset, Camera.main.transform.position, 1));
	}

	[Fact]
	public void PerchWithoutARabbitKeepsFollowingAndAStartPerchStartsAtItsView()
	{
		Start("GameWorld");
		Script<LocationMarkerScript>("Location").rabbit = null;
		Host.Run(1, "Vertical=1");
		Host.Run(2);
		Assert.True(Near(Get("Player").transform.position + offset, Camera.main.transform.position, 1));
		// The second Start reloads the level, so the rabbit cleared above is back. A startPerch
		// puts the camera at that perch's view after one second without any walking.
		Start("GameWorld");
		Script<CameraPerchNavigationScript>("Main Camera").startPerch = Get("Perch");
		Host.Run(1);
		Assert.Equal(Get("Camera").transform.position, Camera.main.transform.position);
	}

	[Fact]
	public void GuideBirdFliesFromBehindThePlayerTowardARabbitAgainAndAgain()
	{
		Start("GameWorld");
		BirdGuidanceMovementScript bird = Script<BirdGuidanceMovementScript>("Guide Bird");
		bird.flightRadius = 10;
		// Distance from (0, 1, 0) to the point 10 units ahead of the bird along its heading.
		float Ahead() => Vector3.Distance(bird.transform.position + bird.transform.TransformDirection(Vector3.forward) * 10, new Vector3(0, 1, 0));
		Host.Run(Time.deltaTime);
		Assert.Equal(1f, bird.transform.position.y);
		Vector3 heading = bird.transform.TransformDirection(Vector3.forward);
		// The first heading matches the direction from the origin to one of the tagged rabbits.
		Assert.Contains(GameObject.FindGameObjectsWithTag("rabbit"), r => Near(heading, r.transform.position.normalized, 0.001f));
		// A value of 0.4 after one frame puts the bird about flightRadius behind (0, 1, 0). It
		// then grows to 20–24 by 1.3 s and falls to 2–6 by 4.4 s, which the test takes as a new
		// flight starting from behind again.
		Assert.Equal(0.4f, Ahead(), 2);
		Host.Run(1.2f);
		Assert.InRange(Ahead(), 20f, 24f);
		Host.Run(3.1f);
		Assert.InRange(Ahead(), 2f, 6f);
	}

	[Fact]
	public void GuideBirdWaitsWhileThereIsNoRabbit()
	{
		Start("GameWorld");
		// With no object tagged "rabbit", the bird holds at (0, 1, 0) for two seconds. Tagging one
		// rabbit gets it moving within 1.1 s.
		Array.ForEach(GameObject.FindGameObjectsWithTag("rabbit"), r => r.tag = "Untagged");
		Host.Run(2);
		Assert.Equal(new Vector3(0, 1, 0), Get("Guide Bird").transform.position);
		Get("Rabbit").tag = "rabbit";
		Host.Run(1.1f);
		Assert.NotEqual(new Vector3(0, 1, 0), Get("Guide Bird").transform.position);
	}

	[Fact]
	public void OrbitingBirdCirclesItsOrigin()
	{
		Start("GameWorld");
		Host.Run(4.5f);
		// At 4.5 s the orbit puts the bird within half a unit of (0, 40, -50).
		Assert.True(Near(new Vector3(0, 40, -50), Get("Orbiting Bird").transform.position, 0.5f));
	}

	[Fact]
	public void ClickerLightGoesDarkNearThePlayer()
	{
		Start("GameWorld");
		Host.Run(Time.deltaTime);
		// Intensity is 4 with the player at the origin and 0 with the player at (55, 0, 55).
		Assert.Equal(4f, Script<Light>("Clicker Target").intensity);
		Get("Player").transform.position = new Vector3(55, 0, 55);
		Host.Run(Time.deltaTime);
		Assert.Equal(0f, Script<Light>("Clicker Target").intensity);
	}

	[Fact]
	public void NextRabbitLightThrobsBetweenItsBounds()
	{
		Start("GameWorld");
		// Across 20 frames the intensity reaches both 0 and 8 exactly.
		List<float> seen = EachFrame(20, () => Script<Light>("Next Rabbit Indicator").intensity);
		Assert.Equal(0f, seen.Min());
		Assert.Equal(8f, seen.Max());
	}

	[Fact]
	public void RuinColourThrobs()
	{
		Start("GameWorld");
		List<Color> seen = EachFrame(4, () => Script<Renderer>("Ruin").material.color);
		// Frame by frame the colour alternates between black and white, always grey with alpha 1.
		Assert.Equal(new[] { 0f, 1f, 0f, 1f }, seen.Select(c => c.r));
		Assert.All(seen, c => Assert.True(c.r == c.g && c.g == c.b && c.a == 1f));
	}

	[Fact]
	public void LocationMarkerDrawsItsGizmoCube()
	{
		Start("GameWorld");
		Host.Run(Time.deltaTime);
		Draw cube = Drawn(d => d.kind == "cube");
		// The gizmo's text gives the cube's centre and then its size, and it is drawn at alpha
		// 0.75.
		Assert.Equal("(-20.0, 0.0, -50.0) (4.0, 4.0, 4.0)", cube.text);
		Assert.Equal(0.75f, cube.alpha);
	}
}
