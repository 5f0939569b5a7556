/*
 * Holds a mission index and a data ID string, with no behavior.
 */
using UnityEngine;

public class MissionCustomInfo
{
		public int IndexMission;
		public string IDData;
}
