/// <summary>
/// Holds a prefab ID, an eNation value and an addSilver amount, set all at once by the second
/// constructor.
/// </summary>
internal class IAPPlaneInfo {
	public string prefabID = string.Empty;
	public eNation nation;
	public int addSilver;
	
	public IAPPlaneInfo() {
	}

	public IAPPlaneInfo(string _prefabID, eNation _nation, int _addSilver) {
		nation = _nation;
		prefabID = _prefabID;
		addSilver = _addSilver;
	}
}
