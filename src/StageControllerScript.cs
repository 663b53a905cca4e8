/*
 * Holds the fixed table of battle stages: each stage's enemy list, name, cost, experience and
 * mineral reward, and how stages group into clusters. Awake creates empty lists, then AddStages
 * appends every stage in order, so a stage's index is its position in that sequence and each
 * parallel list is read with that same index. Cluster sizes are counted as stages are added, and
 * GetClusterStart and GetClusterEnd turn those counts into index ranges. Other methods answer by
 * fixed index thresholds, and GetClusterReward pays rubies and unlocks achievements when the last
 * stage of certain clusters is cleared.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageControllerScript : MonoBehaviour {

    /// <summary>
    /// One list of RockData per stage, indexed by the stage index that every getter takes.
    /// </summary>
    List<List<RockData>> allStages;

    /// <summary>
    /// stageNames, lootChance, cost, playerEXPGain, stoneEXPGain and mineralGain run parallel to
    /// allStages: AddStage appends one entry to each, so they all stay the same length.
    /// </summary>
    List<string> stageNames;

    List<int> difficulty;

    List<int> stamCost;

    List<int[]> lootChance;

    /// <summary>
    /// Holds the value passed as _stamCost, which GetStageCost returns; the farm stages store -1,
    /// -2 or -3 here.
    /// </summary>
    List<int> cost;

    List<int> playerEXPGain;

    List<int> stoneEXPGain;

    List<int> mineralGain;

    /// <summary>
    /// Size of clusterCount. AddStages fills clusters 1 to 7 only, so entry 0 stays 0 and adds
    /// nothing to the range sums.
    /// </summary>
    static int numberOfClusters = 8;

    int[] clusterCount;

    /// <summary>
    /// Ruby reward per cluster, appended after each of clusters 1 to 6 in AddStages, so entry 0
    /// belongs to cluster 1.
    /// </summary>
    List<int> clusterRubyReward;

    /// <summary>
    /// The lists must exist before AddStages appends to them, and every getter reads the lists
    /// filled here.
    /// </summary>
    void Awake () {
	
        allStages = new List<List<RockData>>();

        stageNames = new List<string>();

        stamCost = new List<int>();

        lootChance = new List<int[]>();

        cost = new List<int>();

        playerEXPGain = new List<int>();

        stoneEXPGain = new List<int>();

        mineralGain = new List<int>();

        clusterRubyReward = new List<int>();

        clusterCount = new int[numberOfClusters];

        // With every count starting at zero, AddStage only has to increment.
        for(int i = 0; i<numberOfClusters ; i++)
        {
            clusterCount[i] = 0;
        }

        AddStages();
	}

    /// <summary>
    /// Returns the number of enemy rows given to AddStage for that stage; an index outside 0 to
    /// GetTotalStages()-1 throws.
    /// </summary>
    public int GetStageEnemyCount(int stage)
    {
        return allStages[stage].Count;
    }

    public List<RockData> GetStageEnemyList(int stage)
    {
        return allStages[stage];
    }

    public string GetStageDifficulty(int stage)
    {
        string difficulty;

        // Thresholds on the stage index: 0-2 Tutorial, 3-6 Normal, 7-11 Hard, 12-17 Very Hard, 18
        // and above Insane. For example, stage 10 gives Hard.
        if (stage < 3)
        {
            difficulty = "Tutorial";
        }
        else if (stage < 7)
        {
            difficulty = "Normal";
        }
        else if (stage < 12)
        {
            difficulty = "Hard";
        }
        else if (stage < 18)
        {
            difficulty = "Very Hard";
        }
        else
        {
            difficulty = "Insane";
        }

        return difficulty;
    }

    public int GetPlayerEXP(int stage)
    {
        return playerEXPGain[stage];
    }

    public int GetStoneEXP(int stage)
    {
        // Computed from the index rather than read from a list: stage 4 gives (4+1)*100 = 500.
        return (stage + 1) * 100;
    }

    public int GetStageCost(int stage) //minus stage = shop
    {
        // Indexes at or below -100 return a flat 10 without touching the list; any other negative
        // index is out of range for cost.
        if (stage <= -100)
            return 10;
        else
            return cost[stage];
    }

    public int GetTotalStages()
    {
        return allStages.Count;
    }

    public string GetStageName(int stage)
    {
        return stageNames[stage];
    }

    public int GetNumberOfCluster()
    {
        return numberOfClusters;
    }

    /// <summary>
    /// Sums the counts of all clusters before this one to give the cluster's first stage index.
    /// With the table in AddStages, cluster 2 starts at 0 + 10 = 10.
    /// </summary>
    public int GetClusterStart(int cluster)
    {
        int clusterStart = 0;
        for (int i = 0; i < cluster; i++)
        {
            clusterStart += clusterCount[i];
        }

        return clusterStart;
    }

    /// <summary>
    /// Returns one past the cluster's last stage index. The last cluster returns the total stage
    /// count directly; otherwise the counts up to and including this cluster are summed, so cluster
    /// 2 ends at 0 + 10 + 14 = 24 and covers stages 10 to 23.
    /// </summary>
    public int GetClusterEnd(int cluster)
    {
        if (cluster == numberOfClusters - 1)
            return GetTotalStages();

        int clusterEnd = 0;
        for (int i = 0; i <= cluster; i++)
        {
            clusterEnd += clusterCount[i];
        }

        return clusterEnd;
    }

    public int GetMineralRewards(int stage)
    {
        return mineralGain[stage];
    }

    /// <summary>
    /// Uses the same index thresholds as GetStageDifficulty (3, 7, 12 and 18) and maps them to
    /// sprite names.
    /// </summary>
    public string GetDifficultySpriteName(int stage)
    {
        if (stage < 3)
            return "battle button1";
        else if (stage < 7)
            return "battle button3";
        else if (stage < 12)
            return "battle button3";
        else if (stage < 18)
            return "battle button5";
            else
            return "battle button10";
    }

    /// <summary>
    /// The cases are the last stage index of clusters 1 to 6 as laid out in AddStages (9, 23, 33,
    /// 47, 57 and 71), and they read clusterRubyReward entries 0 to 5 in that order. Clearing stage
    /// 23, 47 or 71 also unlocks an achievement. Every other stage returns -1 to mean no reward.
    /// </summary>
    public int GetClusterReward(int clearedStage)
    {
        switch(clearedStage)
        {
            case 9:
                return clusterRubyReward[0];

            case 23:
                Controllers.GetAchievementController().UnlockAchievement(ACHIEVEMENT_TYPE.WARRIOR);
                return clusterRubyReward[1];

            case 33:
                return clusterRubyReward[2];

            case 47:
                Controllers.GetAchievementController().UnlockAchievement(ACHIEVEMENT_TYPE.VETERAN);
                return clusterRubyReward[3];

            case 57:
                return clusterRubyReward[4];

            case 71:
                Controllers.GetAchievementController().UnlockAchievement(ACHIEVEMENT_TYPE.HERO);
                return clusterRubyReward[5];

            default:
                return -1;
        }
    }

    /// <summary>
    /// Upper bounds match the cluster ranges built in AddStages: 0-9, 10-23, 24-33, 34-47, 48-57
    /// and 58-71; the farm stages from 72 on get an empty name.
    /// </summary>
    public string GetClusterName(int stage)
    {
        if (stage < 10)
            return "Warrior Training Grounds";
        else if (stage < 24)
            return "Trials of a Warrior";
        else if (stage < 34)
            return "Veteran Training Grounds";
        else if (stage < 48)
            return "Trials of a Veteran";
        else if (stage < 58)
            return "Hero Training Grounds";
        else if (stage < 72)
            return "Trials of a Hero";
        else
            return string.Empty;
    }

    /// <summary>
    /// Appends one stage to every parallel list and increments its cluster's count, so the call
    /// order in AddStages fixes both stage indices and cluster ranges. Each row of _enemiesInLevel
    /// is a pair whose two values become the first two RockData arguments, and the row count
    /// becomes the enemy count. _cluster must be below numberOfClusters or the count update throws.
    /// </summary>
    void AddStage(int _cluster, int[,] _enemiesInLevel, string _stageName,int[] _lootChance,int _stamCost,int _playerExp, int _stoneEXP, int _mineralReward)
    {
        List<RockData> rockObjs = new List<RockData>();

        for (int i = 0; i < _enemiesInLevel.GetLength(0); ++i)
        {
            RockData temporaryRockData = new RockData(_enemiesInLevel[i, 0], _enemiesInLevel[i, 1], false);
            rockObjs.Add(temporaryRockData);
        }

        allStages.Add(rockObjs);
        stageNames.Add(_stageName);
        lootChance.Add(_lootChance);
        cost.Add(_stamCost);
        playerEXPGain.Add(_playerExp);
        stoneEXPGain.Add(_stoneEXP);
        mineralGain.Add(_mineralReward);

        // Clusters only grow here; tagging a stage with the wrong cluster shifts the ranges that
        // GetClusterStart and GetClusterEnd return.
        clusterCount[_cluster]++;
    }

    void AddStages ()
    {
        //Cluster 1 - 10 - Monsters
        AddStage(1, new int[,] { { 3, 1 }, { 3, 1 } }, "Penguin Training Grounds", new int[3], 6, 115, 0, 15);
        AddStage(1, new int[,] { { 9, 1 }, { 9, 1 } }, "Pig Training Grounds", new int[3], 6, 115, 0, 15);
        AddStage(1, new int[,] { { 6, 7 }, { 6, 7 } }, "Cow Training Grounds", new int[3], 6, 115, 0, 15);
        AddStage(1, new int[,] { { 12, 7 }, { 12, 7 } }, "Panther Training Grounds", new int[3], 6, 115, 0, 15);
        AddStage(1, new int[,] { { 0, 7 }, { 0, 7 } }, "Dragon Training Grounds", new int[3], 6, 115, 0, 15);
        AddStage(1, new int[,] { { 15, 7 }, { 15, 7 } }, "Orc Training Grounds", new int[3], 6, 115, 0, 15);
        AddStage(1, new int[,] { { 21, 1 }, { 21, 1 } }, "Ghost Training Grounds", new int[3], 6, 115, 0, 15);
        AddStage(1, new int[,] { { 18, 1 }, { 18, 1 } }, "Vampire Training Grounds", new int[3], 6, 115, 0, 15);
        AddStage(1, new int[,] { { 24, 1 }, { 24, 1 } }, "Mummy Training Grounds", new int[3], 6, 115, 0, 15);
        AddStage(1, new int[,] { { 27, 1 }, { 27, 1 } }, "Skeleton Training Grounds", new int[3], 6, 115, 0, 15);

        // Reward for cluster 1, returned by GetClusterReward at stage 9.
        clusterRubyReward.Add(3);

        //Cluster 11 - 24 - Warrior mode
        AddStage(2, new int[,] { { 24, 10 }, { 24, 10 }, { 12, 10 } }, "Warrior Trial 1", new int[3],   7, 136, 0, 16);
        AddStage(2, new int[,] { { 18, 10 }, { 18, 10 }, {  9, 10 } }, "Warrior Trial 2", new int[3],   7, 136, 0, 16);
        AddStage(2, new int[,] { { 15, 10 }, {  3, 10 }, {  9, 10 } }, "Warrior Trial 3", new int[3],   7, 136, 0, 16);
        AddStage(2, new int[,] { {  6, 10 }, { 15, 10 }, {  3, 10 } }, "Warrior Trial 4", new int[3],   7, 136, 0, 16);
        AddStage(2, new int[,] { {  0, 10 }, {  0, 10 }, {  9, 10 } }, "Warrior Trial 5", new int[3],   7, 136, 0, 16);
        AddStage(2, new int[,] { { 24, 10 }, { 24, 10 }, {  9, 10 } }, "Warrior Trial 6", new int[3],   7, 136, 0, 16);
        AddStage(2, new int[,] { {  0, 10 }, {  0, 10 }, { 12, 10 } }, "Warrior Trial 7", new int[3],   7, 136, 0, 16);
        AddStage(2, new int[,] { { 15, 10 }, {  6, 10 }, {  9, 10 } }, "Warrior Trial 8", new int[3],   7, 136, 0, 16);
        AddStage(2, new int[,] { { 21, 10 }, { 15, 10 }, { 15, 10 } }, "Warrior Trial 9", new int[3],   7, 136, 0, 16);
        AddStage(2, new int[,] { { 21, 10 }, { 27, 10 }, { 27, 10 } }, "Warrior Trial 10", new int[3],  7, 136, 0, 16);
        AddStage(2, new int[,] { { 18, 10 }, {  9, 10 }, {  6, 10 } }, "Warrior Trial 11", new int[3],  7, 136, 0, 16);
        AddStage(2, new int[,] { { 27, 10 }, { 27, 10 }, {  9, 10 } }, "Warrior Trial 12", new int[3],  7, 136, 0, 16);
        AddStage(2, new int[,] { { 12, 10 }, {  0, 10 }, { 24, 10 } }, "Warrior Trial 13", new int[3],  7, 136, 0, 16);
        AddStage(2, new int[,] { { 21, 10 }, {  6, 10 }, { 15, 10 } }, "Warrior Trial 14", new int[3],  7, 136, 0, 16);

        // Returned at stage 23.
        clusterRubyReward.Add(7);

        //Veteran stage
        AddStage(3, new int[,] { { 4, 15}, {  4, 15}, {  4, 15 } }, "Penguin Veteran Training Grounds", new int[3],   8, 145, 0, 44);
        AddStage(3, new int[,] { { 7, 15}, {  7, 15}, {  7, 15 } }, "Cow Veteran Training Grounds", new int[3],       8, 145, 0, 44);
        AddStage(3, new int[,] { { 22, 15}, {  22, 15}, {  22, 15 } }, "Ghost Veteran Training Grounds", new int[3], 8, 145, 0, 44);
        AddStage(3, new int[,] { { 13, 15}, {  13, 15}, {  13, 15 } }, "Panther Veteran Training Grounds", new int[3],8, 145, 0, 44);
        AddStage(3, new int[,] { { 16, 15}, {  16, 15}, {  16, 15 } }, "Orc Veteran Training Grounds", new int[3],    8, 145, 0, 44);
        AddStage(3, new int[,] { { 19, 15}, {  19, 15}, {  19, 15 } }, "Vampire Veteran Training Grounds", new int[3],8, 145, 0, 44);
        AddStage(3, new int[,] { { 25, 15}, {  25, 15}, {  25, 15 } }, "Mummy Veteran Training Grounds", new int[3],  8, 145, 0, 44);
        AddStage(3, new int[,] { { 10, 15}, {  10, 15}, {  10, 15 } }, "Pig Veteran Training Grounds", new int[3],    8, 145, 0, 44);
        AddStage(3, new int[,] { { 1, 15}, {  1, 15}, {  1, 15 } }, "Dragon Veteran Training Grounds", new int[3],    8, 145, 0, 44);
        AddStage(3, new int[,] { { 28, 15}, {  28, 15}, {  28, 15 } }, "Skeleton Veteran Training Grounds", new int[3],8, 145, 0, 44);

        // Returned at stage 33.
        clusterRubyReward.Add(6);

        //Veteran modes clusters
        AddStage(4, new int[,] { { 25, 35}, {  10, 35}, {  13, 35 }, { 1, 35 } }, "Veteran Trial 1",      new int[3],    9, 155, 0, 55);
        AddStage(4, new int[,] { { 19, 35}, {  7, 35}, {  10, 35 }, { 19, 35 } }, "Veteran Trial 2",      new int[3],    9, 155, 0, 55);
        AddStage(4, new int[,] { { 22, 35}, {  1, 35}, {  1, 35 }, { 10, 35 } }, "Veteran Trial 3",       new int[3],    9, 155, 0, 55);
        AddStage(4, new int[,] { { 16, 35}, {  7, 35}, {  4, 35 }, { 16, 35 } }, "Veteran Trial 4",       new int[3],    9, 155, 0, 55);
        AddStage(4, new int[,] { { 1, 35}, {  7, 35}, {  13, 35 }, { 13, 35 } }, "Veteran Trial 5",       new int[3],    9, 155, 0, 55);
        AddStage(4, new int[,] { { 25, 35}, {  25, 35}, {  4, 35 }, { 10, 35 } }, "Veteran Trial 6",      new int[3],    9, 155, 0, 55);
        AddStage(4, new int[,] { { 22, 35}, {  13, 35}, {  13, 35 }, { 1, 35 } }, "Veteran Trial 7",      new int[3],    9, 155, 0, 55);
        AddStage(4, new int[,] { { 4, 35}, {  7, 35}, {  10, 35 }, { 1, 35 } }, "Veteran Trial 8",        new int[3],    9, 155, 0, 55);
        AddStage(4, new int[,] { { 16, 35}, {  22, 35}, {  16, 35 }, { 22, 35 } }, "Veteran Trial 9",     new int[3],    9, 155, 0, 55);
        AddStage(4, new int[,] { { 22, 35}, {  4, 35}, {  16, 35 }, { 7, 35 } }, "Veteran Trial 10",      new int[3],    9, 155, 0, 55);
        AddStage(4, new int[,] { { 19, 35}, {  1, 35}, {  4, 35 }, { 16, 35 } }, "Veteran Trial 11",      new int[3],    9, 155, 0, 55);
        AddStage(4, new int[,] { { 25, 35}, {  19, 35}, {  13, 35 }, { 28, 35 } }, "Veteran Trial 12",    new int[3],    9, 155, 0, 55);
        AddStage(4, new int[,] { { 22, 35}, {  13, 35}, {  1, 35 }, { 10, 35 } }, "Veteran Trial 13",     new int[3],    9, 155, 0, 55);
        AddStage(4, new int[,] { { 19, 35}, {  10, 35}, {  28, 35 }, { 25, 35 } }, "Veteran Trial 14",    new int[3],    9, 155, 0, 55);

        // Returned at stage 47.
        clusterRubyReward.Add(14);

        //Hero Mode
        AddStage(5, new int[,] { { 5, 69}, {  5, 69}, {  5, 69 }, { 5, 69 } }, "Penguin Hero Training Grounds", new int[3],   10, 160, 0, 147);
        AddStage(5, new int[,] { { 8, 69}, {  8, 69}, {  8, 69 }, { 8, 69 } }, "Cow Hero Training Grounds", new int[3],       10, 160, 0, 147);
        AddStage(5, new int[,] { { 23, 69}, {  23, 69}, {  23, 69 }, { 23, 69 } }, "Ghost Hero Training Grounds", new int[3], 10, 160, 0, 147);
        AddStage(5, new int[,] { { 14, 69}, {  14, 69}, {  14, 69 }, { 14, 69 } }, "Panther Hero Training Grounds", new int[3],10, 160, 0, 147);
        AddStage(5, new int[,] { { 17, 69}, {  17, 69}, {  17, 69 }, { 17, 69 } }, "Orc Hero Training Grounds", new int[3],    10, 160, 0, 147);
        AddStage(5, new int[,] { { 20, 69}, {  20, 69}, {  20, 69 }, { 20, 69 } }, "Vampire Hero Training Grounds", new int[3],10, 160, 0, 147);
        AddStage(5, new int[,] { { 26, 69}, {  26, 69}, {  26, 69 }, { 26, 69 } }, "Mummy Hero Training Grounds", new int[3],  10, 160, 0, 147);
        AddStage(5, new int[,] { { 2, 69}, {  2, 69}, {  2, 69 }, { 2, 69 } }, "Dragon Hero Training Grounds", new int[3],   10, 160, 0, 147);
        AddStage(5, new int[,] { { 11, 69}, {  11, 69}, {  11, 69 }, { 11, 69 } }, "Pig Hero Training Grounds", new int[3],    10, 160, 0, 147);
        AddStage(5, new int[,] { { 29, 69}, {  29, 69}, {  29, 69 }, { 29, 69 } }, "Skeleton Hero Training Grounds", new int[3],10, 160, 0, 147);

        // Returned at stage 57.
        clusterRubyReward.Add(9);

        //Hero modes clusters
        AddStage(6, new int[,] { { 2, 70 }, { 5, 70 }, { 8,  70 }, { 11, 70 }, { 14, 70 } }, " Hero Trial 1",  new int[3], 10, 200, 0, 195);
        AddStage(6, new int[,] { { 2, 70 }, { 14, 70}, { 11, 70 }, { 23, 70 }, { 5,  70 } }, " Hero Trial 2",  new int[3], 10, 200, 0, 195);
        AddStage(6, new int[,] { { 26, 70}, { 11, 70}, { 14, 70 }, { 2,  70 }, { 17, 70 } }, " Hero Trial 3",  new int[3], 10, 200, 0, 195);
        AddStage(6, new int[,] { { 2, 70 }, { 2, 70 }, { 2, 70  }, { 2,  70 }, { 23, 70 } }, " Hero Trial 4",  new int[3], 10, 200, 0, 195);
        AddStage(6, new int[,] { { 2, 70 }, { 8, 70 }, { 14, 70 }, { 14, 70}, { 2,  70 } }, " Hero Trial 5",  new int[3], 10, 200, 0, 195);
        AddStage(6, new int[,] { { 26, 70}, { 26, 70}, { 5, 70 }, { 11, 70 }, { 2,  70 } }, " Hero Trial 6",  new int[3], 10, 200, 0, 195);
        AddStage(6, new int[,] { { 17, 70}, { 8, 70 }, { 5,  70 }, { 11, 70 }, { 23, 70 } }, " Hero Trial 7",  new int[3], 10, 200, 0, 195);
        AddStage(6, new int[,] { { 11, 70}, { 8, 70 }, { 5,  70 }, { 11, 70 }, { 14, 70 } }, " Hero Trial 8",  new int[3], 10, 200, 0, 195);
        AddStage(6, new int[,] { { 26, 70}, { 2, 70 }, { 14, 70 }, { 17, 70 }, { 11, 70 } }, " Hero Trial 9",  new int[3], 10, 200, 0, 195);
        AddStage(6, new int[,] { { 14, 70}, { 14, 70}, { 14, 70 }, { 23, 70 }, { 2,  70 } }, " Hero Trial 10", new int[3], 10, 200, 0, 195);
        AddStage(6, new int[,] { { 2, 70 }, { 2, 70 }, { 14, 70 }, { 17, 70 }, { 2,  70 } }, " Hero Trial 11", new int[3], 10, 200, 0, 195);
        AddStage(6, new int[,] { { 11, 70}, { 5, 70 }, { 20, 70 }, { 20, 70 }, { 8,  70 } }, " Hero Trial 12", new int[3], 10, 200, 0, 195);
        AddStage(6, new int[,] { { 2, 70 }, { 17, 70}, { 14, 70 }, { 17, 70 }, { 8,  70 } }, " Hero Trial 13", new int[3], 10, 200, 0, 195);
        AddStage(6, new int[,] { { 29, 70 }, { 29, 70}, { 29, 70 }, { 29, 70}, { 11, 70} }, " Hero Trial 14", new int[3], 10, 200, 0, 195);

        // Returned at stage 71; this is the last entry, so clusterRubyReward holds six values.
        clusterRubyReward.Add(21);
        //Food stage
        AddStage(7, new int[,] { { 33, 30 }, { 33, 30 }, { 33, 30 } }, " Bronze Mineralstone Farm", new int[3], -1, 0, 0, 10);
        AddStage(7, new int[,] { { 30, 30 }, { 30, 30 }, { 30, 30 } }, " Bronze Expstone Farm", new int[3], -1, 0, 0, 10);

        AddStage(7, new int[,] { { 33, 50 }, { 34, 50 }, { 34, 50 }, { 33, 50 } }, " Silver Mineralstone Farm ", new int[3], -2, 0, 0, 50);
        AddStage(7, new int[,] { { 30, 50 }, { 31, 50 }, { 31, 50 }, { 30, 50 } }, " Silver Expstone Farm ", new int[3], -2, 0, 0, 50);
        AddStage(7, new int[,] { { 36, 50 }, { 36, 50 }, { 37, 50 }, { 36, 50 } }, " Silver Evolvestone Farm ", new int[3], -2, 0, 0, 50);

        AddStage(7, new int[,] { { 34, 70 }, { 35, 70 }, { 35, 70 }, { 35, 70 }, { 34, 70 } }, " Gold Mineralstone Farm ", new int[3], -3, 0, 0, 150);
        AddStage(7, new int[,] { { 31, 70 }, { 32, 70 }, { 32, 70 }, { 32, 70 }, { 31, 70 } }, " Gold Expstone Farm ", new int[3], -3, 0, 0, 150);
        AddStage(7, new int[,] { { 36, 70 }, { 37, 70 }, { 37, 70 }, { 37, 70 }, { 36, 70 } }, " Gold Evolvestone Farm ", new int[3], -3, 0, 0, 150);
    }
}
