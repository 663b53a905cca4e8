/*
 * Spawns pickup objects at a position and flings each one in a random upward-leaning direction
 * with a 150 impulse, parenting it under the scene controller. For a non-money resource, the count
 * argument is the number of copies of that resource's prefab. For money, it is a total worth that
 * is broken into gold, silver and bronze balls, and a larger coin is split into bronze when too
 * few balls would appear. Start must run first, because it looks up the SceneController object
 * used as the parent.
 */
using UnityEngine;

public class ItemDropController : MonoBehaviour
{
    //enum for which resource
    const int money = 0;
    /// <summary>
    /// These are indices into resourcePrefab, so the array must hold a prefab at every index passed
    /// in; index zero also serves as the bronze money ball.
    /// </summary>
    const int expBronze = 1;
    const int expSilver = 2;
    const int expGold = 3;
    const int evoSilver = 4;
    const int evoGold = 5;
    const int keyBronze = 6;
    const int keySilver = 7;
    const int keyGold = 8;
    const int energy = 9;
    const int ruby = 10;
    // end enum

    const int expBronzeID = 30;
    const int expSilverID = 31;
    const int expGoldID = 32;
    const int evoSilverID = 36;
    const int evoGoldID = 37;

    // array of prefabs for resource objects
    [SerializeField]
    GameObject[] resourcePrefab;
    [SerializeField]
    GameObject silverMoney;
    [SerializeField]
    GameObject goldMoney;
    SceneControllerScript sceneController;
    RockControllerScript rockController;

    // Use this for initialization
    void Start()
    {
        rockController = GetComponent<RockControllerScript>();
        sceneController = GameObject.Find("SceneController").GetComponent<SceneControllerScript>();
    }

    // spawn the appropriate resourceObject based on the enum above, numOfSpawns is for energy spawning
    public void ThrowResourcesAround(int resourceIndex, int numOfSpawns, Vector3 positionToSpawnFrom)
    {
        if (resourceIndex != money)
        {
            for (int i = 0; i < numOfSpawns; i++)
            {
                // vary the angle the energy sphere goes
                float tempX = Random.Range(-1f, 1f);
                // Y is never negative, so launches point level or upward and never into the
                // ground.
                float tempY = Random.Range(0f, 1f);
                float tempZ = Random.Range(-1f, 1f);
                Vector3 tempVector = new Vector3(tempX, tempY, tempZ);
                tempVector.Normalize();
                
                // spawn obejct and parent it
                GameObject tempObject = Instantiate(resourcePrefab[resourceIndex], positionToSpawnFrom, Quaternion.identity) as GameObject;
                tempObject.transform.parent = sceneController.transform;

                // custimize force based on type
                float forceAmount = 150f;
                tempObject.rigidbody.AddForce(tempVector * forceAmount, ForceMode.Impulse);
            }
        }
        else if (resourceIndex == money)
        {
            // Worth is split greedily: 500 per gold ball, then 300 per silver ball from the
            // remainder, then 100 per bronze ball from what is left, and anything under 100 is
            // dropped. For 1300: gold 2, the remainder of 300 gives silver 1, and the remainder of
            // 0 gives bronze 0.
            int totalMoneyWorth = numOfSpawns;
            int numOfGold = totalMoneyWorth / 500;
            totalMoneyWorth = totalMoneyWorth % 500;
            int numOfSilver = totalMoneyWorth / 300;
            totalMoneyWorth = totalMoneyWorth % 300;
            int numOfBronze = totalMoneyWorth / 100;
            int totalNumOfMoneyBalls = numOfGold + numOfSilver + numOfBronze;

            // With fewer than three balls, one gold and one silver are each broken into bronze of
            // equal worth (5 and 3 bronze). For 800: gold 1 and silver 1 become gold 0, silver 0
            // and bronze 8.
            if (totalNumOfMoneyBalls < 3)
            {
                if (numOfGold >= 1)
                {
                    numOfGold--;
                    numOfBronze += 5;
                }
                if (numOfSilver >= 1)
                {
                    numOfSilver--;
                    numOfBronze += 3;
                }
            }
            else if (totalNumOfMoneyBalls < 5)
            {
                // With three or four balls, only one coin is broken, gold before silver; the 1300
                // example becomes gold 1, silver 1 and bronze 5, seven balls in all.
                if (numOfGold >= 1)
                {
                    numOfGold--;
                    numOfBronze += 5;
                }
                else if (numOfSilver >= 1)
                {
                    numOfSilver--;
                    numOfBronze += 3;
                }
            }
            else if (totalNumOfMoneyBalls < 7)
            {
                // With five or six balls, only a silver coin is broken; with seven or more, the
                // split is kept as it is.
                if (numOfSilver >= 1)
                {
                    numOfSilver--;
                    numOfBronze += 3;
                }
            }
            // spawn known objects at random locations near the enemy
            for (int i = 0; i < numOfGold; i++)
            {
                // vary the angle the energy sphere goes
                float tempX = Random.Range(-1f, 1f);
                float tempY = Random.Range(0f, 1f);
                float tempZ = Random.Range(-1f, 1f);
                Vector3 tempVector = new Vector3(tempX, tempY, tempZ);
                tempVector.Normalize();

                // spawn obejct and parent it
                GameObject tempObject = Instantiate(goldMoney, positionToSpawnFrom, Quaternion.identity) as GameObject;
                tempObject.transform.parent = sceneController.transform;

                // custimize force based on type
                float forceAmount = 150f;
                tempObject.rigidbody.AddForce(tempVector * forceAmount, ForceMode.Impulse);
            }
            for (int i = 0; i < numOfSilver; i++)
            {
                // vary the angle the energy sphere goes
                float tempX = Random.Range(-1f, 1f);
                float tempY = Random.Range(0f, 1f);
                float tempZ = Random.Range(-1f, 1f);
                Vector3 tempVector = new Vector3(tempX, tempY, tempZ);
                tempVector.Normalize();

                // spawn obejct and parent it
                GameObject tempObject = Instantiate(silverMoney, positionToSpawnFrom, Quaternion.identity) as GameObject;
                tempObject.transform.parent = sceneController.transform;

                // custimize force based on type
                float forceAmount = 150f;
                tempObject.rigidbody.AddForce(tempVector * forceAmount, ForceMode.Impulse);
            }
            // Bronze balls use the index-zero prefab from resourcePrefab rather than a dedicated
            // field like gold and silver. A worth below 100 leaves every count at zero, so nothing
            // spawns.
            for (int i = 0; i < numOfBronze; i++)
            {
                // vary the angle the energy sphere goes
                float tempX = Random.Range(-1f, 1f);
                float tempY = Random.Range(0f, 1f);
                float tempZ = Random.Range(-1f, 1f);
                Vector3 tempVector = new Vector3(tempX, tempY, tempZ);
                tempVector.Normalize();

                // spawn obejct and parent it
                GameObject tempObject = Instantiate(resourcePrefab[money], positionToSpawnFrom, Quaternion.identity) as GameObject;
                tempObject.transform.parent = sceneController.transform;

                // custimize force based on type
                float forceAmount = 150f;
                tempObject.rigidbody.AddForce(tempVector * forceAmount, ForceMode.Impulse);
            }
        }
    }
}
