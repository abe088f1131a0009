/*
 * Base behaviour for a hidden-object scene. Awake picks one HOBase component on the object to run:
 * the one with the lowest InstanceIndex whose gamepoint is not yet checked. Start records the
 * scene in the profile and saves it, hooks the hint event, hides the inventory and map button and
 * raises OnStart. Finish raises OnFinish, switches location and checks the gamepoint, and Exit
 * restores the inventory. Derived scenes use the helpers to play particles and fade images by
 * name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class HOBase : MonoBehaviourEx
{
	/// <summary>
	/// Empty delegates let OnStart and OnFinish be raised when nothing is subscribed.
	/// </summary>
	public event Action OnStart = delegate { };

	public event Action OnFinish = delegate { };

	public static HOBase Instance;

	public int InstanceIndex;

	public string GamePointName;

	[SerializeField]
	private LocationSwitcher _finishSwitcher;

	[SerializeField]
	private RuntimeAnimatorController _hoItemAnimatorController;

	[HideInInspector]
	public GameObject cursorItem;

	[HideInInspector]
	public List<GameObject> particlesList = new List<GameObject>();

	[HideInInspector]
	public List<GameObject> imagesList = new List<GameObject>();

	[HideInInspector]
	public List<GameObject> _zonesInScene = new List<GameObject>();

	/// <summary>
	/// Set when the component is constructed and set again in Start; Awake uses the
	/// construction-time value.
	/// </summary>
	protected GamepointManager Gamepoint = GamepointManager.Instance;

	private void Awake()
	{
		Instance = this;

		List<HOBase> hoBases = GetComponents<HOBase>().ToList();

		for (int i = 0; i < hoBases.Count; i++)
		{
			hoBases[i].enabled = false;
		}

		for (int i = 0; i < hoBases.Count; i++)
		{
			// First throws if no component has index i, so indices must run from 0 to count-1
			// without gaps. Example: indices 0 and 1 with gamepoint 0 checked enables component 1;
			// with both checked, all stay disabled.
			HOBase hoBase = hoBases.First(x => x.InstanceIndex == i);
			if (!Gamepoint.Checked(hoBase.GamePointName))
			{
				hoBase.enabled = true;
				break;
			}
		}

	}

	public virtual void Finish()
	{
		OnFinish();
		// The gamepoint is checked only after the OnFinish handlers run and the switcher is
		// triggered.
		_finishSwitcher.OnLeftPointerClick();
		Gamepoint.Check(GamePointName);
    }

	public virtual void Exit()
	{
		if (GamepointManager.Instance.Checked("loc03_into_chek"))
		{
			UIController.Instance.UiButtons.ButtonShowMap(true);
		}

		UIController.Instance.UIInventoryController.gameObject.SetActive(true);
	}

	private void OnDestroy()
	{
		UIHintController.Instance.HintEvent -= Hint;

	}

	public virtual void Start()
	{
		ProfileManager.Instance.CurrentProfile.currentScene = Application.loadedLevelName;
		ProfileManager.Instance.CurrentProfile.SaveXml();

		Gamepoint = GamepointManager.Instance;
		// Removing before adding keeps a single Hint subscription on the hint controller.
		UIHintController.Instance.HintEvent -= Hint;
		UIHintController.Instance.HintEvent += Hint;

		UIController.Instance.UIInventoryController.gameObject.SetActive(false);
		UIController.Instance.ScreenFader.FadeOut();
		UIController.Instance.UiButtons.ButtonShowMap(false);

		OnStart();
	}

	/// <summary>
	/// True only when an inventory object is picked and its name equals name.
	/// </summary>
	protected bool CursorItem(string name)
	{
		if ((UIController.Instance.UIInventoryController.CurrentPickedObject != null) && (UIController.Instance.UIInventoryController.CurrentPickedObject.name == name))
		{
			return true;

		}
		return false;

	}

	protected virtual void Hint(object sender, EventArgs e)
	{

	}

	protected void ParticleOn(string imgName)
	{
		// Acts only on the first object named imgName; each of its direct children must have a
		// ParticleSystem.
		foreach (GameObject particle in particlesList)
		{
			if (particle.name == imgName)
			{
				foreach (Transform childTrans in particle.transform)
				{
					childTrans.GetComponent<ParticleSystem>().Play();
				}
				particle.gameObject.GetComponent<ParticleSystem>().Play();
				break;
			}
		}
	}

	protected void ParticleOff(string imgName)
	{
		foreach (GameObject particle in particlesList)
		{
			if (particle.name == imgName)
			{
				foreach (Transform childTrans in particle.transform)
				{
					childTrans.GetComponent<ParticleSystem>().Stop();
				}
				particle.gameObject.GetComponent<ParticleSystem>().Stop();
				break;
			}
		}
	}

	protected void FadeIn(string imgName, float length)
	{
		foreach (GameObject image in imagesList)
		{
			if (image != null)
			{
				// Sprites are enabled before they fade from their current alpha to 1 over length
				// seconds.
				if (image.gameObject.name == imgName)
				{
					foreach (SpriteRenderer child in image.GetComponent<ImageVisibility>().imagesList)
					{
						child.enabled = true;
						child.DOFade(1f, length);
					}
					if (image.GetComponent<ImageVisibility>().image != null)
					{
						image.GetComponent<ImageVisibility>().image.enabled = true;
						image.GetComponent<SpriteRenderer>().DOFade(1f, length);
					}
					break;
				}
			}
		}
	}

	protected void FadeOut(string imgName, float length)
	{
		foreach (GameObject image in imagesList)
		{
			if (image != null)
			{
				if (image.gameObject.name == imgName)
				{
					foreach (SpriteRenderer child in image.GetComponent<ImageVisibility>().imagesList)
					{
						// Each renderer is disabled only when its fade completes, so it stays
						// visible while fading out.
						child.DOFade(0f, length).OnComplete(delegate
						{
							child.enabled = false;
						});
					}
					image.gameObject.GetComponent<SpriteRenderer>().DOFade(0f, length).OnComplete(delegate
					{
						if (image.GetComponent<ImageVisibility>().image != null)
						{
							image.GetComponent<ImageVisibility>().image.enabled = false;
						}
					});
					break;
				}
			}
		}
	}

	protected virtual void Update()
	{
		if (Input.GetKeyDown(KeyCode.F))//Skip current HO (Only for 'Cheater' and 'editor' Profiles)
		{
			// Profile names are compared exactly, and Finish is skipped when the gamepoint is
			// already checked.
			if (ProfileManager.Instance.CurrentProfile.name == "Cheater" || ProfileManager.Instance.CurrentProfile.name == "editor")
			{
				Debug.Log("Skipped HO");
				if (!Gamepoint.Checked(GamePointName))
				{
					Finish();
				}
			}
		}
	}
}
