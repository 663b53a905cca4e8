// Stand-in for Photon PUN classic (PeerState): the client's connection state; a new client is PeerCreated, and so is one that has disconnected.
public enum PeerState
{
	PeerCreated,
	JoinedLobby,
	Joined
}
