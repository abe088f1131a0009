/*
 * Holds the hidden-object list's item slots and the two label colours that the slots read. Start
 * sets the grid cell width to _iPadCellSize on 4:3 screens, and SetItemsToSearch hands items to
 * slots by index.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using SmartLocalization;

public class UIHOController : MonoBehaviour 
{
	public GameObject PickEffect;
	public ParticleSystem PickParticle;

	#region Serialize fields

	[SerializeField]
	private GridLayoutGroup _group;
	[SerializeField]
	private List<UIHOItemSlot> _textLabels;
	[SerializeField]
	private Color _notFoundWordColor = Color.yellow;
	[SerializeField]
	private Color _foundWordColor = Color.white;
	[SerializeField]
	private int _iPadCellSize = 130;

	#endregion

	public List<UIHOItemSlot> TextLabels()
	{
		return _textLabels;
	}

	#region Properties

	public Color NotFoundWordColor
	{
		get
		{
			return _notFoundWordColor;
		}
	}

	public Color FoundWordColor
	{
		get
		{
			return _foundWordColor;
		}
	}

	#endregion

	void Start()
	{
		if(AspectRatio.GetAspectRatio(Screen.width, Screen.height) == new Vector2(4,3))
			_group.cellSize = new Vector2(_iPadCellSize, _group.cellSize.y);
	}

	/// <summary>
	/// Pairs items with slots by index. With five slots and three items, slots 0–2 get items 0–2
	/// and slots 3–4 are hidden; items beyond the slot count are never shown.
	/// </summary>
	public void SetItemsToSearch(List<HOItemDefault> items)
	{
		for (int i=0; i<_textLabels.Count; i++)
		{
			if (i<items.Count)
			{
				_textLabels[i].CurrentHoItem = items[i];
				_textLabels[i].gameObject.SetActive(true);
			}
			else
			{
				_textLabels[i].gameObject.SetActive(false);
			}
		}
	}
}
