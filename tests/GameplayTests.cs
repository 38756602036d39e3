/*
 * Runs the scene frame by frame through Engine and checks gameplay: lane swipes and jumps,
 * pickups, enemy crashes, the laser and equipped skins. Each test gets a fresh Scene from
 * SceneTest, advances time with Engine.Frame or Engine.Wait, and reads results from transforms,
 * PlayerPrefs, the static Game fields, animator triggers and per-source audio logs. Prefs that
 * change setup are set before the first frame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameplayTests : SceneTest {
	/// <summary>
	/// Runner's lateral position; the swipe tests place lanes at -1.5, 0 and 1.5.
	/// </summary>
	float X { get { return s.runner.transform.position.x; } }

	[Fact]
	public void ChatterBoxSaysOnePhraseWhereItStands() {
		s.chatter.transform.position = new Vector3(3, 0, 4);
		Engine.Frame();
		var said = Assert.Single(AudioSource.playedAtPoint);
		Assert.Contains(said.clip, s.chatter.frases);
		Assert.Equal(new Vector3(3, 0, 4), said.point);
	}

	[Fact]
	public void ObjectDestroyerTakesOnlyEnemies() {
		Engine.Frame();
		var enemy = s.Spawn("Enemy", 0);
		var diamond = s.Spawn("Diamond", 0);
		// Only the enemy is removed, so the destroyer's trigger filters by kind; Spawn's second
		// argument is the z position.
		Engine.Trigger(s.destroyer, enemy);
		Engine.Trigger(s.destroyer, diamond);
		Assert.False(enemy.live);
		Assert.True(diamond.live);
	}

	[Fact]
	public void ShootOutPushesUpAndForward() {
		Engine.Frame();
		Assert.Equal(new Vector3(0, 20000, 15000), s.shooter.rigidbody.force);
	}

	[Fact]
	public void RunnerSpeedsUpWithTheCameraBehindAndStopsWhenDead() {
		// One second in: speed near 25.2, about 25.1 units run, and the camera seven units behind.
		Engine.Wait(1);
		Assert.Equal(new Vector3(0, -20, 0), Physics.gravity);
		Assert.Equal(25.2f, s.movement.speed, 3);
		float z = s.runner.transform.position.z;
		Assert.Equal(25.1f, z, 1);
		Assert.Equal(z - 7, Camera.main.transform.position.z, 3);
		Game.dead = true;
		Engine.Wait(1);
		Assert.Equal(z, s.runner.transform.position.z);
	}

	[Fact]
	public void SwipesChangeLaneAndJump() {
		Engine.Frame();
		// Cleared after the first frame so only sounds the swipes cause are checked.
		AudioSource.playedAtPoint.Clear();
		Swipe(200, 0);
		Engine.Wait(0.1f);
		// Lane changes ease over time: 0.1 s covers a third of the 1.5 step, 0.4 s all of it.
		Assert.Equal(0.5f, X, 2);
		Engine.Wait(0.3f);
		Assert.Equal(1.5f, X);
		Swipe(-200, 0);
		Engine.Wait(0.4f);
		Assert.Equal(0, X);
		Assert.Equal(new[] { "SideRight", "SideLeft" }, Triggers);
		Assert.Equal(new[] { s.movement.side, s.movement.side }, Heard(s.runner));
		// The jump trigger fires within 0.4 s, its point sound between 0.4 and 0.6 s, and the
		// robot's jump clip by 1.4 s.
		Swipe(0, 200);
		Engine.Wait(0.4f);
		Assert.Equal("Jump", Triggers.Last());
		Assert.Empty(AudioSource.playedAtPoint);
		Engine.Wait(0.2f);
		Assert.Equal(s.movement.jumpSound, Assert.Single(AudioSource.playedAtPoint).clip);
		Assert.Empty(Heard(s.robot));
		Engine.Wait(0.8f);
		Assert.Equal(s.player.jump, Assert.Single(Heard(s.robot)));
	}

	[Fact]
	public void OuterLaneAndSwipeDownGoNowhere() {
		Engine.Frame();
		Swipe(-200, 0);
		Engine.Wait(0.4f);
		// Already in the outer left lane, another left swipe and a down swipe change nothing and
		// fire no trigger.
		Swipe(-200, 0);
		Swipe(0, -200);
		Engine.Wait(2);
		Assert.Equal(-1.5f, X);
		Assert.Equal(new[] { "SideLeft" }, Triggers);
		Assert.Empty(Heard(s.robot));
	}

	[Fact]
	public void PickupsPayPlutoniumAndScore() {
		Engine.Frame();
		var diamond = s.Spawn("Diamond", 1);
		var emerald = s.Spawn("Emerald", 1);
		// Diamond pays 1 plutonium and 5 score, emerald 3 and 15: 1 to 4 and 5 to 20.
		Engine.Collide(s.robot, diamond);
		Assert.Equal(1, Plutonium);
		Assert.Equal(5, Game.score);
		Engine.Collide(s.robot, emerald);
		Assert.Equal(4, Plutonium);
		Assert.Equal(20, Game.score);
		Assert.Equal(new[] { s.player.coin, s.player.coin }, Heard(s.robot));
		Assert.False(diamond.live || emerald.live);
	}

	[Fact]
	public void EnemyAheadAsksToContinue() {
		Engine.Frame();
		Engine.Collide(s.robot, s.Spawn("Enemy", s.robot.transform.position.z + 1));
		Assert.True(Game.askToContinue);
	}

	[Fact]
	public void EnemyBehindOrWhenDeadIsNoCrash() {
		Engine.Frame();
		// An enemy one unit behind is no crash, and after death even one ahead is ignored.
		Engine.Collide(s.robot, s.Spawn("Enemy", s.robot.transform.position.z - 1));
		Assert.False(Game.askToContinue);
		Game.dead = true;
		Engine.Collide(s.robot, s.Spawn("Enemy", s.robot.transform.position.z + 1));
		Assert.False(Game.askToContinue);
	}

	[Fact]
	public void PulseLaserFiresFliesAndHits() {
		PlayerPrefs.SetInt("Bow", 1);
		Engine.Frame();
		Assert.Contains(GUI.drawn, d => d.style == "font" && d.text == "ARROWS: 10");
		Press("fireBow");
		Assert.Contains(GUI.drawn, d => d.text == "ARROWS: 9");
		Assert.Equal(s.player.arrowShot, Assert.Single(Heard(s.robot)));
		var laser = Engine.scene.Single(g => g.name == "preLaser(Clone)").transform.position;
		// Press ran a frame after the spawn, so the laser's z is the current z minus one frame's
		// travel, plus 5.
		var robot = s.robot.transform.position; // one frame on since the press
		Assert.Equal(new Vector3(robot.x, 0, robot.z - s.movement.speed * Engine.step + 5), laser);
		var arrow = Engine.scene.Single(g => g.name == "arrow(Clone)");
		Engine.Wait(1);
		var moved = arrow.transform.position - laser;
		Assert.Equal(75 * 1.02f, moved.y, 2); // 51 frames, along its forward turned -90 degrees about X
		Assert.Equal(0, moved.z, 3);
		var enemy = s.Spawn("Enemy", 0);
		Engine.Collide(arrow, enemy);
		Assert.False(arrow.live || enemy.live);
		// The hit sound comes a frame after the collision.
		Engine.Frame();
		Assert.Equal(s.player.arrowHitSound, Heard(s.robot).Last());
	}

	[Fact]
	public void NoArrowLeftFiresNothing() {
		PlayerPrefs.SetInt("Bow", 1);
		Engine.Frame();
		// Eleven presses with ten arrows: the eleventh fires nothing.
		for(int i = 0; i < 11; i++) Press("fireBow");
		Assert.Contains(GUI.drawn, d => d.text == "ARROWS: 0");
		Assert.Equal(10, Heard(s.robot).Count);
		Assert.Equal(10, Engine.scene.Count(g => g.name == "arrow(Clone)"));
	}

	[Fact]
	public void LaserHudHiddenUnlessBoughtAndPlaying() {
		Engine.Frame();
		Assert.False(Shown("fireBow"));
		PlayerPrefs.SetInt("Bow", 1);
		Game.askToContinue = true;
		// With the continue prompt up, neither fire button nor counter is drawn even when bought.
		Engine.Frame();
		Assert.False(Shown("fireBow") || Shown("font"));
	}

	[Theory]
	[InlineData("CamoBotEquiped", "camo", "camoBardTexture", 0, 1, 0)]
	[InlineData("NinjaEquiped", "ninja", "ninjaBoardTexture", 1, 0.92f, 0.016f)]
	[InlineData("GreenEnderEquiped", "green", "greenBoardTexture", 0, 1, 0)]
	[InlineData("StreetFighterEquiped", "frost", "frostBoardTexture", 0, 0, 1)]
	public void EquippedSkinIsPainted(string key, string skin, string board, float r, float g, float b) {
		// Each equip key selects a texture prefix for body, face and body again, a board texture
		// and the board light colour.
		PlayerPrefs.SetInt(key, 1);
		Engine.Frame();
		var materials = s.robot.GetComponent<SkinnedMeshRenderer>().materials;
		Assert.Equal(new[] { skin + "RobotTexture", skin + "FaceTexture", skin + "RobotTexture" }, materials.Select(m => m.mainTexture.name));
		Assert.Equal(board, s.board.renderer.material.mainTexture.name);
		Assert.Equal(new Color(r, g, b, 1), s.skin.boardLight.color);
	}
}
