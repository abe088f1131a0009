/*
 * Reveals a held item by detaching it from its parent and scaling it back to the size it had at
 * Start.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;

public class DialogController : MonoBehaviourEx
{
    public List<string> dialogs;
    public List<string> animationNames;
    [SerializeField]
    public string endAnimationName; 

    [SerializeField]
    private GameObject item;

    public int getItemOnStep;

    [SerializeField]
    private GameObject itemFlyToPos;

    private Vector3 itemBaseScale;

    public Button.ButtonClickedEvent _zoneMethod;

	void Start()
	{
        // Recorded so that ShowItem can tween the item back to this scale.
        itemBaseScale = item.transform.localScale;
    }

    public void AnimEnd()
    {
    }

	public void ShowItem()
	{
        // After SetParent(null), parent transforms no longer affect the item, and the scale tween
        // lasts one second.
        item.transform.SetParent(null);
        item.transform.DOScale(itemBaseScale,1);          
	}

    public void GetItem()
    {
    }

  
}
