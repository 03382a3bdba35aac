using System.Collections.Generic;

/// <summary>
/// The radio's queue of clips waiting to be played, first in first out.
/// </summary>
public class RadioList
{
	private List<string> list = new List<string>();

	/// <summary>
	/// A clip already waiting is not queued a second time.
	/// </summary>
	public void AddDifferent(string s)
	{
		if (!list.Contains(s)) list.Add(s);
	}

	public string Get()
	{
		string s = list[0];
		list.RemoveAt(0);
		return s;
	}

	public bool Empty() { return list.Count == 0; }

	public void Clear() { list.Clear(); }
}
