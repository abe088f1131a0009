/*
 * Picks a word item on click: Pick saves the item's name in the current profile under the scene's
 * game point, renames the object, plays the pick animation, fades helper objects, lifts its
 * sorting order and calls OnPickAction.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Просто анимированный игровой предмет - указатель на слово
/// </summary>
public class HOItemText : HOItemBase
{
    public override void Start()
    {
        base.Start();
    }
        
    /// <summary>
    /// Выбор предмета, анимация взятия предмета, добавление предмета в инвентарь
    /// </summary>
    public virtual void Pick()
    {
        // Gates on the collider being enabled rather than on Active, yet still clears Active so
        // further clicks stop in OnLeftPointerClick.
        if (!HOBase.Instance.cursorItem && gameObject.GetComponent<Collider2D>().enabled) //нет выбранного предмета в инвентаре, коллайдер на выключен
        {
            Active = false;

            // Creates this game point's entry on the first pick; otherwise the name is appended to
            // the existing entry.
            if (ProfileManager.Instance.CurrentProfile.Hogs.Count == 0
                || ProfileManager.Instance.CurrentProfile.Hogs.FirstOrDefault(x => x.hogId == HOBase.Instance.GamePointName) == null)
            {
                ProfileManager.Instance.CurrentProfile.Hogs.Add(new Hog(HOBase.Instance.GamePointName, new List<string> { name }));
                ProfileManager.Instance.CurrentProfile.SaveXml();
            }
            else
            {
                ProfileManager.Instance.CurrentProfile.Hogs.First(x => x.hogId == HOBase.Instance.GamePointName).AddToHog(name);
                ProfileManager.Instance.CurrentProfile.SaveXml();
            }

            name = "PickedItem";

            Anim.Play("HOItem_defaultItemPick");

            foreach (var item in ObjectsToFadeOnPick)
            {
                item.FadeOutByTime(0.1f);
            }

            GetComponent<SpriteRenderer>().sortingOrder = 1000;

            OnPickAction();
        }
    }
    public override void OnLeftPointerClick()
    {
        base.OnLeftPointerClick();
        if (!Active) return;

        Pick();
    }
}
