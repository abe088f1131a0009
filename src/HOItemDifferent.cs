using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using SmartLocalization;
using UnityEngine;

/// <summary>
/// На выбор из 2 HO игровых предметов, но здесь не логика выбора, 
/// а просто указатель на правильный вариант один из двух для HODifferent
/// </summary>
public class HOItemDifferent : HOItemBase
{
    [SerializeField]
    string _textId; //ид текста субтитров на предмет

    [SerializeField]
    private GameObject difference;
    private Animator diff_anim;

    [SerializeField]
    private HODifference DiffLogic;

    private UIHOItemSlot _currentItemSlot; //ячейка с субтитрами к которой привязан предмет

    public UIHOItemSlot CurrentItemSlot
    {
        get { return _currentItemSlot; }
        set { _currentItemSlot = value; }
    }
    
    public string TextId()
    {
        return LocalizationManager.languageManager.GetTextValue(_textId);
    }

    public override void Start()
    {
        base.Start();
        diff_anim = GetComponent<Animator>();
    }

    /// <summary>
    /// Выбор предмета как один из 2, анимирование одного выбранного 
    /// и загорание надписи на контроллере, добавление в инвентарь
    /// </summary>
    public virtual void Pick()
    {
        if (!HOBase.Instance.cursorItem && Active)
        {
            Active = false;

            // Same profile save as the other item kinds: the name is written before the rename
            // below.
            if (ProfileManager.Instance.CurrentProfile.Hogs.Count == 0
                || ProfileManager.Instance.CurrentProfile.Hogs.FirstOrDefault(x => x.hogId == HOBase.Instance.GamePointName) == null)
            {
                ProfileManager.Instance.CurrentProfile.Hogs.Add(new Hog(HOBase.Instance.GamePointName, new List<string> {name}));
                ProfileManager.Instance.CurrentProfile.SaveXml();
            }
            else
            {
                ProfileManager.Instance.CurrentProfile.Hogs.First(x => x.hogId == HOBase.Instance.GamePointName).AddToHog(name);
                ProfileManager.Instance.CurrentProfile.SaveXml();
            }

            name = "PickedItem";

            // Start must have run first, since diff_anim is only set there.
            diff_anim.Play("HOItem_diffItemFound");
            //анимация загорания надписи на контроллере
            DiffLogic.Recount();


        }
    }

    /// <summary>
    /// After 0.2 s the difference object and all its children move to layer 0.
    /// </summary>
    IEnumerator ChangeLayer()
    {
        yield return new WaitForSeconds(0.2f);
        difference.layer = 0;
        SetLayerRecursively(difference, 0);
    }

    /// <summary>
    /// Null objects and children are skipped, so a missing reference ends the walk quietly.
    /// </summary>
    private void SetLayerRecursively(GameObject obj, int newLayer)
    {
        if (null == obj)
        {
            return;
        }

        obj.layer = newLayer;

        foreach (Transform child in obj.transform)
        {
            if (null == child)
            {
                continue;
            }

            SetLayerRecursively(child.gameObject, newLayer);
        }
    }

    public override void OnLeftPointerClick()
    {
        base.OnLeftPointerClick();
        if (!Active) return;

        Pick();
    }
}
