using System;

/// <summary>
/// The daily mission's five-day streak. The first deadline is a day after the first start.
/// </summary>
[Serializable]
public class DailyMission
{
	public int currentDay = 1;
	public bool isActive = true;
	public DateTime timeForNextMission = DateTime.Now.AddHours(24);
}
