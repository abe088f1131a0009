using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class HOItemPair : HOItemBase
{
    private int _originalSortingOrder;
    
    private SpriteRenderer _sprite;

    private string _itemName;

    [SerializeField]
    private SpriteRenderer _cover; //картинка на обложку предмета (датчик тыка)

    public override void Start()
    {
        base.Start();
        _sprite = GetComponent<SpriteRenderer>();
        _itemName = name;
        // The original sorting order is kept so deselecting can restore it after the 1000 lift.
        _originalSortingOrder = _sprite.sortingOrder;
    }

    public override void OnLeftPointerClick()
    {
        base.OnLeftPointerClick();
        if (!Active) return;

        // A click only raises OnPick; HOPair decides whether this is a select, deselect or match.
        OnPickAction();
    }

    public void Select(bool select)
    {
        if (select)
        {
            _sprite.sortingOrder = 1000;
            // Selecting renames the object before any save, so Find saves the name kept at Start.
            name = "PickedItem";

            Anim.Play("HOItem_pairItemSelect");

            //вырубаем автоматический датчик тыка//
            if (_cover != null)
            {
                _cover.enabled = false;
            }
        }
        else
        {
            _sprite.sortingOrder = _originalSortingOrder;

            if (_cover != null)
            {
                _cover.enabled = true;
            }
            // "New State" returns the Animator to its idle state on deselect.
            Anim.Play("New State");
        }
    }

    public void Find()
    {
        if (!HOBase.Instance.cursorItem && Active)
        {
            Active = false;

            // The profile records the item's own name, kept at Start before any select renamed it.
            if (ProfileManager.Instance.CurrentProfile.Hogs.Count == 0
                || ProfileManager.Instance.CurrentProfile.Hogs.FirstOrDefault(x => x.hogId == HOBase.Instance.GamePointName) == null)
            {
                ProfileManager.Instance.CurrentProfile.Hogs.Add(new Hog(HOBase.Instance.GamePointName, new List<string> {_itemName}));
                ProfileManager.Instance.CurrentProfile.SaveXml();
            }
            else
            {
                ProfileManager.Instance.CurrentProfile.Hogs.First(x => x.hogId == HOBase.Instance.GamePointName).AddToHog(_itemName);
                ProfileManager.Instance.CurrentProfile.SaveXml();
            }

            name = "PickedItem";

            Anim.Play("HOItem_defaultItemPick");

            //вырубаем автоматический датчик тыка
            if (_cover != null)
            {
                _cover.enabled = false;
            }

            //любой вспомогательный объект для исчезания, бывает только на HODefault
            foreach (var item in ObjectsToFadeOnPick)
            {
                item.FadeOutByTime(0.1f);
            }

            GetComponent<SpriteRenderer>().sortingOrder = 1000;
        }
    }
}
