/*
 * Displays a stage's localized sentence with each keyword wrapped in rich-text tags for its found
 * or not-found style. SetStage stores the stage, rebuilds the text and marks the keywords' items
 * active. OnItemFoundHandler rebuilds from the raw localized sentence, while SetFoundStyle
 * restyles one word inside the current text. SetStyle fills the shared _styleOpening and
 * _styleClosing fields, and each caller reads them straight after.
 */
using UnityEngine;
using UnityEngine.UI;

using SmartLocalization;

public class UIHOTextController : MonoBehaviour 
{
	public ParticleSystem PickParticle;

	#region Serialize fields

	[SerializeField]
	private Animator _anim;
	[SerializeField]
	private Text _textField;
	[SerializeField]
	private Color32 _notFoundWordColor = Color.yellow;
	[SerializeField]
	private bool _notFoundWordBold = false;
	[SerializeField]
	private bool _notFoundWordItalic = false;
	[SerializeField]
	private bool _notFoundWordUpper = false;
	[SerializeField]
	private Color32 _foundWordColor = Color.white;
	[SerializeField]
	private bool _foundWordBold = false;
	[SerializeField]
	private bool _foundWordItalic = false;
	[SerializeField]
	private bool _foundWordUpper = false;

	#endregion

	private HOText.HOTextStage _currentStage;

	private string _styleOpening = string.Empty;
	private string _styleClosing = string.Empty;
	
	private string _currentText = string.Empty;
	
	private void SetStyle(bool found)
	{
		_styleOpening = string.Empty;
		_styleClosing = string.Empty;
		
		if (found)
		{
			_styleOpening += "<color="+ HexConverter(_foundWordColor) +">";
			if(_foundWordBold) _styleOpening += "<b>";
			if(_foundWordItalic) _styleOpening += "<i>";
			if(_foundWordItalic) _styleClosing += "</i>";
			if(_foundWordBold) _styleClosing += "</b>";
			_styleClosing += "</color>";
		}
		else
		{
			_styleOpening += "<color="+ HexConverter(_notFoundWordColor) +">";
			if(_notFoundWordBold) _styleOpening += "<b>";
			if(_notFoundWordItalic) _styleOpening += "<i>";
			if(_notFoundWordItalic) _styleClosing += "</i>";
			if(_notFoundWordBold) _styleClosing += "</b>";
			_styleClosing += "</color>";
		}
	}

	public void SetStage(HOText.HOTextStage stage)
	{
		_currentStage = stage;
		// When the stage has keywords, RefreshKeyWord overwrites this style for each of them.
		SetStyle(false);
		OnItemFoundHandler();
        
		// Items are activated after the text is built. Null entries and entries without an item
		// are skipped here.
		for (int i = 0; i < stage.KeyWordItems.Count; i++)
		{
			var item = stage.KeyWordItems[i];
			if(item != null && item.Item != null)
				item.Item.Active = true;
		}

		_anim.Play("hoTextController_next");
	}
	
	public void OnItemFoundHandler()
	{
		_currentText = LocalizationManager.languageManager.GetTextValue (_currentStage.Text);

		for (int j = 0; j < _currentStage.KeyWordItems.Count; j++)
		{
			RefreshKeyWord(_currentStage.KeyWordItems[j]);
		}
	}
	
	private void RefreshKeyWord(HOText.HOKeyWordItem item)
	{
		SetStyle(item.Found);
		string word = LocalizationManager.languageManager.GetTextValue (item.KeyWord);
		// Replace changes every occurrence of the word, including inside longer words. For
		// example, when the word is found and _foundWordUpper is set, "apple" becomes
		// "<color=#FFFFFFFF>APPLE</color>".
		_currentText = _currentText.Replace(word, 
		                                   _styleOpening + ((item.Found && _foundWordUpper || !item.Found && _notFoundWordUpper) ? word.ToUpper() : word) + _styleClosing);
		
		_textField.text = _currentText;
	}
	
	public void SetFoundStyle(string wordLocslizedId)
	{
		SetStyle(true);
		string word = LocalizationManager.languageManager.GetTextValue (wordLocslizedId);
		
		// Searches for the word as the not-found style displayed it, so the old tags stay around
		// it and the new ones nest inside them. Unity rich text applies the innermost colour.
		_currentText = _currentText.Replace(_notFoundWordUpper ? word.ToUpper() : word, 
		                                    _styleOpening + (_foundWordUpper ? word.ToUpper() : word) + _styleClosing);
		
		_textField.text = _currentText;
	}

	public void SetText()
	{
	
	}
	
	string HexConverter(Color32 c)
	{
		return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", c.r, c.g, c.b, c.a);
	}
	
}
