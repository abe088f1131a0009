/*
 * Plays a portal transition and then loads the named level. Play turns off player control and, if
 * a zoom is open, closes it and waits one second before running Effect. Effect plays the portal
 * sound, then either loads at once or shows the full-screen portal animation and loads when the
 * screen fade finishes.
 */
using UnityEngine;
using System.Collections.Generic;

public class TeleportEffect : MonoBehaviourEx
{
	[SerializeField]
	private List<GameObject> _objects;

	private void Start ()
	{
	}

	public void Play (string locName)
	{
        // Control stays off until the delayed callback in Effect turns it back on.
        UIController.Instance.controlEnabled = false;
		if (UIController.Instance.UiZoomController.CurrentOpenedZoom != null)
		{
            UIController.Instance.UiZoomController.ButtonCloseZoom();
            AddTimer(1f, () =>{
                Effect(locName);
            });
		}  
		else
		{
           Effect(locName);
		}
	}

    void Effect(string locName)
    {
        AudioManager.Instance.CreateSoundAudioSource("audio/Location_5_goto_Shadow_Realm", 0.8f, false);
        // Loc_08_1 skips the portal animation while the gamepoint is unchecked. In that case the
        // level loads straight away and control is not re-enabled here.
        if (locName == "Loc_08_1")
        {
            if (!GamepointManager.Instance.Checked("loc08_1_wow_moment"))
            {
                Application.LoadLevel(locName);
            }
            else
            {
                // Activates the extra objects alongside the animation. After 0.5 seconds control
                // returns and the screen fade starts; the level loads in the fade's completion
                // callback.
                GetComponent<Animator>().Play("PortalFullScreen");
                foreach (GameObject go in _objects)
                {
                    go.SetActive(true);
                }
                AddTimer(0.5f, () =>
                  {
                      UIController.Instance.controlEnabled = true;
                      UIController.Instance.ScreenFader.FadeIn(() => { Application.LoadLevel(locName); });
                      // Sets control on again one second later, after it was already enabled
                      // above.
                      AddTimer(1f, () =>
                      {
                          UIController.Instance.controlEnabled = true;
                      });
                  });
            }
        }
        else
        {
            GetComponent<Animator>().Play("PortalFullScreen");
            foreach (GameObject go in _objects)
            {
                go.SetActive(true);
            }
            AddTimer(0.5f, () =>
              {
                  UIController.Instance.controlEnabled = true;
                  UIController.Instance.ScreenFader.FadeIn(() => { Application.LoadLevel(locName); });
                  AddTimer(1f, () =>
                  {
                      UIController.Instance.controlEnabled = true;
                  });
              });
        }
    }
}
