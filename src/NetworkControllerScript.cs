/*
 * Runs online matchmaking and match traffic over Photon PUN. Update animates a popup for each
 * matchmaking networkState, and PUN callbacks move the state forward: OnJoinedLobby joins or
 * creates a room, and OnJoinedRoom starts the wait. When two players share a room, the master
 * client sends its name and rock loadout by RPC. The other client replies with its own loadout,
 * and the master then asks all clients to spawn tracers; once both sides report tracers ready, the
 * master broadcasts StartNetworkGame. During play, the public methods apply a change locally and
 * mirror it to the other client, and the disconnect callbacks undo as much as the reached state
 * requires.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class NetworkControllerScript : Photon.MonoBehaviour
{
    /// <summary>
    /// Update and both disconnect callbacks branch on this value, so each transition changes which
    /// popup is animated and how a lost connection is handled.
    /// </summary>
    public NetworkState networkState;

    /// <summary>
    /// Seconds into the current popup animation cycle; it sets the dot count and wraps to zero once
    /// it reaches 3.3.
    /// </summary>
    float timer;
    /// <summary>
    /// Seconds spent waiting for an opponent; unlike timer it never wraps, and reaching maxWaitTime
    /// triggers the offline duel fallback.
    /// </summary>
    float timeOut;

    /// <summary>
    /// Set by the MyTracersReady RPC from the other client, while myTracersReady is set locally by
    /// SetTracersReady; the master starts the game only when both are true, and
    /// ResetNetworkController clears both.
    /// </summary>
    public bool opponentTracersReady;
    public bool myTracersReady;

    public float maxWaitTime = 10f;

    /// <summary>
    /// Passed to ConnectToBestCloudServer as the game version string.
    /// </summary>
    public string gameVersion = "1.0";

    private void Update()
    {
        if (networkState == NetworkState.CONNECTING)
        {
            timer += Time.deltaTime;
            string dots = string.Empty;
            // The dot count is the rounded timer, e.g. a timer of 1.6 gives 2 dots; because timer
            // wraps at 3.3, the count cycles from 0 up to 3.
            for (int i = 0; i < Mathf.Round(timer); i++)
            {
                dots += ".";
            }

            Controllers.GetUIController().UpdateGeneralPopupText("Online play", "Entering dimensional rift\n" + dots, string.Empty, -1);

            // Wrapping at 3.3 instead of 3 keeps the three-dot frame on screen briefly before the
            // count restarts.
            if (timer >= 3.3f)
            {
                timer = 0;
            }
        }
        else if (networkState == NetworkState.WAITING_FOR_OPPONENT)
        {
            timer += Time.deltaTime;
            timeOut += Time.deltaTime;
            string dots = string.Empty;
            for (int i = 0; i < Mathf.Round(timer); i++)
            {
                dots += ".";
            }

            Controllers.GetUIController().UpdateGeneralPopupText("Online play", "Searching for challenger\n" + dots, "CancelPVP", 3);

            if (timer >= 3.3f)
            {
                timer = 0;
            }

            // Only the master client checks for a full room, so the handshake starts from one
            // side; it sends its name, equip counts and equipped rock IDs and levels as parallel
            // arrays.
            if (PhotonNetwork.isMasterClient && PhotonNetwork.room.playerCount == 2)
            {
                photonView.RPC("SetMasterClientInformation", PhotonTargets.Others, Controllers.GetSaveController().GetPlayerName(), Controllers.GetSaveController().GetEquipCount(), Controllers.GetSaveController().GetEmptyEquipCount(), Controllers.GetSaveController().GetEquipedRockIDData(), Controllers.GetSaveController().GetEquipedRockLevelData());
                networkState = NetworkState.OPPONENT_FOUND;
                // Resetting timeOut here keeps the fallback check below from firing in the same
                // frame the opponent is found.
                timeOut = 0f;
            }

            // After maxWaitTime seconds (10 by default) with no opponent, the player goes to the
            // offline duel; EngageMayanGod sets DISCONNECTED before its first yield, so this
            // branch runs only once.
            if (timeOut >= maxWaitTime)
            {
                Controllers.GetUIController().UpdateGeneralPopupText("Online play", "No challengers found!\n\nChallenging Pandaro to a duel!", string.Empty, 0);
                StartCoroutine(EngageMayanGod());
            }
        }
        else if (networkState == NetworkState.OPPONENT_FOUND)
        {
            timer += Time.deltaTime;
            string dots = string.Empty;
            for (int i = 0; i < Mathf.Round(timer); i++)
            {
                dots += ".";
            }

            Controllers.GetUIController().UpdateGeneralPopupText("Online play", "Challenger found! Connecting dimension rifts" + dots, string.Empty, -1);

            if (timer >= 3.3f)
            {
                timer = 0;
            }

            // StartNetworkGame resets both flags, which stops this from firing again once it has
            // run on this client.
            if (opponentTracersReady && myTracersReady && PhotonNetwork.isMasterClient)
            {
                NetworkStartGame();
            }
        }
    }

    /// <summary>
    /// Setting DISCONNECTED before disconnecting keeps Update out of its matchmaking branches and
    /// makes OnDisconnectedFromPhoton take none of its refund branches; the two-second wait leaves
    /// the popup up before the scene controller takes over.
    /// </summary>
    IEnumerator EngageMayanGod()
    {
        networkState = NetworkState.DISCONNECTED;
        DisconnectFromPhoton();
        yield return new WaitForSeconds(2f);
        Controllers.GetSceneController().EngageMayanGod();
    }

    #region RPC_METHODS

    /// <summary>
    /// Runs on the non-master client with the master's loadout: it stores the opponent data, takes
    /// player ID order (0, 1) and answers the master through SetOtherClientInformation.
    /// </summary>
    [RPC]
    void SetMasterClientInformation(string masterClientName, int rockCount, int emptySlotCount, int[] masterClientRockData, int[] masterClientRockLevels)
    {
        Controllers.GetSceneController().opponentName = masterClientName;
        
        // The sender's count is clamped to both array lengths, so it cannot index past either
        // array; e.g. count 5 with 4 IDs and 3 levels yields 3 rows.
        rockCount = BoundRockCount(rockCount, masterClientRockData, masterClientRockLevels);
        // Row i holds the rock ID in column 0 and its level in column 1, taken from the parallel
        // arrays.
        int[,] rockData = new int[rockCount, 2];

        for (int i = 0; i < rockCount; i++)
        {
            rockData[i, 0] = masterClientRockData[i];
            rockData[i, 1] = masterClientRockLevels[i];
        }

        Controllers.GetSceneController().opponentRockData = rockData;
        Controllers.GetSceneController().onlineOppEmptySlots = emptySlotCount;
        Controllers.GetGameController().SetPlayerID(0, 1);
        photonView.RPC("SetOtherClientInformation", PhotonTargets.MasterClient, Controllers.GetSaveController().GetPlayerName(), Controllers.GetSaveController().GetEquipCount(), Controllers.GetSaveController().GetEmptyEquipCount(), Controllers.GetSaveController().GetEquipedRockIDData(), Controllers.GetSaveController().GetEquipedRockLevelData());
        networkState = NetworkState.OPPONENT_FOUND;
    }

    /// <summary>
    /// Runs on the master with the other client's reply and mirrors the handler above with player
    /// IDs (1, 0). It then asks every client, itself included, to spawn tracers, which is the last
    /// step before the ready flags.
    /// </summary>
    [RPC]
    void SetOtherClientInformation(string otherClientName, int rockCount, int emptySlotCount, int[] otherClientRockData, int[] otherClientRockLevels)
    {
        Controllers.GetSceneController().opponentName = otherClientName;

        rockCount = BoundRockCount(rockCount, otherClientRockData, otherClientRockLevels);
        int[,] rockData = new int[rockCount, 2];

        for (int i = 0; i < rockCount; i++)
        {
            rockData[i, 0] = otherClientRockData[i];
            rockData[i, 1] = otherClientRockLevels[i];
        }

        Controllers.GetSceneController().opponentRockData = rockData;
        Controllers.GetSceneController().onlineOppEmptySlots = emptySlotCount;

        Controllers.GetGameController().SetPlayerID(1, 0);

        networkState = NetworkState.OPPONENT_FOUND;

        photonView.RPC("InstantiateTracers", PhotonTargets.All);
    }

    /// <summary>
    /// Returns 0 when either array is null; otherwise rockCount is clamped to the range 0 to the
    /// shorter array's length, so a negative count also becomes 0.
    /// </summary>
    private static int BoundRockCount(int rockCount, int[] rockIDs, int[] rockLevels)
    {
        if (rockIDs == null || rockLevels == null)
        {
            return 0;
        }

        return Mathf.Clamp(rockCount, 0, Mathf.Min(rockIDs.Length, rockLevels.Length));
    }

    [RPC]
    void InstantiateTracers()
    {
        Controllers.GetSceneController().InstantiateNetworkTracers();
    }

    /// <summary>
    /// Arrives from the other client's SetTracersReady, so it marks the opponent as ready, not this
    /// client.
    /// </summary>
    [RPC]
    void MyTracersReady()
    {
        opponentTracersReady = true;
    }

    /// <summary>
    /// Sent to all clients by the master; each one enters GAME_LOADING, swaps the popup for the
    /// loading screen, loads the multiplayer game and clears the handshake flags and timers.
    /// </summary>
    [RPC]
    void StartNetworkGame()
    {
        networkState = NetworkState.GAME_LOADING;
        Controllers.GetUIController().KillGeneralPopup();
        Controllers.GetUIController().TurnOn("LoadingScreen");
        Controllers.GetSceneController().LoadMultiplayerGame();
        Controllers.GetGameController().isOnlinePlay = true;
        ResetNetworkController();
    }

    /// <summary>
    /// Receives the inverted value sent by SetStreamActive.
    /// </summary>
    [RPC]
    void StreamActive(bool active)
    {
        Controllers.GetGameController().streamActive = active;
    }

    #endregion

    #region PUN

    /// <summary>
    /// Clears the flags and timers but leaves networkState unchanged; each caller sets the state
    /// itself.
    /// </summary>
    void ResetNetworkController()
    {
        opponentTracersReady = false;
        myTracersReady = false;

        timer = 0f;
        timeOut = 0f;
    }

    /// <summary>
    /// Spends one battle point up front; CancelPVP refunds it, including when it is reached through
    /// the disconnect callbacks.
    /// </summary>
    public void BeginServerConnections()
    {
        ConnectToPhotonServer();

        Controllers.GetSaveController().AddBattlePoints(-1);
    }

    public void CancelPVP()
    {
        Controllers.GetSaveController().AddBattlePoints(1);

        if (PhotonNetwork.connected)
        {
            DisconnectFromPhoton();
        }
    }

    public void ConnectToPhotonServer()
    {
        PhotonNetwork.automaticallySyncScene = true;

        // A new connection starts only from a freshly created peer; in any other connection state,
        // only the flow state below is reset.
        if (PhotonNetwork.connectionStateDetailed == PeerState.PeerCreated)
        {
            PhotonNetwork.ConnectToBestCloudServer(gameVersion);
        }

        // An existing player name is kept, and the saved name is used only when none is set.
        if (string.IsNullOrEmpty(PhotonNetwork.playerName))
        {
            PhotonNetwork.playerName = Controllers.GetSaveController().GetPlayerName();
        }

        networkState = NetworkState.CONNECTING;
        timer = 0f;
        PhotonNetwork.logLevel = PhotonLogLevel.ErrorsOnly;
    }

    public void JoinRandomRoom()
    {
        // A random room is joined only when the average number of players per room is under two.
        // Integer division means 3 players in 2 rooms gives 1, so a join is tried, while 4 in 2
        // gives 2 and a room is created. With no rooms at all, a room is always created.
        if (PhotonNetwork.countOfRooms > 0 && (PhotonNetwork.countOfPlayersInRooms / PhotonNetwork.countOfRooms) < 2)
        {
            PhotonNetwork.JoinRandomRoom();
        }
        else
        {
            RoomOptions roomOptions = new RoomOptions();
            roomOptions.isOpen = true;
            roomOptions.isVisible = true;
            // The cap of two matches the player count Update waits for before the master starts
            // the handshake.
            roomOptions.maxPlayers = 2;
            TypedLobby typedLobby = new TypedLobby();
            PhotonNetwork.CreateRoom(null, roomOptions, typedLobby);
        }
    }

    /// <summary>
    /// Flags and timers are reset even when offline. When connected, this client's tracers are
    /// removed over the network first, then any room is left, then the connection is closed.
    /// </summary>
    public void DisconnectFromPhoton()
    {
        ResetNetworkController();

        if (PhotonNetwork.connected)
        {
            Controllers.GetSceneController().DestroyMyTracersOverNetwork();

            if (PhotonNetwork.inRoom)
            {
                PhotonNetwork.LeaveRoom();
            }

            PhotonNetwork.Disconnect();
        }
    }

    public bool IsMasterClient()
    {
        return PhotonNetwork.isMasterClient;
    }

    public bool IsConnected()
    {
        return PhotonNetwork.connected;
    }

    /// <summary>
    /// The other client's MyTracersReady sets its opponentTracersReady, so each side ends up
    /// holding both flags.
    /// </summary>
    public void SetTracersReady()
    {
        myTracersReady = true;
        photonView.RPC("MyTracersReady", PhotonTargets.Others);
    }

    public void NetworkStartGame()
    {
        photonView.RPC("StartNetworkGame", PhotonTargets.All);
    }

    /// <summary>
    /// The opponent receives the negated value, so the two clients hold opposite streamActive
    /// values.
    /// </summary>
    public void SetStreamActive(bool active)
    {
        Controllers.GetGameController().streamActive = active;
        photonView.RPC("StreamActive", PhotonTargets.Others, !active);
    }

    #endregion

    #region DATA EXCHANGE

    /// <summary>
    /// Writes subTurnID into the local subTurnCount slot and, in online play, makes the same write
    /// on the opponent through UpdateSubturnCount.
    /// </summary>
    public void IncreaseSubturnCount(int subTurnCountIndex, int subTurnID)
    {
        Controllers.GetGameController().subTurnCount[subTurnCountIndex] = subTurnID;

        if (Controllers.GetGameController().isOnlinePlay)
        {
            photonView.RPC("UpdateSubturnCount", PhotonTargets.Others, subTurnCountIndex, subTurnID);
        }
    }

    [RPC]
    void UpdateSubturnCount(int subTurnCountIndex, int subTurnID)
    {
        Controllers.GetGameController().subTurnCount[subTurnCountIndex] = subTurnID;
    }

    public void BeginTurnTransition()
    {
        Controllers.GetGameController().SetState("Turn Ended");

        if (Controllers.GetGameController().isOnlinePlay)
        {
            photonView.RPC("SetTurnTransition", PhotonTargets.Others);
        }
    }

    [RPC]
    void SetTurnTransition()
    {
        Controllers.GetGameController().SetState("Turn Ended");
    }

    /// <summary>
    /// Declares the winner locally and ends the game. Online, it tells the opponent through
    /// InformLoserOverNetwork, which sets isWinner to false and the Game Ended state there.
    /// </summary>
    public void DeclareWinner(int winner)
    {
        Controllers.GetGameController().DeclareWinner(winner);
        networkState = NetworkState.GAME_ENDED;

        if (Controllers.GetGameController().isOnlinePlay)
        {
            photonView.RPC("InformLoserOverNetwork", PhotonTargets.Others);
        }
    }

    [RPC]
    void InformWinnerOverNetwork(int winner)
    {
        Controllers.GetGameController().DeclareWinner(winner);
    }

    /// <summary>
    /// Unlike DeclareWinner, this sends the same winner value to the opponent, which passes it on
    /// to its own DeclareWinner.
    /// </summary>
    public void DeclareLoser(int winner)
    {
        Controllers.GetGameController().DeclareWinner(winner);
        networkState = NetworkState.GAME_ENDED;

        if (Controllers.GetGameController().isOnlinePlay)
        {
            photonView.RPC("InformWinnerOverNetwork", PhotonTargets.Others, winner);
        }
    }

    [RPC]
    void InformLoserOverNetwork()
    {
        Controllers.GetGameController().isWinner = false;
        Controllers.GetGameController().SetState("Game Ended");
        networkState = NetworkState.GAME_ENDED;
    }

    /// <summary>
    /// Makes no local change; the receiver passes false to the scene controller's SetActive for
    /// that rock and player.
    /// </summary>
    public void TurnOnRedMarker(int rockID, int playerID)
    {
        photonView.RPC("TurnOnRedUnitMarker", PhotonTargets.Others, rockID, playerID);
    }

    [RPC]
    void TurnOnRedUnitMarker(int rockID, int playerID)
    {
        Controllers.GetSceneController().SetActive(false, rockID, playerID);
    }

    /// <summary>
    /// This is the receiving side of SetOpponentTurnEndOverNetwork: one client's opponent turn end
    /// is the other client's own turn end.
    /// </summary>
    [RPC]
    void SetSelfTurnEnd()
    {
        Controllers.GetGameController().SetSelfTurnEnd();
    }

    /// <summary>
    /// Online, this also ends the opponent's turn on the other client through SetOpponentTurnEnd;
    /// SetOpponentTurnEndOverNetwork is the mirror pair.
    /// </summary>
    public void SetSelfTurnEndOverNetwork()
    {
        Controllers.GetGameController().SetSelfTurnEnd();

        if (Controllers.GetGameController().isOnlinePlay)
        {
            photonView.RPC("SetOpponentTurnEnd", PhotonTargets.Others);
        }
    }

    [RPC]
    void SetOpponentTurnEnd()
    {
        Controllers.GetGameController().SetOpponentTurnEnd();
    }

    public void SetOpponentTurnEndOverNetwork()
    {
        Controllers.GetGameController().SetOpponentTurnEnd();

        if (Controllers.GetGameController().isOnlinePlay)
        {
            photonView.RPC("SetSelfTurnEnd", PhotonTargets.Others);
        }
    }

    [RPC]
    void TellOpponentTurnHasEnded()
    {
        Controllers.GetGameController().StopOpponentCoroutineTimer();
    }

    /// <summary>
    /// Makes no local change; the receiver stops its opponent timer coroutine.
    /// </summary>
    public void TellOpponentYourTurnHasEndedOverNetwork()
    {
        if (Controllers.GetGameController().isOnlinePlay)
        {
            photonView.RPC("TellOpponentTurnHasEnded", PhotonTargets.Others);
        }
    }

    #endregion

    #region UNITY_CALLBACK

    void OnDestroy()
    {
        DisconnectFromPhoton();
    }

    /// <summary>
    /// Reached after ConnectToPhotonServer connects, and it picks an existing room or creates one.
    /// </summary>
    void OnJoinedLobby()
    {
        JoinRandomRoom();
    }
    
    /// <summary>
    /// Whether the room was created or joined, the wait starts from zero, so the timeout counts
    /// from entering the room.
    /// </summary>
    void OnJoinedRoom()
    {
        networkState = NetworkState.WAITING_FOR_OPPONENT;
        timer = 0f;
        timeOut = 0f;
    }

    /// <summary>
    /// Takes the same offline duel fallback as the matchmaking timeout.
    /// </summary>
    void OnConnectionFail()
    {
        Controllers.GetUIController().UpdateGeneralPopupText("Online play", "Failed to enter dimension rift!\n\nChallenging Pandaro to a duel", string.Empty, 0);
        StartCoroutine(EngageMayanGod());
    }

    /// <summary>
    /// Only shows a popup; networkState is left unchanged.
    /// </summary>
    void OnFailedToConnectToPhoton()
    {
        Controllers.GetUIController().UpdateGeneralPopupText("Online play", "Monsterstones are refusing to battle! Make sure you are connected to the internet and have the latest version of the game", string.Empty, 1);
    }

    /// <summary>
    /// What is undone depends on how far the flow got. During matchmaking, the battle point is
    /// refunded. During loading, the point is also refunded and the scene and game are reset to the
    /// main menu. Once the game has started, this player's units are killed with no refund.
    /// Afterwards, flags, timers and state are always reset.
    /// </summary>
    void OnDisconnectedFromPhoton()
    {
        Controllers.GetSceneController().DestroyLeakedNetworkTracers();

        if (networkState == NetworkState.CONNECTING || networkState == NetworkState.WAITING_FOR_OPPONENT || networkState == NetworkState.OPPONENT_FOUND)
        {
            CancelPVP();
            Controllers.GetUIController().PopUpMenu.ShowGeneralPopup("Online Play", "You have disconnected from our servers, make sure you have a stable internet connection");
        }
        else if (networkState == NetworkState.GAME_LOADING)
        {
            CancelPVP();
            Controllers.GetSceneController().DestroyScene();
            Controllers.GetGameController().ResetController();
            Controllers.GetUIController().TurnOn("MainMenu");
            Controllers.GetUIController().PopUpMenu.ShowGeneralPopup("Online Play", "You have disconnected from our servers, make sure you have a stable internet connection");
        }
        else if (networkState == NetworkState.GAME_STARTED)
        {
            Controllers.GetSceneController().KillAllFriendly();
            Controllers.GetUIController().PopUpMenu.ShowGeneralPopup("Online Play", "You have disconnected from our servers, the battle is lost");
        }

        ResetNetworkController();
        networkState = NetworkState.DISCONNECTED;
    }

    /// <summary>
    /// Before the game starts, the point is refunded and the player returns to the menu. Mid-game,
    /// all enemies are killed and victory is shown. After the game ends, the client only
    /// disconnects. Setting DISCONNECTED before DisconnectFromPhoton makes the later
    /// OnDisconnectedFromPhoton take none of its branches.
    /// </summary>
    void OnPhotonPlayerDisconnected()
    {
        if (networkState == NetworkState.OPPONENT_FOUND || networkState == NetworkState.GAME_LOADING)
        {
            CancelPVP();
            Controllers.GetSceneController().DestroyScene();
            Controllers.GetGameController().ResetController();
            Controllers.GetUIController().TurnOn("MainMenu");
            Controllers.GetUIController().PopUpMenu.ShowGeneralPopup("Online Play", "Your opponent has disconnected! 1 battlepoint has been refunded! Please try again");
        }
        else if (networkState == NetworkState.GAME_STARTED)
        {
            Controllers.GetGameController().isOnlinePlay = false;
            Controllers.GetGameController().isFightingGod = true;
            networkState = NetworkState.DISCONNECTED;
            DisconnectFromPhoton();
            Controllers.GetSceneController().KillAllEnemy();
            Controllers.GetUIController().PopUpMenu.ShowGeneralPopup("Online Play", "Your opponent has conceded, victory is yours!");
        }
        else if (networkState == NetworkState.GAME_ENDED)
        {
            Controllers.GetGameController().isOnlinePlay = false;
            Controllers.GetGameController().isFightingGod = true;
            networkState = NetworkState.DISCONNECTED;
            DisconnectFromPhoton();
        }
    }

    void OnApplicationQuit()
    {
        DisconnectFromPhoton();
    }

    #endregion
}
