/*
 * Checks the game's scripts through the scene that Scene.Build sets up, driving them with messages
 * and timed frames of the engine and reading back flags, positions, animations and sounds. xUnit
 * makes a new instance for each test, so the constructor rebuilds the scene, then runs one
 * half-second frame so the scripts' Start and first Update have run, leaving the clock at 0.5.
 * Console output is captured only after that frame, so a test sees just what its own actions
 * print.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using static Scene;

// One class, so that the tests run one after another on the one scene.
public class GameTests
{
	HorseScript horseScript => horse.GetComponent<HorseScript>();
	player rider => spin.GetComponent<player>();
	ZombieScript zombieScript => zombie.GetComponent<ZombieScript>();
	AudioSource running => runningSound.GetComponent<AudioSource>();
	AudioSource death => deathSound.GetComponent<AudioSource>();
	ScoreGame score => general.GetComponent<ScoreGame>();
	Animation moves => zombie.animation;
	StringWriter output = new StringWriter();

	public GameTests()
	{
		Build();
		Engine.Step(0.5f);
		Console.SetOut(output);
	}

	/// <summary>
	/// Uses the other object's collider if it has one, else gives it a new BoxCollider that stays
	/// for the rest of the test, so OnTriggerEnter never receives null.
	/// </summary>
	void Hit(GameObject target, GameObject other) => target.SendMessage("OnTriggerEnter", other.collider ?? other.AddComponent<BoxCollider>());

	[Fact]
	public void GemGroupGoesTwoSecondsAfterTheArcherComesNear()
	{
		// The clock reads 2.5 in the frame after gems move to z 4, so a two-second delay falls due
		// at 4.5: gems are still found at 4.0 and gone at 4.5.
		Engine.Step(1);
		gems.transform.position = new Vector3(0, 0, 4);
		Engine.Step(1);
		Engine.Step(1.5f);
		Assert.NotNull(GameObject.Find("gems"));
		Engine.Step(0.5f);
		Assert.Null(GameObject.Find("gems"));
	}

	[Fact]
	public void JumpRaisesTheColliderForLongerAtLowSpeed()
	{
		var box = horse.GetComponent<BoxCollider>();
		running.Play();
		rider.grounded = false;
		Engine.Step(0.5f);
		Assert.False(running.isPlaying);
		rider.grounded = true;
		Engine.Step(1);
		Assert.Equal(3.8f, box.center.y);
		Engine.Step(0.5f);
		Assert.Equal(1.6f, box.center.y);
		// At Build's speed of 20 the raised collider (3.8) still holds one second after landing
		// and is back to 1.6 half a second later; at speed 31 it must already be back within that
		// one second.
		rider.speed = 31;
		rider.grounded = false;
		Engine.Step(0.5f);
		rider.grounded = true;
		Engine.Step(1);
		Assert.Equal(1.6f, box.center.y);
	}

	[Fact]
	public void LandingOnlyOnTiles()
	{
		foreach (var tag in new[] { "Hurdle", "StraightTile", "CrossRoad", "CorridorPiece" })
		{
			rider.grounded = false;
			running.Stop();
			horse.SendMessage("OnCollisionEnter", new Collision { gameObject = Make(tag, tag, 0) });
			Assert.Equal(tag != "Hurdle", rider.grounded && running.isPlaying);
		}
	}

	[Fact]
	public void HurdlesAndZombiesKillUnlessSpedUp()
	{
		spin.transform.position = new Vector3(0, 0, 3);
		Hit(horse, hurdle);
		Assert.True(horseScript.Die && death.isPlaying);
		Assert.Equal(3, horseScript.SpinSceneposition.z);
		Assert.Null(archer.transform.parent);
		Assert.Equal(WrapMode.ClampForever, archer.animation["die2"].wrapMode);
		Assert.True(archer.animation.IsPlaying("die2"));
		// A second hurdle hit at z 5 must leave the recorded position at 3, so the spot kept for
		// reviving is the one from the first death.
		spin.transform.position = new Vector3(0, 0, 5);
		Hit(horse, hurdle);
		Assert.Equal(3, horseScript.SpinSceneposition.z);
		horseScript.Die = false;
		Hit(horse, zombie);
		Assert.True(horseScript.Die);
		horseScript.Die = false;
		horseScript.Headstart = true;
		Engine.Step(0.5f);
		Hit(horse, hurdle);
		Hit(horse, zombie);
		Assert.False(horseScript.Die);
		// With speedup cleared, speedupRelaxation alone must still keep both hits from killing.
		horseScript.speedup = false;
		rider.speedupRelaxation = true;
		Hit(horse, hurdle);
		Hit(horse, zombie);
		Assert.False(horseScript.Die);
	}

	[Fact]
	public void SaveMeRevivesAtTheSpotAndClearsTheNeighbourhood()
	{
		// The zombie at z 45 must survive the revive while the hurdle at 30 and the zombie at 20
		// go inactive; the rider, moved to z 9 after dying at z 0, must be put back at 0.
		var far = Make("far", "Zombie", 45);
		far.AddComponent<BoxCollider>();
		Hit(horse, hurdle);
		spin.transform.position = new Vector3(0, 0, 9);
		rider.ArcherDie = rider.enableHorse = true;
		score.SaveMe = true;
		Engine.Step(0.5f);
		Assert.False(hurdle.activeSelf || zombie.activeSelf);
		Assert.True(far.activeSelf);
		Assert.Equal(0, spin.transform.position.z);
		Assert.False(rider.ArcherDie || rider.enableHorse || horseScript.Die || score.SaveMe);
	}

	[Fact]
	public void PickupsTakeEffectAndGo()
	{
		var tags = new[] { "Magnet", "SaveMe", "Speedup", "Multiplier" };
		foreach (var tag in tags)
			Hit(horse, GameObject.Find(tag));
		// A second SaveMe, made here, brings the stored keys to 2, one per pickup, since Reset
		// cleared PlayerPrefs to zero.
		Hit(horse, Make("key", "SaveMe", 0));
		Engine.Step(0.5f);
		Assert.True(horseScript.magnet && horseScript.speedup && score.multiplier2);
		Assert.Equal(2, PlayerPrefs.GetInt("keys"));
		Assert.All(tags, tag => Assert.Null(GameObject.Find(tag)));
		// The first magnet came at clock 0.5 and a second is hit at 10.5; the magnet must still be
		// on at 11.0 and off by 21.0.
		Engine.Step(9.5f);
		Assert.True(horseScript.magnet);
		Hit(horse, Make("magnet", "Magnet", 0));
		Engine.Step(0.5f);
		Assert.True(horseScript.magnet);
		Engine.Step(10f);
		Assert.False(horseScript.magnet);
	}

	[Fact]
	public void MagnetPointSpeaksOnlyToBlueGems()
	{
		Hit(magnetPoint, hurdle);
		Hit(magnetPoint, Make("gem", "BlueGem", 0));
		Assert.Equal("helllo" + Environment.NewLine, output.ToString());
	}

	[Fact]
	public void PauseFreezesTimeAndShowsTheButton()
	{
		var screen = pause.GetComponent<PauseScript>();
		pause.SendMessage("PauseFunction");
		Assert.Equal(0, Time.timeScale);
		Assert.False(screen.GameControl.activeSelf);
		Assert.True(screen.PauseButton.activeSelf);
	}

	[Fact]
	public void SoundSettingSwitchesTheSource()
	{
		foreach (var (setting, enabled) in new[] { (2, false), (0, false), (1, true) })
		{
			PlayerPrefs.SetInt("SoundsOn", setting);
			Engine.Step(0.5f);
			Assert.Equal(enabled, running.enabled);
		}
	}

	[Fact]
	public void NextTileIsFlaggedNearTheCurrentTile()
	{
		var path = general.GetComponent<PathGeneration>();
		Assert.True(path.NextTile);
		path.NextTile = false;
		path.CurrentTile = Make("far tile", "StraightTile", 150);
		Engine.Step(0.5f);
		Assert.False(path.NextTile);
	}

	[Fact]
	public void ZombieWalksAndAttacksUnlessTheHorseIsSpedUp()
	{
		Assert.Equal(20, zombieScript.ZombieSpeed);
		Assert.True(moves.IsPlaying("walk1"));
		zombie.transform.position = new Vector3(0, 0, 4);
		// In a 0.1 s frame at ZombieSpeed 20 the zombie covers 2 units, from z 4 to 2, and
		// switches to attacking; once the horse is sped up, the next frame must not move it.
		Engine.Step(0.1f);
		Assert.True(moves.IsPlaying("attack2"));
		Assert.Equal(2, zombie.transform.position.z, 3);
		horseScript.speedup = true;
		Engine.Step(0.1f);
		Assert.Equal(2, zombie.transform.position.z, 3);
	}

	[Fact]
	public void ZombieKillsTheRiderUnlessTheHorseIsSpedUp()
	{
		horseScript.speedup = true;
		Hit(zombie, horse);
		Assert.False(zombieScript.stop);
		horseScript.speedup = false;
		Hit(zombie, horse);
		Assert.True(zombieScript.stop && rider.ArcherDie && death.isPlaying);
		Assert.Null(archer.transform.parent);
		Assert.True(archer.animation.IsPlaying("die2"));
		// The kill happens at clock 0.5; the idle break must not play at 1.5 and must play at 2.0.
		Engine.Step(1);
		Assert.False(moves.IsPlaying("idlebreak"));
		Engine.Step(0.5f);
		Assert.True(moves.IsPlaying("idlebreak"));
	}

	[Fact]
	public void ArrowKillsTheZombie()
	{
		Hit(zombie, Make("arrow", "Arrow", 20));
		Engine.Step(1);
		Assert.True(zombieScript.stop);
		Assert.Null(zombie.collider);
		Assert.True(moves.IsPlaying("die"));
		Assert.Equal("zombie" + Environment.NewLine, output.ToString());
		Assert.Null(GameObject.Find("arrow"));
		Assert.NotNull(GameObject.Find("zombie"));
		Engine.Step(1);
		Assert.Null(GameObject.Find("zombie"));
	}

	[Fact]
	public void ZombieLeftBehindIsRemoved()
	{
		zombie.transform.position = new Vector3(0, 0, -19);
		// The move to z −21 follows the frame ending at 3.5; the zombie must still be found at 6.0
		// and be gone at 6.5, two seconds after the frame ending at 4.5 that follows the move.
		Engine.Step(3);
		zombie.transform.position = new Vector3(0, 0, -21);
		Engine.Step(1);
		Engine.Step(1.5f);
		Assert.NotNull(GameObject.Find("zombie"));
		Engine.Step(0.5f);
		Assert.Null(GameObject.Find("zombie"));
	}
}
