/*
 * Per-scene controller that other scripts reach through the static Instance set in Awake. Start
 * records the loaded level in the profile, saves it, applies the profile's inventory lock and
 * raises OnEnter. It then fades the screen, subscribes the overridable Hint handler and starts a
 * 10-second glint timer. The remaining helpers find scene objects by name in the registered lists
 * and tween their sprites, particles and texts. ZoomBase reads those same lists through Instance.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class LocationBase : MonoBehaviourEx
{
	[HideInInspector]
	public GameObject CurrentScene;
	[HideInInspector]
	public List<GameObject> imagesList = new List<GameObject>();
	[HideInInspector]
	public List<GameObject> particlesList = new List<GameObject>();
	[HideInInspector]
	public List<GameObject> _zonesInScene = new List<GameObject>();
    [HideInInspector]
    public List<GameObject> textList = new List<GameObject>();
    [HideInInspector]
	public GamepointManager Gamepoint = GamepointManager.Instance;
	
	/// <summary>
	/// Round-robin cursor into the glint candidates. It is kept between Glint calls so successive
	/// glints move through different zones.
	/// </summary>
	private int _glintNum = -1;
	public static LocationBase Instance;

	/// <summary>
	/// Both events start with an empty handler, so raising them with no subscribers does not throw.
	/// </summary>
	public event System.Action OnEnter = () => {};
	public event System.Action OnLeave = () => {};
	
	protected void Awake ()
	{
		Instance = this;
	}
	
	protected void Start ()
	{
        ProfileManager.Instance.CurrentProfile.currentScene = Application.loadedLevelName;
		ProfileManager.Instance.CurrentProfile.SaveXml ();
		UIController.Instance.UIInventoryController.Locked = ProfileManager.Instance.CurrentProfile.InventoryLocked;
		OnEnter();
		
		CurrentScene = gameObject;
		Gamepoint = GamepointManager.Instance;
		UIController.Instance.ScreenFader.FadeOut ();
		
		// Removing the handler before adding it keeps Hint from being subscribed twice if Start
		// runs against an already-subscribed handler.
		UIHintController.Instance.HintEvent -= Hint;
		UIHintController.Instance.HintEvent += Hint;
		AddTimer (10f, () => {
			Glint ();
		}, true);
	}

	public void AddHintEvent()
	{
		// There is no removal first, so calling this while Hint is already subscribed makes Hint
		// run twice per hint event.
		UIHintController.Instance.HintEvent += Hint;
	}
	
	private void Glint ()
	{
		if (!UIController.Instance.GlintEnabled) 
		{
			return;
		}

		List<ActionZoneBase> candidates = new List<ActionZoneBase>();
		
		foreach (var item in _zonesInScene)
		{
			if (item != null)
			{
				var zone = item.GetComponent<ActionZoneBase>();
				// GetComponent here expects every non-null registered zone object to carry an
				// ActionZoneBase.
				if (zone.glintEnabled && zone.Active)
				{
					candidates.Add(zone);
				}
			}
		}
		if (candidates.Count > 0)
		{
			// Tries each candidate at most once, starting after the last one glinted. With 3
			// candidates and _glintNum = 2, the index wraps to -1 and then becomes 0. The same
			// check also wraps an index left too large after the list shrinks.
			for (int i = 0; i < candidates.Count; i++)
			{
				if (_glintNum >= candidates.Count - 1)
				{
					_glintNum = -1;
				}

				_glintNum++;

				if (UIController.Instance.UiZoomController.CurrentOpenedZoom != null)
				{
					// While a zoom is open, only zones whose grandparent is that zoom's transform
					// can glint.
					if (candidates [_glintNum].transform.parent.parent == UIController.Instance.UiZoomController.CurrentOpenedZoom.transform)
					{
						GlintEffect (candidates [_glintNum].transform);
						break;
					}
				}
				else
				{
					// With no zoom open, a zone qualifies only if its grandparent has no ZoomBase;
					// Unity's bool conversion of a missing component is false.
					if (candidates [_glintNum].transform.parent.parent.GetComponent<ZoomBase> () == false)
					{
						GlintEffect (candidates [_glintNum].transform);
						break;
					}
				}
			}
		}
	}

	private void GlintEffect (Transform zone)
	{
		if (zone.GetComponent<ActionZoneBase> ().Active && zone.GetComponent<ActionZoneBase> ().glintEnabled)
		{
            Debug.Log("glint " + zone.name);
			var glintTransform = UIController.Instance.glint.transform;
			// Only the x and y of the zone are copied; the glint is always placed at z = 1.
			glintTransform.position = new Vector3(zone.position.x, zone.position.y, 1);
			// A half turn over 2 seconds, after which the rotation is snapped back to identity for
			// the next glint.
			glintTransform.DOLocalRotate(new Vector3(0, 0, 180), 2f, RotateMode.Fast).OnComplete(() => 
			{
				glintTransform.rotation = Quaternion.Euler(0, 0, 0);
			});
			// Grows to 1.5 over 1 second and then shrinks to zero over another second, so the
			// glint ends invisible.
			glintTransform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 1).OnComplete(() => 
			{
				glintTransform.DOScale(new Vector3(0f, 0f, 0f), 1);
			});
		}
	}
	
	protected ActionZoneBase Zone(string name)
	{
		GameObject zone = null;
		// The scan does not stop at a match, so with duplicate names the last registered object
		// wins; no match returns null.
		foreach (GameObject item in _zonesInScene)
		{
			if (item.name == name)
				zone = item;
		}
		if (zone != null)
			return zone.GetComponent<ActionZoneBase> ();
		else
			return null;
	}
	
	/// <summary>
	/// Empty hook that subclasses override to react to the hint controller's HintEvent.
	/// </summary>
	protected virtual void Hint(System.Object sender, System.EventArgs e)
	{
		
	}
	
	private void OnDestroy ()
	{
		// Unsubscribing here stops the hint controller from calling into a destroyed location.
		UIHintController.Instance.HintEvent -= Hint;
		OnLeave();
	}
	
	protected void ParticleOn(string imgName)
	{
		foreach (GameObject item in particlesList) 
		{
			if(item.name == imgName)
			{
				// Only direct children are visited, and each of them as well as the item itself
				// must have a ParticleSystem.
				foreach (Transform child in item.transform) 
				{
					child.GetComponent<ParticleSystem>().Play();
				}
                item.gameObject.GetComponent<ParticleSystem>().Play();
				break;
				
			}
		}
	}
	
	protected void ParticleOff(string imgName)
	{
		foreach (GameObject item in particlesList) 
		{
			if(item.name == imgName)
			{
				foreach (Transform child in item.transform) 
				{
					child.GetComponent<ParticleSystem>().Stop();
				}
                item.gameObject.GetComponent<ParticleSystem>().Stop();
				break;
			}
		}
	}
	
		protected void FadeIn(string imgName, float length)
	{
		foreach (GameObject item in imagesList)
		{
			if (item != null && item.gameObject.name == imgName)
			{
				foreach (SpriteRenderer child in item.GetComponent<ImageVisibility>().imagesList) 
				{
					// Renderers are enabled before fading up, mirroring FadeOut, which disables
					// them once alpha reaches 0.
					child.enabled = true;
					child.DOFade(1, length);
				}
				// The item's own SpriteRenderer is faded back only when ImageVisibility.image is
				// set.
				if (item.GetComponent<ImageVisibility>().image != null)
				{
					item.GetComponent<ImageVisibility>().image.enabled = true;
					item.GetComponent<SpriteRenderer>().DOFade(1, length);
				}
				break;
			}
		}
	}
	
	protected void FadeOut(string imgName, float length)
	{
		foreach (GameObject item in imagesList)
		{
			if (item != null && item.gameObject.name == imgName)
			{
				foreach (SpriteRenderer child in item.GetComponent<ImageVisibility>().imagesList) 
				{
					child.DOFade(0, length).OnComplete(()=>{child.enabled = false;});
				}
				// The item's own SpriteRenderer fades whether or not image is set; image is
				// disabled only after the tween completes.
				item.gameObject.GetComponent<SpriteRenderer>().DOFade(0, length).OnComplete(()=>{
					if (item.GetComponent<ImageVisibility>().image != null)
						item.GetComponent<ImageVisibility>().image.enabled = false;});
				break;
			}
		}
	}
    
    protected void FontFadeIn(string imgName)
    {
        foreach (GameObject item in textList)
        {
            if (item != null && item.gameObject.name == imgName)
            {
                if (item.GetComponent<HOFontVisibility>().text != null)
                {
                    // Text is enabled only when HOFontVisibility.text is set; otherwise the
                    // matching item is left untouched.
                    item.GetComponent<Text>().enabled = true;
                    item.GetComponent<Text>().DOFade(1, 0.5f);
                }
                break;
            }
        }
    }

    protected void FontFadeOut(string imgName)
    {
        foreach (GameObject item in textList)
        {
            if (item != null && item.gameObject.name == imgName)
            {
                // Dims the text to 0.3 alpha rather than hiding it, and leaves the Text enabled.
                item.gameObject.GetComponent<Text>().DOFade(0.3f, 0.5f);
                break;
            }
        }
    }

    protected void FontDeleteYellow(string imgName)
    {
        foreach (GameObject item in textList)
        {
            if (item != null && item.gameObject.name == imgName)
            {
                item.gameObject.GetComponent<Text>().DOColor(Color.white, 0.5f);
                break;
            }
        }
    }

    protected bool CursorItem(string name)
	{
		// Exact name match against the held item; returns false when nothing is held.
		if (UIController.Instance.UIInventoryController.CurrentPickedObject != null &&
			UIController.Instance.UIInventoryController.CurrentPickedObject.name == name)
			return true;
		return false;
	}
}
