/*
 * Shows a localized TextMesh only once profile gamepoint conditions are met. Awake applies the
 * inspector sorting layer and order to this object's MeshRenderer. Start fills the text from
 * text_id, hides the renderer, and creates a GamepointManager if none exists. It then subscribes
 * to CheckGamepoint and evaluates visibility once. Every later CheckGamepoint event re-runs the
 * same check against the current profile's checked gamepoints.
 */
using UnityEngine;
using SmartLocalization;
using System.Collections.Generic;

public class Note_text : MonoBehaviour {

	public int SortingOrder;

	public MeshRenderer text_obj;
	public string text_id;
	public List<SpriteRenderer> imagesList = new List<SpriteRenderer>();
	GamepointManager _gamepoint;

	public string SortingLayerName = "Default";

	[SerializeField]
	private List<string> _enableGamepoints;

	[SerializeField]
	private List<string> _disableGamepoints;


	void Awake()
	{
		GetComponent<MeshRenderer>().sortingLayerName = SortingLayerName;
		GetComponent<MeshRenderer>().sortingOrder = SortingOrder;
	}

	void Start()
	{
		text_obj = gameObject.GetComponent<MeshRenderer>();
		text_obj.enabled = false;
		gameObject.GetComponent<TextMesh>().text = SmartLocalization.LocalizationManager.languageManager.GetTextValue(text_id);

		if (!GamepointManager.Instance)
		{
			new GameObject("GamepointManager").AddComponent<GamepointManager>();
		}
		_gamepoint = GamepointManager.Instance;
		
		// Removing before adding leaves exactly one subscription even if Start runs again.
		_gamepoint.CheckGamepoint -= OnCheck;
		_gamepoint.CheckGamepoint += OnCheck;

		CheckForVisibility();
	}

	void OnDestroy()
	{
		// Unsubscribes so the long-lived manager stops calling into this destroyed object.
		_gamepoint.CheckGamepoint -= OnCheck;
	}

	void OnCheck(object sender, System.EventArgs e)
	{
		CheckForVisibility();
	}
	void OnUncheck(object sender, System.EventArgs e)
	{
		CheckForVisibility();
	}

	/// <summary>
	/// The renderer is switched on when every name in _enableGamepoints appears in the checked
	/// list. It is switched off when every name in _disableGamepoints does; because that check runs
	/// second, disable wins when both match. If neither list matches fully, the renderer keeps its
	/// current state. With an empty enable list the text is never shown by this method. For
	/// example, enable [a,b] with checked [b,a] counts 2 and shows the text.
	/// </summary>
	void CheckForVisibility()
	{
		int enableCount = 0;
		if (_enableGamepoints.Count > 0)
		{
			foreach (string enableName in _enableGamepoints)
			{
				foreach (string checkedName in ProfileManager.Instance.CurrentProfile.checkedGamepoints)
				{
					if (checkedName == enableName)
					{
						enableCount++;
						if (enableCount == _enableGamepoints.Count)
						{
							text_obj.enabled = true;
						}
					}
				}
			}
		}

		int disableCount = 0;
		if (_disableGamepoints.Count > 0)
		{
			foreach (string disableName in _disableGamepoints)
			{
				foreach (string checkedName in ProfileManager.Instance.CurrentProfile.checkedGamepoints)
				{
					if (checkedName == disableName)
					{
						disableCount++;
						if (disableCount == _disableGamepoints.Count)
						{
							text_obj.enabled = false;
						}
					}
				}
			}
		}

	}
}
