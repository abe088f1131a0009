/*
 * Rune column zoom for Loc_08: clicking the column cycles through rune images, and using the paper
 * item marks the column as ready. Once the paper flag is set, landing on rune _WinNum shows the
 * win images and sets _gamepointOnWin. After 0.6 s it then closes the zoom, fires _finishedRune
 * and asks _curLoc to check all runes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class RuneBase : ZoomBase
{
    [SerializeField] private ObjectFader _paperImage;
    [SerializeField] private string _gamepointPaperName;
    [SerializeField] private List<ObjectFader> _runesImg;
    [SerializeField] private string _bbtWithOutPaper;
    [SerializeField] private string _gamepointOnWin;
    [SerializeField] private ObjectFader _WinImage;
    [SerializeField] private int _WinNum;
    [SerializeField] private ObjectFader _WinImageLocation;
    [SerializeField] private ObjectFader _WinImage2Location;
    [SerializeField] private Loc_08 _curLoc;
    [SerializeField] public Button.ButtonClickedEvent _finishedRune; 
    [SerializeField]private ObjectFader _paper_icon;
    [SerializeField]private ObjectFader _column_icon;

    public ActionZoneBase zone;

    /// <summary>
    /// Index into _runesImg of the rune currently shown. It starts at 0 for each instance.
    /// </summary>
    int _curRune = 0;

    private void Start()
    {
        base.Start();
        // Restores the hand cursor when the paper was applied earlier.
        if (Gamepoint.Checked(_gamepointPaperName))
        {
            zone._cursor = CursorType.Hand;
        }
    }

    /// <summary>
    /// Every click on the column arrives here, and the item check decides between applying the
    /// paper and cycling the rune.
    /// </summary>
    public void UsePaper(string itemName)
    {
        if (CursorItem(itemName))
        {
            Gamepoint.Check(_gamepointPaperName);
            _paperImage.FadeInByTime(0.5f);
            _paper_icon.FadeInByTime(0.5f);
            UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
            AudioManager.Instance.CreateSoundAudioSource("audio/Location_3_paper", 0.8f, false);
            zone._cursor = CursorType.Hand;
            // The win is tested at once, so a column already showing the winning rune wins as soon
            // as the paper goes on.
            TestWin();
        }
        else
        {
            AudioManager.Instance.CreateSoundAudioSource("audio/Location_8_click_column_symbol", 0.8f, false);
            _runesImg[_curRune].FadeOutByTime(0.3f);
            // The index wraps around: with 4 images, index 3 advances to 0.
            if(_curRune < _runesImg.Count - 1)
            {
                _curRune++;
            }
            else
            {
                _curRune = 0;
            }

            _runesImg[_curRune].FadeInByTime(0.3f);
            if(!Gamepoint.Checked(_gamepointPaperName))
            {
                UIController.Instance.UIBBTController.ShowBBT(_bbtWithOutPaper);
            }
            else
            {
                TestWin();    
            }
        }
    }

    private void TestWin()
    {
        // _WinNum is 1-based, so _WinNum 3 wins at index 2.
        if(_curRune == _WinNum-1)
        {
            _WinImage.FadeInByTime(0.5f);
            Gamepoint.Check(_gamepointOnWin);
            _WinImageLocation.FadeInByTime(0.5f);
            _WinImage2Location.FadeInByTime(0.5f);
            _column_icon.FadeOutByTime(0.5f);
            AudioManager.Instance.CreateSoundAudioSource("audio/Location_8_rune_change", 0.8f, false);
            AddTimer(0.6f, () => {
                UIController.Instance.UiZoomController.ButtonCloseZoom();
                _finishedRune.Invoke();
                TestGlobalWin();

           });
        }
    }

    public void Zoom_Close()
    {
        UIController.Instance.UiZoomController.ButtonCloseZoom();
    }

    private void TestGlobalWin()
    {
        _curLoc.CheckWinAllRuns();
    }
}
