/*
 * Base fixture for scene tests: the constructor resets the engine and every static flag the game
 * and plug-ins keep before building a Scene, and helpers turn button styles and swipes into input.
 * The state is static, so tests run one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using OnePF;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Each test starts clean and builds the example's scene; nothing runs until the test runs frames.
public class SceneTest {
	protected Scene s;
	protected StringWriter log = new StringWriter();

	public SceneTest() {
		Engine.Reset();
		Game.dead = Game.askToContinue = false;
		Game.score = 0;
		Store.store = false;
		Player.arrowHit = false;
		robotSwitch.camo = robotSwitch.ninja = robotSwitch.green = robotSwitch.frost = false;
		EtceteraAndroid.lastAlert = EtceteraAndroid.lastToast = EtceteraAndroid.lastEmail = null;
		// Clears every OpenIAB event so no earlier scene's handler is raised.
		foreach(var f in typeof(OpenIABEventManager).GetFields()) f.SetValue(null, null);
		Console.SetOut(log);
		s = new Scene();
	}

	protected void OpenStore() {
		Engine.Frame();
		Store.SetupBilling();
		Store.store = true;
		Engine.Frame();
	}

	protected int Plutonium { get { return PlayerPrefs.GetInt("Diamonds"); } }

	protected bool Shown(string style) { return GUI.drawn.Any(d => d.style == style); }

	protected void Press(string style) {
		// Taps the centre of the last drawn button of that style, then runs a frame to handle it
		// and redraw.
		var r = GUI.drawn.Last(d => d.button && d.style == style).rect;
		Engine.Tap(r.x + r.width / 2, r.y + r.height / 2);
		Engine.Frame();
	}

	protected void Swipe(float dx, float dy) { Engine.Swipe(512, 400, 512 + dx, 400 - dy); }

	protected List<AudioClip> Heard(GameObject g) { return g.GetComponent<AudioSource>().played; }

	protected List<string> Triggers { get { return s.robot.GetComponent<Animator>().triggers; } }
}
