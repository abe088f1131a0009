/*
 * Sets up a minigame scene: it starts the background loop, marks the minigame as standard and
 * enters it with the help text, passing a callback that ends the ShadowMGController game. The hint
 * handler ends the same game directly when Loc_08_MG is loaded, and ExitMG leaves through the UI
 * controller.
 */
using UnityEngine;
using System;
using SmartLocalization;

public class Loc_08_mg : MinigameBase
{
    [SerializeField]
    private ShadowMGController _curMG;
    [SerializeField]
    private string _HelpText;

    protected void Start()
    {
        base.Start();
        AddTimer(0.05f, () =>
        {
            AudioManager.Instance.CreateRepeatableAudioSource("audio/Loc_08_mg_back", 0f, 0f, 0f, 1f);
        });
        UIController.Instance.UIMGController.IsStandartMG = true;
        UIController.Instance.UIMGController.MinigameEnter(_HelpText, () =>
        {
            _curMG.EndMG();
        }, 4);
    }

    protected override void Hint(object sender, EventArgs e)
    {
        if (Application.loadedLevelName == "Loc_08_MG")
        {
            _curMG.EndMG();
        }
    }

    public void ExitMG()
    {
        UIController.Instance.UIMGController.MinigameExit();
    }
}
