// Stand-in for Unity's QualitySettings (engine): keeps the chosen quality level.
namespace UnityEngine
{
	public static class QualitySettings
	{
		static int level;

		public static void SetQualityLevel(int index, bool applyExpensiveChanges)
		{
			level = index;
		}

		public static int GetQualityLevel()
		{
			return level;
		}
	}
}
