/*
 * Use Controllers to access Controller components instead of using GameObject.Find
 * 
 * Usage: UIController ui = Controllers.GetUIController(); ui.<call function normally>
 */

using System;
using UnityEngine;

/// <summary>
/// Static cache of controller components. Each getter returns its stored reference and, on first
/// use, finds a GameObject by name and takes the component from it. The fields are static, so they
/// outlive scene loads. Unity's overloaded != treats a destroyed component as null, so a getter
/// looks the component up again after its object is destroyed.
/// </summary>
public static class Controllers
{
    static GameControllerScript gameController;
    static SceneControllerScript sceneController;
    static UIController uiController;
    static NetworkControllerScript networkController;
    static SaveControllerScript saveController;
    static DescriptionScript descriptions;
    static StageControllerScript stageController;
    static TouchControllerScript touchController;
    static InventoryController inventoryController;
    static InGameResourceController rewardController;
    static AIControllerScript aiController;
    static AudioControllerScript audioController;
    static ParticleEffectController particleController;
    static StoreInterfaceScript storeInterface;
    static ShopController shopController;
    static PlayerLevelRewards playerLevelUpRewards;
    static BattlestonesTime timeController;
    static TutorialController tutorialController;
    static AchievementController achievementController;
    static AllRandomController allRandomController;
    static SurvivalModeController survivalController;
    static PuzzleModeController puzzleController;

    // call these to get controller components instead of GameObject.Find
    public static GameControllerScript GetGameController()
    {
        // If no active object has this name, GameObject.Find returns null and GetComponent throws
        // before the assignment. The field stays null, and the next call searches again.
        return (gameController != null) ? gameController : gameController = GameObject.Find("GameController").GetComponent<GameControllerScript>();
    }
    public static SceneControllerScript GetSceneController()
    {
        return (sceneController != null) ? sceneController : sceneController = GameObject.Find("SceneController").GetComponent<SceneControllerScript>();
    }
    public static UIController GetUIController()
    {
        return (uiController != null) ? uiController : uiController = GameObject.Find("UIController").GetComponent<UIController>();
    }
    public static NetworkControllerScript GetNetworkController() {
        return (networkController != null) ? networkController : networkController = GameObject.Find("NetworkController").GetComponent<NetworkControllerScript>();
    }
    public static SaveControllerScript GetSaveController() {
        return (saveController != null) ? saveController : saveController = GameObject.Find("SaveController").GetComponent<SaveControllerScript>();
    }
    public static DescriptionScript GetDescriptions() {
        return (descriptions != null) ? descriptions : descriptions = GameObject.Find("Descriptions").GetComponent<DescriptionScript>();
    }
    public static StageControllerScript GetStageController()
    {
        return (stageController != null) ? stageController : stageController = GameObject.Find("StageController").GetComponent<StageControllerScript>();
    }
    public static TouchControllerScript GetTouchController() {
        return (touchController != null) ? touchController : touchController = GameObject.Find("TouchController").GetComponent<TouchControllerScript>();
    }
    public static InventoryController GetInventoryController()
    {
        // GameObject.Find skips inactive objects, so the Inventory menu is turned on for the
        // lookup. TurnOn is then called again with the menu that was current before.
        if (inventoryController == null)
        {
            var curMenu = GetUIController().curMenu;
            GetUIController().TurnOn("Inventory");
            inventoryController = GameObject.Find("Inventory").GetComponent<InventoryController>();
            GetUIController().TurnOn(curMenu);
        }      
        return inventoryController;
    }
    public static InGameResourceController GetRewardController()
    {
        // Searched among the scene controller's children instead of by name.
        // GetComponentInChildren returns null when nothing matches, so in that case the field
        // stays null and the next call searches again.
        return (rewardController != null) ? rewardController : rewardController = GetSceneController().GetComponentInChildren<InGameResourceController>();
    }
    public static AIControllerScript GetAIController() {
        return (aiController != null) ? aiController : aiController = GameObject.Find("AIController").GetComponent<AIControllerScript>();
    }
    public static AudioControllerScript GetAudioController() {
        return (audioController != null) ? audioController : audioController = GameObject.Find("AudioController").GetComponent<AudioControllerScript>();
    }
    public static ParticleEffectController GetParticleController() {
        return (particleController != null) ? particleController : particleController = GameObject.Find("ParticleEffectController").GetComponent<ParticleEffectController>();
    }
    public static StoreInterfaceScript GetStoreInterface() {
        return (storeInterface != null) ? storeInterface : storeInterface = GameObject.Find("StoreInterface").GetComponent<StoreInterfaceScript>();
    }
    public static ShopController GetShopController() {
        if (shopController == null)
        {
            // The direct lookup is tried first. If Find returns null, GetComponent throws, and the
            // catch turns on Shop, repeats the lookup and switches back to the menu that was
            // current.
            try
            {
                shopController = GameObject.Find("Shop").GetComponent<ShopController>();
            } catch (Exception)
            {
                Debug.Log("Couldnt find shop controller, turning on and looking again");
                var curMenu = GetUIController().curMenu;
                GetUIController().TurnOn("Shop");
                shopController = GameObject.Find("Shop").GetComponent<ShopController>();
                GetUIController().TurnOn(curMenu);
            }
        }
        return shopController;
    }
    public static PlayerLevelRewards GetPlayerLvlUpRewards() {
        // Several controllers share one object. PlayerLevelRewards and AchievementController are
        // taken from SaveController, and the all-random, survival and puzzle controllers from
        // LegendaryControllers, each picked out by component type.
        return (playerLevelUpRewards != null) ? playerLevelUpRewards : playerLevelUpRewards = GameObject.Find("SaveController").GetComponent<PlayerLevelRewards>();
    }
    public static BattlestonesTime GetTimeController()
    {
        return (timeController != null) ? timeController : timeController = GameObject.Find("TimeController").GetComponent<BattlestonesTime>();
    }
    public static TutorialController GetTutorialController()
    {
        // The name includes the space; GameObject.Find matches the object's name exactly.
        return (tutorialController != null) ? tutorialController : tutorialController = GameObject.Find("Tutorial Popup").GetComponent<TutorialController>();
    }
    public static AchievementController GetAchievementController()
    {
        return (achievementController != null) ? achievementController : achievementController = GameObject.Find("SaveController").GetComponent<AchievementController>();
    }
    public static AllRandomController GetAllRandomController()
    {
        return (allRandomController != null) ? allRandomController : allRandomController = GameObject.Find("LegendaryControllers").GetComponent<AllRandomController>();
    }
    public static SurvivalModeController GetSurvivalController()
    {
        return (survivalController != null) ? survivalController : survivalController = GameObject.Find("LegendaryControllers").GetComponent<SurvivalModeController>();
    }
    public static PuzzleModeController GetPuzzleController()
    {
        return (puzzleController != null) ? puzzleController : puzzleController = GameObject.Find("LegendaryControllers").GetComponent<PuzzleModeController>();
    }
}
