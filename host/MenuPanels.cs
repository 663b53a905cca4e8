// The seven menu panels of UIController.allUIElements, in its order: MainMenu, Inventory, Shop,
// BattleMenu, LoadingScreen, Embodifier (with Pandaro's 3D box), Fusion. Only the main menu starts on.
using UnityEngine;

public static class MenuPanels
{
	public static void Build(UIController ui, AudioControllerScript audio)
	{
		ui.allUIElements = new GameObject[] {
			MainMenu(ui),
			Inventory(ui),
			Shop(ui),
			BattleMenu(ui),
			LoadingScreen(ui),
			Embodifier(ui),
			Fusion(ui)
		};
		for (int i = 1; i < ui.allUIElements.Length; i++)
			ui.allUIElements[i].SetActive(false);
	}

	static GameObject MainMenu(UIController ui)
	{
		GameObject panel = SceneParts.Make("MainMenu", ui.root);
		ResourceUpdaterScript resources = SceneParts.Add<ResourceUpdaterScript>("ResourceBar", panel);
		GameObject bar = resources.gameObject;
		resources.playerName = SceneParts.Label("PlayerName", bar, string.Empty);
		resources.playerLevel = SceneParts.Label("PlayerLevel", bar, string.Empty);
		resources.playerEXP = SceneParts.Add<UIProgressBar>("ExpBar", bar);
		resources.rubyLabel = SceneParts.Label("RubyCount", bar, string.Empty);
		resources.mineralLabel = SceneParts.Label("MineralCount", bar, string.Empty);
		resources.energyLabel = SceneParts.Label("EnergyCount", bar, string.Empty);
		resources.energyProgress = SceneParts.Add<UIProgressBar>("EnergyBar", bar);
		resources.battlePoints = new UISprite[3];
		for (int i = 0; i < 3; i++)
			resources.battlePoints[i] = SceneParts.Sprite("BattlePoint" + (i + 1), bar, "battle point0");

		ui.energyTimeTracker = SceneParts.Label("EnergyTimer", panel, string.Empty);
		ui.extraExpBar = SceneParts.Add<UIProgressBar>("ExtraExpBar", panel);
		UISprite glow = SceneParts.Sprite("LevelUpGlow", panel, "glow");
		glow.alpha = 0f;
		ui.glowSprite = glow.gameObject.AddComponent<GlowScript>();
		ui.greyBackground = SceneParts.Grey("MenuGreyBackground", panel).gameObject.AddComponent<FadeInScript>();

		// Every child of menuButtons must carry a UIButton: UIController turns them all on and off.
		ui.menuButtons = SceneParts.Make("MenuButtons", panel);
		SceneParts.Button<MenuButtonScript>("PlayButton", ui.menuButtons);
		SceneParts.Button<MenuButtonScript>("InventoryButton", ui.menuButtons);
		SceneParts.Button<MenuButtonScript>("ShopButton", ui.menuButtons);
		SceneParts.Button<MenuButtonScript>("EmbodifierButton", ui.menuButtons);
		SceneParts.Button("OnlineButton", ui.menuButtons, ui, "TryPVP");
		SceneParts.Button("NameButton", ui.menuButtons, ui, "ChangePlayerName");

		// The hidden taps of the settings corner: ten resets the save, twenty-one gives rubies.
		SceneParts.Button("ResetButton", panel, ui, "ResetCommandGiven");
		SceneParts.Button("CheatButton", panel, ui, "GiveCheatRuby");
		return panel;
	}

	static GameObject Inventory(UIController ui)
	{
		GameObject panel = SceneParts.Make("Inventory", ui.root);
		InventoryController inventory = panel.AddComponent<InventoryController>();
		ui.inventoryController = inventory;
		inventory.wrongColor = Color.red;
		inventory.defaultColor = Color.white;
		inventory.InventoryButtonPrefab = UiPrefabs.inventoryButton;
		SceneParts.Button<MenuButtonScript>("BackButton", panel);
		SceneParts.Button<TabButton>("TabButton", panel);
		SceneParts.Add<ResourceUpdaterScript>("InventoryResources", panel).mineralLabel = SceneParts.Label("Minerals", panel, string.Empty);

		// Equip slots stay outside the stone tab: InventoryController fills them on every enable,
		// and an inactive slot would hide its grid. The slot takes the drop (its container puts the
		// stone into the "Single Grid" child); its collider is turned off while it is locked.
		inventory.equipGrid = new Transform[5];
		for (int i = 0; i < 5; i++)
		{
			GameObject slot = SceneParts.Make("EquipSlot" + (i + 1), panel);
			SceneParts.Sprite("Lock", slot, "lock");
			UIGrid grid = SceneParts.Add<UIGrid>("Single Grid", slot);
			grid.gameObject.AddComponent<GridValueIndicator>().EquipmentSlotNumber = i + 1;
			slot.AddComponent<UIDragDropContainer>().reparentTarget = grid.transform;
			slot.AddComponent<BoxCollider>();
			inventory.equipGrid[i] = slot.transform;
		}

		inventory.stoneTab = SceneParts.Make("StoneTab", panel);
		UIGrid stoneBag = SceneParts.Add<UIGrid>("StoneBag", inventory.stoneTab);
		stoneBag.gameObject.AddComponent<UIDragDropContainer>();
		inventory.stoneBagGrid = stoneBag.transform;
		inventory.teamMaxWeightLabel = SceneParts.Label("TeamCost", inventory.stoneTab, string.Empty);
		inventory.stoneStatLabels = new UILabel[] {
			SceneParts.Label("StoneLevel", inventory.stoneTab, string.Empty),
			SceneParts.Label("StoneDamage", inventory.stoneTab, string.Empty),
			SceneParts.Label("StoneHP", inventory.stoneTab, string.Empty),
			SceneParts.Label("StoneCost", inventory.stoneTab, string.Empty)
		};
		inventory.stars = Stars(inventory.stoneTab);

		inventory.itemTab = SceneParts.Make("ItemTab", panel);
		inventory.itemBagGrid = SceneParts.Add<UIGrid>("ItemBag", inventory.itemTab).transform;
		inventory.itemTab.SetActive(false);

		inventory.nameLabel = SceneParts.Label("SelectedName", panel, string.Empty);
		inventory.itemDescriptionLabel = SceneParts.Label("ItemDescription", panel, string.Empty);
		inventory.itemDescriptionLabel.gameObject.SetActive(false);
		inventory.powerUpButton = SceneParts.Button("PowerUpButton", panel, inventory, "SetFusion");
		inventory.sellButton = SceneParts.Button("SellButton", panel, inventory, "SellConfirmation");
		return panel;
	}

	// Five star sprites, index = stars - 1; all hidden until a stone is described.
	public static GameObject[] Stars(GameObject parent)
	{
		GameObject[] stars = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			stars[i] = SceneParts.Sprite("Stars" + (i + 1), parent, "star").gameObject;
			stars[i].SetActive(false);
		}
		return stars;
	}

	static GameObject Shop(UIController ui)
	{
		GameObject panel = SceneParts.Make("Shop", ui.root);
		ShopController shop = panel.AddComponent<ShopController>();
		SceneParts.Button<MenuButtonScript>("BackButton", panel);
		SceneParts.Add<ResourceUpdaterScript>("ShopResources", panel).rubyLabel = SceneParts.Label("Rubies", panel, string.Empty);
		UIButton tab = SceneParts.Button("ShopTabButton", panel, shop, "SwitchTabs");
		shop.tab = tab.GetComponent<UISprite>();
		shop.tab.spriteName = "tab bag";

		shop.itemShop = SceneParts.Make("ItemShop", panel);
		shop.buyKeys = new UIButton[] {
			SceneParts.Button("BronzeKeyButton", shop.itemShop, shop, "BuyBronzeKey"),
			SceneParts.Button("SilverKeyButton", shop.itemShop, shop, "BuySilverKey"),
			SceneParts.Button("GoldKeyButton", shop.itemShop, shop, "BuyGoldKey")
		};
		UIButton energy = SceneParts.Button("EnergyBoosterButton", shop.itemShop, shop, "BuyEnergyBooster");
		UIButton slots = SceneParts.Button("2_Inventory Slots", shop.itemShop, shop, "BuyInventorySlot");

		shop.rubyShop = SceneParts.Make("RubyShop", panel);
		shop.allButtons = new UIButton[] {
			shop.buyKeys[0], shop.buyKeys[1], shop.buyKeys[2], energy, slots,
			SceneParts.Button("OneRubyButton", shop.rubyShop, shop, "BuySingleRuby"),
			SceneParts.Button("SixRubiesButton", shop.rubyShop, shop, "BuySixRubies"),
			SceneParts.Button("TwelveRubiesButton", shop.rubyShop, shop, "BuyTwelveRubies"),
			SceneParts.Button("ThirtyRubiesButton", shop.rubyShop, shop, "BuyThirtyRubies"),
			SceneParts.Button("EightyRubiesButton", shop.rubyShop, shop, "BuyEightyRubies"),
			SceneParts.Button("HundredRubiesButton", shop.rubyShop, shop, "BuyHundredRubies")
		};
		shop.rubyShop.SetActive(false);
		return panel;
	}

	static GameObject BattleMenu(UIController ui)
	{
		GameObject panel = SceneParts.Make("BattleMenu", ui.root);
		BattleMenuScript menu = panel.AddComponent<BattleMenuScript>();
		UISprite background = SceneParts.Sprite("Background", panel, "battle menu");
		UILabel title = SceneParts.Label("Title", panel, "Adventures");
		UIButton back = SceneParts.Button<MenuButtonScript>("BackButton", panel);
		menu.energyLabel = SceneParts.Label("Energy", panel, string.Empty);
		menu.maxEnergyLabel = SceneParts.Label("MaxEnergy", panel, string.Empty);
		menu.difficultyLabel = SceneParts.Label("ClusterName", panel, string.Empty);

		// Picking a cluster writes its name into ClusterName, which ClusterChange reads.
		menu.listOfUnlocked = SceneParts.Add<UIPopupList>("ClusterList", panel);
		menu.listOfUnlocked.textLabel = menu.difficultyLabel;
		menu.listOfUnlocked.onChange.Add(new EventDelegate(menu, "ClusterChange"));

		menu.battleButtonGrid = SceneParts.Add<UIGrid>("StageGrid", panel);
		menu.battleButtonPrefab = UiPrefabs.battleButton;
		menu.legendaryBattleButtonPrefab = UiPrefabs.legendaryBattleButton;
		menu.battleScrollBar = SceneParts.Add<UIScrollBar>("StageScrollBar", panel);
		// The frame (Background, BackButton, Title) stays while the rest fades in.
		menu.allChildSprites = new UISprite[] { background, back.GetComponent<UISprite>() };
		menu.allChildLabels = new UILabel[] { title, menu.energyLabel, menu.maxEnergyLabel, menu.difficultyLabel };
		return panel;
	}

	static GameObject LoadingScreen(UIController ui)
	{
		GameObject panel = SceneParts.Make("LoadingScreen", ui.root);
		LoadingScreenScript loading = panel.AddComponent<LoadingScreenScript>();
		loading.background = SceneParts.Sprite("LoadingBackground", panel, "loading background");
		loading.image = SceneParts.Sprite("LoadingImage", panel, "loading image");
		loading.loadLabel = SceneParts.Label("LoadingTip", panel, string.Empty);
		loading.progressBar = SceneParts.Add<UIProgressBar>("LoadingBar", panel);
		SceneParts.Sprite("LoadingBarFill", loading.progressBar.gameObject, "bar");
		loading.black = SceneParts.Sprite("Black", panel, "black");
		loading.black.alpha = 0f;
		return panel;
	}

	// The pull buttons and banners on the UI side; Pandaro, his box and the light in the world.
	static GameObject Embodifier(UIController ui)
	{
		GameObject panel = SceneParts.Make("Embodifier", ui.root);
		Embodifier box = panel.AddComponent<Embodifier>();
		SceneParts.Button<MenuButtonScript>("BackButton", panel);
		SceneParts.Add<ResourceUpdaterScript>("PandaroResources", panel).rubyLabel = SceneParts.Label("Rubies", panel, string.Empty);
		box.useOne = SceneParts.Button("OnePullButton", panel, ui, "TrySingleShot");
		box.useTen = SceneParts.Button("TenPullButton", panel, ui, "TryTenShot");
		box.pullLabel = SceneParts.Label("PullLabel", panel, "Swipe to pull the lever!");
		box.arrowSprite = SceneParts.Sprite("Arrow", panel, "arrow");
		box.rarityLabel = SceneParts.Label("RarityLabel", panel, string.Empty);
		box.raritySprite = SceneParts.Sprite("RaritySprite", panel, "rarity1");
		box.eyeColors = new Color[] { Color.green, new Color(0f, 0f, 1f), new Color(1f, 0.84f, 0f) };
		box.meshPrefabs = WorldPrefabs.pandaroMeshes;

		box.dirLight = SceneParts.Add<Light>("Directional Light", null);
		box.dirLight.intensity = 0.6f;
		box.embodifier3dObjects = SceneParts.Make("PandaroScene", null);
		box.pandaro = SceneParts.Make("Pandaro", box.embodifier3dObjects);
		box.pandaro.transform.localPosition = new Vector3(-10f, 30f, 70f);
		// One imported take of 48 frames; Embodifier cuts it into Idle, Swipe, OpenBox, HandDown and HandUp.
		AnimationClip take = new AnimationClip();
		take.length = 48f / 30f;
		box.pandaro.AddComponent<Animation>().AddClip(take, "Take 001");
		box.stoneStartTransform = SceneParts.Make("StoneStart", box.pandaro).transform;
		box.stoneEndTransform = SceneParts.Make("StoneEnd", box.pandaro).transform;
		box.stoneEndTransform.localPosition = new Vector3(0f, 5f, -20f);
		box.stoneEndTransform.localScale = new Vector3(3f, 3f, 3f);
		box.eyeMaterial = new Material();
		box.fadeToBlackObject = SceneParts.Make("FadeToBlack", box.embodifier3dObjects);
		box.fadeToBlackObject.AddComponent<MeshRenderer>();
		box.logo = SceneParts.Add<SpriteRenderer>("Logo", box.embodifier3dObjects);
		box.embodifier3dObjects.SetActive(false);
		return panel;
	}

	static GameObject Fusion(UIController ui)
	{
		GameObject panel = SceneParts.Make("Fusion", ui.root);
		FusionScript fusion = panel.AddComponent<FusionScript>();
		ui.fusionController = fusion;
		fusion.defaultColor = Color.white;
		fusion.wrongColor = Color.red;
		SceneParts.Button("BackButton", panel, fusion, "BackToInventory");
		SceneParts.Add<ResourceUpdaterScript>("FusionResources", panel).mineralLabel = SceneParts.Label("Minerals", panel, string.Empty);
		fusion.primaryStone = SceneParts.Sprite("PrimaryStone", panel, string.Empty);
		fusion.materialStone = SceneParts.Sprite("MaterialStone", panel, string.Empty);
		fusion.stoneName = SceneParts.Label("StoneName", panel, string.Empty);
		fusion.gainLabel = SceneParts.Label("Gain", panel, string.Empty);
		fusion.stoneStatisticLabels = new UILabel[] {
			SceneParts.Label("Damage", panel, string.Empty),
			SceneParts.Label("HP", panel, string.Empty),
			SceneParts.Label("Level", panel, string.Empty),
			SceneParts.Label("Evolution", panel, string.Empty),
			SceneParts.Label("FuseCost", panel, string.Empty),
			SceneParts.Label("ExpToNext", panel, string.Empty)
		};

		// Material buttons are named after the sprite they show (stones 30, 31, 32, 36, 37); the
		// count labels are entries 2 to 6.
		string[] materials = { "Exp_0", "Exp_1", "Exp_2", "Evolution_1", "Evolution_2" };
		fusion.resourceCountLabels = new UILabel[7];
		fusion.materialButtons = new FusionMaterial[5];
		for (int i = 0; i < 5; i++)
		{
			UIButton button = SceneParts.Button(materials[i], panel, null, null);
			button.GetComponent<UISprite>().spriteName = materials[i];
			FusionMaterial material = button.gameObject.AddComponent<FusionMaterial>();
			material.fusionController = fusion;
			SceneParts.Wire(button, material, "Targeted");
			fusion.materialButtons[i] = material;
			fusion.resourceCountLabels[i + 2] = SceneParts.Label("Count", button.gameObject, string.Empty);
		}
		fusion.fuseButton = SceneParts.Button("FuseButton", panel, fusion, "FuseConfirmation");
		return panel;
	}
}
