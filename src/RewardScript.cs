/*
 * Queues rewards by kind and shows them one at a time in an animated popup. The Add methods
 * enqueue a count or index and, for most kinds, apply it to the save data right away. Update
 * dequeues one entry whenever no popup is up: rubies first, then stones, items, minerals,
 * inventory slots, energy and max energy. PopOut and Continue start the scale-and-fade in and out.
 * popUpActive stays true from PopOut until the fade-out ends, which holds back the next reward.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RewardScript : MonoBehaviour {
    /// <summary>
    /// Non-generic queues holding boxed ints; the Add methods only enqueue ints, so the (int) casts
    /// in Update hold.
    /// </summary>
    private Queue stoneRewardQueue;
    private Queue itemRewardQueue;
    private Queue mineralRewardQueue;
    private Queue rubyRewardQueue;
    private Queue inventorySlotQueue;
    private Queue energyQueue;
    private Queue maxEnergyQueue;
    private bool poppingOut = false;
    private bool poppingBack = false;
    /// <summary>
    /// Shared by both animations; each one restarts it at zero.
    /// </summary>
    private float timer = 0f;

    public UISprite greyBackground;
    public bool popUpActive = false;
    public UISprite rewardSprite;
    public UILabel rewardText;
    public UIAtlas[] allAtlas; 

	// Use this for initialization
	void Awake () {
        stoneRewardQueue = new Queue();
        itemRewardQueue = new Queue();
        mineralRewardQueue = new Queue();
        rubyRewardQueue = new Queue();
        inventorySlotQueue = new Queue();
        energyQueue = new Queue();
        maxEnergyQueue = new Queue();
	}

    void Update()
    {
        // At most one reward is dequeued per popup, and only when the UI controller reports no
        // popups blocking "Reward".
        if (!popUpActive && Controllers.GetUIController().NoPopUpsActive("Reward"))
        {
            if (rubyRewardQueue.Count > 0)
            {
                PopOut();
                int rubies = (int)rubyRewardQueue.Dequeue();
                rewardSprite.atlas = allAtlas[2];
                // Exactly 1 shows a single ruby, anything below 80 (including zero or negative)
                // shows a basket, and 80 or more shows a box.
                if (rubies == 1)
                {
                    rewardText.text = "You received 1 ruby!";
                    rewardSprite.spriteName = "ruby";
                    rewardSprite.aspectRatio = 1f;
                    rewardSprite.width = 194;
                }
                else if(rubies < 80)
                {
                    rewardText.text = "You received " + rubies + " rubies";
                    rewardSprite.spriteName = "ruby basket";
                    rewardSprite.aspectRatio = 1f;
                    rewardSprite.width = 305;
                }
                else
                {
                    rewardText.text = "You received " + rubies + " rubies";
                    rewardSprite.spriteName = "ruby box+ for shop";
                    rewardSprite.aspectRatio = 0.9672f;
                    rewardSprite.width = 330;
                }
            }
            else if (stoneRewardQueue.Count > 0)
            {
                PopOut();
                int index = (int)stoneRewardQueue.Dequeue();
                rewardSprite.atlas = allAtlas[0];
                // Stones and items take their sprite and name from the descriptions table, passing
                // true for stones and false for items.
                rewardSprite.spriteName = Controllers.GetDescriptions().GetSpriteName(index, true);
                string stoneName = Controllers.GetDescriptions().GetName(index, true);
                rewardText.text = stoneName + " has been added to your inventory!";
                rewardSprite.aspectRatio = 0.8862f;
                rewardSprite.width = 250;
            }
            else if (itemRewardQueue.Count > 0)
            {
                PopOut();
                int index = (int)itemRewardQueue.Dequeue();
                rewardSprite.atlas = allAtlas[2];
                rewardSprite.spriteName = Controllers.GetDescriptions().GetSpriteName(index, false);
                string itemName = Controllers.GetDescriptions().GetName(index, false);
                rewardText.text = itemName + " has been added to your inventory!";
                rewardSprite.aspectRatio = 999f/450f;
                rewardSprite.width = 254;
            }
            else if (mineralRewardQueue.Count > 0)
            {
                PopOut();
                int mineralCount = (int)mineralRewardQueue.Dequeue();
                rewardSprite.atlas = allAtlas[2];
                rewardSprite.spriteName = "mineral box 512";
                rewardSprite.aspectRatio = 1f;
                rewardSprite.width = 305;
                rewardText.text = "You received " + mineralCount + " minerals!";
            }
            else if (inventorySlotQueue.Count > 0)
            {
                PopOut();
                int slotCount = (int)inventorySlotQueue.Dequeue();
                rewardSprite.atlas = allAtlas[2];
                // One slot gets the singular sprite and text; any other count gets the plural
                // ones.
                if (slotCount == 1)
                {
                    rewardSprite.spriteName = "single inventory slot";
                    rewardSprite.aspectRatio = 1.0404f;
                    rewardSprite.width = 217;
                    rewardText.text = "You received an extra inventory slot!";
                }
                else
                {
                    rewardSprite.spriteName = "inventory slots";
                    rewardSprite.aspectRatio = 3.0714f;
                    rewardSprite.width = 381;
                    rewardText.text = "You received " + slotCount + " extra inventory slots!";
                }
            }
            else if (energyQueue.Count > 0)
            {
                PopOut();
                int energy = (int)energyQueue.Dequeue();
                rewardSprite.atlas = allAtlas[2];
                rewardSprite.spriteName = "max energy booster";
                rewardSprite.aspectRatio = 1.0102f;
                rewardSprite.width = 278;
                rewardText.text = "You replenished " + energy + " energy!";
            }
            else if (maxEnergyQueue.Count > 0)
            {
                PopOut();
                int energy = (int)maxEnergyQueue.Dequeue();
                rewardSprite.atlas = allAtlas[2];
                rewardSprite.spriteName = "energy booster";
                rewardSprite.aspectRatio = 0.5543478f;
                rewardSprite.width = 155;
                rewardText.text = "Maximum energy limit increased by " + energy;
            }
        }

        if (poppingOut)
        {
            // A speed of 3 makes each animation last about a third of a second; Lerp clamps, so
            // overshoot on the last frame stays at full size.
            timer += Time.deltaTime * 3f;
            greyBackground.alpha = Mathf.Lerp(0f, 1f, timer);
            transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, timer);
            if (timer >= 1f)
            {
                greyBackground.alpha = 1f;
                poppingOut = false;
            }
        }

        if (poppingBack)
        {
            timer += Time.deltaTime * 3f;
            greyBackground.alpha = Mathf.Lerp(1f, 0f, timer);
            transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, timer);
            // popUpActive is cleared only when the fade-out ends, which lets the next queued
            // reward appear.
            if (timer >= 1f)
            {
                poppingBack = false;
                popUpActive = false;
            }
        }

        // Escape dismisses an active popup through Continue; repeated presses during the fade-out
        // are ignored by its guard.
        if(popUpActive && Input.GetKeyDown(KeyCode.Escape))
        {
            Continue();
        }
    }

    /// <summary>
    /// Stones are written to the save only when addStone is true; items are always added with a
    /// quantity of 1.
    /// </summary>
    public void AddRewardReceived(int index, bool isStone, bool addStone)
    {
        if(isStone)
        {
            stoneRewardQueue.Enqueue(index);
            if (addStone)
            {
                Controllers.GetSaveController().AddStone(index);
            }            
        }
        else
        {
            itemRewardQueue.Enqueue(index);
            Controllers.GetSaveController().AddItem(index, 1);
        }
    }

    /// <summary>
    /// Minerals are saved here; rubies are only queued for display, with no save call in this
    /// method.
    /// </summary>
    public void AddResourceReceived(int count, bool isMineral)
    {
        if (isMineral)
        {
            mineralRewardQueue.Enqueue(count);
            Controllers.GetSaveController().AddMinerals(count);
        }
        else
        {
            rubyRewardQueue.Enqueue(count);
        }
    }

    public void AddInventorySlotsReward(int count)
    {
        inventorySlotQueue.Enqueue(count);
        Controllers.GetSaveController().AddInventorySpace(count);
    }

    public void AddEnergyReward(int count)
    {
        energyQueue.Enqueue(count);
        Controllers.GetSaveController().AddEnergy(count, true);
    }

    /// <summary>
    /// Raises the cap, then adds energy equal to the new maximum, passing false as the second
    /// argument where AddEnergyReward passes true.
    /// </summary>
    public void AddMaxEnergyReward(int count)
    {
        maxEnergyQueue.Enqueue(count);
        Controllers.GetSaveController().AddMaxEnergy(count);
        Controllers.GetSaveController().AddEnergy(Controllers.GetSaveController().GetMaxEnergy(), false);
    }

    /// <summary>
    /// Drops the last seven characters and parses the rest as a ruby amount, so "120abcdefg" queues
    /// 120. A non-numeric remainder does nothing, and an ID shorter than seven characters makes
    /// Substring throw.
    /// </summary>
    public void AddPaidReward(string rewardID)
    {
        int amount;
        if (int.TryParse(rewardID.Substring(0, rewardID.Length - 7), out amount))
        {
            AddResourceReceived(amount, false);
        }
    }

    

    /// <summary>
    /// Ignored while a popup is up; otherwise it starts the pop-in, hides the shop buttons and
    /// plays the reward sound.
    /// </summary>
    private void PopOut()
    {
        if (!popUpActive)
        {
            popUpActive = true;
            poppingOut = true;
            timer = 0f;
            Controllers.GetUIController().TurnOffShopButtons();
            Controllers.GetAudioController().PlayRewardGainSound();
        }
    }

    /// <summary>
    /// Starts the pop-out once; the tutorial is told a reward was taken, and the shop buttons come
    /// back if the shop is open.
    /// </summary>
    public void Continue()
    {
        if (!poppingBack)
        {
            poppingOut = false;
            poppingBack = true;
            timer = 0f;
            Controllers.GetAudioController().PlayButtonSound();
            Controllers.GetTutorialController().RewardTaken();
            if (Controllers.GetUIController().InShop())
            {
                Controllers.GetShopController().TurnOnButtons();
            }
        }
    }
}
