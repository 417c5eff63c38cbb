/// <summary>
/// One entry of the mission catalogue. currentCount counts up to targetCount; a permanent mission
/// keeps its count across runs, the others start again each run.
/// </summary>
public class Mission
{
	public MissionType missionType;
	public int targetCount;
	public int currentCount;
	public bool isCompleted;
	public bool isPermanent;
	// A copy of currentCount taken when the menu starts.
	public int tmpVal;

	public Mission(MissionType missionType, int targetCount, bool isPermanent)
	{
		this.missionType = missionType;
		this.targetCount = targetCount;
		this.isPermanent = isPermanent;
	}
}
