/*
 * Wraps one mission data row as a league entry and exposes it read-only.
 */
using UnityEngine.UI;

public class fcLeague
{
	private fcDataInfoMission _raw_mission;

	public fcLeague(fcDataInfoMission raw_mission)
	{
		_raw_mission = raw_mission;
	}

	// 리그 정보
	public fcDataInfoMission p_raw_mission
	{
		get { return _raw_mission; }
	}
}
