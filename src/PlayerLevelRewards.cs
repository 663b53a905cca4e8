/*
 * Grants the rewards for the player's current level, read from the save controller. Start fills a
 * table of fixed rewards, 33 rows of two slots each. GetRewards refills energy, may show a team
 * cost popup, then picks one of three rewards by the level's place in a repeating three-level
 * cycle, consulting the table only for the first level of each cycle. Every tenth level also adds
 * an extra max energy reward. GetRewards reads the table, so Start must have run first.
 */
using UnityEngine;

public class PlayerLevelRewards : MonoBehaviour {
	/// <summary>
	/// Reward type codes stored in field 0 of a table slot; NONE marks an empty slot and matches no
	/// branch in GetRewards.
	/// </summary>
	private static int NONE = -1;
	private static int ITEM_REWARD = 1;
	private static int STONE_REWARD = 2;
	private static int MAX_ENERGY_REWARD = 3;
	private static int INVENTORY_SLOT_REWARD;
	private static int RUBY = 4;
	
	/// <summary>
	/// Stone IDs stored in field 1 of a slot whose type is STONE_REWARD.
	/// </summary>
	private static int BRONZE_EXPSTONE_ID = 30;
	private static int SILVER_EXPSTONE_ID = 31;
	private static int GOLD_EXPSTONE_ID = 32;
	private static int BRONZE_MINERALSTONE_ID = 33;
	private static int SILVER_MINERALSTONE_ID = 34;
	private static int GOLD_MINERALSTONE_ID = 35;
	private static int BASIC_EVOSTONE_ID = 36;
	private static int ADVANCE_EVOSTONE_ID = 37;
	
	/// <summary>
	/// Indexed [row, slot, field]: row is (level - 1) / 3, slot is 0 or 1, field 0 is the reward
	/// type and field 1 its amount or ID.
	/// </summary>
	int[, ,] specialRewards;
	void Start() {
		// edit here to modify what rewards certain level add at certain levels.
		specialRewards = new int[33, 2, 2];
		// Rows 0 to 2, for levels 1, 4 and 7, give one ruby each.
		specialRewards[0, 0, 0] = RUBY; specialRewards[0, 0, 1] = 1;
		specialRewards[0, 1, 0] = NONE; specialRewards[0, 1, 1] = 0;
		
		specialRewards[1, 0, 0] = RUBY; specialRewards[1, 0, 1] = 1;
		specialRewards[1, 1, 0] = NONE; specialRewards[1, 1, 1] = 0;
		
		specialRewards[2, 0, 0] = RUBY; specialRewards[2, 0, 1] = 1;
		specialRewards[2, 1, 0] = NONE; specialRewards[2, 1, 1] = 0;
		
		// Rows 3 to 10, for levels 10 to 31, give a single stone each, stepping through exp,
		// mineral and evo stones.
		specialRewards[3, 0, 0] = STONE_REWARD; specialRewards[3, 0, 1] = BRONZE_EXPSTONE_ID;
		specialRewards[3, 1, 0] = NONE; specialRewards[3, 1, 1] = 0;
		
		specialRewards[4, 0, 0] = STONE_REWARD; specialRewards[4, 0, 1] = BRONZE_MINERALSTONE_ID;
		specialRewards[4, 1, 0] = NONE; specialRewards[4, 1, 1] = 0;
		
		specialRewards[5, 0, 0] = STONE_REWARD; specialRewards[5, 0, 1] = BASIC_EVOSTONE_ID;
		specialRewards[5, 1, 0] = NONE; specialRewards[5, 1, 1] = 0;
		
		specialRewards[6, 0, 0] = STONE_REWARD; specialRewards[6, 0, 1] = SILVER_EXPSTONE_ID;
		specialRewards[6, 1, 0] = NONE; specialRewards[6, 1, 1] = 0;
		
		specialRewards[7, 0, 0] = STONE_REWARD; specialRewards[7, 0, 1] = SILVER_MINERALSTONE_ID;
		specialRewards[7, 1, 0] = NONE; specialRewards[7, 1, 1] = 0;
		
		specialRewards[8, 0, 0] = STONE_REWARD; specialRewards[8, 0, 1] = ADVANCE_EVOSTONE_ID;
		specialRewards[8, 1, 0] = NONE; specialRewards[8, 1, 1] = 0;
		
		specialRewards[9, 0, 0] = STONE_REWARD; specialRewards[9, 0, 1] = GOLD_EXPSTONE_ID;
		specialRewards[9, 1, 0] = NONE; specialRewards[9, 1, 1] = 0;
		
		specialRewards[10, 0, 0] = STONE_REWARD; specialRewards[10, 0, 1] = GOLD_MINERALSTONE_ID;
		specialRewards[10, 1, 0] = NONE; specialRewards[10, 1, 1] = 0;
		
		// From row 11 (level 34) both slots are used, in a three-row cycle: a basic and an advance
		// evo stone, two gold exp stones, then two gold mineral stones.
		specialRewards[11, 0, 0] = STONE_REWARD; specialRewards[11, 0, 1] = BASIC_EVOSTONE_ID;
		specialRewards[11, 1, 0] = STONE_REWARD; specialRewards[11, 1, 1] = ADVANCE_EVOSTONE_ID;
		
		specialRewards[12, 0, 0] = STONE_REWARD; specialRewards[12, 0, 1] = GOLD_EXPSTONE_ID;
		specialRewards[12, 1, 0] = STONE_REWARD; specialRewards[12, 1, 1] = GOLD_EXPSTONE_ID;
		
		specialRewards[13, 0, 0] = STONE_REWARD; specialRewards[13, 0, 1] = GOLD_MINERALSTONE_ID;
		specialRewards[13, 1, 0] = STONE_REWARD; specialRewards[13, 1, 1] = GOLD_MINERALSTONE_ID;	
		
		specialRewards[14, 0, 0] = STONE_REWARD; specialRewards[14, 0, 1] = BASIC_EVOSTONE_ID;
		specialRewards[14, 1, 0] = STONE_REWARD; specialRewards[14, 1, 1] = ADVANCE_EVOSTONE_ID;
		
		specialRewards[15, 0, 0] = STONE_REWARD; specialRewards[15, 0, 1] = GOLD_EXPSTONE_ID;
		specialRewards[15, 1, 0] = STONE_REWARD; specialRewards[15, 1, 1] = GOLD_EXPSTONE_ID;
		
		specialRewards[16, 0, 0] = STONE_REWARD; specialRewards[16, 0, 1] = GOLD_MINERALSTONE_ID;
		specialRewards[16, 1, 0] = STONE_REWARD; specialRewards[16, 1, 1] = GOLD_MINERALSTONE_ID;	
		
		specialRewards[17, 0, 0] = STONE_REWARD; specialRewards[17, 0, 1] = BASIC_EVOSTONE_ID;
		specialRewards[17, 1, 0] = STONE_REWARD; specialRewards[17, 1, 1] = ADVANCE_EVOSTONE_ID;
		
		specialRewards[18, 0, 0] = STONE_REWARD; specialRewards[18, 0, 1] = GOLD_EXPSTONE_ID;
		specialRewards[18, 1, 0] = STONE_REWARD; specialRewards[18, 1, 1] = GOLD_EXPSTONE_ID;
		
		specialRewards[19, 0, 0] = STONE_REWARD; specialRewards[19, 0, 1] = GOLD_MINERALSTONE_ID;
		specialRewards[19, 1, 0] = STONE_REWARD; specialRewards[19, 1, 1] = GOLD_MINERALSTONE_ID;	
		
		specialRewards[20, 0, 0] = STONE_REWARD; specialRewards[20, 0, 1] = BASIC_EVOSTONE_ID;
		specialRewards[20, 1, 0] = STONE_REWARD; specialRewards[20, 1, 1] = ADVANCE_EVOSTONE_ID;

		specialRewards[21, 0, 0] = STONE_REWARD; specialRewards[21, 0, 1] = GOLD_EXPSTONE_ID;
		specialRewards[21, 1, 0] = STONE_REWARD; specialRewards[21, 1, 1] = GOLD_EXPSTONE_ID;
		
		specialRewards[22, 0, 0] = STONE_REWARD; specialRewards[22, 0, 1] = GOLD_MINERALSTONE_ID;
		specialRewards[22, 1, 0] = STONE_REWARD; specialRewards[22, 1, 1] = GOLD_MINERALSTONE_ID;	
		
		specialRewards[23, 0, 0] = STONE_REWARD; specialRewards[23, 0, 1] = BASIC_EVOSTONE_ID;
		specialRewards[23, 1, 0] = STONE_REWARD; specialRewards[23, 1, 1] = ADVANCE_EVOSTONE_ID;
		
		specialRewards[24, 0, 0] = STONE_REWARD; specialRewards[24, 0, 1] = GOLD_EXPSTONE_ID;
		specialRewards[24, 1, 0] = STONE_REWARD; specialRewards[24, 1, 1] = GOLD_EXPSTONE_ID;
		
		specialRewards[25, 0, 0] = STONE_REWARD; specialRewards[25, 0, 1] = GOLD_MINERALSTONE_ID;
		specialRewards[25, 1, 0] = STONE_REWARD; specialRewards[25, 1, 1] = GOLD_MINERALSTONE_ID;	
		
		specialRewards[26, 0, 0] = STONE_REWARD; specialRewards[26, 0, 1] = BASIC_EVOSTONE_ID;
		specialRewards[26, 1, 0] = STONE_REWARD; specialRewards[26, 1, 1] = ADVANCE_EVOSTONE_ID;
		
		specialRewards[27, 0, 0] = STONE_REWARD; specialRewards[27, 0, 1] = GOLD_EXPSTONE_ID;
		specialRewards[27, 1, 0] = STONE_REWARD; specialRewards[27, 1, 1] = GOLD_EXPSTONE_ID;
		
		specialRewards[28, 0, 0] = STONE_REWARD; specialRewards[28, 0, 1] = GOLD_MINERALSTONE_ID;
		specialRewards[28, 1, 0] = STONE_REWARD; specialRewards[28, 1, 1] = GOLD_MINERALSTONE_ID;	
		
		specialRewards[29, 0, 0] = STONE_REWARD; specialRewards[29, 0, 1] = BASIC_EVOSTONE_ID;
		specialRewards[29, 1, 0] = STONE_REWARD; specialRewards[29, 1, 1] = ADVANCE_EVOSTONE_ID;	
		
		specialRewards[30, 0, 0] = STONE_REWARD; specialRewards[30, 0, 1] = GOLD_EXPSTONE_ID;
		specialRewards[30, 1, 0] = STONE_REWARD; specialRewards[30, 1, 1] = GOLD_EXPSTONE_ID;	
		
		specialRewards[31, 0, 0] = STONE_REWARD; specialRewards[31, 0, 1] = GOLD_MINERALSTONE_ID;
		specialRewards[31, 1, 0] = STONE_REWARD; specialRewards[31, 1, 1] = GOLD_MINERALSTONE_ID;	
		
		// Row 32 is the last, serving level 97.
		specialRewards[32, 0, 0] = STONE_REWARD; specialRewards[32, 0, 1] = BASIC_EVOSTONE_ID;
		specialRewards[32, 1, 0] = STONE_REWARD; specialRewards[32, 1, 1] = ADVANCE_EVOSTONE_ID;	
	}
	
	public void GetRewards() {
		int level = Controllers.GetSaveController().GetPlayerLevel();
		// rewardType is 0, 1 or 2 for levels 1, 2 and 3 and then repeats; level 10 gives (10 - 1)
		// % 3 = 0 and so uses table row (10 - 1) / 3 = 3.
		int rewardType = (level - 1) % 3;
		bool isMaxEnergyReward = (level % 10 == 0);
		// Adds an amount equal to the max energy as read now, before the reward calls below are
		// made.
		Controllers.GetSaveController().AddEnergy(Controllers.GetSaveController().GetMaxEnergy(), false);
		// The popup text shows whatever GetTeamMaxWeight returns at this moment.
		if(level == 19 || level == 16 || level == 14 || level == 12 || level == 10 || level == 9 || level == 7)
			Controllers.GetUIController().PopUpMenu.ShowGeneralPopup("Level Bonus!", "Your team cost limit has increased to " +Controllers.GetSaveController().GetTeamMaxWeight() +"!");
		
		if(isMaxEnergyReward)
			Controllers.GetUIController().rewardController.AddMaxEnergyReward(5 + Mathf.FloorToInt(level/100));
		if(rewardType == 1)
			Controllers.GetUIController().rewardController.AddMaxEnergyReward(1);
		else if(rewardType == 2)
			Controllers.GetUIController().rewardController.AddInventorySlotsReward(1);
		else {
			// Only rewardType 0 reaches the table, so row r serves level 3r + 1; level 34 reads
			// row 11.
			int levelRewardIndex = (level -1)/3;
			// Both slots are checked in order; a NONE slot falls through every branch and grants
			// nothing.
			for(int i = 0; i < 2; i++) {
				if(specialRewards[levelRewardIndex, i, 0] == RUBY) {
					// Rubies are shown as received and then added to the save.
					Controllers.GetUIController().rewardController.AddResourceReceived(specialRewards[levelRewardIndex, i, 1], false);
					Controllers.GetSaveController().AddRuby(specialRewards[levelRewardIndex, i, 1]);
				} else if(specialRewards[levelRewardIndex, i, 0] == MAX_ENERGY_REWARD) {
					Controllers.GetUIController().rewardController.AddMaxEnergyReward(specialRewards[levelRewardIndex, i, 1]);
				} else if(specialRewards[levelRewardIndex, i, 0] == ITEM_REWARD) {
					// Items and stones use the same call and differ only in its second argument,
					// false for items and true for stones.
					Controllers.GetUIController().rewardController.AddRewardReceived(specialRewards[levelRewardIndex, i, 1], false, true);
				} else if(specialRewards[levelRewardIndex, i, 0] == STONE_REWARD) {
					Controllers.GetUIController().rewardController.AddRewardReceived(specialRewards[levelRewardIndex, i, 1], true, true);
				} else if(specialRewards[levelRewardIndex, i, 0] == INVENTORY_SLOT_REWARD) {
					Controllers.GetUIController().rewardController.AddInventorySlotsReward(specialRewards[levelRewardIndex, i, 1]);
				}
			}
		}
	}
}
