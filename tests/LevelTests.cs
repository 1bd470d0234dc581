/*
 * Checks behaviour that the level scenes 2 to 10 share, through a Play harness that starts at a
 * scene and is driven by text commands such as "press E", "wait 4" and "hold W 1.6". After each
 * step a test inspects the GUI text shown, the messages printed and the objects in the scene.
 * Per-level data comes from Play.Level: the level's name, page count, stalker prefab and class,
 * and collector component. Each theory repeats one scenario over the scenes in its InlineData, and
 * any expected per-level number sits beside the scene.
 */
using UnityEngine;
using Xunit;

// What every level does, each a theory over the nine level scenes.
public class LevelTests
{
	[Theory]
	[InlineData(2)] [InlineData(3)] [InlineData(4)] [InlineData(5)] [InlineData(6)]
	[InlineData(7)] [InlineData(8)] [InlineData(9)] [InlineData(10)]
	public void MenuLoadsTheLevelClicked(int scene)
	{
		Play play = new Play(1);
		play.Do("click " + Play.Level(scene).Name);
		Assert.Equal(scene, Application.loadedLevel);
		// Besides the scene index, the level's own collector type must be on the player's direct
		// child named exactly FPSCamera, because FindChild looks only at direct children.
		Assert.NotNull(Play.Player.transform.FindChild("FPSCamera").GetComponent(Play.Level(scene).Collector));
	}

	[Theory]
	[InlineData(2, "Page")] [InlineData(3, "Page")] [InlineData(4, "Bear")] [InlineData(5, "Memento")]
	[InlineData(6, "Key")] [InlineData(7, "Page")] [InlineData(8, "Page")] [InlineData(9, "Item")]
	[InlineData(10, "Present")]
	public void FacingAPageWithinReachAndPressingTakesIt(int scene, string word)
	{
		int pages = Play.Level(scene).Pages;
		Play play = new Play(scene);
		play.Do("press E");
		// The counter text must match exactly: for a level whose Pages is 8, the first take must
		// show "Box: Page 1/8 Collected".
		Assert.True(play.Shows("Box: " + word + " 1/" + pages + " Collected"));
		// After one take, the first object named Paper in the scene must lie beyond one PageStep
		// along z, and after the second take beyond two.
		Assert.True(GameObject.Find("Paper").transform.position.z > Scenes.PageStep);

		// The next page is out of reach until the player walks up to it.
		play.Do("wait 4", "press Mouse0");
		Assert.False(play.Shows("Collected"));
		play.Do("hold W 1.6", "press Mouse0");
		Assert.True(play.Shows("Box: " + word + " 2/" + pages + " Collected"));
		Assert.True(GameObject.Find("Paper").transform.position.z > 2 * Scenes.PageStep);
	}

	[Theory]
	[InlineData(2, 10)] [InlineData(4, 10)] [InlineData(5, 8)] [InlineData(6, 7)]
	[InlineData(7, 13)] [InlineData(9, 10)] [InlineData(10, 10)]
	public void APageRaisesTheLevelsStalkersAggression(int scene, int increment)
	{
		Play play = new Play(scene);
		// The stalker clone is placed 80 behind the player on z, and the level has a 0.1 wait
		// before the reading. The aggression field is static, hence GetValue(null).
		Object.Instantiate(Resources.Load("Prefabs/" + Play.Level(scene).Prefab), Play.Player.transform.position + new Vector3(0, 0, -80), Quaternion.identity);
		play.Do("wait 0.1");
		System.Reflection.FieldInfo aggression = Play.Level(scene).Stalker.GetField("aggressionLevel");
		int before = (int)aggression.GetValue(null);
		play.Do("press E");
		// For scene 7, with an increment of 13, a value of 0 before the take must read 13 after
		// it.
		Assert.Equal(before + increment, (int)aggression.GetValue(null));
	}

	[Theory]
	[InlineData(2, 25)] [InlineData(3, 25)] [InlineData(4, 25)] [InlineData(5, 25)] [InlineData(6, 45)]
	[InlineData(7, 25)] [InlineData(8, 25)] [InlineData(9, 25)] [InlineData(10, 25)]
	public void StalkerSpawnsAfterTheFirstPageAndDelayOrAtTwoMinutes(int scene, int delay)
	{
		Play play = new Play(scene);
		// Checks that the spawn falls in a window after the take. For scene 6, with a delay of 45,
		// there is no stalker after a wait of 44, but there is one after 47 in all.
		play.Do("press E", "wait " + (delay - 1));
		Assert.Null(Play.Stalker);
		play.Do("wait 3");
		Assert.NotNull(Play.Stalker);
		// The stalker is found as a clone of the level's prefab, so its name carries the "(Clone)"
		// suffix that Instantiate adds.
		Assert.Equal(Play.Level(scene).Prefab + "(Clone)", Play.Stalker.name);

		play = new Play(scene);
		// With no page taken, the spawn must come at 120 plus the same delay. For a delay of 25,
		// there is no stalker after a wait of 144, but there is one after 147.
		play.Do("wait " + (120 + delay - 1));
		Assert.Null(Play.Stalker);
		play.Do("wait 3");
		Assert.NotNull(Play.Stalker);
	}

	[Theory]
	[InlineData(2)] [InlineData(3)] [InlineData(4)] [InlineData(5)] [InlineData(6)]
	[InlineData(7)] [InlineData(8)] [InlineData(9)] [InlineData(10)]
	public void StalkerClosesInAndKillsThenYRetriesAndNGoesBack(int scene)
	{
		int pages = Play.Level(scene).Pages;
		Play play = new Play(scene);
		play.Do("press E");
		Assert.True(play.Until(() => play.Shows("Continue? (Y/N)"), 150));
		Assert.True(play.Shows("Label: You Collected 1/" + pages + " "));
		Assert.True(play.Printed("sound DeathSound"));

		// Y must reload the same scene with no stalker yet and the page count back at 0, so the
		// next death reports 0 of the level's pages.
		play.Do("press Y", "wait 1");
		Assert.Equal(scene, Application.loadedLevel);
		Assert.Null(Play.Stalker);
		Assert.True(play.Until(() => play.Shows("Continue? (Y/N)"), 200));
		Assert.True(play.Shows("Label: You Collected 0/" + pages + " "));
		play.Do("press N");
		// N leads to scene 0, and no printed message in the whole run may match "error:".
		Assert.Equal(0, Application.loadedLevel);
		Assert.False(play.Printed("error:"));
	}

	[Theory]
	[InlineData(2)] [InlineData(3)] [InlineData(4)] [InlineData(5)] [InlineData(6)]
	[InlineData(7)] [InlineData(8)] [InlineData(9)] [InlineData(10)]
	public void LookingAtTheStalkerDrainsSanityUntilDeath(int scene)
	{
		Play play = new Play(scene);
		GameObject player = Play.Player;
		Vector3 start = player.transform.position;
		// The stalker stands 20 along +x, the side the player is turned to by "turn 90". The noise
		// intensity must pass 0.3 within a wait of 1, and pass 1.9 by the time of death.
		Object.Instantiate(Resources.Load("Prefabs/" + Play.Level(scene).Prefab), start + new Vector3(20, 0, 0), Quaternion.identity);
		play.Do("turn 90", "wait 1");
		NoiseAndGrain grain = player.transform.FindChild("FPSCamera").GetComponent<NoiseAndGrain>();
		Assert.True(grain.intensityMultiplier > 0.3f);
		Assert.False(play.Printed("sound DeathSound"));
		Assert.True(play.Until(() => play.Printed("sound DeathSound"), 10));
		Assert.True(grain.intensityMultiplier > 1.9f);
		// Death must come while the stalker is still more than 4 from the player's start, so the
		// looking kills and not a close approach.
		Assert.True(Vector3.Distance(Play.Stalker.transform.position, start) > 4);
	}

	[Theory]
	[InlineData(2)] [InlineData(3)] [InlineData(4)] [InlineData(5)] [InlineData(6)]
	[InlineData(7)] [InlineData(8)] [InlineData(9)] [InlineData(10)]
	public void StaticFlashesAndWarnsWhenTheStalkerIsCloseBehind(int scene)
	{
		Play play = new Play(scene);
		// With the stalker 10 behind the player, the warning sound and the noise texture must
		// appear within 0.1, and the texture must be gone 0.2 later.
		Object.Instantiate(Resources.Load("Prefabs/" + Play.Level(scene).Prefab), Play.Player.transform.position + new Vector3(0, 0, -10), Quaternion.identity);
		play.Do("wait 0.1");
		Assert.True(play.Printed("sound WarningSound"));
		Assert.True(play.Shows("Texture: noise_000000"));
		play.Do("wait 0.2");
		Assert.False(play.Shows("Texture: noise_000000"));
	}

	[Theory]
	[InlineData(2)] [InlineData(3)] [InlineData(4)] [InlineData(5)] [InlineData(6)]
	[InlineData(7)] [InlineData(8)] [InlineData(9)] [InlineData(10)]
	public void AllPagesAndTheExitWin(int scene)
	{
		Play play = new Play(scene);
		play.CollectAll(scene);
		// Once every page is collected, walking forward for 3 must bring the win label within 3
		// more, and then a return to scene 0 within 6 more.
		play.Do("hold W 3");
		Assert.True(play.Until(() => play.Shows("Label: You Survived"), 3));
		Assert.True(play.Until(() => Application.loadedLevel == 0, 6));
		Assert.False(play.Printed("error:"));
	}
}
