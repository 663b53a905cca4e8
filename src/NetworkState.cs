/// <summary>
/// Online match state of NetworkControllerScript; a new controller starts DISCONNECTED.
/// </summary>
public enum NetworkState
{
	DISCONNECTED,
	CONNECTING,
	WAITING_FOR_OPPONENT,
	OPPONENT_FOUND,
	GAME_LOADING,
	GAME_STARTED,
	GAME_ENDED
}
