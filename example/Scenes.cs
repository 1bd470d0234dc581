using System;
using UnityEngine;

// The scene table: what Unity's scene files and the inspector would hold, built in code, with
// blank placeholders for the art and sounds. Scene 0 is the licence screen, 1 the menu, 2 to 10
// the levels in the order of their stalker prefabs.
public static class Scenes
{
	/// <summary>
	/// One level's settings. Each Type field goes to AddComponent(Type), so it must name a
	/// Component subclass with a public parameterless constructor.
	/// </summary>
	public class Level
	{
		public string Name, Prefab, Mesh;
		public Type Lose, JumpScare, Collector, Stamina, Spawner, Win, Stalker;
		public float SpawnY;
		public int Pages;
	}

	public static readonly Level[] Levels =
	{
		new Level { Name = "Sana", Lose = typeof(Lose), JumpScare = typeof(JumpScare), Collector = typeof(PageCollecting), Stamina = typeof(MaleStaminaSystem), Spawner = typeof(SanaEnemySpawner), Win = typeof(Win), Stalker = typeof(SlenderMan), Prefab = "Slender", Mesh = "U3DMesh", SpawnY = 35.15f, Pages = 8 },
		new Level { Name = "Hospice", Lose = typeof(HospiceLose), JumpScare = typeof(HospiceJumpScare), Collector = typeof(PageCollecting), Stamina = typeof(FemaleStaminaSystem), Spawner = typeof(HospiceEnemySpawner), Win = typeof(Win), Stalker = typeof(HospiceSlenderMan), Prefab = "Slender2", Mesh = "U3DMesh", SpawnY = 35.15f, Pages = 8 },
		new Level { Name = "Elementary", Lose = typeof(ElementaryLose), JumpScare = typeof(ElementaryJumpScare), Collector = typeof(ElementaryPageCollecting), Stamina = typeof(FemaleStaminaSystem), Spawner = typeof(ElementarySpawner), Win = typeof(ElementaryWin), Stalker = typeof(ElementarySlenderMan), Prefab = "Slender3", Mesh = "U3DMesh", SpawnY = 35.15f, Pages = 8 },
		new Level { Name = "Mansion", Lose = typeof(MansionLose), JumpScare = typeof(MansionJumpScare), Collector = typeof(MansionPageCollecting), Stamina = typeof(MaleStaminaSystem), Spawner = typeof(MansionEnemySpawner), Win = typeof(MansionWin), Stalker = typeof(MansionSlenderMan), Prefab = "Slender4", Mesh = "U3DMesh", SpawnY = 35.06887f, Pages = 12 },
		new Level { Name = "Claustrophobia", Lose = typeof(ClausLose), JumpScare = typeof(ClausJumpScare), Collector = typeof(ClausPageCollecting), Stamina = typeof(MaleStaminaSystem), Spawner = typeof(ClausEnemySpawner), Win = typeof(ClaustrophobiaWin), Stalker = typeof(ClausSlenderMan), Prefab = "Slender5", Mesh = "U3DMesh", SpawnY = 36.57833f, Pages = 10 },
		new Level { Name = "Street", Lose = typeof(StreetLose), JumpScare = typeof(StreetJumpScare), Collector = typeof(StreetPageCollecting), Stamina = typeof(FemaleStaminaSystem), Spawner = typeof(StreetEnemySpawner), Win = typeof(StreetWin), Stalker = typeof(StreetSlenderMan), Prefab = "Slender6", Mesh = "U3DMesh", SpawnY = 35.17498f, Pages = 6 },
		new Level { Name = "Prison", Lose = typeof(PrisonLose), JumpScare = typeof(PrisonJumpScare), Collector = typeof(PageCollecting), Stamina = typeof(MaleStaminaSystem), Spawner = typeof(PrisonEnemySpawner), Win = typeof(Win), Stalker = typeof(PrisonSlenderMan), Prefab = "Slender7", Mesh = "U3DMesh", SpawnY = 35.15f, Pages = 8 },
		new Level { Name = "Carnival", Lose = typeof(CarnivalLose), JumpScare = typeof(CarnivalJumpScare), Collector = typeof(CarnivalPageCollecting), Stamina = typeof(MaleStaminaSystem), Spawner = typeof(CarnivalEnemySpawner), Win = typeof(CarnivalWin), Stalker = typeof(CarnivalSlenderMan), Prefab = "Slender8", Mesh = "U3DMesh", SpawnY = -69.3f, Pages = 8 },
		new Level { Name = "Christmas", Lose = typeof(ChristmasLose), JumpScare = typeof(ChristmasJumpScare), Collector = typeof(ChristmasPageCollecting), Stamina = typeof(MaleStaminaSystem), Spawner = typeof(ChristmasEnemySpawner), Win = typeof(ChristmasWin), Stalker = typeof(ChristmasSlenderMan), Prefab = "Slender9", Mesh = "Djeda", SpawnY = 35.65884f, Pages = 8 },
	};

	// Pages stand in a row ahead of the player's start, one every PageStep units from PageStep / 2,
	// at eye height; the exit is one step past the last.
	public const float PageStep = 4f;
	public const float EyeHeight = 1.6f;

	public static void Install()
	{
		Engine.Scenes[0] = LicenceScreen;
		Engine.Scenes[1] = Menu;
		for (int i = 0; i < Levels.Length; i++)
		{
			// Copied to a local on each pass. The for loop has one i shared by all passes, so
			// lambdas capturing i would all read Levels.Length and index past the array.
			Level level = Levels[i];
			Engine.Scenes[i + 2] = () => BuildLevel(level);
		}
	}

	static void LicenceScreen()
	{
		new GameObject("SerialCheck").AddComponent<SerialCheck>();
	}

	static void Menu()
	{
		new GameObject("MainMenu").AddComponent<MainMenu>();
	}

	static Texture2D Blank(string name)
	{
		return new Texture2D(32, 32) { name = name };
	}

	static AudioClip[] Clips(string name, int count, float length)
	{
		AudioClip[] clips = new AudioClip[count];
		for (int i = 0; i < count; i++) clips[i] = new AudioClip(name + " " + i, length);
		return clips;
	}

	static GameObject Stalker(Level level)
	{
		GameObject stalker = new GameObject(level.Prefab);
		stalker.tag = "SlenderMan";
		BoxCollider box = stalker.AddComponent<BoxCollider>();
		box.center = new Vector3(0, 1.5f, 0);
		box.size = new Vector3(1, 3, 1);
		stalker.AddComponent(level.Stalker);
		// The stalker script finds its mesh by this child name and switches its renderer. The name
		// must be the one that script looks for ("U3DMesh" for SlenderMan), and the child needs a
		// Renderer.
		GameObject mesh = new GameObject(level.Mesh);
		mesh.AddComponent<Renderer>();
		mesh.transform.parent = stalker.transform;
		return stalker;
	}

	static GameObject Box(string name, Vector3 position, Vector3 size, bool trigger)
	{
		GameObject g = new GameObject(name);
		g.transform.position = position;
		BoxCollider box = g.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return g;
	}

	static void Sound(string name, float length)
	{
		new GameObject(name).AddComponent<AudioSource>().clip = new AudioClip(name, length);
	}

	static void BuildLevel(Level level)
	{
		Resources.Register("Prefabs/" + level.Prefab, Stalker(level));
		Resources.Register("Prefabs/Flare", new GameObject("Flare"));
		Resources.Register("fade", Blank("fade"));
		Resources.Register("noise_000000", Blank("noise_000000"));
		Resources.Register("CustomSkin", new GUISkin { name = "CustomSkin" });
		Resources.Register("Sounds/Breathing 1", new AudioClip("Breathing 1", 3));
		Resources.Register("Sounds/Breathing 2", new AudioClip("Breathing 2", 3));

		float ground = level.SpawnY;
		// A slab 10 high centred 5 below SpawnY, so its top is the ground. With SpawnY 35.15 the
		// centre is at 30.15 and the top at 35.15.
		Box("Ground", new Vector3(0, ground - 5, 0), new Vector3(1000, 10, 1000), false);

		GameObject player = new GameObject("Player");
		player.tag = "Player";
		player.transform.position = new Vector3(0, ground, 0);
		CharacterController controller = player.AddComponent<CharacterController>();
		controller.center = new Vector3(0, 1, 0);
		player.AddComponent<vp_FPSPlayer>().footSetpSound = Clips("Footstep", 3, 0.3f);
		// A few units a second walking: the motor's steady speed is MotorAcceleration per frame.
		player.AddComponent<vp_FPSController>().MotorAcceleration = 0.05f;
		player.AddComponent<AudioSource>();
		player.AddComponent(level.Lose);
		player.AddComponent<GameOver>();
		player.AddComponent(level.Stamina);
		player.AddComponent<FlareSpwaning>();

		GameObject camera = new GameObject("FPSCamera");
		camera.tag = "MainCamera";
		// Parent before localPosition: the parent setter keeps the world position. A position set
		// first would stay at world height 1.6, far below a player at 35.15.
		camera.transform.parent = player.transform;
		camera.transform.localPosition = new Vector3(0, EyeHeight, 0);
		camera.AddComponent<Camera>();
		camera.AddComponent<vp_FPSCamera>();
		camera.AddComponent<AudioSource>();
		Component collector = camera.AddComponent(level.Collector);
		// Collector is known only as a Type, so the sounds go in by public field name. A type
		// lacking either field makes GetField return null, and this line throws.
		collector.GetType().GetField("pagePickUpSounds").SetValue(collector, Clips("Music", 8, 30));
		collector.GetType().GetField("pickUpSound").SetValue(collector, new AudioClip("PageTaken", 1));
		camera.AddComponent(level.JumpScare);
		camera.AddComponent<NoiseAndGrain>();
		camera.AddComponent<vp_FPSCrosshair>().m_ImageCrosshair = Blank("crosshair");
		camera.AddComponent<FadeScript>();

		Sound("DeathSound", 3);
		Sound("SanitySound", 10);
		Sound("ScareSound", 2);
		Sound("WarningSound", 1);
		Sound("ambientSound", 60);

		// Page i stands at z = PageStep * (i + 0.5): 2, 6, 10, and so on, up to 30 for the eighth.
		for (int i = 0; i < level.Pages; i++)
			Box("Paper", new Vector3(0, ground + EyeHeight, PageStep * (i + 0.5f)), new Vector3(0.6f, 0.6f, 0.1f), false);
		// A trigger 2 high resting on the ground at z = 4 * (Pages + 0.5): 34 for 8 pages, 50 for
		// the Mansion's 12.
		Box("Exit", new Vector3(0, ground + 1, PageStep * (level.Pages + 0.5f)), new Vector3(4, 2, 1), true).AddComponent(level.Win);
		new GameObject("EnemySpawner").AddComponent(level.Spawner);

		// Only the Mansion, picked out by its stalker type, gets the floor definer and three floor
		// triggers.
		if (level.Stalker == typeof(MansionSlenderMan))
		{
			new GameObject("FloorDefiner").AddComponent<FloorDefiner>();
			Box("Floor0", new Vector3(-6, ground + 1, 0), new Vector3(2, 2, 2), true).AddComponent<Floor0>();
			Box("Floor1", new Vector3(-6, ground + 1, -4), new Vector3(2, 2, 2), true).AddComponent<Floor1>();
			Box("Floor2", new Vector3(6, ground + 1, 0), new Vector3(2, 2, 2), true).AddComponent<Floor2>();
		}

		GameObject sky = new GameObject("Sky");
		Mesh shell = new Mesh();
		shell.normals = new[] { Vector3.up, Vector3.up, Vector3.up, Vector3.forward };
		shell.SetTriangles(new[] { 0, 1, 2 }, 0);
		shell.SetTriangles(new[] { 0, 2, 3, 1, 2, 3 }, 1);
		sky.AddComponent<MeshFilter>().mesh = shell;
		sky.AddComponent<ReverseNormals>();
	}
}
