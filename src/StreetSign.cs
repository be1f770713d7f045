using System;
using UnityEngine;

public class StreetSign : MonoBehaviour
{
	public TextMesh theText;
	public string[] namesList;

	/// <summary>
	/// Shared by every sign, sized to fit the longest list of any sign that has started.
	/// </summary>
	static bool[] nameUsed;

	void Start()
    {
		if (nameUsed == null || nameUsed.Length < namesList.Length)
		{
			Array.Resize(ref nameUsed, namesList.Length);
		}

		SetText();
	}

	void SetText()
    {
		// Each call appends a suffix to every entry of this sign's own list.
		for(int i = 0; i < namesList.Length; i++)
		{
			int type = UnityEngine.Random.Range(0, 10);
			if (type < 5)
				namesList[i] += "  St";
			else
				namesList[i] += "  Rd";
		}

		// The upper bound is excluded, so the last name in the list is never shown.
		int index = UnityEngine.Random.Range(0, namesList.Length - 1);
		nameUsed[index] = true;
		theText.text = namesList[index];
	}

	public static void Reset()
    {
		// Throws if no sign has started yet, since nameUsed is still null then.
		for(int i = 0;i< nameUsed.Length;i++)
			nameUsed[i] = false;
	}
}
