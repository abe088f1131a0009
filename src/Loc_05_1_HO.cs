/*
 * Chooses the hidden-object round from the HO1 win flag. Before the win, round 1 is shown with the
 * HOPair component enabled. After the win, round 0 is shown with the HODefault component enabled.
 * In both cases the other component is disabled.
 */
using UnityEngine;

public class Loc_05_1_HO : LocationBase
{
	[SerializeField]
	private GameObject _round_0;

	[SerializeField]
	private GameObject _round_1;

	[SerializeField]
	private GameObject _hoItem;

	private void Start()
	{
		base.Start();
		if (!base.Gamepoint.Checked("loc05_1_HO1_win"))
		{
			this._round_0.SetActive(false);
			this._round_1.SetActive(true);
			this._hoItem.GetComponent<HODefault>().enabled = false;
			this._hoItem.GetComponent<HOPair>().enabled = true;
		}
		else
		{
			this._round_1.SetActive(false);
			this._round_0.SetActive(true);
			this._hoItem.GetComponent<HODefault>().enabled = true;
			this._hoItem.GetComponent<HOPair>().enabled = false;
		}
	}
}
