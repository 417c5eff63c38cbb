// Stand-in for Unity's KeyCode (engine): the keys the game and host name, with Unity's values.
namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}
}
