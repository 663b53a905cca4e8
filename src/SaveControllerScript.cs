using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

/// <summary>
/// The player's save, on the SaveController object. Awake loads it from a key=value text file in
/// Application.persistentDataPath (or starts a new game), before any other script's Start reads it.
/// Rubies are not in the file: they are Unibill's "Ruby" currency, through the store interface.
/// </summary>
public class SaveControllerScript : MonoBehaviour
{
	private const string SAVE_FILE = "save.txt";
	private const string DEFAULT_NAME = "Player";
	// Negative progress is the tutorial step; InitializeTutorial starts step 1 at step 2.
	private const int NEW_GAME_PROGRESS = -1;
	private const int START_ENERGY = 20;
	private const int MAX_BATTLE_POINTS = 3;
	private const int START_INVENTORY_SPACE = 20;
	// The tutorial fills three slots; the team cost limit grows by one at each level in
	// TEAM_WEIGHT_LEVELS (PlayerLevelRewards announces it there), and unlocks slots up to five.
	private const int START_TEAM_WEIGHT = 3;
	private static readonly int[] TEAM_WEIGHT_LEVELS = { 7, 9, 10, 12, 14, 16, 19 };
	private const int MAX_EQUIP_SLOTS = 5;
	private const int ENERGY_MINUTES = 5;
	private const int BATTLE_POINT_MINUTES = 60;
	// Level 2 takes 150 exp, each level after it 10 more, so each 180 exp tutorial battle is
	// one level up; PlayerLevelRewards' table ends at 99.
	private const int FIRST_LEVEL_EXP = 150;
	private const int LEVEL_EXP_STEP = 10;
	private const int MAX_PLAYER_LEVEL = 99;
	private const int MAX_CLUSTER = 7;
	private const int HOARDER_STONES = 50;
	// The touch path's swipeSensitivity.
	private const float FORCE_SENSITIVITY = 20f;
	// FusionScript's material slots 0 to 4.
	private static readonly int[] MATERIAL_IDS = { 30, 31, 32, 36, 37 };

	public bool gameLoaded;
	/// <summary>
	/// Minutes from the last UpdateTimedRewards to the next energy.
	/// </summary>
	public float timeToNextEnergy;
	/// <summary>
	/// Exp won in battle and not yet added by the main menu's exp bar.
	/// </summary>
	public int toAddExp;

	private string playerName;
	private int playerExp;
	private int playerLevel;
	private int visualAddExp;
	private int playerProgress;
	private int currentCluster;
	private int minerals;
	private int energy;
	private int maxEnergy;
	private int battlePoints;
	private int inventorySpace;
	private int allRandomWins;
	private DateTime startDate;
	private DateTime energyStamp;
	private DateTime battlePointStamp;
	private DateTime clockStart;
	private List<RockData> equiped = new List<RockData>();
	private List<RockData> stonesInBag = new List<RockData>();
	private List<int> itemsInBag = new List<int>();
	private int[] usedMats = new int[MATERIAL_IDS.Length];

	void Awake()
	{
		clockStart = PolledTime().AddSeconds(-Time.realtimeSinceStartup);
		if (File.Exists(SavePath()))
			LoadFromFile();
		else
			NewGame();
		// Credits the time spent away.
		UpdateTimedRewards();
		Controllers.GetTutorialController().InitializeTutorial();
		gameLoaded = true;
	}

	string SavePath()
	{
		return Path.Combine(Application.persistentDataPath, SAVE_FILE);
	}

	void NewGame()
	{
		playerName = DEFAULT_NAME;
		SetPlayerExp(0);
		toAddExp = 0;
		playerProgress = NEW_GAME_PROGRESS;
		currentCluster = 1;
		minerals = 0;
		energy = maxEnergy = START_ENERGY;
		battlePoints = MAX_BATTLE_POINTS;
		inventorySpace = START_INVENTORY_SPACE;
		allRandomWins = 0;
		equiped.Clear();
		stonesInBag.Clear();
		itemsInBag.Clear();
		usedMats = new int[MATERIAL_IDS.Length];
		startDate = energyStamp = battlePointStamp = Now();
	}

	void LoadFromFile()
	{
		Dictionary<string, string> data = new Dictionary<string, string>();
		foreach (string line in File.ReadAllLines(SavePath()))
		{
			int split = line.IndexOf('=');
			data[line.Substring(0, split)] = line.Substring(split + 1);
		}
		playerName = data["name"];
		SetPlayerExp(int.Parse(data["exp"]));
		toAddExp = int.Parse(data["queuedExp"]);
		playerProgress = int.Parse(data["progress"]);
		currentCluster = int.Parse(data["cluster"]);
		minerals = int.Parse(data["minerals"]);
		energy = int.Parse(data["energy"]);
		maxEnergy = int.Parse(data["maxEnergy"]);
		battlePoints = int.Parse(data["battlePoints"]);
		inventorySpace = int.Parse(data["inventorySpace"]);
		allRandomWins = int.Parse(data["allRandomWins"]);
		startDate = ParseDate(data["startDate"]);
		energyStamp = ParseDate(data["energyStamp"]);
		battlePointStamp = ParseDate(data["battlePointStamp"]);
		equiped = ParseStones(data["equiped"]);
		stonesInBag = ParseStones(data["bag"]);
		foreach (string item in data["items"].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			itemsInBag.Add(int.Parse(item));
	}

	public void SaveDataToFile()
	{
		// Materials spent in fusion leave the bag now.
		DeleteMaterialsUsed();
		// The file keeps the stamps on the polled clock, so the time away is measured from them.
		TimeSpan ahead = Now() - PolledTime();
		List<string> lines = new List<string>();
		lines.Add("name=" + playerName);
		lines.Add("exp=" + playerExp);
		lines.Add("queuedExp=" + toAddExp);
		lines.Add("progress=" + playerProgress);
		lines.Add("cluster=" + currentCluster);
		lines.Add("minerals=" + minerals);
		lines.Add("energy=" + energy);
		lines.Add("maxEnergy=" + maxEnergy);
		lines.Add("battlePoints=" + battlePoints);
		lines.Add("inventorySpace=" + inventorySpace);
		lines.Add("allRandomWins=" + allRandomWins);
		lines.Add("startDate=" + (startDate - ahead).ToString("o", CultureInfo.InvariantCulture));
		lines.Add("energyStamp=" + (energyStamp - ahead).ToString("o", CultureInfo.InvariantCulture));
		lines.Add("battlePointStamp=" + (battlePointStamp - ahead).ToString("o", CultureInfo.InvariantCulture));
		lines.Add("equiped=" + StonesText(GetEquiped()));
		lines.Add("bag=" + StonesText(stonesInBag));
		lines.Add("items=" + string.Join(",", itemsInBag));
		File.WriteAllLines(SavePath(), lines);
	}

	public void ResetToFactory()
	{
		NewGame();
		AddRuby(-GetRubyCount());
		Controllers.GetTutorialController().InitializeTutorial();
	}

	DateTime ParseDate(string text)
	{
		return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
	}

	/// <summary>
	/// One stone a ';'-ended entry: rockIndex,rockLevel,exp still needed for the next level.
	/// </summary>
	string StonesText(List<RockData> stones)
	{
		string text = string.Empty;
		foreach (RockData stone in stones)
			text += stone.rockIndex + "," + stone.rockLevel + "," + stone.GetExpToNextLevel() + ";";
		return text;
	}

	List<RockData> ParseStones(string text)
	{
		List<RockData> stones = new List<RockData>();
		foreach (string entry in text.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
		{
			string[] values = entry.Split(',');
			RockData stone = new RockData(int.Parse(values[0]), int.Parse(values[1]), true);
			// A new stone has no exp, so its exp is what it needs now less what was left to need.
			stone.AddEXP(stone.GetExpToNextLevel() - int.Parse(values[2]));
			stones.Add(stone);
		}
		return stones;
	}

	// Player identity, exp and levels --------------------------------------------------------

	public string GetPlayerName()
	{
		return playerName;
	}

	public void SetPlayerName(string name)
	{
		playerName = name;
		SaveDataToFile();
	}

	public int GetPlayerLevel()
	{
		return playerLevel;
	}

	public int GetPlayerExp()
	{
		return playerExp;
	}

	/// <summary>
	/// Exp is the total; the level follows from it.
	/// </summary>
	public void SetPlayerExp(int exp)
	{
		playerExp = exp;
		playerLevel = 1;
		while (playerLevel < MAX_PLAYER_LEVEL && playerExp >= GetLevelExp(playerLevel + 1))
			playerLevel++;
	}

	public void AddPlayerExp(int exp)
	{
		SetPlayerExp(playerExp + exp);
	}

	/// <summary>
	/// Total exp needed to reach level.
	/// </summary>
	public int GetLevelExp(int level)
	{
		return (level - 1) * FIRST_LEVEL_EXP + LEVEL_EXP_STEP * (level - 1) * (level - 2) / 2;
	}

	public int GetLvlProgressForeground()
	{
		return playerExp - GetLevelExp(playerLevel);
	}

	public int GetLvlProgressBackground()
	{
		return GetLevelExp(playerLevel + 1) - GetLevelExp(playerLevel);
	}

	/// <summary>
	/// At the top level no more exp is shown or added.
	/// </summary>
	public int GetQueuedPlayerExp()
	{
		return (playerLevel < MAX_PLAYER_LEVEL) ? toAddExp : 0;
	}

	public void AddExpToQueue(int exp)
	{
		toAddExp += exp;
	}

	public int GetVisualAddExp()
	{
		return visualAddExp;
	}

	public void SetVisualAddExp(int exp)
	{
		visualAddExp = exp;
	}

	// Story progress and clusters ------------------------------------------------------------

	public int GetPlayerProgress()
	{
		return playerProgress;
	}

	public void SetPlayerProgress(int progress)
	{
		playerProgress = progress;
	}

	public int GetCurrentCluster()
	{
		return currentCluster;
	}

	public void MoveToNextCluster()
	{
		currentCluster = Math.Min(currentCluster + 1, MAX_CLUSTER);
	}

	public void StampStartDate()
	{
		startDate = Now();
	}

	// Currencies and energy ------------------------------------------------------------------

	public int GetRubyCount()
	{
		return Controllers.GetStoreInterface().GetRubyCountFromOnlineStorage();
	}

	public void AddRuby(int rubies)
	{
		Controllers.GetStoreInterface().AddRubies(rubies);
	}

	public int GetMineralCount()
	{
		return minerals;
	}

	public void SetMineralCount(int count)
	{
		minerals = count;
	}

	public void AddMinerals(int count)
	{
		minerals += count;
	}

	public int GetEnergy()
	{
		return energy;
	}

	public int GetMaxEnergy()
	{
		return maxEnergy;
	}

	/// <summary>
	/// Without allowOverMax a gain stops at the maximum; spending is never clipped. The energy
	/// clock restarts when energy is spent from full, so time spent full is not credited.
	/// </summary>
	public void AddEnergy(int amount, bool allowOverMax)
	{
		if (amount < 0 && energy >= maxEnergy)
			energyStamp = Now();
		if (allowOverMax || amount < 0)
			energy += amount;
		else if (energy < maxEnergy)
			energy = Math.Min(energy + amount, maxEnergy);
	}

	public void AddMaxEnergy(int amount)
	{
		maxEnergy += amount;
	}

	public int GetBattlePoints()
	{
		return battlePoints;
	}

	public void AddBattlePoints(int points)
	{
		if (points < 0 && battlePoints >= MAX_BATTLE_POINTS)
			battlePointStamp = Now();
		battlePoints += points;
	}

	public bool AllTimedResourcesMaxed()
	{
		return energy >= maxEnergy && battlePoints >= MAX_BATTLE_POINTS;
	}

	/// <summary>
	/// Gives one energy per ENERGY_MINUTES and one battle point per BATTLE_POINT_MINUTES since the
	/// stamps, up to the maxima, and moves each stamp on by the intervals given.
	/// </summary>
	public void UpdateTimedRewards()
	{
		DateTime now = Now();
		// How far the game's clock runs ahead of the TimeController's, polled once for both stamps.
		TimeSpan ahead = now - PolledTime();
		AddEnergy(Intervals(ref energyStamp, now, ahead, ENERGY_MINUTES), false);
		timeToNextEnergy = ENERGY_MINUTES - (float)(now - energyStamp).TotalMinutes;
		int points = Intervals(ref battlePointStamp, now, ahead, BATTLE_POINT_MINUTES);
		battlePoints = Math.Max(battlePoints, Math.Min(battlePoints + points, MAX_BATTLE_POINTS));
	}

	/// <summary>
	/// Whole intervals from the stamp to now, counted by the TimeController on its clock moved on to the
	/// game's; the stamp moves on by them. A stamp ahead of now (the clock went back) starts again.
	/// </summary>
	int Intervals(ref DateTime stamp, DateTime now, TimeSpan ahead, int minutes)
	{
		if (stamp > now)
			stamp = now;
		int intervals = Controllers.GetTimeController().GetTimeDifference(stamp - ahead) / minutes;
		stamp = stamp.AddMinutes(intervals * minutes);
		return intervals;
	}

	/// <summary>
	/// The game's clock: the time polled at load, moved on by Time.realtimeSinceStartup, which counts
	/// app pauses too; so a host that runs frames faster than real time moves it as fast.
	/// </summary>
	DateTime Now()
	{
		return clockStart.AddSeconds(Time.realtimeSinceStartup);
	}

	/// <summary>
	/// The online time when it can be had, else this machine's clock (BattlestonesTime decides).
	/// </summary>
	DateTime PolledTime()
	{
		Controllers.GetTimeController().PollForOnlineTime();
		return Controllers.GetTimeController().GetTimeStamp();
	}

	// Team and stones ------------------------------------------------------------------------

	/// <summary>
	/// The live list; a slot unlocked by a higher team cost starts empty (rockIndex -1).
	/// </summary>
	public List<RockData> GetEquiped()
	{
		while (equiped.Count < GetEquipCount())
			equiped.Add(new RockData(-1, 1, false));
		return equiped;
	}

	public void NewEquipedList(List<RockData> stones)
	{
		equiped.Clear();
		equiped.AddRange(stones);
	}

	public int GetEquipCount()
	{
		return Math.Min(GetTeamMaxWeight(), MAX_EQUIP_SLOTS);
	}

	public int GetEmptyEquipCount()
	{
		int empty = 0;
		for (int i = 0; i < GetEquipCount(); i++)
		{
			if (GetEquiped()[i].rockIndex == -1)
				empty++;
		}
		return empty;
	}

	public int[] GetEquipedRockIDData()
	{
		int[] ids = new int[GetEquipCount()];
		for (int i = 0; i < ids.Length; i++)
			ids[i] = GetEquiped()[i].rockIndex;
		return ids;
	}

	public int[] GetEquipedRockLevelData()
	{
		int[] levels = new int[GetEquipCount()];
		for (int i = 0; i < levels.Length; i++)
			levels[i] = GetEquiped()[i].rockLevel;
		return levels;
	}

	public int GetEquippedWeight()
	{
		int weight = 0;
		for (int i = 0; i < GetEquipCount(); i++)
			weight += GetEquiped()[i].GetWeight();
		return weight;
	}

	public int GetTeamMaxWeight()
	{
		int weight = START_TEAM_WEIGHT;
		foreach (int level in TEAM_WEIGHT_LEVELS)
		{
			if (playerLevel >= level)
				weight++;
		}
		return weight;
	}

	/// <summary>
	/// The live list.
	/// </summary>
	public List<RockData> GetStonesInBag()
	{
		return stonesInBag;
	}

	public void AddStone(int rockIndex)
	{
		AddStone(new RockData(rockIndex, 1, true));
	}

	/// <summary>
	/// Returns the stone's index in the bag.
	/// </summary>
	public int AddStone(RockData stone)
	{
		stonesInBag.Add(stone);
		return stonesInBag.Count - 1;
	}

	public void RemoveStone(RockData stone)
	{
		stonesInBag.Remove(stone);
	}

	/// <summary>
	/// Item ids, one entry per item: 0, 1 and 2 are the bronze, silver and gold keys.
	/// </summary>
	public List<int> GetItemsInBag()
	{
		return itemsInBag;
	}

	public void AddItem(int itemId, int count)
	{
		for (int i = 0; i < count; i++)
			itemsInBag.Add(itemId);
	}

	/// <summary>
	/// One capacity for each bag, the stones and the items.
	/// </summary>
	public int GetInventorySpace()
	{
		return inventorySpace;
	}

	public void AddInventorySpace(int slots)
	{
		inventorySpace += slots;
	}

	public bool HasInventorySpace(bool forStones)
	{
		return (forStones ? stonesInBag.Count : itemsInBag.Count) < inventorySpace;
	}

	/// <summary>
	/// Destroys what does not fit; stones waiting to leave the bag for a slot are not counted.
	/// </summary>
	public void TrashExtras()
	{
		stonesInBag.RemoveAll(equiped.Contains);
		if (stonesInBag.Count > inventorySpace)
			stonesInBag.RemoveRange(inventorySpace, stonesInBag.Count - inventorySpace);
		if (itemsInBag.Count > inventorySpace)
			itemsInBag.RemoveRange(inventorySpace, itemsInBag.Count - inventorySpace);
	}

	/// <summary>
	/// Stages cost -1, -2 or -3 for the bronze, silver or gold key, items 0, 1 and 2; a cost of 0
	/// asks for no key.
	/// </summary>
	public bool hasKey(int stageCost)
	{
		return itemsInBag.Contains(-stageCost - 1);
	}

	public void RemoveKey(int stageCost)
	{
		itemsInBag.Remove(-stageCost - 1);
	}

	/// <summary>
	/// keyIndex is the shop's 0 to 2, the key's item id. The shop takes the rubies itself.
	/// </summary>
	public bool CanBuyKey(int keyIndex)
	{
		return GetRubyCount() >= Controllers.GetDescriptions().GetItemCost(keyIndex);
	}

	// The key comes as an item reward card, whose Continue turns the shop's buttons back on.
	public void BuyKey(int keyIndex)
	{
		Controllers.GetUIController().rewardController.AddRewardReceived(keyIndex, false, false);
	}

	// Fusion materials: a tally of stones used, taken out of the bag on leaving fusion ----------

	public void UsedMats(int materialSlot, int count)
	{
		usedMats[materialSlot] += count;
	}

	public int GetUsedMatCount(int materialSlot)
	{
		return usedMats[materialSlot];
	}

	public void DeleteMaterialsUsed()
	{
		for (int slot = 0; slot < MATERIAL_IDS.Length; slot++)
		{
			int id = MATERIAL_IDS[slot];
			for (; usedMats[slot] > 0; usedMats[slot]--)
				stonesInBag.Remove(stonesInBag.Find(stone => stone.rockIndex == id));
		}
	}

	// Modes, achievements, settings ----------------------------------------------------------

	public int GetAllRandomWins()
	{
		return allRandomWins;
	}

	public void AddAllRandomWins()
	{
		allRandomWins++;
	}

	/// <summary>
	/// A hoarder keeps HOARDER_STONES stones in the bag.
	/// </summary>
	public bool IsHoarder()
	{
		return stonesInBag.Count >= HOARDER_STONES;
	}

	/// <summary>
	/// Pandaro's rarity rule: id % 3 + 3 is 5 (Legendary), except the gold exp and mineral stones.
	/// </summary>
	public bool HasLegendary()
	{
		return stonesInBag.Exists(IsLegendary) || equiped.Exists(IsLegendary);
	}

	bool IsLegendary(RockData stone)
	{
		return stone.rockIndex % 3 == 2 && stone.rockIndex != 32 && stone.rockIndex != 35;
	}

	public float GetForceSensitivity()
	{
		return FORCE_SENSITIVITY;
	}
}
