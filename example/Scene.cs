// The engine's part: builds the objects that the scripts look up, as a scene would, then runs
// frames and delivers the contacts and the pause button's message.
using System;
using UnityEngine;

public static class Scene
{
	/// <summary>
	/// Handles to the built objects, shared by Main and by the tests through using static; each
	/// Build call replaces them all, and the objects from an earlier build are no longer in the
	/// scene list.
	/// </summary>
	public static GameObject spin, general, tile, horse, archer, runningSound, deathSound, magnetPoint, gems, zombie, hurdle, pause;

	/// <summary>
	/// Constructing a GameObject adds it to the scene list, so an object made here can be found by
	/// name or tag and its scripts run in each frame; only z is set, so each object starts on the z
	/// axis.
	/// </summary>
	public static GameObject Make(string name, string tag, float z)
	{
		var o = new GameObject(name) { tag = tag };
		o.transform.position = new Vector3(0, 0, z);
		return o;
	}

	public static void Build()
	{
		// Reset comes first: without it a second build (one per test) would leave the old objects
		// ahead in the scene list, and Find, which returns the first match, would hand back stale
		// ones; timers, time scale and PlayerPrefs would also carry over.
		Engine.Reset();
		spin = Make("spinScene", "Spinscene", 0);
		var rider = spin.AddComponent<player>();
		rider.speed = 20;
		rider.grounded = true;
		general = Make("General Script", "Untagged", 0);
		general.AddComponent<ScoreGame>();
		tile = Make("tile", "StraightTile", 0);
		tile.AddComponent<TilesCreates>();
		general.AddComponent<PathGeneration>().CurrentTile = tile;
		horse = Make("horse", "Horse", 0);
		horse.AddComponent<BoxCollider>().center = new Vector3(0, 1.6f, 0);
		horse.AddComponent<AudioSource>();
		archer = Make("archer", "archer", 0);
		archer.AddComponent<Animation>();
		// Setting the parent keeps the archer's world position, and from then on it follows the
		// horse.
		archer.transform.parent = horse.transform;
		var script = horse.AddComponent<HorseScript>();
		script.archer = archer;
		script.SpeedSound = script.magnetsound = script.Multipliersound = new AudioClip();
		magnetPoint = Make("magnet point", "Untagged", 0);
		magnetPoint.AddComponent<MagnetpointScipt>();
		runningSound = Make("running sound", "AudioHorseRunning", 0);
		deathSound = Make("death sound", "AudioPlayerDeath", 0);
		foreach (var sound in new[] { runningSound, deathSound })
		{
			sound.AddComponent<AudioSource>();
			sound.AddComponent<Soundoff>();
		}
		gems = Make("gems", "Untagged", 10);
		gems.AddComponent<GemsParentDelete>();
		zombie = Make("zombie", "Zombie", 20);
		zombie.AddComponent<Animation>();
		zombie.AddComponent<BoxCollider>();
		zombie.AddComponent<ZombieScript>();
		hurdle = Make("hurdle", "Hurdle", 30);
		hurdle.AddComponent<BoxCollider>();
		// Each pickup's name equals its tag, which lets later code fetch it by name with
		// GameObject.Find; all four sit at z 12 with a collider to pass to OnTriggerEnter.
		foreach (var tag in new[] { "Magnet", "SaveMe", "Speedup", "Multiplier" })
			Make(tag, tag, 12).AddComponent<BoxCollider>();
		pause = Make("pause screen", "Untagged", 0);
		var screen = pause.AddComponent<PauseScript>();
		screen.GameControl = Make("GameControl", "Untagged", 0);
		screen.PauseButton = Make("PauseButton", "Untagged", 0);
		// The button starts hidden, so showing it is the visible effect of pausing.
		screen.PauseButton.SetActive(false);
	}

	static void Main()
	{
		Build();
		var rider = spin.GetComponent<player>();
		var script = horse.GetComponent<HorseScript>();
		// Each action runs once and is followed by one half-second frame; order matters, since
		// land only shows an effect after jump has cleared grounded, and pause comes last because
		// a time scale of zero gives later frames a delta of zero, so the clock and timers stop.
		var steps = new (string, Action)[]
		{
			("run", () => { }),
			("jump", () => rider.grounded = false),
			("land", () => horse.SendMessage("OnCollisionEnter", new Collision { gameObject = tile })),
			("gem", () => magnetPoint.SendMessage("OnTriggerEnter", Make("gem", "BlueGem", 0).AddComponent<BoxCollider>())),
			("arrow", () => zombie.SendMessage("OnTriggerEnter", Make("arrow", "Arrow", 20).AddComponent<BoxCollider>())),
			("hurdle", () => horse.SendMessage("OnTriggerEnter", hurdle.collider)),
			("revive", () => general.GetComponent<ScoreGame>().SaveMe = true),
			("magnet", () => horse.SendMessage("OnTriggerEnter", GameObject.Find("Magnet").collider)),
			("pause", () => pause.SendMessage("PauseFunction")),
		};
		foreach (var (what, act) in steps)
		{
			act();
			Engine.Step(0.5f);
			// The zombie check goes through Find, so it reads False once the zombie is removed
			// from the scene or inactive.
			Console.WriteLine($"{what}: grounded {rider.grounded}, collider y {horse.GetComponent<BoxCollider>().center.y}, "
				+ $"running sound {runningSound.GetComponent<AudioSource>().isPlaying}, dead {script.Die}, magnet {script.magnet}, "
				+ $"zombie {GameObject.Find("zombie") != null}, time scale {Time.timeScale}");
		}
	}
}
