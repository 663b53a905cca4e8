// The game's one scene, built as Unity would load it: the controller objects the scripts find by
// name, the battle board anchors and camera, and the UI (MenuPanels, PopupPanels) with every
// inspector field the scripts use.
using UnityEngine;

public static class SceneBuilder
{
	// The board lies on y = 0: enemies (red) at the far row, the player's stones (blue) at the near
	// row, seen from a camera straight above its centre.
	static readonly Vector3 boardCentre = new Vector3(0f, 0f, 77f);
	const float cameraHeight = 100f;
	const float redRowZ = 105f;
	const float blueRowZ = 50f;
	const float rowSpacing = 20f;

	public static void Build()
	{
		UiPrefabs.Build();

		// Data tables first, so their Awake builds them before anything reads them.
		SceneParts.Add<DescriptionScript>("Descriptions", null);
		SceneParts.Add<StageControllerScript>("StageController", null);
		GameObject saveObject = SceneParts.Make("SaveController", null);
		SaveControllerScript save = saveObject.AddComponent<SaveControllerScript>();
		saveObject.AddComponent<PlayerLevelRewards>();
		saveObject.AddComponent<AchievementController>();
		SceneParts.Add<BattlestonesTime>("TimeController", null);
		AudioControllerScript audio = BuildAudio();

		GameObject network = SceneParts.Make("NetworkController", null);
		network.AddComponent<NetworkControllerScript>();
		network.AddComponent<PhotonView>();

		GameControllerScript game = SceneParts.Add<GameControllerScript>("GameController", null);
		GameObject cameraObject = BuildBoard();
		SceneControllerScript scene = BuildSceneController(cameraObject);

		SceneParts.Add<AIControllerScript>("AIController", null).gameController = game;
		TouchControllerScript touch = SceneParts.Add<TouchControllerScript>("TouchController", null);
		touch.gameController = game;
		touch.saveController = save;
		touch.audioController = audio;
		SceneParts.Set(SceneParts.Add<ParticleEffectController>("ParticleEffectController", null), "stoneHitParticleEffect", WorldPrefabs.hitEffect);
		GameObject legendary = SceneParts.Make("LegendaryControllers", null);
		legendary.AddComponent<AllRandomController>();
		legendary.AddComponent<SurvivalModeController>();
		legendary.AddComponent<PuzzleModeController>();
		SceneParts.Add<StoreInterfaceScript>("StoreInterface", null);

		UIController ui = SceneParts.Add<UIController>("UIController", null);
		ui.root = SceneParts.Make("UI Root", null);
		// Far below the board, so no ray from the main camera meets a UI collider.
		ui.root.transform.position = new Vector3(0f, -500f, 0f);
		MenuPanels.Build(ui, audio);
		PopupPanels.Build(ui, audio);
		ui.debugLabel = SceneParts.Label("DebugLabel", ui.root, string.Empty);
	}

	// Main camera, the camera rotations for each side, the ten stone spawn points and the terrain spot.
	static GameObject BuildBoard()
	{
		GameObject cameraObject = SceneParts.Make("Main Camera", null);
		cameraObject.tag = "MainCamera";
		cameraObject.AddComponent<Camera>();
		cameraObject.transform.position = boardCentre + new Vector3(0f, cameraHeight, 0f);
		cameraObject.transform.rotation = Quaternion.Euler(90f, 0f, 0f);

		for (int i = 0; i < 10; i++)
		{
			GameObject spot = SceneParts.Make("RockLocation_" + i, null);
			float x = ((i % 5) - 2) * rowSpacing;
			spot.transform.position = new Vector3(x, 0f, i < 5 ? redRowZ : blueRowZ);
		}
		SceneParts.Make("TerrainLocation", null).transform.position = boardCentre;
		return cameraObject;
	}

	static SceneControllerScript BuildSceneController(GameObject cameraObject)
	{
		GameObject go = SceneParts.Make("SceneController", null);
		SceneControllerScript scene = go.AddComponent<SceneControllerScript>();
		scene.rockPrefabs = WorldPrefabs.rocks;
		scene.terrainPrefab = WorldPrefabs.terrain;
		scene.playerResource = WorldPrefabs.playerResource;
		scene.mainCamera = cameraObject;
		// Blue looks up the board from its own side; red from the far side.
		scene.cameraBlue = SceneParts.Make("cameraBlue", null).transform;
		scene.cameraBlue.rotation = Quaternion.Euler(90f, 0f, 0f);
		scene.cameraRed = SceneParts.Make("cameraRed", null).transform;
		scene.cameraRed.rotation = Quaternion.Euler(90f, 180f, 0f);

		ItemDropController drops = go.AddComponent<ItemDropController>();
		SceneParts.Set(drops, "resourcePrefab", WorldPrefabs.loot);
		SceneParts.Set(drops, "silverMoney", WorldPrefabs.silverMoney);
		SceneParts.Set(drops, "goldMoney", WorldPrefabs.goldMoney);
		return scene;
	}

	// Placeholder sounds, in the order AudioControllerScript indexes them, with plain lengths in seconds.
	static AudioControllerScript BuildAudio()
	{
		AudioControllerScript audio = SceneParts.Add<AudioControllerScript>("AudioController", null);
		audio.itemPickup = WorldPrefabs.Clip("Item Pickup", 0.5f);
		audio.scroll = WorldPrefabs.Clip("Scroll", 0.5f);
		audio.fusion = WorldPrefabs.Clip("Fusion", 1.5f);
		audio.backgroundMusic = Clips(90f, "Menu Music", "Battle Music");
		audio.rockInteractionSounds = Clips(0.5f, "Stone Hit", "Stone Death", "Stone Freeze");
		audio.abilitySounds = Clips(1f, "Pig Ability", "Panther Ability", "Cow Ability", "Dragon Ability", "Penguin Ability",
			"Orc Ability", "Mummy Ability", "Skeleton Ability", "Ghost Ability", "Vampire Ability", "Resource Ability");
		audio.buttonSounds = Clips(0.2f, "Button");
		audio.alertSounds = new AudioClip[] { WorldPrefabs.Clip("Popup", 0.5f), WorldPrefabs.Clip("Reward", 1f),
			WorldPrefabs.Clip("New Tutorial Step", 0.5f), WorldPrefabs.Clip("Turn Ending", 6f) };
		audio.pandaroSounds = Clips(0.8f, "Pandaro Hand Up", "Pandaro Bounce", "Pandaro Door", "Stone Fly", "Rarity", "Lever");
		audio.gameEndSounds = Clips(3f, "Victory", "Defeat");
		audio.expAndLevelUp = Clips(1.5f, "Exp Gain", "Level Up");
		return audio;
	}

	static AudioClip[] Clips(float seconds, params string[] names)
	{
		AudioClip[] clips = new AudioClip[names.Length];
		for (int i = 0; i < names.Length; i++)
			clips[i] = WorldPrefabs.Clip(names[i], seconds);
		return clips;
	}
}
