// Stand-in for Unity's MonoBehaviour (engine): script base; coroutines. Messages are found by name (Engine).
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool enabledState;   // OnEnable sent, OnDisable not yet
		internal bool started;
		internal MessageTable messages;
		internal System.Action updateFn;
		internal System.Action lateUpdateFn;
		internal System.Action fixedUpdateFn;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			object result = Engine.CallByName(this, methodName, value, true);
			IEnumerator routine = result as IEnumerator;
			if (routine == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Engine.StartCoroutine(this, routine);
		}
	}
}
