// Stand-in for Photon PUN classic (PhotonNetwork): there is no cloud. This client connects, joins the lobby and makes a room in which it is alone and master; callbacks reach the scene's scripts by name on a following frame.
using UnityEngine;

public static class PhotonNetwork
{
	public static string playerName;
	public static bool automaticallySyncScene;
	public static PhotonLogLevel logLevel;

	static PeerState state = PeerState.PeerCreated;
	static Room currentRoom;
	// Bumped on Disconnect and Reset so that callbacks still pending from an older connection are dropped.
	static int session;

	static PhotonNetwork()
	{
		Engine.Resetting += () =>
		{
			playerName = null;
			state = PeerState.PeerCreated;
			currentRoom = null;
			session++;
		};
	}

	public static PeerState connectionStateDetailed { get { return state; } }
	public static bool connected { get { return state != PeerState.PeerCreated; } }
	public static Room room { get { return currentRoom; } }
	public static bool inRoom { get { return currentRoom != null; } }
	public static bool isMasterClient { get { return inRoom; } }

	// Nobody else plays: the only room there can be is our own.
	public static int countOfRooms { get { return inRoom ? 1 : 0; } }
	public static int countOfPlayersInRooms { get { return inRoom ? currentRoom.playerCount : 0; } }

	static void Later(string callback)
	{
		int s = session;
		Engine.Schedule(() =>
		{
			if (s == session)
				Engine.SendToAll(callback);
		});
	}

	public static bool ConnectToBestCloudServer(string gameVersion)
	{
		// PUN joins the lobby by itself (autoJoinLobby).
		state = PeerState.JoinedLobby;
		Later("OnJoinedLobby");
		return true;
	}

	public static bool JoinRandomRoom()
	{
		// No room exists to join.
		Later("OnPhotonRandomJoinFailed");
		return true;
	}

	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		currentRoom = new Room();
		currentRoom.playerCount = 1;
		state = PeerState.Joined;
		Later("OnCreatedRoom");
		Later("OnJoinedRoom");
		return true;
	}

	public static bool LeaveRoom()
	{
		currentRoom = null;
		state = PeerState.JoinedLobby;
		return true;
	}

	public static void Disconnect()
	{
		if (!connected)
			return;
		currentRoom = null;
		state = PeerState.PeerCreated;
		session++;
		Later("OnDisconnectedFromPhoton");
	}

	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data)
	{
		GameObject go = (GameObject)Object.Instantiate(Resources.Load(prefabName), position, rotation);
		PhotonView view = go.GetComponent<PhotonView>();
		view.isMine = true;
		view.instantiationData = data;
		return go;
	}

	public static void Destroy(GameObject targetGo)
	{
		Object.Destroy(targetGo);
	}
}
