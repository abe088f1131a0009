/*
 * Runs a three-step zoom: click the shield, cast the light spell on it, then take the shield.
 * ClickLightShield swaps the plain shield faders. UseLightSpell locks control, spawns a copy of
 * the MagicLight effect and fades in the lit shield. ItemLightShield fades both shields out and
 * closes the view. Start re-arms _lightzone when the view reopens between the click and the spell.
 * Hint follows the same three gamepoints in order.
 */
using System;
using UnityEngine;

public class ZT_Light_Shield : ZoomBase
{
    [UnityEngine.SerializeField]
    private string _useSpellLight;

    [UnityEngine.SerializeField]
    private ObjectFader _fadeInObjectlightShield;

    [UnityEngine.SerializeField]
    private ObjectFader _fadeOutShield;

    [UnityEngine.SerializeField]
    private ObjectFader _fadeInShield;

    [UnityEngine.SerializeField]
    private ActionZoneBase _lightzone;

    /// <summary>
    /// Bubble text shown when the spell is used with the wrong cursor item.
    /// </summary>
    [UnityEngine.SerializeField] private string _clickBBTspell = "loc03_zm04_UseBoothKey_none";

    private void Start()
    {
        base.Start();
        // _lightzone is switched on only here, 0.5 s after opening, and only between the click and
        // the spell.
        if (this.Gamepoint.Checked("zt_light_shield_click_light_shield") &&
            !this.Gamepoint.Checked("zt_light_shield_use_spell"))
        {
            AddTimer(0.5f, () =>
            {
                _lightzone.Active = true;
            });
        }
    }

    public void ClickLightShield(string _gamepoint)
    {
        this.Gamepoint.Check(_gamepoint);
        _fadeOutShield.FadeOutByTime(0.5f);
        _fadeInShield.FadeInByTime(0.5f);
    }

    public void UseLightSpell(string _itm)
    {
        if (CursorItem(_itm))
        {
            // Timeline: at 0 s control is locked and the effect spawns. At 1.5 s the lit shield
            // fades in over 0.5 s. At 3 s control returns.
            UIController.Instance.controlEnabled = false;
            AddTimer(3, () =>
            {
               UIController.Instance.controlEnabled = true;
            });
            AddTimer(1.5f, () => { _fadeInObjectlightShield.FadeInByTime(.5f); });
            // A copy of the MagicLight template is created and activated, so the template under
            // the canvas stays as it is.
            GameObject magicLightEffect = Instantiate(UIController.Instance.transform.transform.FindChild("Canvas/Effects/MagicLight").gameObject);
            AudioManager.Instance.CreateSoundAudioSource("audio/ZT_Light_Shield_use_light_spell", 0.8f);
            magicLightEffect.SetActive(true);
            // The held spell is dropped with a null target rather than destroyed, unlike the items
            // in the other zooms.
            UIController.Instance.UIInventoryController.CurrentPickedObject.Drop(null);
            this.Gamepoint.Check(_useSpellLight);
        }
        else
        {
            UIController.Instance.UIBBTController.ShowBBT(_clickBBTspell);
        }
    }

    /// <summary>
    /// Fades out both shield faders over 0.3 s, then closes the zoom at 0.5 s, after the fades have
    /// ended.
    /// </summary>
    public void ItemLightShield(string _gamepoint)
    {
        this.Gamepoint.Check(_gamepoint);
        _fadeInObjectlightShield.FadeOutByTime(0.3f);
        _fadeInShield.FadeOutByTime(0.3f);
        AddTimer(0.5f, () =>
        {
            UIController.Instance.UiZoomController.ButtonCloseZoom();
            ZoomToolItem.DestroyItem();
        });
    }

    protected override void Hint(object sender, EventArgs e)
    {
        if (UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject && gameObject && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject.name == gameObject.name)
        {
            // Once all three gamepoints are set, no hint is given.
            if (!this.Gamepoint.Checked("zt_light_shield_click_light_shield"))
            {
                UIHintController.Instance.Hint("Click_light_shield");
            }
            else if (!this.Gamepoint.Checked("zt_light_shield_use_spell"))
            {
                UIHintController.Instance.HintMagic("SPELL_light");
            }
            else if (!this.Gamepoint.Checked("zt_light_shield_item_light_shield"))
            {
                UIHintController.Instance.Hint("ITEM_light_shield");
            }
        }
    }
}
