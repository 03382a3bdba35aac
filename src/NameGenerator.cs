/*
 * Builds random names from a text resource split on '@' into sections. Each section after the
 * first becomes a word list, and the header line of a section holds space-separated patterns such
 * as '0+2' that index those lists. Get loads the resource on first use, picks a random pattern,
 * and joins one random word from each indexed list with spaces.
 */
using UnityEngine;

[System.Serializable]
public class NamesList
{
	public string[] names;
	
	public void Init(string text)
	{
		string[] lines = text.Split('\n');
		
		this.names = new string[lines.Length-3];
		
		char[] trim = {' ', '\r'};
		
		for(int i = 0; i < this.names.Length; i++)
			this.names[i] = lines[i+1].TrimEnd(trim);
	}
	
	public string Get()
	{
		return names[Random.Range(0, names.Length)];
	}
}

[System.Serializable]
public class NameStructure
{
	public int[] index; 
		
	public void Init(string text)
	{
		string[] str = text.Split('+');
			
		index = new int[str.Length];
			
		for(int i = 0; i < index.Length; i++)
			index[i] = int.Parse(str[i]);
	}
}

[System.Serializable]
public class TwoStringArrays
{
	public string[] array1;
	public string[] array2;
			
	public TwoStringArrays(string[] arr1, string[] arr2)
	{
		array1 = arr1;
		array2 = arr2;
	}
}

public class NameGenerator : MonoBehaviour
{
	static NamesList[] names = null;
	static NameStructure[] data;
	static bool initialized = false;

	public static string Get()
	{		
		if(!initialized)
			Init();
		
		int randID = Random.Range(0, data.Length);		
		string txt = string.Empty;		
		NameStructure ns = data[randID];
			
		for(int i = 0; i < ns.index.Length; i++)
		{
			txt += names[ns.index[i]].Get();
				
			if(i < ns.index.Length-1)
				txt += " ";
		}
		
		return txt;
	}

	public static void Init()
	{
		if(initialized)
			return;
		
		// The flag is set before loading, so a failed load is not attempted again.
		initialized = true;
		
		string text = string.Empty;
		string path = "Localization/ShipNames";

        TextAsset txtAsset = (TextAsset)Resources.Load(path, typeof(TextAsset)); 
		
        if (txtAsset == null) 
        { 
			Debug.Log("Error cant load file :" + path);
            return; 
        } 
		
		text = txtAsset.text;
		
		SetNamesFromText(text);
	}
	
	public static void SetNamesFromText(string text)
	{
		string[] lines = text.Split('@');
			
		names = new NamesList[lines.Length-1];
			
		for(int i = 0; i < names.Length; i++)
		{
			names[i] = new NamesList();			
			names[i].Init(lines[i+1]);
		}
			
		int structureCount = 0;
		NameStructure[] tmp = new NameStructure[512];
			
		// Section l is word list l-1. The first header token is skipped, and each further token
		// becomes one pattern, so header 'x 0+1 2' adds '0+1' and '2'. The last section's header
		// is not read, and tmp holds at most 512 patterns before they are copied out at their
		// exact count.
		for(int l = 1; l < lines.Length-1; l++)
		{
			string[] subLines = lines[l].Split('\n');
				
			char[] trim = {' ', '\r'};
							
			subLines[0] = subLines[0].TrimEnd(trim);
				
			string[] separators = subLines[0].Split(' ');
				
			if(separators.Length > 1)
			{
				for(int s = 1 ; s < separators.Length; s++ )
				{
					tmp[structureCount] = new NameStructure();
						
					tmp[structureCount].Init(separators[s]);
					structureCount++;
				}
			}
		}
			
		data = new NameStructure[structureCount];
		
		for(int d = 0; d < structureCount; d++)
			data[d] = tmp[d];
	}
}
