/*
 * Builds the game's two scenes in code and registers the builders in Host.Scenes under indices 0
 * and 1. Make creates a named object under a parent with a local position and scale, and Box adds
 * a Collider that is either a trigger or solid. The menu scene holds MainMenu and a SoundManager
 * with named clips. The game scene builds inactive templates for Game to clone, then the player
 * tree, camera, ground and in-game UI, and finally Game, whose fields point back at those objects.
 */
using UnityEngine;

// The host's part: the game's two scenes, made in code where Unity would load them from its scene files.
public static class Scenes
{
	/// <summary>
	/// Program calls this before loading scene 0, and index 0 is also the scene that MenuBtnUp asks
	/// Application.LoadLevel for.
	/// </summary>
	public static void Register()
	{
		Host.Scenes[0] = MainMenuScene;
		Host.Scenes[1] = GameScene;
	}

	static GameObject Make(string a_name, Transform a_parent, Vector3 a_localPos, Vector3 a_scale)
	{
		GameObject go = new GameObject(a_name);
		// The parent goes on first because setting it keeps the object's world position, so the
		// localPosition assigned next is taken relative to the parent; in the other order the
		// local value would end up as a world one.
		go.transform.parent = a_parent;
		go.transform.localPosition = a_localPos;
		go.transform.localScale = a_scale;
		return go;
	}

	static GameObject Box(string a_name, Transform a_parent, Vector3 a_localPos, Vector3 a_scale, bool a_trigger)
	{
		GameObject go = Make(a_name, a_parent, a_localPos, a_scale);
		go.AddComponent<Collider>().isTrigger = a_trigger;
		return go;
	}

	static void MainMenuScene()
	{
		new GameObject("MenuBg").AddComponent<AudioSource>();
		new GameObject("MainMenu").AddComponent<MainMenu>();

		SoundManager sound = new GameObject("SoundManager").AddComponent<SoundManager>();
		sound.m_sFXBtn = new AudioClip { name = "button" };
		sound.m_sFXCollision = new AudioClip { name = "collision" };
		sound.m_sFXStarCollected = new AudioClip { name = "star" };
		sound.m_sFXHighScore = new AudioClip { name = "high score" };
		sound.m_music = new AudioClip[] { new AudioClip { name = "music" } };
	}

	static void GameScene()
	{
		new GameObject("GamePlay").AddComponent<AudioSource>();

		// templates that Game clones, kept inactive: a stage 20 long, a character and a star
		Stage stage = Make("Stage", null, Vector3.zero, Vector3.one).AddComponent<Stage>();
		// The chained assignment sets both wait distances and the length to 20; StagePassed below
		// sits at local z 20, the same far end that Stage.Update tests with m_length.
		stage.m_minWaitDistIn = stage.m_minWaitDistOut = stage.m_length = 20;
		// The spawn points are children of the stage, so each clone carries its own;
		// Stage.EnableObj hands every StageSpawnContainer to Game.
		Make("CharacterSpawn", stage.transform, new Vector3(1.2f, 0, 10), Vector3.one).AddComponent<StageSpawnContainer>().m_objType = Stage.ObjBaseTypes.CHARACTER_1;
		Make("StarSpawn", stage.transform, new Vector3(-1.2f, 0, 5), Vector3.one).AddComponent<StageSpawnContainer>().m_objType = Stage.ObjBaseTypes.STAR;
		Box("StagePassed", stage.transform, new Vector3(0, 0, stage.m_length), new Vector3(20, 4, 0.2f), true).AddComponent<StagePassed>();
		// The template is switched off only after its children exist; Instantiate copies an
		// inactive original as inactive, so every pooled copy starts hidden until EnableObj.
		stage.gameObject.SetActive(false);
		GameObject character = Box("Character", null, Vector3.zero, Vector3.one, false);
		character.AddComponent<ObjBase>();
		character.SetActive(false);
		GameObject star = Box("Star", null, Vector3.zero, Vector3.one, true);
		star.AddComponent<ObjStar>();
		star.SetActive(false);

		// the player: the root moves forward, its renderer cube steers after the pointer object
		GameObject root = Make("Player", null, Vector3.zero, Vector3.one);
		root.AddComponent<Rigidbody>();
		GameObject cube = Box("PlayerCube", root.transform, Vector3.zero, Vector3.one, false);
		cube.AddComponent<Renderer>();
		cube.AddComponent<PlayerCollision>();
		GameObject sphere = Box("InteractiveSphere", root.transform, Vector3.zero, Vector3.one, true);
		sphere.AddComponent<MagiSphere>().m_pullForce = 5;
		Player player = root.AddComponent<Player>();
		player.m_rendererObj = cube.transform;
		player.m_renderer = cube.GetComponent<Renderer>();
		player.m_mousePosObj = Make("PointerObj", root.transform, Vector3.zero, Vector3.one).transform;
		player.m_interactiveSphere = sphere.transform;
		player.m_pfxFlames = Make("Flames", root.transform, new Vector3(0, 0, -0.5f), Vector3.one).AddComponent<ParticleSystem>();
		player.m_pfxFlames.emissionRate = 100;
		player.m_pfxCrash = Make("Crash", root.transform, Vector3.zero, Vector3.one).AddComponent<ParticleSystem>();
		player.m_pfxCrash.gameObject.SetActive(false);
		player.m_direction = new Vector3(0, 0, 1);
		player.m_worldEdgeLeft = -2.5f;
		player.m_worldEdgeRight = 2.5f;
		player.m_texColBlue = new Texture { name = "blue" };
		player.m_texColGreen = new Texture { name = "green" };
		player.m_texColRed = new Texture { name = "red" };
		player.m_texColPurple = new Texture { name = "purple" };
		player.m_texColBlack = new Texture { name = "black" };
		player.m_colBlue = new Color(0, 0, 1);
		player.m_colGreen = new Color(0, 1, 0);
		player.m_colRed = new Color(1, 0, 0);
		player.m_colPurple = new Color(0.5f, 0, 0.5f);
		player.m_colBlack = new Color(0, 0, 0);

		GameObject camera = Make("GameCamera", null, new Vector3(0, 2, -10), Vector3.one);
		camera.AddComponent<Camera>();
		camera.AddComponent<GameCamera>().m_cameraOffset = new Vector3(0, 0, -10);

		// three ground pieces 100 long, each with a trigger across its near end
		Ground ground = new GameObject("Ground").AddComponent<Ground>();
		ground.m_groundObjs = new Transform[3];
		for (int i = 0; i < ground.m_groundObjs.Length; i++)
		{
			// Piece i is centred at z 40 + 100 i with depth 100, so the three pieces span -10 to
			// 90, 90 to 190 and 190 to 290 without gaps.
			GameObject piece = Box("GroundPiece" + i, ground.transform, new Vector3(0, -1, 40 + 100 * i), new Vector3(20, 1, 100), false);
			piece.AddComponent<Renderer>();
			// In this host a child's local position is not scaled by its parent, so local z -50
			// puts the trigger at world z 100 i - 10, the piece's near edge, and local y 1 puts it
			// at world y 0.
			Box("GroundTrigger", piece.transform, new Vector3(0, 1, -50), new Vector3(1, 4, 0.002f), true).AddComponent<GroundTigger>();
			ground.m_groundObjs[i] = piece.transform;
		}

		UIInGameMenu ui = new GameObject("UIInGameMenu").AddComponent<UIInGameMenu>();
		ui.m_scoreText = Make("Score", ui.transform, Vector3.zero, Vector3.one).AddComponent<TextMesh>();
		ui.m_distanceText = Make("Distance", ui.transform, Vector3.zero, Vector3.one).AddComponent<TextMesh>();
		ui.m_resultsText = Make("Results", ui.transform, Vector3.zero, Vector3.one).AddComponent<TextMesh>();
		// The results panel is the results text's own object, kept inactive so Status leaves
		// results out until ShowResults turns it on.
		ui.m_resultsPanel = ui.m_resultsText.gameObject;
		ui.m_resultsPanel.SetActive(false);
		ui.m_scoreContainer = Make("ScoreContainer", ui.transform, Vector3.zero, Vector3.one);
		ui.m_scoreContainer.AddComponent<ObjGUIPunchScale>();

		// AddComponent runs Host.AwakeTree before it returns, so each Game field below is assigned
		// only after that call.
		Game game = new GameObject("Game").AddComponent<Game>();
		game.m_debug = false;
		game.m_debugCrashOff = false;
		game.m_speed = 60;
		game.m_levelDistInc = 100;
		game.m_stageTest = stage;
		game.m_character1Prefabs = new ObjBase[] { character.GetComponent<ObjBase>() };
		game.m_starPrefabs = new ObjBase[] { star.GetComponent<ObjBase>() };
		game.m_spawnPos = Make("SpawnPos", root.transform, new Vector3(0, 0, 40), Vector3.one).transform;
	}
}
