// Stand-in for Photon PUN classic (RoomOptions): settings for a room this client creates.
public class RoomOptions
{
	public bool isOpen = true;
	public bool isVisible = true;
	public int maxPlayers;
}
