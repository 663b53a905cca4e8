// The UI prefabs the scripts instantiate (battle-menu buttons, inventory cells, reward icons) and the
// placeholder atlases their sprites name; built as templates, outside the scene.
using UnityEngine;

public static class UiPrefabs
{
	public static UIAtlas stoneAtlas;
	public static UIAtlas itemAtlas;
	public static GameObject battleButton;
	public static GameObject legendaryBattleButton;
	public static GameObject inventoryButton;
	public static GameObject rewardIcon;

	public static void Build()
	{
		stoneAtlas = Atlas("Stone Atlas");
		itemAtlas = Atlas("Item Atlas");
		battleButton = Engine.MakeTemplate(BattleButton("BattleButton", false));
		legendaryBattleButton = Engine.MakeTemplate(BattleButton("LegendaryBattleButton", true));
		inventoryButton = Engine.MakeTemplate(InventoryButton());
		rewardIcon = Engine.MakeTemplate(RewardIcon());
	}

	static UIAtlas Atlas(string name)
	{
		GameObject go = new GameObject(name);
		UIAtlas atlas = go.AddComponent<UIAtlas>();
		Engine.MakeTemplate(go);
		return atlas;
	}

	// One stage card of the battle menu; the play button sits on the cost sprite.
	static GameObject BattleButton(string name, bool legendary)
	{
		GameObject go = new GameObject(name);
		BattleMenuButton card = go.AddComponent<BattleMenuButton>();
		// The stage name is the play button's caption.
		UIButton play = SceneBuilder.Button("PlayStage", go, card, "LoadLevel");
		card.cost = play.GetComponent<UISprite>();
		card.title = SceneBuilder.Label("StageName", play.gameObject, string.Empty);
		card.energyValue = SceneBuilder.Label("EnergyCost", play.gameObject, string.Empty);
		card.energySprite = SceneBuilder.Sprite("EnergyIcon", play.gameObject, "energy");
		card.keySprite = SceneBuilder.Sprite("KeyIcon", play.gameObject, "key bronze Flat");
		card.lockSprite = SceneBuilder.Sprite("LockIcon", play.gameObject, "lock");
		card.enemyIcons = new UISprite[5];
		for (int i = 0; i < 5; i++)
			card.enemyIcons[i] = SceneBuilder.Sprite("Enemy" + (i + 1), go, string.Empty);
		if (legendary)
			SceneBuilder.Button("LeaderboardButton", go, card, "LoadLeaderboard");
		return go;
	}

	// One inventory cell: the stone (or item) sprite on the object itself, plus its frame, selection
	// mark and level.
	static GameObject InventoryButton()
	{
		GameObject go = new GameObject("InventoryButton");
		go.AddComponent<UISprite>().atlas = stoneAtlas;
		InventoryDragButton cell = go.AddComponent<InventoryDragButton>();
		cell.background = SceneBuilder.Sprite("Background", go, "single inventory slot");
		cell.selectedSprite = SceneBuilder.Sprite("Selected", go, "selected");
		cell.levelIndicator = SceneBuilder.Sprite("LevelIndicator", go, "level");
		cell.levelLabel = SceneBuilder.Label("Level", go, string.Empty);
		cell.itemAtlas = itemAtlas;
		return go;
	}

	// A reward icon in the victory and chest grids; RewardSpriteData writes "xN" into the child label.
	static GameObject RewardIcon()
	{
		GameObject go = new GameObject("RewardIcon");
		go.AddComponent<UISprite>();
		go.AddComponent<RewardSpriteData>();
		SceneBuilder.Label("Count", go, string.Empty);
		return go;
	}
}
