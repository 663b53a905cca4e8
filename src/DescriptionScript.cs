/*
 * Holds fixed lookup tables for 42 monsterstones and 5 items, filled once in Awake, and answers
 * index-based queries for display name, description, sprite name, item cost, four modifier values
 * and a weight. The stone tables are parallel arrays sharing one id, so an id picks the same entry
 * in names, atlasName, description, stoneModifiers and stoneWeight. The item tables share a
 * separate 0–4 index. Stone text and sprite lookups return an empty string for out-of-range ids,
 * while item, cost, modifier and weight lookups do no range check. A query made before Awake finds
 * null arrays.
 */
using UnityEngine;

public class DescriptionScript : MonoBehaviour 
{
	private string[] names;
	private string[] itemNames;
	private string[] itemAtlasName;
	private int[] itemCost;
	private string[] itemDescription;
	private string[] atlasName;
	private string[] description;
	private int[,] stoneModifiers;
	private int[] stoneWeight;
	
	
	private void Awake()
	{
		// Size 42 covers stone ids 0 through 41. Adding a stone means growing every stone array
		// here, including the first dimension of stoneModifiers.
		names = new string[42];
		atlasName = new string[42];
		description = new string[42];
		// Items use their own index, 0 through 4.
		itemNames = new string[5];
		itemAtlasName = new string[5];
		itemDescription = new string[5];
		itemCost = new int[5];
		
		// Four values per stone; GetAllModifiers hands out a fresh copy of a row.
		stoneModifiers = new int[42,4];
		stoneWeight = new int[42];
		
		// Ids 0–29 form ten families of three. Each family shares one description and the same
		// first two modifier values, and the last two step 1, 3, 5 across it. For example, ids 0,
		// 1, 2 hold 2,2,1,1 then 2,2,3,3 then 2,2,5,5.
		names[0] = "Baby Dragonstone";
		// For ids 0–35 and 39–41, the sprite suffix 0, 1 or 2 equals the id modulo 3; the
		// Evolvestones at 36–37 break this.
		atlasName[0] = "Dragon_0";
		description[0] = "When hit by an ally, deals fire damage to all enemy monsterstones!";
		stoneModifiers[0,0] = 2;
		stoneModifiers[0,1] = 2;
		stoneModifiers[0,2] = 1;
		stoneModifiers[0,3] = 1;
		// Every stone, 0 through 41, gets weight 1 in this table.
		stoneWeight[0] = 1;
		
		names[1] = "Adult Dragonstone";
		atlasName[1] = "Dragon_1";
		description[1] = "When hit by an ally, deals fire damage to all enemy monsterstones!";
		stoneModifiers[1,0] = 2;
		stoneModifiers[1,1] = 2;
		stoneModifiers[1,2] = 3;
		stoneModifiers[1,3] = 3;
		stoneWeight[1] = 1;
		
		names[2] = "Elder Dragonstone";
		atlasName[2] = "Dragon_2";
		description[2] = "When hit by an ally, deals fire damage to all enemy monsterstones!";
		stoneModifiers[2,0] = 2;
		stoneModifiers[2,1] = 2;
		stoneModifiers[2,2] = 5;
		stoneModifiers[2,3] = 5;
		stoneWeight[2] = 1;
		
		
		names[3] = "Penguinstone";
		atlasName[3] = "Penguin_0";
		description[3] = "When hit by an ally, increases damage done for two repeated hits!";
		stoneModifiers[3,0] = 4;
		stoneModifiers[3,1] = 1;
		stoneModifiers[3,2] = 1;
		stoneModifiers[3,3] = 1;
		stoneWeight[3] = 1;
		
		names[4] = "King Penguinstone";
		atlasName[4] = "Penguin_1";
		description[4] = "When hit by an ally, increases damage done for two repeated hits!";
		stoneModifiers[4,0] = 4;
		stoneModifiers[4,1] = 1;
		stoneModifiers[4,2] = 3;
		stoneModifiers[4,3] = 3;
		stoneWeight[4] = 1;
		
		names[5] = "Emperor Penguinstone";
		atlasName[5] = "Penguin_2";
		description[5] = "When hit by an ally, increases damage done for two repeated hits!";
		stoneModifiers[5,0] = 4;
		stoneModifiers[5,1] = 1;
		stoneModifiers[5,2] = 5;
		stoneModifiers[5,3] = 5;
		stoneWeight[5] = 1;
		
		
		names[6] = "Baby Cowstone";
		atlasName[6] = "Cow_0";
		description[6] = "When hit by an ally, increases the damage of all your monsterstones until its next turn!";
		stoneModifiers[6,0] = 1;
		stoneModifiers[6,1] = 1;
		stoneModifiers[6,2] = 1;
		stoneModifiers[6,3] = 1;
		stoneWeight[6] = 1;
		
		names[7] = "Adult Cowstone";
		atlasName[7] = "Cow_1";
		description[7] = "When hit by an ally, increases the damage of all your monsterstones until its next turn!";
		stoneModifiers[7,0] = 1;
		stoneModifiers[7,1] = 1;
		stoneModifiers[7,2] = 3;
		stoneModifiers[7,3] = 3;
		stoneWeight[7] = 1;
		
		names[8] = "Chieftan Cowstone";
		atlasName[8] = "Cow_2";
		description[8] = "When hit by an ally, increases the damage of all your monsterstones until its next turn!";
		stoneModifiers[8,0] = 1;
		stoneModifiers[8,1] = 1;
		stoneModifiers[8,2] = 5;
		stoneModifiers[8,3] = 5;
		stoneWeight[8] = 1;
		
		
		names[9] = "Pigletstone";
		atlasName[9] = "Pig_0";
		description[9] = "When hit by an ally, heals all other friendly units!";
		stoneModifiers[9,0] = 2;
		stoneModifiers[9,1] = 2;
		stoneModifiers[9,2] = 1;
		stoneModifiers[9,3] = 1;
		stoneWeight[9] = 1;

		names[10] = "Pigstone";
		atlasName[10] = "Pig_1";
		description[10] = "When hit by an ally, heals all other friendly units!";
		stoneModifiers[10,0] = 2;
		stoneModifiers[10,1] = 2;
		stoneModifiers[10,2] = 3;
		stoneModifiers[10,3] = 3;
		stoneWeight[10] = 1;
		
		names[11] = "Chieftan Pigstone";
		atlasName[11] = "Pig_2";
		description[11] = "When hit by an ally, heals all other friendly units!";
		stoneModifiers[11,0] = 2;
		stoneModifiers[11,1] = 2;
		stoneModifiers[11,2] = 5;
		stoneModifiers[11,3] = 5;
		stoneWeight[11] = 1;
		
		
		names[12] = "Cubstone";
		atlasName[12] = "Panther_0";
		description[12] = "When hit by an ally, deals high damage to a random enemy!";
		stoneModifiers[12,0] = 2;
		stoneModifiers[12,1] = 2;
		stoneModifiers[12,2] = 1;
		stoneModifiers[12,3] = 1;
		stoneWeight[12] = 1;
		
		names[13] = "Pantherstone";
		atlasName[13] = "Panther_1";
		description[13] = "When hit by an ally, deals high damage to a random enemy!";
		stoneModifiers[13,0] = 2;
		stoneModifiers[13,1] = 2;
		stoneModifiers[13,2] = 3;
		stoneModifiers[13,3] = 3;
		stoneWeight[13] = 1;

		names[14] = "Darkstone";
		atlasName[14] = "Panther_2";
		description[14] = "When hit by an ally, deals high damage to a random enemy!";
		stoneModifiers[14,0] = 2;
		stoneModifiers[14,1] = 2;
		stoneModifiers[14,2] = 5;
		stoneModifiers[14,3] = 5;
		stoneWeight[14] = 1;
		
		
		// The Orc and Vampire families both keep 4,1 in the first two columns, as the Penguin
		// family does.
		names[15] = "Orcstone";
		atlasName[15] = "Orc_0";
		description[15] = "Gains massive damage when below 50% health!";
		stoneModifiers[15,0] = 4;
		stoneModifiers[15,1] = 1;
		stoneModifiers[15,2] = 1;
		stoneModifiers[15,3] = 1;
		stoneWeight[15] = 1;
		
		names[16] = "Gladiatorstone";
		atlasName[16] = "Orc_1";
		description[16] = "Gains massive damage when below 50% health!";
		stoneModifiers[16,0] = 4;
		stoneModifiers[16,1] = 1;
		stoneModifiers[16,2] = 3;
		stoneModifiers[16,3] = 3;
		stoneWeight[16] = 1;

		names[17] = "Championstone";
		atlasName[17] = "Orc_2";
		description[17] = "Gains massive damage when below 50% health!";
		stoneModifiers[17,0] = 4;
		stoneModifiers[17,1] = 1;
		stoneModifiers[17,2] = 5;
		stoneModifiers[17,3] = 5;
		stoneWeight[17] = 1;
		
		
		names[18] = "Vampirestone";
		atlasName[18] = "Vampire_0";
		description[18] = "Lifesteals a % of the damage done!";
		stoneModifiers[18,0] = 4;
		stoneModifiers[18,1] = 1;
		stoneModifiers[18,2] = 1;
		stoneModifiers[18,3] = 1;
		stoneWeight[18] = 1;
		
		names[19] = "Adult Vampirestone";
		atlasName[19] = "Vampire_1";
		description[19] = "Lifesteals a % of the damage done!";
		stoneModifiers[19,0] = 4;
		stoneModifiers[19,1] = 1;
		stoneModifiers[19,2] = 3;
		stoneModifiers[19,3] = 3;
		stoneWeight[19] = 1;

		names[20] = "Draculastone";
		atlasName[20] = "Vampire_2";
		description[20] = "Lifesteals a % of the damage done!";
		stoneModifiers[20,0] = 4;
		stoneModifiers[20,1] = 1;
		stoneModifiers[20,2] = 5;
		stoneModifiers[20,3] = 5;
		stoneWeight[20] = 1;
		
		
		// The Ghost and Mummy families both use 3,2 in the first two columns; the Skeleton family
		// below uses 2,3.
		names[21] = "Young Ghostone";
		atlasName[21] = "Ghost_0";
		description[21] = "Activates hostile animal stones' powers for his own team!";
		stoneModifiers[21,0] = 3;
		stoneModifiers[21,1] = 2;
		stoneModifiers[21,2] = 1;
		stoneModifiers[21,3] = 1;
		stoneWeight[21] = 1;
		
		names[22] = "Adult Ghostone";
		atlasName[22] = "Ghost_1";
		description[22] = "Activates hostile animal stones' powers for his own team!";
		stoneModifiers[22,0] = 3;
		stoneModifiers[22,1] = 2;
		stoneModifiers[22,2] = 3;
		stoneModifiers[22,3] = 3;
		stoneWeight[22] = 1;

		names[23] = "Fiendstone";
		atlasName[23] = "Ghost_2";
		description[23] = "Activates hostile animal stones' powers for his own team!";
		stoneModifiers[23,0] = 3;
		stoneModifiers[23,1] = 2;
		stoneModifiers[23,2] = 5;
		stoneModifiers[23,3] = 5;
		stoneWeight[23] = 1;
		
		
		names[24] = "Mummystone";
		atlasName[24] = "Mummy_0";
		description[24] = "Posions enemies hit, inflicting damage over time!";
		stoneModifiers[24,0] = 3;
		stoneModifiers[24,1] = 2;
		stoneModifiers[24,2] = 1;
		stoneModifiers[24,3] = 1;
		stoneWeight[24] = 1;
		
		names[25] = "Royal Guardstone";
		atlasName[25] = "Mummy_1";
		description[25] = "Posions enemies hit, inflicting damage over time!";
		stoneModifiers[25,0] = 3;
		stoneModifiers[25,1] = 2;
		stoneModifiers[25,2] = 3;
		stoneModifiers[25,3] = 3;
		stoneWeight[25] = 1;

		names[26] = "Pharaohstone";
		atlasName[26] = "Mummy_2";
		description[26] = "Posions enemies hit, inflicting damage over time!";
		stoneModifiers[26,0] = 3;
		stoneModifiers[26,1] = 2;
		stoneModifiers[26,2] = 5;
		stoneModifiers[26,3] = 5;
		stoneWeight[26] = 1;
		
		
		names[27] = "Skelestone";
		atlasName[27] = "Skeleton_0";
		description[27] = "Upon death, deals massive revenge damage to the killer!";
		stoneModifiers[27,0] = 2;
		stoneModifiers[27,1] = 3;
		stoneModifiers[27,2] = 1;
		stoneModifiers[27,3] = 1;
		stoneWeight[27] = 1;
		
		names[28] = "Crypt Guardstone";
		atlasName[28] = "Skeleton_1";
		description[28] = "Upon death, deals massive revenge damage to the killer!";
		stoneModifiers[28,0] = 2;
		stoneModifiers[28,1] = 3;
		stoneModifiers[28,2] = 3;
		stoneModifiers[28,3] = 3;
		stoneWeight[28] = 1;

		names[29] = "Tomb Kingstone";
		atlasName[29] = "Skeleton_2";
		description[29] = "Upon death, deals massive revenge damage to the killer!";
		stoneModifiers[29,0] = 2;
		stoneModifiers[29,1] = 3;
		stoneModifiers[29,2] = 5;
		stoneModifiers[29,3] = 5;
		stoneWeight[29] = 1;
		
		
		// The Expstones 30–32 and Mineralstones 33–35 have identical rows tier by tier: 2,2,1,1
		// then 3,3,5,5 then 4,4,10,10. Their first two columns rise with tier, unlike the animal
		// families.
		names[30] = "Bronze Expstone";
		atlasName[30] = "Exp_0";
		description[30] = "FUSE for 1,000 Experience!";
		stoneModifiers[30,0] = 2;
		stoneModifiers[30,1] = 2;
		stoneModifiers[30,2] = 1;
		stoneModifiers[30,3] = 1;
		stoneWeight[30] = 1;
		
		names[31] = "Silver Expstone";
		atlasName[31] = "Exp_1";
		description[31] = "FUSE for 3,000 Experience!!";
		stoneModifiers[31,0] = 3;
		stoneModifiers[31,1] = 3;
		stoneModifiers[31,2] = 5;
		stoneModifiers[31,3] = 5;
		stoneWeight[31] = 1;
		
		names[32] = "Gold Expstone";
		atlasName[32] = "Exp_2";
		description[32] = "FUSE for 10,000 Experience!!!";
		stoneModifiers[32,0] = 4;
		stoneModifiers[32,1] = 4;
		stoneModifiers[32,2] = 10;
		stoneModifiers[32,3] = 10;
		stoneWeight[32] = 1;
		
		
		names[33] = "Bronze Mineralstone";
		atlasName[33] = "Mineral_0";
		description[33] = "Sell for some MINERALS!";
		stoneModifiers[33,0] = 2;
		stoneModifiers[33,1] = 2;
		stoneModifiers[33,2] = 1;
		stoneModifiers[33,3] = 1;
		stoneWeight[33] = 1;
		
		names[34] = "Silver Mineralstone";
		atlasName[34] = "Mineral_1";
		description[34] = "Sell for a good amount of MINERALS!!";
		stoneModifiers[34,0] = 3;
		stoneModifiers[34,1] = 3;
		stoneModifiers[34,2] = 5;
		stoneModifiers[34,3] = 5;
		stoneWeight[34] = 1;
		
		names[35] = "Gold Mineralstone";
		atlasName[35] = "Mineral_2";
		description[35] = "Sell for a massive amount of MINERALS!!!";
		stoneModifiers[35,0] = 4;
		stoneModifiers[35,1] = 4;
		stoneModifiers[35,2] = 10;
		stoneModifiers[35,3] = 10;
		stoneWeight[35] = 1;
		
		
		// Id 36 holds 2,2,5,5 and id 37 matches the gold rows at 4,4,10,10. Their sprite suffixes
		// are 1 and 2.
		names[36] = "Basic Evolvestone";
		atlasName[36] = "Evolution_1";
		description[36] = "Fuse 5 together to EVOLVE a Basic Monsterstone to its Intermediate Form!";
		stoneModifiers[36,0] = 2;
		stoneModifiers[36,1] = 2;
		stoneModifiers[36,2] = 5;
		stoneModifiers[36,3] = 5;
		stoneWeight[36] = 1;
		
		names[37] = "Advanced Evolvestone";
		atlasName[37] = "Evolution_2";
		description[37] = "Fuse 5 together to EVOLVE a Advance Monsterstone to its Final Form!";
		stoneModifiers[37,0] = 4;
		stoneModifiers[37,1] = 4;
		stoneModifiers[37,2] = 10;
		stoneModifiers[37,3] = 10;
		stoneWeight[37] = 1;
		
		// Row 38 is filled like every other row, so ids 0–41 stay contiguous. Its sprite name is
		// the literal "None", and GetAllModifiers returns 5,1,50,50 for it.
		names[38] = "Nil - Index Saved for easy processing";
		atlasName[38] = "None";
		description[38] = "Coming Soon!";
		stoneModifiers[38,0] = 5;
		stoneModifiers[38,1] = 1;
		stoneModifiers[38,2] = 50;
		stoneModifiers[38,3] = 50;
		stoneWeight[38] = 1;
		
		// The Pandastones 39–41 keep 3,3 in the first two columns and step the last two 1, 4, 7
		// rather than 1, 3, 5.
		names[39] = "Trainee Pandastone";
		atlasName[39] = "Panda_0";
		description[39] = "Forsakes abilities for enhanced stats!";
		stoneModifiers[39,0] = 3;
		stoneModifiers[39,1] = 3;
		stoneModifiers[39,2] = 1;
		stoneModifiers[39,3] = 1;
		stoneWeight[39] = 1;
		
		names[40] = "Veteran Pandastone";
		atlasName[40] = "Panda_1";
		description[40] = "Forsakes abilities for greatly enhanced stats!";
		stoneModifiers[40,0] = 3;
		stoneModifiers[40,1] = 3;
		stoneModifiers[40,2] = 4;
		stoneModifiers[40,3] = 4;
		stoneWeight[40] = 1;
		
		names[41] = "Master Pandastone";
		atlasName[41] = "Panda_2";
		description[41] = "Forsakes abilities for massively enhanced stats!";
		stoneModifiers[41,0] = 3;
		stoneModifiers[41,1] = 3;
		stoneModifiers[41,2] = 7;
		stoneModifiers[41,3] = 7;
		stoneWeight[41] = 1;
		
		
		
		
		// Index 0–4 is shared by itemNames, itemAtlasName, itemDescription and itemCost.
		itemNames[0] = "Bronze Key";
		itemNames[1] = "Silver Key";
		itemNames[2] = "Gold Key";
		itemNames[3] = "Ruby";
		itemNames[4] = "Energy";
		
		itemAtlasName[0] = "key bronze Flat";
		itemAtlasName[1] = "key silver Flat";
		itemAtlasName[2] = "key gold Flat";
		itemAtlasName[3] = "ruby";
		itemAtlasName[4] = "energy booster";
		
		itemDescription[0] = "Allows you to enter special dungeons in the game to earn resources";
		itemDescription[1] = "Allows you to enter special dungeons in the game to earn resources";
		itemDescription[2] = "Allows you to enter special dungeons in the game to earn resources";
		itemDescription[3] = "Rubies!!";
		itemDescription[4] = "Allows you to adventure in monsterstones";
		
		
		// Only the three keys have a nonzero cost here: 1, 3 and 5.
		itemCost[0] = 1;
		itemCost[1] = 3;
		itemCost[2] = 5;
		itemCost[3] = 0;
		itemCost[4] = 0;
	}
	
	
	public string GetName(int index, bool isStone)
	{
		// With isStone true, an out-of-range id yields string.Empty. With false, the index goes
		// straight into itemNames, so anything outside 0–4 throws IndexOutOfRangeException.
		if(isStone)
		{
			if(index < 0 || index >= names.Length)
			{
				return string.Empty;
			}
			return names[index];
		}
		else
		{
			return itemNames[index];
		}
	}
	
	public string GetDescription(int index, bool isStone)
	{
		// Same bounds rule as GetName, applied to the description tables.
		if(isStone)
		{
			if(index < 0 || index >= description.Length)
			{
				return string.Empty;
			}
			return description[index];
		}
		else
		{
			return itemDescription[index];
		}
	}
	
	public string GetSpriteName(int index, bool isStone)
	{
		if(isStone)
		{
			// -1 is tested before the range check so it maps to the sprite "Empty" rather than
			// string.Empty; other negative ids still get string.Empty.
			if(index == -1)
			{
				return "Empty";
			}
			if(index < 0 || index >= atlasName.Length)
			{
				return string.Empty;
			}
			return atlasName[index];
		}
		else
		{
			return itemAtlasName[index];
		}
	}
	
	/// <summary>
	/// No range check; valid indices are 0–4.
	/// </summary>
	public int GetItemCost(int index)
	{
		return itemCost[index];
	}
	
	/// <summary>
	/// Builds a new four-element array, so callers can change it without touching the table. Id -1
	/// yields 1,1,1,1, and id 4 yields 4,1,3,3. Any other id outside 0–41 throws.
	/// </summary>
	public int[] GetAllModifiers(int stoneID)
	{
		int[] temp = new int[]{ 1, 1, 1, 1 };
		if(stoneID != -1)
		{
			for(int i = 0; i < 4; i++)
			{
				temp[i] = stoneModifiers[stoneID,i];
			}
		}
		return temp;
	}
	
	/// <summary>
	/// No range check; every id 0–41 currently returns 1.
	/// </summary>
	public int GetStoneWeight(int stoneIndex)
	{
		return stoneWeight[stoneIndex];
	}
}
