/*
 * Holds one phase's rune buttons, reshuffles the correct one and toggles whether the runes can be
 * clicked.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShadowMGRunePhase : MonoBehaviour
{
	[SerializeField] private List<ShadowMGRune> runeList;
	
	/// <summary>
	/// Swaps the last rune flagged correct with a random other rune. It exchanges both their screen
	/// positions and their list slots, so the list order keeps matching the layout.
	/// </summary>
	public void Swap()
	{
		int correctPosId = -1;
		for (int i = 0; i < runeList.Count; i++)
		{
			if (runeList[i].IsCorrect)
				correctPosId = i;
		}

		System.Random random = new System.Random();
		int secondPos = -1;
		while (true)
		{
			secondPos = random.Next(runeList.Count);
			if (secondPos != correctPosId)
				break;
		}

		Vector3 tmpPos = runeList[correctPosId].transform.position;
		ShadowMGRune tmpRune = runeList[correctPosId];

		runeList[correctPosId].transform.position = runeList[secondPos].transform.position;
		runeList[correctPosId] = runeList[secondPos];

		runeList[correctPosId].transform.position = tmpPos;
		runeList[secondPos] = tmpRune;
	}
	/// <summary>
	/// Sets interactable on each rune's Button component.
	/// </summary>
	public void SetRunesActive(bool active)
	{
		foreach(ShadowMGRune rune in runeList)
			rune.GetComponent<UnityEngine.UI.Button>().interactable = active;
	}
}
