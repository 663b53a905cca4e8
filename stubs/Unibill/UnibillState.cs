// Stand-in for Unibill (UnibillState): how initialisation went.
public enum UnibillState
{
	SUCCESS
}
