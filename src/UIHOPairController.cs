/*
 * Shows a localized sentence with a styled count between its two parts. Awake builds the rich-text
 * tags once. SetCount looks up both serialized parts as localization keys on every call, so they
 * must be keys present in the current language.
 */
using UnityEngine;
using UnityEngine.UI;

using SmartLocalization;

public class UIHOPairController : MonoBehaviour 
{
	#region Serialize fields

	[SerializeField]
	private Text _textField;
	[SerializeField]
	private bool _countBold = false;
	[SerializeField]
	private bool _countItalic = false;
	[SerializeField]
	private string _firstTextPart = "Find ";
	[SerializeField]
	private string _secondTextPart = " pairs on the scene.";
	[SerializeField]
	private Color32 _countColor = Color.yellow;

	#endregion

	string _styleOpening = string.Empty;
	string _styleClosing = string.Empty;
    
	/// <summary>
	/// Builds the style tags that SetCount puts around the count: colour, bold and italic.
	/// </summary>
	void Awake () 
	{
		_styleOpening = string.Empty;
		_styleClosing = string.Empty;
		
		_styleOpening += "<color="+ HexConverter(_countColor) +">";
		if(_countBold) _styleOpening += "<b>";
		if(_countItalic) _styleOpening += "<i>";
		if(_countItalic) _styleClosing += "</i>";
		if(_countBold) _styleClosing += "</b>";
		_styleClosing += "</color>";
	}

	public void SetCount(int count)
	{
		// Reads "<first> N <second>", with spaces added around the styled count.
		_textField.text = LocalizationManager.languageManager.GetTextValue (_firstTextPart) + " " 
			+ _styleOpening + count + _styleClosing + " " + LocalizationManager.languageManager.GetTextValue (_secondTextPart);
	}

	string HexConverter(Color32 c)
	{
		// Formats as #RRGGBBAA, two upper-case hex digits per channel; for example, (255,0,0,255)
		// gives "#FF0000FF".
		return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", c.r, c.g, c.b, c.a);
	}
	
}
