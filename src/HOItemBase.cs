/*
 * Pickable hidden-object item built on an action zone. OnPickAction plays the click sound and
 * raises OnPick, which the scenes use to count finds. Hide removes the item and fades its linked
 * objects, and the overridden zone checks change Active only while the object itself is active.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HOItemBase : ActionZoneBase
{
    public event Action OnPick = delegate { };

    public void OnPickAction()
    {
        AudioManager.Instance.CreateSoundAudioSource("audio/HO_Click_General", 0.8f, false);
        OnPick();
    }

    public void Hide()
    {
        // The item is deactivated first; the faders are separate objects that fade out over 0.1
        // seconds.
        gameObject.SetActive(false);
        foreach (ObjectFader fader in _objectsToFadeOnPick)
        {
            fader.FadeOutByTime(0.1f);
        }
    }

    public void RecycleObject()
    {
        gameObject.SetActive(false);
    }

	[SerializeField]
	private List<ObjectFader> _objectsToFadeOnPick;

	public Transform PivotPoint
	{
		get { return _pivotPoint; }
	}
	[HideInInspector]
	[SerializeField]
    private Transform _pivotPoint;

    [SerializeField]
    [HideInInspector]
    protected Animator _anim;
	public Animator Anim { get { return _anim; } }

    public List<ObjectFader> ObjectsToFadeOnPick
    {
        get { return _objectsToFadeOnPick; }
    }

    public override void Start()
    {
        base.Start();
        // The Animator is fetched after base.Start and replaces any serialized reference.
        _anim = GetComponent<Animator>();
    }

    protected override void CheckZoneForEnabled()
    {
        // Active becomes true once matches reach the list length, e.g. [A, B] with A and B
        // checked. Duplicates in the checked list count extra, and an inactive object is left
        // unchanged.
        int countEn = 0;
        foreach (string strEn in _enableGamepoints)
        {
            foreach (string strCheckEn in ProfileManager.Instance.CurrentProfile.checkedGamepoints)
            {
                if (strCheckEn == strEn)
                {
                    countEn++;
                    if (countEn == _enableGamepoints.Count)
                    {
                        if (gameObject.activeSelf)
                        {
                            Active = true;
                        }
                    }
                }
            }
        }
    }

    protected override void CheckZoneForDisabled()
    {
        int countDis = 0;
        foreach (string strDis in _disableGamepoints)
        {
            foreach (string strCheckDis in ProfileManager.Instance.CurrentProfile.checkedGamepoints)
            {
                if (strCheckDis == strDis)
                {
                    countDis++;
                    if (countDis == _disableGamepoints.Count)
                    {
                        if (gameObject.activeSelf)
                        {
                            Active = false;
                        }
                    }
                }
            }
        }
    }
}
