/*
 * Each test starts a fresh Play on a scene and sends it key commands. It then checks positions,
 * component fields, printed sound lines and the GUI.Shown entries. Play.Level(scene) maps a scene
 * number to entry scene - 2 of Scenes.Levels, which supplies the spawn height, the stamina
 * component type and the stalker prefab name. Frames run at 60 per second, so 30 frames is half a
 * second. The stamina test changes shared static level data, so it must restore that data before
 * it ends.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// What the player and the scenes do: walking, running and stamina, flares, mansion floors, the
// fade-in, the crosshair and the reversed sky.
public class PlayerTests
{
	[Fact]
	public void HoldingWWalksOnTheGroundWithFootstepsUntilAWallStopsIt()
	{
		Play play = new Play(2);
		Transform player = Play.Player.transform;
		play.Do("turn 180", "hold W 2");
		// Two seconds of walking after turning round ends on a wall, somewhere between z -7 and
		// -4. The player stays at the level's spawn height and stays grounded.
		Assert.InRange(player.position.z, -7f, -4f);
		Assert.Equal(Play.Level(2).SpawnY, player.position.y, 3);
		Assert.True(player.GetComponent<CharacterController>().isGrounded);
		Assert.True(play.Printed("sound Footstep"));

		// The first page stands in the way: it stops the walk and takes the motor's push.
		play.Do("turn 180", "hold W 6");
		Assert.InRange(player.position.z, 1.3f, 1.5f);
		Assert.Equal(0f, player.GetComponent<CharacterController>().velocity.magnitude, 2);

		// A rigidbody in the way is pushed along the move, at the push force over its mass.
		GameObject crate = new GameObject("Crate");
		crate.transform.position = player.position + new Vector3(2, 1, 0);
		crate.AddComponent<BoxCollider>();
		Rigidbody body = crate.AddComponent<Rigidbody>();
		body.mass = 2;
		play.Do("turn 90", "hold W 1");
		// With mass 2, an x velocity of 2.5 means a push force of 5. The push stays horizontal, so
		// y is exactly 0.
		Assert.Equal(2.5f, body.velocity.x, 2);
		Assert.Equal(0f, body.velocity.y);
	}

	[Theory]
	[InlineData(2)] [InlineData(3)] [InlineData(4)] [InlineData(5)] [InlineData(6)]
	[InlineData(7)] [InlineData(8)] [InlineData(9)] [InlineData(10)]
	public void RunningDrainsStaminaUntilItStopsAndAScareRefillsIt(int scene)
	{
		Play play = new Play(scene);
		GameObject player = Play.Player;
		vp_FPSPlayer input = player.GetComponent<vp_FPSPlayer>();
		Component stamina = player.GetComponent(Play.Level(scene).Stamina);
		// The stamina component's type varies with the level, so runningTime is read by reflection
		// rather than through a cast.
		System.Func<float> runningTime = () => (float)stamina.GetType().GetField("runningTime").GetValue(stamina);

		// 5.9 s of running puts runningTime just under 6 with no breathing yet. Thirty more frames
		// start the breathing, but stamina is not yet over. Ninety more frames end it, and running
		// stops.
		play.Do("turn 180", "hold W+LeftShift 5.9");
		Assert.InRange(runningTime(), 5.5f, 6f);
		Assert.False(play.Printed("sound Breathing"));
		play.Runner.Frames(30, new[] { KeyCode.W, KeyCode.LeftShift });
		Assert.True(play.Printed("sound Breathing"));
		Assert.False(input.IsRunningStaminOver);
		play.Runner.Frames(90, new[] { KeyCode.W, KeyCode.LeftShift });
		Assert.True(input.IsRunningStaminOver);
		Assert.False(input.IsRuning);

		// Three seconds of rest clear the over state and bring runningTime below 4.5.
		play.Do("wait 3");
		Assert.False(input.IsRunningStaminOver);
		Assert.True(runningTime() < 4.5f);

		// A scare: the stalker close in view refills stamina.
		Object.Instantiate(Resources.Load("Prefabs/" + Play.Level(scene).Prefab), player.transform.position + new Vector3(0, 0, -10), Quaternion.identity);
		play.Do("wait 0.1");
		Assert.True(play.Printed("sound ScareSound"));
		Assert.InRange(runningTime(), -0.1f, 0.1f);

		// The other character's stamina, in the same level, is refilled too.
		Scenes.Level level = Play.Level(scene);
		System.Type own = level.Stamina;
		// Swaps in the other character's stamina type so the same scene builds with it. The
		// finally block restores the type because Scenes.Levels is shared static state that later
		// tests would otherwise inherit.
		level.Stamina = own == typeof(MaleStaminaSystem) ? typeof(FemaleStaminaSystem) : typeof(MaleStaminaSystem);
		try
		{
			play = new Play(scene);
			stamina = Play.Player.GetComponent(level.Stamina);
			play.Do("turn 180", "hold W+LeftShift 2");
			Assert.True(runningTime() > 1);
			Object.Instantiate(Resources.Load("Prefabs/" + level.Prefab), Play.Player.transform.position + new Vector3(0, 0, -10), Quaternion.identity);
			play.Do("wait 0.1");
			Assert.InRange(runningTime(), -0.1f, 0.1f);
			// Refilling the swapped stamina type must not print any error line.
			Assert.False(play.Printed("error:"));
		}
		finally
		{
			level.Stamina = own;
		}
	}

	[Fact]
	public void SpaceDropsEightFlaresAtThePlayerThenNone()
	{
		Play play = new Play(2);
		Transform player = Play.Player.transform;
		play.Do("turn 180", "hold W 1", "press Space");
		GameObject flare = GameObject.Find("Flare(Clone)");
		Assert.Equal(player.position.x, flare.transform.position.x, 3);
		Assert.Equal(player.position.z, flare.transform.position.z, 3);
		// The flare's x and z follow the player, but its height is always 33.
		Assert.Equal(33f, flare.transform.position.y);
		// Nine presses in all, one more than eight flares, leave the count at exactly 0.
		for (int i = 0; i < 8; i++) play.Do("press Space");
		Assert.Equal(0, player.GetComponent<FlareSpwaning>().totalFlare);
	}

	[Fact]
	public void EnteringAMansionFloorMovesTheUnseenStalkerToThatFloor()
	{
		Play play = new Play(5);
		// Puts the stalker 60 units away on z so the floor changes can move it.
		Object.Instantiate(Resources.Load("Prefabs/Slender4"), Play.Player.transform.position + new Vector3(0, 0, 60), Quaternion.identity);
		play.Do("turn 90", "hold W 2");
		Assert.Equal(2, FloorDefiner.currentFloor);
		// Floor heights are compared exactly, so any change to the scene's floor heights must also
		// change these values.
		Assert.Equal(49.1383f, Play.Stalker.transform.position.y);
		play.Do("turn 180", "hold W 4");
		Assert.Equal(0, FloorDefiner.currentFloor);
		Assert.Equal(21.07186f, Play.Stalker.transform.position.y);

		// Back on the player's floor, on ground, it hunts again whichever way it teleported.
		play.Do("turn -90", "hold W 1.5");
		Assert.Equal(1, FloorDefiner.currentFloor);
		Assert.Equal(Play.Level(5).SpawnY, Play.Stalker.transform.position.y);
		// Polls for up to 5 s (300 frames) for the death sound to be printed.
		Assert.True(play.Until(() => play.Printed("sound DeathSound"), 5));
	}

	[Fact]
	public void TheFadeShowsAtTheStartAndIsGoneThreeQuartersOfASecondLater()
	{
		Play play = new Play(2);
		Assert.True(play.Shows("Texture: fade"));
		// The fade is still shown at 0.6 s and gone by 0.8 s, which brackets the
		// three-quarter-second fade.
		play.Do("wait 0.6");
		Assert.True(play.Shows("Texture: fade"));
		play.Do("wait 0.2");
		Assert.False(play.Shows("Texture: fade"));
	}

	[Fact]
	public void TheCrosshairIsDrawnAtTheScreenCentreWhenItHasATexture()
	{
		Play play = new Play(2);
		// GUI.Shown and GUI.Places are parallel lists, so the index of the crosshair entry picks
		// out its rectangle.
		int at = GUI.Shown.IndexOf("Texture: crosshair");
		Rect place = GUI.Places[at];
		Assert.Equal(Screen.width / 2f, place.x + place.width / 2);
		Assert.Equal(Screen.height / 2f, place.y + place.height / 2);

		Play.Player.transform.FindChild("FPSCamera").GetComponent<vp_FPSCrosshair>().m_ImageCrosshair = null;
		play.Do("wait 0.1");
		// Once the texture is cleared, no crosshair entry is drawn on later frames.
		Assert.False(play.Shows("crosshair"));
	}

	[Fact]
	public void TheSkyShellIsTurnedInsideOutAtStart()
	{
		new Play(2);
		Mesh mesh = GameObject.Find("Sky").GetComponent<MeshFilter>().mesh;
		// Whole arrays are compared, so both the order of the normals and the order of the
		// triangle indices in each submesh matter.
		Assert.Equal(new[] { -Vector3.up, -Vector3.up, -Vector3.up, -Vector3.forward }, mesh.normals);
		Assert.Equal(new[] { 1, 0, 2 }, mesh.GetTriangles(0));
		Assert.Equal(new[] { 2, 0, 3, 2, 1, 3 }, mesh.GetTriangles(1));
	}
}
