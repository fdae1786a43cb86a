using System;
using System.IO;
using UnityEngine;
using Xunit;

// One class, so that the tests run one after another on the one scene.
public class GameTests
{
	HorseScript horse => Scene.horse.GetComponent<HorseScript>();
	player rider => Scene.spin.GetComponent<player>();
	ZombieScript zombie => Scene.zombie.GetComponent<ZombieScript>();
	AudioSource running => Scene.runningSound.GetComponent<AudioSource>();
	AudioSource death => Scene.deathSound.GetComponent<AudioSource>();
	StringWriter output = new StringWriter();

	public GameTests()
	{
		Scene.Build();
		Engine.Step(0.5f);
		Console.SetOut(output);
	}

	void Hit(GameObject target, GameObject other) => target.SendMessage("OnTriggerEnter", other.collider ?? other.AddComponent<BoxCollider>());

	[Fact]
	public void GemGroupGoesTwoSecondsAfterTheArcherComesNear()
	{
		Engine.Step(1);
		Scene.gems.transform.position = new Vector3(0, 0, 4);
		Engine.Step(1);
		Engine.Step(1.5f);
		Assert.NotNull(GameObject.Find("gems"));
		Engine.Step(0.5f);
		Assert.Null(GameObject.Find("gems"));
	}

	[Fact]
	public void JumpRaisesTheColliderForLongerAtLowSpeed()
	{
		var box = Scene.horse.GetComponent<BoxCollider>();
		running.Play();
		rider.grounded = false;
		Engine.Step(0.5f);
		Assert.False(running.isPlaying);
		rider.grounded = true;
		Engine.Step(1);
		Assert.Equal(3.8f, box.center.y);
		Engine.Step(0.5f);
		Assert.Equal(1.6f, box.center.y);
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
			Scene.horse.SendMessage("OnCollisionEnter", new Collision { gameObject = Scene.Make(tag, tag, 0) });
			Assert.Equal(tag != "Hurdle", rider.grounded && running.isPlaying);
		}
	}

	[Fact]
	public void HurdlesAndZombiesKillUnlessSpedUp()
	{
		Scene.spin.transform.position = new Vector3(0, 0, 3);
		Hit(Scene.horse, Scene.hurdle);
		Assert.True(horse.Die && death.isPlaying);
		Assert.Equal(3, horse.SpinSceneposition.z);
		Assert.Null(Scene.archer.transform.parent);
		Assert.Equal(WrapMode.ClampForever, Scene.archer.animation["die2"].wrapMode);
		Assert.True(Scene.archer.animation.IsPlaying("die2"));
		Scene.spin.transform.position = new Vector3(0, 0, 5);
		Hit(Scene.horse, Scene.hurdle);
		Assert.Equal(3, horse.SpinSceneposition.z);
		horse.Die = false;
		Hit(Scene.horse, Scene.zombie);
		Assert.True(horse.Die);
		horse.Die = false;
		horse.Headstart = true;
		Engine.Step(0.5f);
		Hit(Scene.horse, Scene.hurdle);
		Hit(Scene.horse, Scene.zombie);
		Assert.False(horse.Die);
		horse.speedup = false;
		rider.speedupRelaxation = true;
		Hit(Scene.horse, Scene.hurdle);
		Hit(Scene.horse, Scene.zombie);
		Assert.False(horse.Die);
	}

	[Fact]
	public void SaveMeRevivesAtTheSpotAndClearsTheNeighbourhood()
	{
		var far = Scene.Make("far", "Zombie", 45);
		far.AddComponent<BoxCollider>();
		Hit(Scene.horse, Scene.hurdle);
		Scene.spin.transform.position = new Vector3(0, 0, 9);
		rider.ArcherDie = rider.enableHorse = true;
		Scene.general.GetComponent<ScoreGame>().SaveMe = true;
		Engine.Step(0.5f);
		Assert.False(Scene.hurdle.activeSelf || Scene.zombie.activeSelf);
		Assert.True(far.activeSelf);
		Assert.Equal(0, Scene.spin.transform.position.z);
		Assert.False(rider.ArcherDie || rider.enableHorse || horse.Die || Scene.general.GetComponent<ScoreGame>().SaveMe);
	}

	[Fact]
	public void PickupsTakeEffectAndGo()
	{
		var tags = new[] { "Magnet", "SaveMe", "Speedup", "Multiplier" };
		foreach (var tag in tags)
			Hit(Scene.horse, GameObject.Find(tag));
		Hit(Scene.horse, Scene.Make("key", "SaveMe", 0));
		Engine.Step(0.5f);
		Assert.True(horse.magnet && horse.speedup && Scene.general.GetComponent<ScoreGame>().multiplier2);
		Assert.Equal(2, PlayerPrefs.GetInt("keys"));
		Assert.All(tags, tag => Assert.Null(GameObject.Find(tag)));
		Engine.Step(9.5f);
		Assert.True(horse.magnet);
		Engine.Step(0.5f);
		Assert.False(horse.magnet);
	}

	[Fact]
	public void MagnetPointSpeaksOnlyToBlueGems()
	{
		Hit(Scene.magnetPoint, Scene.hurdle);
		Hit(Scene.magnetPoint, Scene.Make("gem", "BlueGem", 0));
		Assert.Equal("helllo" + Environment.NewLine, output.ToString());
	}

	[Fact]
	public void PauseFreezesTimeAndShowsTheButton()
	{
		var screen = Scene.pause.GetComponent<PauseScript>();
		Scene.pause.SendMessage("PauseFunction");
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
		var path = Scene.general.GetComponent<PathGeneration>();
		Assert.True(path.NextTile);
		path.NextTile = false;
		path.CurrentTile = Scene.Make("far tile", "StraightTile", 150);
		Engine.Step(0.5f);
		Assert.False(path.NextTile);
	}

	[Fact]
	public void ZombieWalksAndAttacksUnlessTheHorseIsSpedUp()
	{
		Assert.Equal(20, zombie.ZombieSpeed);
		Assert.True(Scene.zombie.animation.IsPlaying("walk1"));
		Scene.zombie.transform.position = new Vector3(0, 0, 4);
		Engine.Step(0.1f);
		Assert.True(Scene.zombie.animation.IsPlaying("attack2"));
		Assert.Equal(2, Scene.zombie.transform.position.z, 3);
		horse.speedup = true;
		Engine.Step(0.1f);
		Assert.Equal(2, Scene.zombie.transform.position.z, 3);
	}

	[Fact]
	public void ZombieKillsTheRiderUnlessTheHorseIsSpedUp()
	{
		horse.speedup = true;
		Hit(Scene.zombie, Scene.horse);
		Assert.False(zombie.stop);
		horse.speedup = false;
		Hit(Scene.zombie, Scene.horse);
		Assert.True(zombie.stop && rider.ArcherDie && death.isPlaying);
		Assert.Null(Scene.archer.transform.parent);
		Assert.True(Scene.archer.animation.IsPlaying("die2"));
		Engine.Step(1);
		Assert.False(Scene.zombie.animation.IsPlaying("idlebreak"));
		Engine.Step(0.5f);
		Assert.True(Scene.zombie.animation.IsPlaying("idlebreak"));
	}

	[Fact]
	public void ArrowKillsTheZombie()
	{
		Hit(Scene.zombie, Scene.Make("arrow", "Arrow", 20));
		Engine.Step(1);
		Assert.True(zombie.stop);
		Assert.Null(Scene.zombie.collider);
		Assert.True(Scene.zombie.animation.IsPlaying("die"));
		Assert.Equal("zombie" + Environment.NewLine, output.ToString());
		Assert.Null(GameObject.Find("arrow"));
		Assert.NotNull(GameObject.Find("zombie"));
		Engine.Step(1);
		Assert.Null(GameObject.Find("zombie"));
	}

	[Fact]
	public void ZombieLeftBehindIsRemoved()
	{
		Scene.zombie.transform.position = new Vector3(0, 0, -19);
		Engine.Step(3);
		Scene.zombie.transform.position = new Vector3(0, 0, -21);
		Engine.Step(1);
		Engine.Step(1.5f);
		Assert.NotNull(GameObject.Find("zombie"));
		Engine.Step(0.5f);
		Assert.Null(GameObject.Find("zombie"));
	}
}
