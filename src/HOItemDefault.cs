/*
 * Picks a hidden-object item on click: Pick records the item's name in the current profile under
 * the scene's game point and saves, then plays the pick animation, sound and fades, and flies a
 * pick effect to the bound subtitle slot, if any. Clearing Active first makes later clicks do
 * nothing.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using SmartLocalization;
using UnityEngine;

/// <summary>
/// HO игровой предмет - загатка
/// </summary>
public class HOItemDefault : HOItemBase
{
    [SerializeField]
    string _textId; //ид текста субтитров на предмет

    [SerializeField]
    private SpriteRenderer _cover; //картинка на обложку предмета (датчик тыка)

    /// <summary>
    /// Set from outside through CurrentItemSlot; while it is null, Pick skips the fly-to-slot
    /// effect.
    /// </summary>
    private UIHOItemSlot _currentItemSlot; //ячейка с субтитрами к которой привязан предмет

    public UIHOItemSlot CurrentItemSlot
    {
        get { return _currentItemSlot; }
        set { _currentItemSlot = value; }
    }
    
    /// <summary>
    /// Resolves the localization key in _textId through the language manager to the subtitle text.
    /// </summary>
    public string TextId()
    {
        return LocalizationManager.languageManager.GetTextValue(_textId);
    }

    public override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// Выбор предмета, анимация взятия предмета, добавление предмета в инвентарь
    /// </summary>
    public virtual void Pick()
    {
        // Runs only when the cursor holds no inventory item and the item is still active.
        if (!HOBase.Instance.cursorItem && Active)
        {
            Active = false;

            // With no entry for this game point yet, as on the first pick in the scene, a new one
            // holding just this name is created; later picks append to it.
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
           
            // The rename comes after the save, so the profile keeps the original name.
            name = "PickedItem";

            // анимации на взятия
            if (Anim != null)
            {
                Anim.Play("HOItem_defaultItemPick");
            }
            else
            {
                // With no Animator cached, it is fetched from this object before playing.
                _anim = this.gameObject.GetComponent<Animator>();
                Anim.Play("HOItem_defaultItemPick");
            }

            //вырубаем автоматический датчик тыка            
            if (_cover != null)
            {
                _cover.enabled = false;
            }

            AudioManager.Instance.CreateSoundAudioSource("audio/ho_click_general", 0.8f, false);

            //любой вспомогательный объект для исчезания, бывает только на HODefault
            foreach (var item in ObjectsToFadeOnPick)
            {
                item.FadeOutByTime(0.1f);
            }

            // Draws the item above sprites that have a lower sorting order.
            GetComponent<SpriteRenderer>().sortingOrder = 1000;

            //эффект засасывания и перемещение в ячейку с субтитрами
            if (_currentItemSlot != null)
            {
                var effect = Instantiate(UIController.Instance.UIHOController.PickEffect);
                effect.transform.position = transform.position;
                effect.SetActive(true);
                Vector3 destination = _currentItemSlot.gameObject.transform.position;
                // The effect waits 0.5 s, then moves over 0.5 s to the slot's position.
                RunAction(Actions.Sequence.Create(Actions.Nop.Create(0.5f), Actions.MoveTo.Create(0.5f, destination, null)), effect, false);

                _currentItemSlot.CurrentHoItem = null;
            }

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
