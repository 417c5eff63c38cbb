// Stand-in for Unity's Coroutine and yield instructions (engine): YieldInstruction, WaitForSeconds (scaled time).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait { Frame, Seconds, Other }

		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal Wait wait;
		internal double resumeTime;
		internal Coroutine waitingFor;
		internal int lastStepFrame = -1;
	}
}
