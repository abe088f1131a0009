/*
 * Shows one hidden-object item's name and recolours it when the item becomes active. Setting
 * CurrentHoItem moves the slot's OnActivate handler from the old item to the new one, plays the
 * show or hide animation, and sets the item's back-reference to this slot. The colours come from
 * UIController.Instance.UIHOController.
 */
using UnityEngine;
using UnityEngine.UI;

using SmartLocalization;

public class UIHOItemSlot : MonoBehaviour 
{
	#region Serialize fields

	[SerializeField]
	private Text _itemNameText;
	[SerializeField]
	private Animator _anim;
	[SerializeField]
	private HOItemDefault _currentHOItem;

	#endregion

	// The handler added to the current item, removed again when the slot is given another item.
	private System.Action _onActivate;

	public void ShowAnim()
	{
		_anim.Play("hoDefaultController_show");
	}

	public void HideAnim()
	{
		_anim.Play("hoDefaultController_hide");
	}

	public Text Text()
	{
		return _itemNameText;
	}

	public void SetText(string text)
	{
		_itemNameText.text = text;
	}

	#region Properties

	public HOItemDefault CurrentHoItem 
	{
		get 
		{
			return _currentHOItem;
		}
		set 
		{
			// Removing the handler first stops a replaced item from recolouring this slot later.
			if (_currentHOItem != null)
				_currentHOItem.OnActivate -= _onActivate;

			if (value == null)
			{
				_anim.Play("hoDefaultController_hide");
				_currentHOItem = value;
				return;
			}

			_anim.Play("hoDefaultController_show");

			_currentHOItem = value;

			if (_currentHOItem.Active != true)
			{
				_itemNameText.color = UIController.Instance.UIHOController.NotFoundWordColor;
				// The handler reads the colour through UIController.Instance when it fires.
				_onActivate = delegate {
					_itemNameText.color = UIController.Instance.UIHOController.FoundWordColor;
				};
				_currentHOItem.OnActivate += _onActivate;
			}
			else
			{
				_itemNameText.color = UIController.Instance.UIHOController.FoundWordColor;
			}

			_currentHOItem.CurrentItemSlot = this;
			_itemNameText.text = _currentHOItem.TextId();
		}
	}

	#endregion

	/// <summary>
	/// Needs an item to be assigned, since it calls TextId on it directly.
	/// </summary>
	public void ChangeLabelText()
	{
		_itemNameText.text = _currentHOItem.TextId();
	}
}
