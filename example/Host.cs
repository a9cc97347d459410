// The host's part, which Unity plays in the game: each level the scripts load by name is built here in code
// (art is blank placeholders), a key script's input is fed frame by frame, and what the last frame left is
// printed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Host
{
	public static void Register()
	{
		// Each Load... key builds only a LoadingScreenText that carries the name of the level it
		// stands for. Engine.Load destroys every object before it calls a builder, so each builder
		// starts from an empty scene.
		Engine.levels["LoadTitleScreen"] = () => Loading("TitleScreen");
		Engine.levels["LoadCredits"] = () => Loading("Credits");
		Engine.levels["LoadGameWorld"] = () => Loading("GameWorld");
		Engine.levels["TitleScreen"] = TitleScreen;
		Engine.levels["Credits"] = Credits;
		Engine.levels["GameWorld"] = GameWorld;
	}

	private static void Loading(string levelName)
	{
		new GameObject("Loading Text").AddComponent<LoadingScreenText>().levelName = levelName;
	}

	private static void TitleScreen()
	{
		MainCamera(0, 40, -60);
		Listener();
		MainMenuScript menu = new GameObject("Menu").AddComponent<MainMenuScript>();
		menu.finalCameraPosition = new Vector3(0, 10, -60);
		menu.fadeOutTexture = new Texture2D();
		menu.textColor = menu.buttonTextColor = new Color(1, 1, 1, 1);
	}

	private static void Credits()
	{
		Listener();
		new GameObject("Credits").AddComponent<CreditsScript>().fadeOutTexture = new Texture2D();
	}

	private static void GameWorld()
	{
		// Scripts awake in the order their objects were created. Creating the Stage Manager first
		// sets StageManagerScript.instance before any other script of this level runs Awake.
		new GameObject("Stage Manager").AddComponent<StageManagerScript>();
		GameObject camera = MainCamera(64, 190, 90);
		GameObject player = Place("Player", 0, 0, 0);
		player.tag = "Player";
		Box<CharacterController>(player, 2, false);
		player.AddComponent<Animation>();
		player.AddComponent<PlayerKeyboardMovement>();
		camera.transform.LookAt(player.transform);
		camera.AddComponent<CameraPerchNavigationScript>().player = player;
		Collider ground = Box<Collider>(Place("Ground", 0, 0, 0), 2000, false);
		// Box puts the 2000 cube on y 0 to 2000. Moving its center to -1000 makes it span y -2000
		// to 0, so its top face is the plane y=0 that the other objects stand on.
		ground.center = new Vector3(0, -1000, 0);
		// Seeker's raycast mask leaves out layer 8, so the ground never blocks a path.
		ground.gameObject.layer = 8;
		GameObject walker = Place("Walker", -30, 0, 0);
		walker.AddComponent<Animation>();
		walker.AddComponent<PlayerMovement>().animationObject = walker;
		GameObject pathfinder = Place("Pathfinder", 30, 0, 0);
		pathfinder.AddComponent<Animation>();
		pathfinder.AddComponent<Seeker>();
		pathfinder.AddComponent<PlayerPathMovement>().animationObject = pathfinder;
		// A solid 10 cube spanning x 25 to 35, y 0 to 10 and z -35 to -25. Seeker answers
		// PathError for any straight path that crosses it.
		Box<Collider>(Place("Wall", 30, 0, -30), 10, false);
		GameObject rabbit = Place("Rabbit", 100, 0, 100);
		// Both rabbits get the tag "rabbit" through the chained assignment. Only the first one is
		// handed to the location marker.
		rabbit.tag = Place("Rabbit 2", -100, 0, 150).tag = "rabbit";
		GameObject location = Place("Location", -20, 0, -50);
		location.AddComponent<LocationMarkerScript>().rabbit = rabbit;
		GameObject perch = Place("Perch", -15, 0, -20);
		// The perch trigger spans x -20 to -10, y 0 to 10 and z -25 to -15. Overlap counts
		// touching faces, and the ground's top face touches this box. So on the first frame the
		// perch's scripts already get OnTriggerEnter with the ground.
		Box<Collider>(perch, 10, true);
		perch.AddComponent<CameraPerchScript>().locationObject = location;
		GameObject view = Place("Camera", -15, 30, 20);
		view.transform.parent = perch.transform;
		view.transform.LookAt(perch.transform);
		Place("Guide Bird", 0, 1, 0).AddComponent<BirdGuidanceMovementScript>().player = player;
		Place("Orbiting Bird", 0, 40, 0).AddComponent<BirdMovementScript>();
		Place("Clicker Target", 60, 0, 60).AddComponent<Light>().gameObject.AddComponent<ClickerTargetScript>();
		Place("Next Rabbit Indicator", 100, 5, 100).AddComponent<Light>().gameObject.AddComponent<NextRabbitIndicatorScript>();
		Place("Ruin", -60, 0, 60).AddComponent<Renderer>().gameObject.AddComponent<ThrobbingLightRuinScript>();
	}

	private static GameObject Place(string name, float x, float y, float z)
	{
		GameObject o = new GameObject(name);
		o.transform.position = new Vector3(x, y, z);
		return o;
	}

	private static GameObject MainCamera(float x, float y, float z)
	{
		GameObject camera = Place("Main Camera", x, y, z);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		return camera;
	}

	private static void Listener()
	{
		GameObject listener = new GameObject("Audio Listener");
		listener.tag = "audioListener";
		listener.AddComponent<AudioListener>();
	}

	// A cube of that side standing on the object's position.
	private static T Box<T>(GameObject o, float side, bool isTrigger) where T : Collider, new()
	{
		T box = o.AddComponent<T>();
		box.size = new Vector3(side, side, side);
		box.center = new Vector3(0, side / 2, 0);
		box.isTrigger = isTrigger;
		return box;
	}

	// Runs frames for that many seconds (one at least) with each input held: a key or button name,
	// AXIS=value or mouse=X,Y.
	public static void Run(float seconds, params string[] inputs)
	{
		List<string> names = new List<string>();
		Dictionary<string, float> axes = new Dictionary<string, float>();
		Vector3 mouse = Vector3.zero;
		// Each input is split on '='. A bare word is held as a key or button, and "mouse=X,Y" sets
		// the pointer. Any other "NAME=value" sets an axis: "Horizontal=-1" makes
		// GetAxis("Horizontal") return -1 for the whole run.
		foreach (string input in inputs)
		{
			string[] pair = input.Split('=');
			if (pair.Length == 1)
				names.Add(input);
			else if (pair[0] == "mouse")
				mouse = new Vector3(Number(pair[1].Split(',')[0]), Number(pair[1].Split(',')[1]), 0);
			else
				axes[pair[0]] = Number(pair[1]);
		}
		// With deltaTime 0.02, 1 second gives 50 frames. 0.01 gives Math.Round(0.5) = 0, which
		// Math.Max raises to 1.
		int frames = Math.Max(1, (int)Math.Round(seconds / Time.deltaTime));
		for (int i = 0; i < frames && !Engine.quit; i++)
		{
			// The same inputs are fed every frame. Button-down and key-up edges therefore show
			// only on a run's first frame, measured against the previous run's inputs.
			Input.Feed(names, axes, mouse);
			Engine.Frame();
		}
	}

	/// <summary>
	/// The invariant culture makes "0.5" parse as one half in any locale. Text that is not a number
	/// throws FormatException.
	/// </summary>
	public static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

	public static string Printout()
	{
		StringBuilder s = new StringBuilder();
		s.AppendLine(FormattableString.Invariant($"t={Time.time:F2} level={Application.loadedLevelName} volume={AudioListener.volume:F2}"));
		foreach (GameObject o in Engine.objects)
		{
			s.Append(FormattableString.Invariant($"  {o.name} {o.transform.position} rot {o.transform.eulerAngles}"));
			if (o.GetComponent(typeof(Light)) is Light light)
				s.Append(FormattableString.Invariant($" light {light.intensity:F2}"));
			if (o.GetComponent(typeof(Renderer)) is Renderer renderer)
			{
				Color c = renderer.material.color;
				s.Append(FormattableString.Invariant($" colour ({c.r:F2}, {c.g:F2}, {c.b:F2}, {c.a:F2})"));
			}
			if (o.animation != null)
				s.Append(" clip ").Append(o.animation.playing ?? "-");
			s.AppendLine();
		}
		// Engine.Frame clears the draws before OnGUI, so only the last frame's draws are listed.
		// Newlines in text are written as \n, which keeps each draw on one line.
		foreach (Draw d in Engine.draws)
			s.AppendLine(FormattableString.Invariant($"  {d.kind}{(d.text == null ? "" : " \"" + d.text.Replace("\n", "\\n") + "\"")}{(d.style == null ? "" : " style " + d.style)}{(d.controlName == null ? "" : " name " + d.controlName)} alpha {d.alpha:F2}"));
		s.AppendLine("  focus " + (Engine.focused ?? "-"));
		return s.ToString();
	}
}
