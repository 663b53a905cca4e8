// Stand-in for Photon PUN classic (Room): the room this client is in.
public class Room
{
	public int playerCount { get; internal set; }
}
