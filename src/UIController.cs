/*
 * A singleton that survives scene loads and holds the UI sub-controllers, cursor presets and pause
 * state. Awake keeps the first instance, destroys later copies and applies the profile's cursor
 * choice. Start sets difficulty, refills the inventory UI from the profile and reads a link from
 * streaming assets; the link is opened when the application quits. Each frame, Update drops a
 * carried item after a click off any zone and keeps the hint popup next to the mouse. TogglePause
 * freezes and resumes play through Time.timeScale and a fader overlay.
 */
using Assets.Scripts;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using Dijkstra;
using SmartLocalization;

public class UIController : MonoBehaviourEx
{
    /// <summary>
    /// Set by the first Awake. Other scripts, such as CursorsPreset, null-check it before use.
    /// </summary>
    public static UIController Instance = null;

    public EventSystem EventSystem;
    public UIFROGController UIFROGController;
    public UIMGController UIMGController;
    public UIInventoryController UIInventoryController;
    public UIMagicController UIMagicController;
    public UICutsceneController UICutsceneController;
    public UIDialogsController UIDialogsController;
    public UIZoomController UiZoomController;
    public UIBBTController UIBBTController;
    public UIHOController UIHOController;
    public UIHOTextController UIHOTextController;
    public UIHOPairController UIHOPairController;
    public UIHODiffController UIHODiffController;
    public UITaskController UITaskController;
    public ScreenFader ScreenFader;
    public GameObject Hud;
    public UIButtons UiButtons;
    public LocalizationManager LocalizationManager;
    public UITutorial UITutorial;

    [SerializeField] private GameObject _pauseFader;

    public CursorsPreset CursorsPreset; //курсоры из презета
    public CursorsPreset CursorsHardwarePreset; //курсоры из презета
    public Pathfind pathfind;
    public Canvas canvas;

    private string _survey;
    public RectTransform glint;

    [SerializeField] private RectTransform _popupRectTransform;
    [SerializeField] private Image _popupImage;
    [SerializeField] private Text _popupText;

    /// <summary>
    /// Converts screen pixels to a canvas 768 units high. At 1080 pixels it is about 0.711, so a
    /// mouse y of 540 becomes 384.
    /// </summary>
    public float CanvasScaler
    {
        get { return 768/(float)Screen.height; }
    }

    public bool paused = false;
    private bool _isClicked = false;
    public bool _isClickedOnZone = false;

    private bool _controlEnabled = true;
    private bool _glintEnabled = true;

    public bool controlEnabled
    {
        get {return _controlEnabled;}
        set {_controlEnabled = value;}
    }

    public bool GlintEnabled
    {
        get {return _glintEnabled;}
        set {_glintEnabled = value;}
    }

    private void Awake()
    {
        // The fader starts fully opaque; this runs before the duplicate check, so it runs on
        // copies too.
        ScreenFader.GetComponent<CanvasGroup>().alpha = 1;

        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            DestroyImmediate(gameObject);
        }

        // With the system cursor option on, the custom cursor is cleared. Otherwise the Default
        // cursor is applied through the preset's setter.
        if (ProfileManager.Instance.CurrentProfile.use_default_cursor)
            Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        else
            CursorsPreset.CurrentCursorType = CursorType.Default;
    }

    private void Start()
    {
        Difficulty.SwitchDifficulty();

        // Counts only non-null entries, so gaps are closed up: [A, null, B] puts A in slot 0 and B
        // in slot 1.
        int i = 0;

        foreach (var item in ProfileManager.Instance.CurrentProfile.InventoryList)
            if (item != null)
            {
                UIInventoryController.AddToInventory(item, i);
                i++;
            }

        string url = Constants.GetStreamingAssetsPath() + "/link.txt";

        StartCoroutine(LoadLink(url));
    }

    private void Update()
    {
        if (EventSystem.current == null)
            EventSystem.current = EventSystem;

        // Reads the click flag from the previous frame before it is reset below. A click is
        // therefore handled one frame later, and the item is dropped only if _isClickedOnZone is
        // false by then.
        if (_isClicked && !_isClickedOnZone)
            if (UIInventoryController.CurrentPickedObject != null)
            {
                UIInventoryController.CurrentPickedObject.Drop(null);
                _isClicked = false;
            }

        // Cleared every frame, so the flag only ever reflects the most recent frame's mouse-down.
        _isClicked = false;
        if (Input.GetMouseButtonDown(0))
        {
            _isClicked = true;
        }
        if (_popupRectTransform.gameObject.activeSelf)
        {
            // Mouse position scaled into canvas units, so the popup follows the pointer at any
            // resolution.
            _popupRectTransform.anchoredPosition = Input.mousePosition*CanvasScaler;

            // On the right side past x 683, the popup is mirrored so it extends to the left of the
            // pointer; the text gets the same flip.
            if (_popupRectTransform.anchoredPosition.x > 683)
            {
                _popupRectTransform.localScale = new Vector3(-1, 1, 1);
                _popupText.rectTransform.localScale = new Vector3(-1, 1, 1);
            }
            else
            {
                _popupRectTransform.localScale = Vector3.one;
                _popupText.rectTransform.localScale = Vector3.one;
            }

            // In the lower half (below y 384) the popup is raised 50 units above the pointer.
            if (_popupRectTransform.anchoredPosition.y < 384)
            {
                _popupRectTransform.anchoredPosition += new Vector2(0, 50);
            }
        }
    }

    public void GoTo(string locationName)
    {
        // Any open zoom is closed first, so it cannot stay open across the level change.
        if (UiZoomController.CurrentOpenedZoom != null)
            UiZoomController.ButtonCloseZoomControlDisabled();

        controlEnabled = false;

        // The level loads only after the fade finishes. Control is re-enabled after 2 s on a
        // separate timer, whether or not loading is done.
        ScreenFader.FadeIn(() =>
        {
            Application.LoadLevel(locationName);
        });

        AddTimer(2, () =>
        {
            controlEnabled = true;
        });
    }

    public void ShowPopUp(string text)
    {
        // Empty text, or an item being carried, hides the popup rather than showing a blank one.
        if (text == null || text == string.Empty || UIInventoryController.CurrentPickedObject != null)
        {
            _popupRectTransform.gameObject.SetActive(false);
        }
        else
        {
            _popupRectTransform.gameObject.SetActive(true);
            _popupText.text = SmartLocalization.LocalizationManager.languageManager.GetTextValue(text);

            // Keeps the width at 100 or more: a preferred width of 60 gives a 150-wide image, and
            // 240 gives 290, with 50 added for padding.
            float width = Mathf.Clamp(_popupText.preferredWidth, 100, _popupText.preferredWidth);

            _popupImage.rectTransform.sizeDelta = new Vector2(width + 50, _popupImage.rectTransform.sizeDelta.y);
        }
    }

    public void FadeOut(ArrayList go)
    {
    }

    public void ButtonMap()
    {
    }

    void OnApplicationFocus(bool focusStatus)
    {
        // Gaining focus while unpaused calls TogglePause, so returning to the window leaves the
        // game paused.
        if(!paused && focusStatus)
        {
                TogglePause();
        }
    }

    public void TogglePause()
    {
        // Resuming fades the overlay over 0.5 s, while pausing shows it at once. Setting
        // Time.timeScale to 0 stops scaled time, including Update-driven movement that uses it.
        if (paused)
        {
            paused = false;
            _pauseFader.GetComponent<CanvasGroup>().DOFade(0, 0.5f);
            _pauseFader.GetComponent<CanvasGroup>().blocksRaycasts = false;
            _pauseFader.GetComponent<CanvasGroup>().interactable = false;
            Time.timeScale = 1f;
        }
        else
        {
            paused = true;
            _pauseFader.GetComponent<CanvasGroup>().alpha = 1;
            _pauseFader.GetComponent<CanvasGroup>().blocksRaycasts = true;
            _pauseFader.GetComponent<CanvasGroup>().interactable = true;
            Time.timeScale = 0f;
        }
    } 

    /// <summary>
    /// Reads the file through WWW and waits until it has loaded. An empty result leaves _survey
    /// unchanged.
    /// </summary>
    IEnumerator LoadLink(string url) //грузит ссылку из файла
    {
        WWW data = new WWW(url);

        yield return data;

        string link = data.text;

        if (link != string.Empty)
        {
            _survey = link;
        }
    }

    /// <summary>
    /// Opens whatever link LoadLink stored, at the moment the application quits.
    /// </summary>
    private void OnApplicationQuit() //открывает загруженную ссылку
    {
        Application.OpenURL(_survey);
    }
}
