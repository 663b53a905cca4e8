// Stand-in for Photon PUN classic (TypedLobby): the default lobby.
public class TypedLobby
{
}
