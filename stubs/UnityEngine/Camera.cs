// Stand-in for Unity's Camera (engine): keeps its settings, renders nothing.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		// The camera of the active object tagged "MainCamera"; a placeholder camera where the scene has none.
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera cam = go.GetComponent<Camera>();
					if ((object)cam != null && cam.enabled)
						return cam;
				}
				GameObject made = new GameObject("Main Camera");
				made.tag = "MainCamera";
				made.isPlaceholder = true;
				return made.AddComponent<Camera>();
			}
		}

		// The camera rendering right now; nothing renders here, so none.
		public static Camera current
		{
			get { return null; }
		}
	}
}
