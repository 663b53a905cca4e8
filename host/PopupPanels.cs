// The popups (kept out of allUIElements and always active: each animates by scale in its own
// Update and starts shrunk to nothing), the in-battle overlay and the tutorial popup.
using UnityEngine;

public static class PopupPanels
{
	public static void Build(UIController ui, AudioControllerScript audio)
	{
		ui.gameUI = InGameUI(ui, audio);
		ui.PopUpMenu = GeneralPopup(ui);
		ui.rewardController = RewardPopup(ui);
		ui.dictionaryPopup = DictionaryPopup(ui);
		ui.tenshotPopup = TenshotPopup(ui);
		ui.VictoryPopup = EndMatchPopup(ui);
		TutorialPopup(ui);
	}

	static GameObject Popup(string name, GameObject root)
	{
		GameObject go = SceneParts.Make(name, root);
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
		popup.greyBackground = SceneParts.Grey("PopupGrey", go);
		popup.title = SceneParts.Label("PopupTitle", go, string.Empty);
		popup.message = SceneParts.Label("PopupMessage", go, string.Empty);
		popup.soloOkButton = SceneParts.Button("OkButton", go, popup, "Continue");
		popup.soloCancelButton = SceneParts.Button("CancelButton", go, popup, "Ok");
		popup.nextCancelButtons = new UIButton[] {
			SceneParts.Button("YesButton", go, popup, "Ok"),
			SceneParts.Button("NoButton", go, popup, "Continue")
		};
		popup.nameChangeBox = SceneParts.Label("NameInput", go, string.Empty);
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
		reward.greyBackground = SceneParts.Grey("RewardGrey", go);
		reward.rewardSprite = SceneParts.Sprite("RewardSprite", go, string.Empty);
		reward.rewardText = SceneParts.Label("RewardText", go, string.Empty);
		reward.allAtlas = new UIAtlas[] { UiPrefabs.stoneAtlas, null, UiPrefabs.itemAtlas };
		SceneParts.Button("RewardOkButton", go, reward, "Continue");
		return reward;
	}

	static DictionaryPopupScript DictionaryPopup(UIController ui)
	{
		GameObject go = Popup("DictionaryPopup", ui.root);
		DictionaryPopupScript dictionary = go.AddComponent<DictionaryPopupScript>();
		dictionary.greyBackground = SceneParts.Grey("DictionaryGrey", go);
		dictionary.stoneSprite = SceneParts.Sprite("StoneSprite", go, string.Empty);
		dictionary.stoneSprite.atlas = UiPrefabs.stoneAtlas;
		dictionary.nameLabel = SceneParts.Label("StoneTitle", go, string.Empty);
		dictionary.ability = SceneParts.Label("AbilityText", go, string.Empty);
		dictionary.stars = MenuPanels.Stars(go);
		SceneParts.Button("DictionaryOkButton", go, dictionary, "Continue");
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
			UIButton cell = SceneParts.Button("RewardBox" + (i + 1), go, null, null);
			cell.GetComponent<UISprite>().atlas = UiPrefabs.stoneAtlas;
			tenshot.rewardBoxes[i] = cell.gameObject.AddComponent<DictionarySprite>();
			SceneParts.Wire(cell, tenshot.rewardBoxes[i], "ShowData");
			SceneParts.Sprite("Rank", cell.gameObject, string.Empty);
		}
		SceneParts.Button("TenshotOkButton", go, tenshot, "Continue");
		return tenshot;
	}

	static EndMatchPopup EndMatchPopup(UIController ui)
	{
		GameObject go = Popup("EndMatchPopup", ui.root);
		EndMatchPopup end = go.AddComponent<EndMatchPopup>();
		end.greyBackground = SceneParts.Grey("EndMatchGrey", go);
		end.inGameUI = ui.gameUI;
		end.rewardPrefab = UiPrefabs.rewardIcon;
		end.stoneAtlas = UiPrefabs.stoneAtlas;
		end.itemAtlas = UiPrefabs.itemAtlas;

		end.victoryObject = SceneParts.Make("Victory", go);
		SceneParts.Label("VictoryText", end.victoryObject, "Victory!");
		end.victoryGrid = SceneParts.Add<UIGrid>("VictoryRewards", end.victoryObject);
		end.mineralLabel = SceneParts.Label("MineralReward", end.victoryObject, string.Empty);
		end.playerEXP = SceneParts.Label("ExpReward", end.victoryObject, string.Empty);

		end.defeatObject = SceneParts.Make("Defeat", go);
		SceneParts.Label("DefeatText", end.defeatObject, "Defeat");
		SceneParts.Button("ReviveButton", end.defeatObject, end, "Revive");
		end.defeatNoReviveObject = SceneParts.Make("DefeatNoRevive", go);
		SceneParts.Label("DefeatText", end.defeatNoReviveObject, "Defeat");

		end.legendaryVictoryObject = SceneParts.Make("LegendaryVictory", go);
		end.legendaryVictoryLabel = SceneParts.Label("LegendaryVictoryText", end.legendaryVictoryObject, string.Empty);
		end.legendaryDefeatObject = SceneParts.Make("LegendaryDefeat", go);
		end.legendaryDefeatLabel = SceneParts.Label("LegendaryDefeatText", end.legendaryDefeatObject, string.Empty);

		end.victoryObject.SetActive(false);
		end.defeatObject.SetActive(false);
		end.defeatNoReviveObject.SetActive(false);
		end.legendaryVictoryObject.SetActive(false);
		end.legendaryDefeatObject.SetActive(false);
		SceneParts.Button("EndMatchContinueButton", go, end, "Continue");
		return end;
	}

	// The battle overlay: chest and options buttons, names, turn and countdown sprites, and the
	// chest/options box that pops out of PopupHolder. allElements are shown only in battle.
	static InGameUIScript InGameUI(UIController ui, AudioControllerScript audio)
	{
		GameObject go = SceneParts.Make("InGameUI", ui.root);
		InGameUIScript game = go.AddComponent<InGameUIScript>();
		game.stoneAtlas = UiPrefabs.stoneAtlas;
		game.shopAtlas = UiPrefabs.itemAtlas;
		game.rewardPrefab = UiPrefabs.rewardIcon;
		// The chest sits further left on the wider second terrain.
		game.chestXLocation = new int[] { 520, 480 };

		game.treasureChest = SceneParts.Button("TreasureChest", go, game, "OpenChest");
		SceneParts.Wire(game.treasureChest, game, "ClickedUI");
		game.options = SceneParts.Button("OptionsButton", go, game, "OpenOptions");
		SceneParts.Wire(game.options, game, "ClickedUI");
		game.glow = SceneParts.Sprite("ChestGlow", go, "glow");
		game.turnSprite = SceneParts.Sprite("TurnBanner", go, "turn1");
		game.turnSprite.alpha = 0f;
		game.timeOutSprite = SceneParts.Sprite("TurnCountdown", go, "number5");
		game.timeOutSprite.alpha = 0f;
		game.playerName = SceneParts.Label("BattlePlayerName", go, string.Empty);
		game.enemyName = SceneParts.Label("BattleEnemyName", go, string.Empty);
		game.greyBackground = SceneParts.Grey("InGameGrey", go);

		game.popupHolder = SceneParts.Make("PopupHolder", go);
		game.popupHolder.transform.localScale = Vector3.zero;
		game.lootChest = SceneParts.Make("LootChest", game.popupHolder);
		game.chestGrid = SceneParts.Add<UIGrid>("ChestRewards", game.lootChest).transform;
		game.chestMineralLabel = SceneParts.Label("ChestMinerals", game.lootChest, string.Empty);
		SceneParts.Button("CloseChestButton", game.lootChest, game, "Continue");
		game.optionBox = SceneParts.Make("OptionBox", game.popupHolder);
		SceneParts.Button("ConcedeButton", game.optionBox, game, "Concede");
		SceneParts.Button("ResumeButton", game.optionBox, game, "Continue");
		SceneParts.Button("SoundOnButton", game.optionBox, audio, "TurnOnSounds");
		SceneParts.Button("SoundOffButton", game.optionBox, audio, "TurnOffSounds");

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
		tutorial.greyBackground = SceneParts.Grey("TutorialGrey", go);
		GameObject box = SceneParts.Make("TutorialBox", go);
		tutorial.mainObject = box.transform;
		tutorial.message = SceneParts.Label("TutorialMessage", box, string.Empty);
		tutorial.objective = SceneParts.Label("TutorialObjective", box, string.Empty);
		tutorial.okButton = SceneParts.Button("TutorialOkButton", box, tutorial, "ButtonHit");
		// Turned on over the board in the first battle; it only needs to exist.
		tutorial.tutorialExtraCollider = SceneParts.Make("TutorialBlocker", go);
		tutorial.tutorialExtraCollider.SetActive(false);
	}
}
