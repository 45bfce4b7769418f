// The engine's part, on the stand-in engine: builds a stage's objects in code as the scene holds
// them, runs simulated frames and prints what happened.
// Usage: dotnet run --project example -- SCENE STAGE KILLS, for instance SnowScene 3 14
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Builds one stage's scene in code and keeps the objects that Main and the tests read back after
/// running frames.
/// </summary>
public class Stage
{
	/// <summary>
	/// Seconds per simulated frame; Run turns a duration into frames with it, so Main's 40 seconds
	/// are 400 frames.
	/// </summary>
	public const float FrameTime = 0.1f;
	public GameObject levelHandler, player, gun, hud, missionComplete, helicopter, truck, spawner;
	public GameObject[] points;
	public Score score;
	/// <summary>
	/// Scene time of the next scripted kill: 2 s, then 4, 6 and so on, moved on only when a kill is
	/// scored.
	/// </summary>
	float nextKill = 2;
	/// <summary>
	/// Last clip seen for each soldier, so Run prints a soldier only when its clip changes.
	/// </summary>
	readonly Dictionary<Mode2EnemyAI, string> shown = new Dictionary<Mode2EnemyAI, string>();

	/// <summary>Saves the stage as the level menu does, then builds the scene and turns the stage's
	/// spawner on.</summary>
	public Stage(string scene, int stage)
	{
		// Comes first so every object made below joins the fresh scene list and time starts at
		// zero.
		Engine.NewScene();
		Application.loadedLevelName = scene;
		// Stores the stage under the scene's mode key, and an unknown scene uses its own name;
		// SnowScene 3 stores CurrentLevelInSnowMode = 3.
		PlayerPrefs.SetInt(scene switch { "GamePlayRegion01" => "CurrentLevelInMode1", "SnowScene" => "CurrentLevelInSnowMode",
			"GamePlayRegion04" => "Mode3", "DesertScene" => "Mode4", _ => scene }, stage);

		var camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.transform.position = new Vector3(0, 2, -30);
		camera.AddComponent<Camera>();
		player = new GameObject("Player");
		player.AddComponent<FPSInputController>();
		gun = new GameObject("M24");
		gun.AddComponent<Gun>().Zooming = true;
		hud = new GameObject("HudPanel");
		missionComplete = new GameObject("MissionCompletePanel");
		missionComplete.SetActive(false);

		levelHandler = new GameObject("LevelHandler");
		var handler = levelHandler.AddComponent<LevelHandler>();
		handler.Player = player;
		handler.HudPanel = hud;
		handler.MissionCompletePanel = missionComplete;
		handler.m24_gun = gun;
		// Four points at the corners of a 30-unit square, alternately tagged hideP; Run names the
		// nearest one when a soldier's clip changes.
		points = new[] { Place("Point1", 0, 0, "hideP"), Place("Point2", 30, 0, "Untagged"), Place("Point3", 30, 30, "hideP"), Place("Point4", 0, 30, "Untagged") };
		levelHandler.AddComponent<ModeTwoHandler>().positions = points;
		score = levelHandler.AddComponent<Score>();
		levelHandler.AddComponent<AdService>();

		helicopter = new GameObject("Helicopter");
		helicopter.SetActive(false);
		truck = new GameObject("Truck");
		truck.SetActive(false);
		spawner = new GameObject("Stage" + stage);
		spawner.SetActive(false);
		// Stage 1 to 4 picks the spawner type; any other number throws here, which Main rules out
		// first.
		var type = new[] { typeof(Mode2Level1), typeof(Mode2Level2), typeof(Mode2level3), typeof(Mode2level4) }[stage - 1];
		var spawning = spawner.AddComponent(type);
		// GetField gives null for a public field the type lacks and ?. skips it, so each type
		// takes only the fields it declares.
		foreach (var (field, value) in new (string, object)[] { ("hideAndAttackEnemy", Soldier("HideAndAttackSoldier")), ("attackEnemy", Soldier("AttackSoldier")),
			("helicopter", helicopter), ("myTruck", truck), ("generatePositions", new[] { Place("Spawn1", -10, 60, "Untagged"), Place("Spawn2", 15, 60, "Untagged"), Place("Spawn3", 40, 60, "Untagged") }) })
			type.GetField(field)?.SetValue(spawning, value);
		// AddComponent defers Awake, and activating the spawner wakes it here, so its Awake and
		// OnEnable see the fields set above.
		spawner.SetActive(true);
	}

	static GameObject Place(string name, float x, float z, string tag)
	{
		var place = new GameObject(name) { tag = tag };
		place.transform.position = new Vector3(x, 0, z);
		return place;
	}

	/// <summary>
	/// A prefab, so it and its FirePoint child are never live; Instantiate clones them and points
	/// soldier and firePoint at the clone's own objects.
	/// </summary>
	static GameObject Soldier(string name)
	{
		var soldier = new GameObject(name) { isPrefab = true };
		var firePoint = new GameObject("FirePoint");
		firePoint.transform.parent = soldier.transform;
		firePoint.AddComponent<lineHandler>().enabled = false;
		soldier.AddComponent<NavMeshAgent>();
		soldier.AddComponent<Animation>();
		var ai = soldier.AddComponent<Mode2EnemyAI>();
		ai.soldier = soldier;
		ai.firePoint = firePoint;
		return soldier;
	}

	/// <summary>Runs frames for the given time; the player scores a kill every 2 seconds until the
	/// count reaches kills. Prints each soldier's new animation and where it stands.</summary>
	public void Run(float seconds, int kills)
	{
		// Rounding rather than truncating keeps a quotient just under a whole number, such as
		// 2.9999, from losing a frame; 1.8 s gives 18 frames.
		for (int frame = (int)Math.Round(seconds / FrameTime); frame > 0; frame--)
		{
			bool helicopterWas = helicopter.activeSelf, truckWas = truck.activeSelf;
			Engine.Step(FrameTime);
			// Step has already advanced Time.time, and the half-frame margin absorbs drift in the
			// summed 0.1 steps, so the 2 s kill lands on frame 20.
			if (Time.time >= nextKill - FrameTime / 2 && score.noOfEnemiesKilled < kills)
			{
				score.noOfEnemiesKilled++;
				nextKill += 2;
			}
			var soldiers = Object.FindObjectsOfType<Mode2EnemyAI>();
			foreach (var soldier in soldiers)
			{
				string clip = soldier.soldier.animation.lastPlayed;
				if (clip != null && (!shown.TryGetValue(soldier, out var was) || was != clip))
				{
					var near = points.OrderBy(p => (p.transform.position - soldier.transform.position).magnitude).First();
					Console.WriteLine($"{Time.time:F1}s soldier {Array.IndexOf(soldiers, soldier) + 1}: {clip}, by {near.name} ({near.tag})");
				}
				shown[soldier] = clip;
			}
			// Compared with the state before the step, so a change is printed once, in its frame.
			if (helicopter.activeSelf != helicopterWas) Console.WriteLine($"{Time.time:F1}s the helicopter comes");
			if (truck.activeSelf != truckWas) Console.WriteLine($"{Time.time:F1}s the truck comes");
		}
	}
}

static class Program
{
	static readonly string[] UnlockKeys = { "Level2Mode1", "Level3Mode1", "Level4Mode1", "ModeTwoLock",
		"Level2Mode2", "Level3Mode2", "Level4Mode2", "ModeThreeLock", "ModeFourLock" };

	static int Main(string[] args)
	{
		// Exit code 2 for a wrong argument count or a stage outside 1 to 4; kills of zero or less
		// scores none.
		if (args.Length != 3 || !int.TryParse(args[1], out int stageNumber) || stageNumber < 1 || stageNumber > 4 || !int.TryParse(args[2], out int kills))
		{
			Console.WriteLine("usage: SCENE STAGE KILLS, for instance SnowScene 3 14 (STAGE 1 to 4)");
			return 2;
		}
		var stage = new Stage(args[0], stageNumber);
		stage.Run(40, kills);
		string OnOff(GameObject o) => o.activeSelf ? "on" : "off";
		Console.WriteLine($"Soldiers spawned: {Object.FindObjectsOfType<Mode2EnemyAI>().Length}");
		Console.WriteLine($"Helicopter: {OnOff(stage.helicopter)}, truck: {OnOff(stage.truck)}");
		Console.WriteLine($"Kills: {stage.score.noOfEnemiesKilled}; HUD panel: {OnOff(stage.hud)}, mission complete panel: {OnOff(stage.missionComplete)}");
		Console.WriteLine($"Gun: {(stage.gun.activeSelf ? "shown" : "hidden")}, zooming: {stage.gun.GetComponent<Gun>().Zooming}");
		Console.WriteLine($"Interstitials asked for: {stage.levelHandler.GetComponent<AdService>().interstitialsAsked}");
		var unlocked = from key in UnlockKeys let value = PlayerPrefs.GetString(key, null) where value != null select key + " = " + value;
		Console.WriteLine("Unlock key written: " + (unlocked.Any() ? string.Join(", ", unlocked) : "none"));
		return 0;
	}
}
