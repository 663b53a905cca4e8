// The game's one scene, built as Unity would load it: the controller objects the scripts find by
// name, the battle board's anchors and camera, and the UI: the seven panels of
// UIController.allUIElements (only the main menu starts on), the popups (outside allUIElements,
// always active, shrunk to nothing until they pop out), the battle overlay and the tutorial popup,
// with every inspector field the scripts use and the buttons wired to the handlers the code leaves
// to the scene.
using System.Reflection;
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
		Add<DescriptionScript>("Descriptions", null);
		Add<StageControllerScript>("StageController", null);
		GameObject saveObject = Make("SaveController", null);
		SaveControllerScript save = saveObject.AddComponent<SaveControllerScript>();
		saveObject.AddComponent<PlayerLevelRewards>();
		saveObject.AddComponent<AchievementController>();
		// The time server is this machine: no run reaches the network, and the clock falls back to this machine's.
		Add<BattlestonesTime>("TimeController", null).timeServer = "127.0.0.1";
		AudioControllerScript audio = BuildAudio();

		GameObject network = Make("NetworkController", null);
		network.AddComponent<NetworkControllerScript>();
		network.AddComponent<PhotonView>();

		GameControllerScript game = Add<GameControllerScript>("GameController", null);
		GameObject cameraObject = BuildBoard();
		BuildSceneController(cameraObject);

		Add<AIControllerScript>("AIController", null).gameController = game;
		TouchControllerScript touch = Add<TouchControllerScript>("TouchController", null);
		touch.gameController = game;
		touch.saveController = save;
		touch.audioController = audio;
		Set(Add<ParticleEffectController>("ParticleEffectController", null), "stoneHitParticleEffect", WorldPrefabs.hitEffect);
		GameObject legendary = Make("LegendaryControllers", null);
		legendary.AddComponent<AllRandomController>();
		legendary.AddComponent<SurvivalModeController>();
		legendary.AddComponent<PuzzleModeController>();
		Add<StoreInterfaceScript>("StoreInterface", null);

		UIController ui = Add<UIController>("UIController", null);
		ui.root = Make("UI Root", null);
		// Far below the board, so no ray from the main camera meets a UI collider.
		ui.root.transform.position = new Vector3(0f, -500f, 0f);
		ui.allUIElements = new GameObject[] { MainMenu(ui), Inventory(ui), Shop(ui), BattleMenu(ui), LoadingScreen(ui), Embodifier(ui), Fusion(ui) };
		for (int i = 1; i < ui.allUIElements.Length; i++)
			ui.allUIElements[i].SetActive(false);
		ui.gameUI = InGameUI(ui, audio);
		ui.PopUpMenu = GeneralPopup(ui);
		ui.rewardController = RewardPopup(ui);
		ui.dictionaryPopup = DictionaryPopup(ui);
		ui.tenshotPopup = TenshotPopup(ui);
		ui.VictoryPopup = EndMatchPopup(ui);
		TutorialPopup(ui);
		ui.debugLabel = Label("DebugLabel", ui.root, string.Empty);
	}

	// Main camera, the camera rotations for each side, the ten stone spawn points and the terrain spot.
	static GameObject BuildBoard()
	{
		GameObject cameraObject = Make("Main Camera", null);
		cameraObject.tag = "MainCamera";
		cameraObject.AddComponent<Camera>();
		cameraObject.transform.position = boardCentre + new Vector3(0f, cameraHeight, 0f);
		cameraObject.transform.rotation = Quaternion.Euler(90f, 0f, 0f);

		for (int i = 0; i < 10; i++)
		{
			GameObject spot = Make("RockLocation_" + i, null);
			float x = ((i % 5) - 2) * rowSpacing;
			spot.transform.position = new Vector3(x, 0f, i < 5 ? redRowZ : blueRowZ);
		}
		Make("TerrainLocation", null).transform.position = boardCentre;
		return cameraObject;
	}

	static void BuildSceneController(GameObject cameraObject)
	{
		GameObject go = Make("SceneController", null);
		SceneControllerScript scene = go.AddComponent<SceneControllerScript>();
		scene.rockPrefabs = WorldPrefabs.rocks;
		scene.terrainPrefab = WorldPrefabs.terrain;
		scene.playerResource = WorldPrefabs.playerResource;
		scene.mainCamera = cameraObject;
		// Blue looks up the board from its own side; red from the far side.
		scene.cameraBlue = Make("cameraBlue", null).transform;
		scene.cameraBlue.rotation = Quaternion.Euler(90f, 0f, 0f);
		scene.cameraRed = Make("cameraRed", null).transform;
		scene.cameraRed.rotation = Quaternion.Euler(90f, 180f, 0f);

		ItemDropController drops = go.AddComponent<ItemDropController>();
		Set(drops, "resourcePrefab", WorldPrefabs.loot);
		Set(drops, "silverMoney", WorldPrefabs.silverMoney);
		Set(drops, "goldMoney", WorldPrefabs.goldMoney);
	}

	// Placeholder sounds, in the order AudioControllerScript indexes them, with plain lengths in seconds.
	static AudioControllerScript BuildAudio()
	{
		AudioControllerScript audio = Add<AudioControllerScript>("AudioController", null);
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

	// ------------------------------------------------------------ Menu panels

	static GameObject MainMenu(UIController ui)
	{
		GameObject panel = Make("MainMenu", ui.root);
		ResourceUpdaterScript resources = Add<ResourceUpdaterScript>("ResourceBar", panel);
		GameObject bar = resources.gameObject;
		resources.playerName = Label("PlayerName", bar, string.Empty);
		resources.playerLevel = Label("PlayerLevel", bar, string.Empty);
		resources.playerEXP = Add<UIProgressBar>("ExpBar", bar);
		resources.rubyLabel = Label("RubyCount", bar, string.Empty);
		resources.mineralLabel = Label("MineralCount", bar, string.Empty);
		resources.energyLabel = Label("EnergyCount", bar, string.Empty);
		resources.energyProgress = Add<UIProgressBar>("EnergyBar", bar);
		resources.battlePoints = new UISprite[3];
		for (int i = 0; i < 3; i++)
			resources.battlePoints[i] = Sprite("BattlePoint" + (i + 1), bar, "battle point0");

		ui.energyTimeTracker = Label("EnergyTimer", panel, string.Empty);
		ui.extraExpBar = Add<UIProgressBar>("ExtraExpBar", panel);
		UISprite glow = Sprite("LevelUpGlow", panel, "glow");
		glow.alpha = 0f;
		ui.glowSprite = glow.gameObject.AddComponent<GlowScript>();
		ui.greyBackground = Grey("MenuGreyBackground", panel).gameObject.AddComponent<FadeInScript>();

		// Every child of menuButtons must carry a UIButton: UIController turns them all on and off.
		ui.menuButtons = Make("MenuButtons", panel);
		Button<MenuButtonScript>("PlayButton", ui.menuButtons);
		Button<MenuButtonScript>("InventoryButton", ui.menuButtons);
		Button<MenuButtonScript>("ShopButton", ui.menuButtons);
		Button<MenuButtonScript>("EmbodifierButton", ui.menuButtons);
		Button("OnlineButton", ui.menuButtons, ui, "TryPVP");
		Button("NameButton", ui.menuButtons, ui, "ChangePlayerName");

		// Two buttons no code calls: ten taps reset the save, twenty-one give five rubies (one
		// counter, cleared by every menu change).
		Button("ResetButton", panel, ui, "ResetCommandGiven");
		Button("CheatButton", panel, ui, "GiveCheatRuby");
		return panel;
	}

	static GameObject Inventory(UIController ui)
	{
		GameObject panel = Make("Inventory", ui.root);
		InventoryController inventory = panel.AddComponent<InventoryController>();
		ui.inventoryController = inventory;
		inventory.wrongColor = Color.red;
		inventory.defaultColor = Color.white;
		inventory.InventoryButtonPrefab = UiPrefabs.inventoryButton;
		Button<MenuButtonScript>("BackButton", panel);
		Button<TabButton>("TabButton", panel);
		Counter("InventoryResources", panel).mineralLabel = Label("Minerals", panel, string.Empty);

		// Equip slots stay outside the stone tab: InventoryController fills them on every enable,
		// and an inactive slot would hide its grid. The slot takes the drop (its container puts the
		// stone into the "Single Grid" child); its collider is turned off while it is locked.
		inventory.equipGrid = new Transform[5];
		for (int i = 0; i < 5; i++)
		{
			GameObject slot = Make("EquipSlot" + (i + 1), panel);
			Sprite("Lock", slot, "lock");
			UIGrid grid = Add<UIGrid>("Single Grid", slot);
			grid.gameObject.AddComponent<GridValueIndicator>().EquipmentSlotNumber = i + 1;
			slot.AddComponent<UIDragDropContainer>().reparentTarget = grid.transform;
			slot.AddComponent<BoxCollider>();
			inventory.equipGrid[i] = slot.transform;
		}

		inventory.stoneTab = Make("StoneTab", panel);
		UIGrid stoneBag = Add<UIGrid>("StoneBag", inventory.stoneTab);
		stoneBag.gameObject.AddComponent<UIDragDropContainer>();
		inventory.stoneBagGrid = stoneBag.transform;
		inventory.teamMaxWeightLabel = Label("TeamCost", inventory.stoneTab, string.Empty);
		inventory.stoneStatLabels = new UILabel[] {
			Label("StoneLevel", inventory.stoneTab, string.Empty),
			Label("StoneDamage", inventory.stoneTab, string.Empty),
			Label("StoneHP", inventory.stoneTab, string.Empty),
			Label("StoneCost", inventory.stoneTab, string.Empty)
		};
		inventory.stars = Stars(inventory.stoneTab);

		inventory.itemTab = Make("ItemTab", panel);
		inventory.itemBagGrid = Add<UIGrid>("ItemBag", inventory.itemTab).transform;
		inventory.itemTab.SetActive(false);

		inventory.nameLabel = Label("SelectedName", panel, string.Empty);
		inventory.itemDescriptionLabel = Label("ItemDescription", panel, string.Empty);
		inventory.itemDescriptionLabel.gameObject.SetActive(false);
		inventory.powerUpButton = Button("PowerUpButton", panel, inventory, "SetFusion");
		inventory.sellButton = Button("SellButton", panel, inventory, "SellConfirmation");
		return panel;
	}

	// A panel's own resource counter (the caller gives it its label). Its battle-point array is
	// empty, as an unfilled inspector array is in Unity, not null.
	static ResourceUpdaterScript Counter(string name, GameObject panel)
	{
		ResourceUpdaterScript counter = Add<ResourceUpdaterScript>(name, panel);
		counter.battlePoints = new UISprite[0];
		return counter;
	}

	// Five star sprites, index = stars - 1; all hidden until a stone is described.
	static GameObject[] Stars(GameObject parent)
	{
		GameObject[] stars = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			stars[i] = Sprite("Stars" + (i + 1), parent, "star").gameObject;
			stars[i].SetActive(false);
		}
		return stars;
	}

	static GameObject Shop(UIController ui)
	{
		GameObject panel = Make("Shop", ui.root);
		ShopController shop = panel.AddComponent<ShopController>();
		Button<MenuButtonScript>("BackButton", panel);
		Counter("ShopResources", panel).rubyLabel = Label("Rubies", panel, string.Empty);
		UIButton tab = Button("ShopTabButton", panel, shop, "SwitchTabs");
		shop.tab = tab.GetComponent<UISprite>();
		shop.tab.spriteName = "tab bag";

		shop.itemShop = Make("ItemShop", panel);
		shop.buyKeys = new UIButton[] {
			Button("BronzeKeyButton", shop.itemShop, shop, "BuyBronzeKey"),
			Button("SilverKeyButton", shop.itemShop, shop, "BuySilverKey"),
			Button("GoldKeyButton", shop.itemShop, shop, "BuyGoldKey")
		};
		UIButton energy = Button("EnergyBoosterButton", shop.itemShop, shop, "BuyEnergyBooster");
		UIButton slots = Button("2_Inventory Slots", shop.itemShop, shop, "BuyInventorySlot");

		shop.rubyShop = Make("RubyShop", panel);
		shop.allButtons = new UIButton[] {
			shop.buyKeys[0], shop.buyKeys[1], shop.buyKeys[2], energy, slots,
			Button("OneRubyButton", shop.rubyShop, shop, "BuySingleRuby"),
			Button("SixRubiesButton", shop.rubyShop, shop, "BuySixRubies"),
			Button("TwelveRubiesButton", shop.rubyShop, shop, "BuyTwelveRubies"),
			Button("ThirtyRubiesButton", shop.rubyShop, shop, "BuyThirtyRubies"),
			Button("EightyRubiesButton", shop.rubyShop, shop, "BuyEightyRubies"),
			Button("HundredRubiesButton", shop.rubyShop, shop, "BuyHundredRubies")
		};
		shop.rubyShop.SetActive(false);
		return panel;
	}

	static GameObject BattleMenu(UIController ui)
	{
		GameObject panel = Make("BattleMenu", ui.root);
		BattleMenuScript menu = panel.AddComponent<BattleMenuScript>();
		UISprite background = Sprite("Background", panel, "battle menu");
		UILabel title = Label("Title", panel, "Adventures");
		UIButton back = Button<MenuButtonScript>("BackButton", panel);
		menu.energyLabel = Label("Energy", panel, string.Empty);
		menu.maxEnergyLabel = Label("MaxEnergy", panel, string.Empty);
		menu.difficultyLabel = Label("ClusterName", panel, string.Empty);

		// Picking a cluster writes its name into ClusterName, which ClusterChange reads.
		menu.listOfUnlocked = Add<UIPopupList>("ClusterList", panel);
		menu.listOfUnlocked.textLabel = menu.difficultyLabel;
		menu.listOfUnlocked.onChange.Add(new EventDelegate(menu, "ClusterChange"));

		menu.battleButtonGrid = Add<UIGrid>("StageGrid", panel);
		menu.battleButtonPrefab = UiPrefabs.battleButton;
		menu.legendaryBattleButtonPrefab = UiPrefabs.legendaryBattleButton;
		menu.battleScrollBar = Add<UIScrollBar>("StageScrollBar", panel);
		// The frame (Background, BackButton, Title) stays while the rest fades in.
		menu.allChildSprites = new UISprite[] { background, back.GetComponent<UISprite>() };
		menu.allChildLabels = new UILabel[] { title, menu.energyLabel, menu.maxEnergyLabel, menu.difficultyLabel };
		return panel;
	}

	static GameObject LoadingScreen(UIController ui)
	{
		GameObject panel = Make("LoadingScreen", ui.root);
		LoadingScreenScript loading = panel.AddComponent<LoadingScreenScript>();
		loading.background = Sprite("LoadingBackground", panel, "loading background");
		loading.image = Sprite("LoadingImage", panel, "loading image");
		loading.loadLabel = Label("LoadingTip", panel, string.Empty);
		loading.progressBar = Add<UIProgressBar>("LoadingBar", panel);
		Sprite("LoadingBarFill", loading.progressBar.gameObject, "bar");
		loading.black = Sprite("Black", panel, "black");
		loading.black.alpha = 0f;
		return panel;
	}

	// The pull buttons and banners on the UI side; Pandaro, his box and the light in the world.
	static GameObject Embodifier(UIController ui)
	{
		GameObject panel = Make("Embodifier", ui.root);
		Embodifier box = panel.AddComponent<Embodifier>();
		Button<MenuButtonScript>("BackButton", panel);
		Counter("PandaroResources", panel).rubyLabel = Label("Rubies", panel, string.Empty);
		box.useOne = Button("OnePullButton", panel, ui, "TrySingleShot");
		box.useTen = Button("TenPullButton", panel, ui, "TryTenShot");
		box.pullLabel = Label("PullLabel", panel, "Swipe to pull the lever!");
		box.arrowSprite = Sprite("Arrow", panel, "arrow");
		box.rarityLabel = Label("RarityLabel", panel, string.Empty);
		box.raritySprite = Sprite("RaritySprite", panel, "rarity1");
		box.eyeColors = new Color[] { Color.green, new Color(0f, 0f, 1f), new Color(1f, 0.84f, 0f) };
		box.meshPrefabs = WorldPrefabs.pandaroMeshes;

		box.dirLight = Add<Light>("Directional Light", null);
		box.dirLight.intensity = 0.6f;
		box.embodifier3dObjects = Make("PandaroScene", null);
		box.pandaro = Make("Pandaro", box.embodifier3dObjects);
		box.pandaro.transform.localPosition = new Vector3(-10f, 30f, 70f);
		// One imported take of 48 frames; Embodifier cuts it into Idle, Swipe, OpenBox, HandDown and HandUp.
		AnimationClip take = new AnimationClip();
		take.length = 48f / 30f;
		box.pandaro.AddComponent<Animation>().AddClip(take, "Take 001");
		box.stoneStartTransform = Make("StoneStart", box.pandaro).transform;
		box.stoneEndTransform = Make("StoneEnd", box.pandaro).transform;
		box.stoneEndTransform.localPosition = new Vector3(0f, 5f, -20f);
		box.stoneEndTransform.localScale = new Vector3(3f, 3f, 3f);
		box.eyeMaterial = new Material();
		box.fadeToBlackObject = Make("FadeToBlack", box.embodifier3dObjects);
		box.fadeToBlackObject.AddComponent<MeshRenderer>();
		box.logo = Add<SpriteRenderer>("Logo", box.embodifier3dObjects);
		box.embodifier3dObjects.SetActive(false);
		return panel;
	}

	static GameObject Fusion(UIController ui)
	{
		GameObject panel = Make("Fusion", ui.root);
		FusionScript fusion = panel.AddComponent<FusionScript>();
		ui.fusionController = fusion;
		fusion.defaultColor = Color.white;
		fusion.wrongColor = Color.red;
		Button("BackButton", panel, fusion, "BackToInventory");
		Counter("FusionResources", panel).mineralLabel = Label("Minerals", panel, string.Empty);
		fusion.primaryStone = Sprite("PrimaryStone", panel, string.Empty);
		fusion.materialStone = Sprite("MaterialStone", panel, string.Empty);
		fusion.stoneName = Label("StoneName", panel, string.Empty);
		fusion.gainLabel = Label("Gain", panel, string.Empty);
		fusion.stoneStatisticLabels = new UILabel[] {
			Label("Damage", panel, string.Empty),
			Label("HP", panel, string.Empty),
			Label("Level", panel, string.Empty),
			Label("Evolution", panel, string.Empty),
			Label("FuseCost", panel, string.Empty),
			Label("ExpToNext", panel, string.Empty)
		};

		// Material buttons are named after the sprite they show (stones 30, 31, 32, 36, 37); the
		// count labels are entries 2 to 6.
		string[] materials = { "Exp_0", "Exp_1", "Exp_2", "Evolution_1", "Evolution_2" };
		fusion.resourceCountLabels = new UILabel[7];
		fusion.materialButtons = new FusionMaterial[5];
		for (int i = 0; i < 5; i++)
		{
			UIButton button = Button(materials[i], panel, null, null);
			button.GetComponent<UISprite>().spriteName = materials[i];
			FusionMaterial material = button.gameObject.AddComponent<FusionMaterial>();
			material.fusionController = fusion;
			Wire(button, material, "Targeted");
			fusion.materialButtons[i] = material;
			fusion.resourceCountLabels[i + 2] = Label("Count", button.gameObject, string.Empty);
		}
		fusion.fuseButton = Button("FuseButton", panel, fusion, "FuseConfirmation");
		return panel;
	}

	// ------------------------------------------------------------ Popups, battle overlay, tutorial

	static GameObject Popup(string name, GameObject root)
	{
		GameObject go = Make(name, root);
		go.transform.localScale = Vector3.zero;
		return go;
	}

	// One shared popup: a plain message (OkButton), a question (YesButton runs the event's Ok,
	// NoButton closes), a search with only a cancel (CancelButton runs Ok, which cancels it) and a
	// name input.
	static GeneralPopupScript GeneralPopup(UIController ui)
	{
		GameObject go = Popup("GeneralPopup", ui.root);
		GeneralPopupScript popup = go.AddComponent<GeneralPopupScript>();
		popup.greyBackground = Grey("PopupGrey", go);
		popup.title = Label("PopupTitle", go, string.Empty);
		popup.message = Label("PopupMessage", go, string.Empty);
		popup.soloOkButton = Button("OkButton", go, popup, "Continue");
		popup.soloCancelButton = Button("CancelButton", go, popup, "Ok");
		popup.nextCancelButtons = new UIButton[] {
			Button("YesButton", go, popup, "Ok"),
			Button("NoButton", go, popup, "Continue")
		};
		popup.nameChangeBox = Label("NameInput", go, string.Empty);
		popup.nameChangeBox.gameObject.AddComponent<UIInput>().label = popup.nameChangeBox;
		popup.soloOkButton.gameObject.SetActive(false);
		popup.soloCancelButton.gameObject.SetActive(false);
		popup.nextCancelButtons[0].gameObject.SetActive(false);
		popup.nextCancelButtons[1].gameObject.SetActive(false);
		popup.nameChangeBox.gameObject.SetActive(false);
		return popup;
	}

	// allAtlas: [0] stones, [2] items and shop art ([1] is never used).
	static RewardScript RewardPopup(UIController ui)
	{
		GameObject go = Popup("RewardPopup", ui.root);
		RewardScript reward = go.AddComponent<RewardScript>();
		reward.greyBackground = Grey("RewardGrey", go);
		reward.rewardSprite = Sprite("RewardSprite", go, string.Empty);
		reward.rewardText = Label("RewardText", go, string.Empty);
		reward.allAtlas = new UIAtlas[] { UiPrefabs.stoneAtlas, null, UiPrefabs.itemAtlas };
		Button("RewardOkButton", go, reward, "Continue");
		return reward;
	}

	static DictionaryPopupScript DictionaryPopup(UIController ui)
	{
		GameObject go = Popup("DictionaryPopup", ui.root);
		DictionaryPopupScript dictionary = go.AddComponent<DictionaryPopupScript>();
		dictionary.greyBackground = Grey("DictionaryGrey", go);
		dictionary.stoneSprite = Sprite("StoneSprite", go, string.Empty);
		dictionary.stoneSprite.atlas = UiPrefabs.stoneAtlas;
		dictionary.nameLabel = Label("StoneTitle", go, string.Empty);
		dictionary.ability = Label("AbilityText", go, string.Empty);
		dictionary.stars = Stars(go);
		Button("DictionaryOkButton", go, dictionary, "Continue");
		return dictionary;
	}

	// Ten cells, each a stone sprite with its rank star in a child sprite; a cell opens its stone's
	// dictionary entry (its name becomes the stone id once filled).
	static TenshotPopup TenshotPopup(UIController ui)
	{
		GameObject go = Popup("TenshotPopup", ui.root);
		TenshotPopup tenshot = go.AddComponent<TenshotPopup>();
		tenshot.pandaroController = ui.allUIElements[5].GetComponent<Embodifier>();
		tenshot.rewardBoxes = new DictionarySprite[10];
		for (int i = 0; i < 10; i++)
		{
			UIButton cell = Button("RewardBox" + (i + 1), go, null, null);
			cell.GetComponent<UISprite>().atlas = UiPrefabs.stoneAtlas;
			tenshot.rewardBoxes[i] = cell.gameObject.AddComponent<DictionarySprite>();
			Wire(cell, tenshot.rewardBoxes[i], "ShowData");
			Sprite("Rank", cell.gameObject, string.Empty);
		}
		Button("TenshotOkButton", go, tenshot, "Continue");
		return tenshot;
	}

	static EndMatchPopup EndMatchPopup(UIController ui)
	{
		GameObject go = Popup("EndMatchPopup", ui.root);
		EndMatchPopup end = go.AddComponent<EndMatchPopup>();
		end.greyBackground = Grey("EndMatchGrey", go);
		end.inGameUI = ui.gameUI;
		end.rewardPrefab = UiPrefabs.rewardIcon;
		end.stoneAtlas = UiPrefabs.stoneAtlas;
		end.itemAtlas = UiPrefabs.itemAtlas;

		end.victoryObject = Make("Victory", go);
		Label("VictoryText", end.victoryObject, "Victory!");
		end.victoryGrid = Add<UIGrid>("VictoryRewards", end.victoryObject);
		end.mineralLabel = Label("MineralReward", end.victoryObject, string.Empty);
		end.playerEXP = Label("ExpReward", end.victoryObject, string.Empty);

		end.defeatObject = Make("Defeat", go);
		Label("DefeatText", end.defeatObject, "Defeat");
		Button("ReviveButton", end.defeatObject, end, "Revive");
		end.defeatNoReviveObject = Make("DefeatNoRevive", go);
		Label("DefeatText", end.defeatNoReviveObject, "Defeat");

		end.legendaryVictoryObject = Make("LegendaryVictory", go);
		end.legendaryVictoryLabel = Label("LegendaryVictoryText", end.legendaryVictoryObject, string.Empty);
		end.legendaryDefeatObject = Make("LegendaryDefeat", go);
		end.legendaryDefeatLabel = Label("LegendaryDefeatText", end.legendaryDefeatObject, string.Empty);

		end.victoryObject.SetActive(false);
		end.defeatObject.SetActive(false);
		end.defeatNoReviveObject.SetActive(false);
		end.legendaryVictoryObject.SetActive(false);
		end.legendaryDefeatObject.SetActive(false);
		Button("EndMatchContinueButton", go, end, "Continue");
		return end;
	}

	// The battle overlay: chest and options buttons, names, turn and countdown sprites, and the
	// chest/options box that pops out of PopupHolder. allElements are shown only in battle.
	static InGameUIScript InGameUI(UIController ui, AudioControllerScript audio)
	{
		GameObject go = Make("InGameUI", ui.root);
		InGameUIScript game = go.AddComponent<InGameUIScript>();
		game.stoneAtlas = UiPrefabs.stoneAtlas;
		game.shopAtlas = UiPrefabs.itemAtlas;
		game.rewardPrefab = UiPrefabs.rewardIcon;
		// The chest's x position for each terrain (SceneController.currentTerrain 0 or 1).
		game.chestXLocation = new int[] { 520, 480 };

		game.treasureChest = Button("TreasureChest", go, game, "OpenChest");
		Wire(game.treasureChest, game, "ClickedUI");
		game.options = Button("OptionsButton", go, game, "OpenOptions");
		Wire(game.options, game, "ClickedUI");
		game.glow = Sprite("ChestGlow", go, "glow");
		game.turnSprite = Sprite("TurnBanner", go, "turn1");
		game.turnSprite.alpha = 0f;
		game.timeOutSprite = Sprite("TurnCountdown", go, "number5");
		game.timeOutSprite.alpha = 0f;
		game.playerName = Label("BattlePlayerName", go, string.Empty);
		game.enemyName = Label("BattleEnemyName", go, string.Empty);
		game.greyBackground = Grey("InGameGrey", go);

		game.popupHolder = Make("PopupHolder", go);
		game.popupHolder.transform.localScale = Vector3.zero;
		game.lootChest = Make("LootChest", game.popupHolder);
		game.chestGrid = Add<UIGrid>("ChestRewards", game.lootChest).transform;
		game.chestMineralLabel = Label("ChestMinerals", game.lootChest, string.Empty);
		Button("CloseChestButton", game.lootChest, game, "Continue");
		game.optionBox = Make("OptionBox", game.popupHolder);
		Button("ConcedeButton", game.optionBox, game, "Concede");
		Button("ResumeButton", game.optionBox, game, "Continue");
		Button("SoundOnButton", game.optionBox, audio, "TurnOnSounds");
		Button("SoundOffButton", game.optionBox, audio, "TurnOffSounds");

		game.allElements = new GameObject[] {
			game.treasureChest.gameObject, game.options.gameObject, game.glow.gameObject,
			game.turnSprite.gameObject, game.timeOutSprite.gameObject, game.playerName.gameObject,
			game.enemyName.gameObject, game.greyBackground.gameObject, game.popupHolder
		};
		return game;
	}

	// Found by name; it stays active and is hidden by scale. TutorialBox slides up and down.
	static void TutorialPopup(UIController ui)
	{
		GameObject go = Popup("Tutorial Popup", ui.root);
		TutorialController tutorial = go.AddComponent<TutorialController>();
		tutorial.greyBackground = Grey("TutorialGrey", go);
		GameObject box = Make("TutorialBox", go);
		tutorial.mainObject = box.transform;
		tutorial.message = Label("TutorialMessage", box, string.Empty);
		tutorial.objective = Label("TutorialObjective", box, string.Empty);
		tutorial.okButton = Button("TutorialOkButton", box, tutorial, "ButtonHit");
		// Turned on over the board in the first battle; it only needs to exist.
		tutorial.tutorialExtraCollider = Make("TutorialBlocker", go);
		tutorial.tutorialExtraCollider.SetActive(false);
	}

	// ------------------------------------------------------------ Builders (UiPrefabs uses Label, Sprite, Button; WorldPrefabs uses Set)

	static GameObject Make(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			// Like NGUITools.AddChild: the child sits at its parent's origin and scale, even under a
			// popup shrunk to nothing.
			go.transform.parent = parent.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
		}
		return go;
	}

	static T Add<T>(string name, GameObject parent) where T : Component
	{
		return Make(name, parent).AddComponent<T>();
	}

	public static UILabel Label(string name, GameObject parent, string text)
	{
		UILabel label = Add<UILabel>(name, parent);
		label.text = text;
		return label;
	}

	public static UISprite Sprite(string name, GameObject parent, string spriteName)
	{
		UISprite sprite = Add<UISprite>(name, parent);
		sprite.spriteName = spriteName;
		return sprite;
	}

	// A faded-out full-screen sprite behind a popup.
	static UISprite Grey(string name, GameObject parent)
	{
		UISprite sprite = Sprite(name, parent, "grey");
		sprite.alpha = 0f;
		return sprite;
	}

	// A button is a sprite with a UIButton; a handler is added when target is given.
	public static UIButton Button(string name, GameObject parent, MonoBehaviour target, string method)
	{
		GameObject go = Make(name, parent);
		go.AddComponent<UISprite>();
		UIButton button = go.AddComponent<UIButton>();
		if (target != null)
			Wire(button, target, method);
		return button;
	}

	// A button whose own UIButton subclass handles OnClick (MenuButtonScript, TabButton).
	static T Button<T>(string name, GameObject parent) where T : UIButton
	{
		GameObject go = Make(name, parent);
		go.AddComponent<UISprite>();
		return go.AddComponent<T>();
	}

	static void Wire(UIButton button, MonoBehaviour target, string method)
	{
		button.onClick.Add(new EventDelegate(target, method));
	}

	// For the inspector fields a script keeps private ([SerializeField]); WorldPrefabs uses it too.
	public static void Set(object obj, string field, object value)
	{
		obj.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(obj, value);
	}
}
