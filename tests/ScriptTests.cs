using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The stand-in engine keeps its scene in static state: one test at a time, each on a new scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>What each script does, on a stage built as the example builds it.</summary>
public class ScriptTests
{
	[Theory]
	[InlineData("Untagged", "Fire_standing")]
	[InlineData("hideP", "From_standing_to_squat")]
	public void SoldierWaitsTwoSecondsThenFiresOrCrouchesAtItsPointAndRunsOn(string tag, string clip)
	{
		var stage = new Stage("GamePlayRegion01", 1);
		// Every point gets the same tag, so the expected clip holds whichever point a soldier
		// heads for.
		foreach (var point in stage.points) point.tag = tag;
		stage.Run(Stage.FrameTime, 0);
		var soldiers = Object.FindObjectsOfType<Mode2EnemyAI>();
		// Placing each soldier on its destination skips the walk; the asserts below expect no clip
		// up to 1.9 s and the clip by 2.2 s.
		foreach (var soldier in soldiers) soldier.transform.position = soldier.GetComponent<NavMeshAgent>().destination;
		stage.Run(1.8f, 0);
		Assert.All(soldiers, s => Assert.Null(s.soldier.animation.lastPlayed));

		stage.Run(0.3f, 0);
		// Computes the expected rotation with the same LookAt toward the camera.
		var facing = new GameObject("probe").transform;
		foreach (var soldier in soldiers)
		{
			Assert.Equal(clip, soldier.soldier.animation.lastPlayed);
			Assert.Equal(tag != "hideP", soldier.firePoint.GetComponent<lineHandler>().enabled);
			if (tag == "hideP") continue;
			facing.position = soldier.transform.position;
			facing.LookAt(Camera.main.transform.position);
			Assert.Equal(facing.rotation, soldier.transform.rotation);
		}

		var reached = soldiers.Select(s => s.GetComponent<NavMeshAgent>().destination).ToArray();
		// Three seconds later each soldier must have moved on: line off, running, new destination.
		stage.Run(3, 0);
		for (int i = 0; i < soldiers.Length; i++)
		{
			Assert.False(soldiers[i].firePoint.GetComponent<lineHandler>().enabled);
			Assert.Equal("Run", soldiers[i].soldier.animation.lastPlayed);
			Assert.NotEqual(reached[i], soldiers[i].GetComponent<NavMeshAgent>().destination);
		}
	}

	[Theory]
	[InlineData(1, 3, 0, 0)]
	[InlineData(2, 6, 15, 0)]
	[InlineData(3, 6, 15, 25)]
	[InlineData(4, 6, 12, 22)]
	public void SpawnerSpawnsOnEachEnableAndBringsTheHelicopterAndTruck(int stageNumber, int soldiers, float helicopterAt, float truckAt)
	{
		var stage = new Stage("SnowScene", stageNumber);
		Assert.Equal(soldiers, Object.FindObjectsOfType<Mode2EnemyAI>().Length);
		// Turning the spawner off and on must spawn the stage's soldiers a second time.
		stage.spawner.SetActive(false);
		stage.spawner.SetActive(true);
		Assert.Equal(2 * soldiers, Object.FindObjectsOfType<Mode2EnemyAI>().Length);
		// Checked half a second either side of each expected arrival; a time of 0 means that
		// vehicle never comes.
		foreach (float at in new[] { 11.5f, 12.5f, 14.5f, 15.5f, 21.5f, 22.5f, 24.5f, 25.5f })
		{
			stage.Run(at - Time.time, 0);
			Assert.Equal(helicopterAt > 0 && at > helicopterAt, stage.helicopter.activeSelf);
			Assert.Equal(truckAt > 0 && at > truckAt, stage.truck.activeSelf);
		}
	}

	[Theory]
	[InlineData("GamePlayRegion01", 1, 3, "Level2Mode1")]
	[InlineData("SnowScene", 1, 3, "Level2Mode2")]
	[InlineData("GamePlayRegion04", 1, 13, "ModeFourLock")]
	[InlineData("DesertScene", 1, 13, null)]
	[InlineData("GamePlayRegion01", 2, 5, "Level3Mode1")]
	[InlineData("SnowScene", 2, 11, "Level3Mode2")]
	[InlineData("GamePlayRegion01", 3, 11, "Level4Mode1")]
	[InlineData("SnowScene", 3, 14, "Level4Mode2")]
	[InlineData("GamePlayRegion01", 4, 11, "ModeTwoLock")]
	[InlineData("SnowScene", 4, 14, "ModeThreeLock")]
	public void ScoreWinsAtTheStageTargetAndWritesItsUnlockKey(string scene, int stageNumber, int target, string unlockKey)
	{
		// Seeded with True so the win's write of False can be seen; DesertScene has no key to
		// check.
		if (unlockKey != null) PlayerPrefs.SetString(unlockKey, "True");
		var stage = new Stage(scene, stageNumber);
		// Kills fall at 2, 4 and on up to target minus 1. The next run scores the last kill in its
		// first frame, since nextKill is already due.
		stage.Run(2 * target, target - 1);
		AssertWon(stage, false);
		if (unlockKey != null) Assert.Equal("True", PlayerPrefs.GetString(unlockKey, null));

		stage.Run(3, target);
		AssertWon(stage, true);
		if (unlockKey != null) Assert.Equal("False", PlayerPrefs.GetString(unlockKey, null));
	}

	[Fact]
	public void ScoreWinsOnceWhenKillsJumpPastTheTargetBetweenChecks()
	{
		var stage = new Stage("GamePlayRegion04", 3);
		stage.Run(20, 10);
		// Jumps from 10 kills to 12 without passing through 11.
		stage.score.noOfEnemiesKilled = 12;
		stage.Run(3, 0);
		AssertWon(stage, true);
	}

	static void AssertWon(Stage stage, bool won)
	{
		Assert.Equal(won, !stage.hud.activeSelf);
		Assert.Equal(won, stage.missionComplete.activeSelf);
		Assert.Equal(won, !stage.player.GetComponent<FPSInputController>().enabled);
		Assert.Equal(won, !stage.gun.GetComponent<Gun>().Zooming);
		Assert.Equal(won, !stage.gun.activeSelf);
		// Exactly one interstitial asked for shows the win was handled once.
		Assert.Equal(won ? 1 : 0, stage.levelHandler.GetComponent<AdService>().interstitialsAsked);
	}

	[Fact]
	public void HitImageTurnsItsObjectOff()
	{
		Engine.NewScene();
		var image = new GameObject("playerHitImage");
		image.AddComponent<HitImageDeActive>().DisableThisImage();
		Assert.False(image.activeSelf);
	}
}
