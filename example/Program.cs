// The host's part that Unity plays in the game: builds the Sci-Surfer scene, runs the frame loop
// and feeds it one input line at a time from standard input.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds one fixed scene by hand, wiring the objects and fields the way the inspector would. Each
/// public field keeps a handle that Main uses to send contacts and that Show reads back.
/// </summary>
public class Scene {
	public GameObject runner, robot, board, destroyer, shooter;
	public PlayerMovement movement;
	public Player player;
	public robotSwitch skin;
	public Store store;
	public chatterBox chatter;

	public Scene() {
		// The GUI stub flips the mouse y by Screen.height, so the size must be set before any
		// frame draws a button.
		Screen.width = 1024;
		Screen.height = 768;
		// Camera.main looks up the first scene object tagged MainCamera, so this tag is what makes
		// the camera findable.
		var camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.AddComponent<Camera>();
		camera.transform.position = new Vector3(0, 3, -7);

		runner = new GameObject("runner");
		movement = Inspect(runner.AddComponent<PlayerMovement>());
		runner.AddComponent<AudioSource>();
		robot = new GameObject("robot");
		// Parenting makes the robot's world position the runner's position plus the robot's local
		// offset, so the robot moves with the runner.
		robot.transform.parent = runner.transform;
		player = Inspect(robot.AddComponent<Player>());
		robot.AddComponent<Animator>();
		robot.AddComponent<AudioSource>();
		robot.AddComponent<Collider>();
		// Show prints materials[0].mainTexture, which reads "blank" until a skin change swaps the
		// texture.
		robot.AddComponent<SkinnedMeshRenderer>().materials = new[] { Blank("body"), Blank("face"), Blank("body") };
		// Passing true keeps the arrow out of the scene list, so it gets no frame calls of its own
		// and serves only as the original that Instantiate copies.
		player.arrow = new GameObject("arrow", true);
		player.arrow.AddComponent<Arrow>();
		player.preLaser = new GameObject("preLaser", true);

		board = new GameObject("board");
		board.AddComponent<Renderer>().material = Blank("board");
		skin = Inspect(new GameObject("robotSwitch").AddComponent<robotSwitch>());
		skin.robot = robot;
		skin.board = board;
		skin.boardLight = board.AddComponent<Light>();

		store = Inspect(new GameObject("store").AddComponent<Store>());
		store.skinMaterial = Blank("skin");

		chatter = new GameObject("chatterBox").AddComponent<chatterBox>();
		chatter.frases = new[] { "Surf's up!", "Plutonium!", "Beep boop." }.Select(n => new AudioClip { name = n }).ToArray();
		destroyer = new GameObject("objectDestroyer");
		destroyer.AddComponent<Collider>();
		destroyer.AddComponent<objectDestroyer>();
		shooter = new GameObject("shootOut");
		shooter.AddComponent<Rigidbody>();
		shooter.AddComponent<shootOut>();
	}

	// the inspector: each style, clip and texture field gets a blank one named as the field
	static T Inspect<T>(T c) where T : Component {
		// Only public instance fields reachable from the declared T are filled; fields of any
		// other type stay as they are.
		foreach(var f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public)) {
			if(f.FieldType == typeof(GUIStyle)) f.SetValue(c, new GUIStyle { name = f.Name });
			if(f.FieldType == typeof(AudioClip)) f.SetValue(c, new AudioClip { name = f.Name });
			if(f.FieldType == typeof(Texture)) f.SetValue(c, new Texture { name = f.Name });
		}
		return c;
	}

	/// <summary>
	/// The texture named "blank" is what Show prints for the robot's skin before any change.
	/// </summary>
	static Material Blank(string name) { return new Material { name = name, mainTexture = new Texture { name = "blank" } }; }

	/// <summary>
	/// The object's name and tag are the same, and it joins the live scene. Its Collider is needed
	/// because Trigger hands the other object's Collider to OnTriggerEnter.
	/// </summary>
	public GameObject Spawn(string tag, float z) {
		var g = new GameObject(tag) { tag = tag };
		g.AddComponent<Collider>();
		g.transform.position = new Vector3(0, 0, z);
		return g;
	}
}

public static class Program {
	const string Usage = "usage: tap X Y | swipe X1 Y1 X2 Y2 (pixels from the top left) | escape | wait SECONDS | store | touch TAG [DZ] | hit | trigger TAG";

	public static void Main() {
		var s = new Scene();
		// This one frame runs OnEnable, Start, Update and OnGUI, so the printed force already
		// includes whatever shootOut adds on start.
		Engine.Frame();
		Console.WriteLine("  shootOut force " + s.shooter.rigidbody.force);
		Show(s);
		string line;
		while((line = Console.ReadLine()) != null) {
			var a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if(a.Length == 0) continue;
			// Every word after the command is parsed with the invariant culture, and a word that
			// is not a number becomes NaN. For example, "tap 10 x" gives n = [10, NaN], so numbers
			// is false and the usage line is printed.
			var n = a.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : float.NaN).ToArray();
			bool numbers = !n.Any(float.IsNaN);
			switch(a[0]) {
				case "tap" when n.Length == 2 && numbers: Engine.Tap(n[0], n[1]); break;
				case "swipe" when n.Length == 4 && numbers: Engine.Swipe(n[0], n[1], n[2], n[3]); break;
				case "escape" when n.Length == 0: Engine.Key(KeyCode.Escape); break;
				case "wait" when n.Length == 1 && numbers: Engine.Wait(n[0]); break;
				case "store" when n.Length == 0:
					Store.SetupBilling();
					Store.store = true;
					Engine.Frame();
					break;
				// Because && binds tighter than ||, the number check applies only to the
				// three-word form. There n[0] is the tag's own parse and n[1] is DZ. With the
				// robot at z 5, "touch Coin 3" spawns Coin at z 8; without DZ it spawns at z 6.
				case "touch" when a.Length == 2 || a.Length == 3 && !float.IsNaN(n[1]):
					Engine.Collide(s.robot, s.Spawn(a[1], s.robot.transform.position.z + (a.Length == 3 ? n[1] : 1)));
					Engine.Frame();
					break;
				case "hit" when n.Length == 0:
					// The scene list is copied first because a collision handler may destroy
					// objects or add new ones while the loop runs.
					foreach(var arrow in Engine.scene.Where(g => g.GetComponent<Arrow>() != null).ToList())
						Engine.Collide(arrow, s.Spawn("Enemy", arrow.transform.position.z));
					Engine.Frame();
					break;
				case "trigger" when a.Length == 2:
					var entering = s.Spawn(a[1], 0);
					Engine.Trigger(s.destroyer, entering);
					Engine.Frame();
					// live is true only while the object is still in the scene list, so it shows
					// whether objectDestroyer removed the spawned object.
					Console.WriteLine("  " + a[1] + (entering.live ? " stays" : " destroyed"));
					break;
				// continue skips Show, so a bad line prints only the usage text.
				default: Console.WriteLine(Usage); continue;
			}
			Show(s);
		}
	}

	/// <summary>
	/// Each recorded list of sounds, triggers and opened links is cleared after it is printed, so
	/// the next Show reports only new events. GUI.drawn is cleared by the next frame instead, so it
	/// always holds the last frame's draws.
	/// </summary>
	static void Show(Scene s) {
		foreach(var d in GUI.drawn)
			Console.WriteLine("  {0} {1} \"{2}\" at {3:0},{4:0} {5:0}x{6:0}", d.button ? "button" : "label", d.style, d.text, d.rect.x, d.rect.y, d.rect.width, d.rect.height);
		foreach(var src in Engine.scene.SelectMany(g => g.components).OfType<AudioSource>()) {
			foreach(var clip in src.played) Console.WriteLine("  sound " + clip + " from " + src.gameObject.name);
			src.played.Clear();
		}
		foreach(var p in AudioSource.playedAtPoint) Console.WriteLine("  sound " + p.clip + " at " + p.point);
		AudioSource.playedAtPoint.Clear();
		foreach(var t in s.robot.GetComponent<Animator>().triggers) Console.WriteLine("  animator " + t);
		s.robot.GetComponent<Animator>().triggers.Clear();
		foreach(var url in Application.opened) Console.WriteLine("  opened " + url);
		Application.opened.Clear();
		// GetInt returns 0 for a key that was never set, so plutonium reads 0 on a fresh run.
		Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  plutonium {0}, score {1}, askToContinue {2}, runner x {3:0.00} z {4:0.00}, skin {5}, board light {6}",
			PlayerPrefs.GetInt("Diamonds"), Game.score, Game.askToContinue, s.runner.transform.position.x, s.runner.transform.position.z,
			s.robot.GetComponent<SkinnedMeshRenderer>().materials[0].mainTexture, s.skin.boardLight.color));
	}
}
