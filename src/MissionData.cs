public enum missiontype {
	easy,
	normal,
	hard
}

/// <summary>
/// One row of the mission table. The active missions are copies, so finishing one never marks the table.
/// </summary>
public class MissionData : System.ICloneable {
	public string _key;
	public int _value;
	public missiontype _missiontype;
	public string _description;
	public bool _finish;

	public object Clone(){
		return MemberwiseClone();
	}
}
