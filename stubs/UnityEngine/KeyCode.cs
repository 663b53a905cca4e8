// Stand-in for the Unity engine (UnityEngine): the keys the scripts read (Unity's numbers).
namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27,
		Space = 32,
		E = 101,
		F = 102,
		L = 108,
		O = 111,
		Keypad1 = 257,
		Keypad2 = 258,
		Keypad3 = 259,
		Keypad4 = 260,
		Keypad5 = 261,
		LeftShift = 304
	}
}
