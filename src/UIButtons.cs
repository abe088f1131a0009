/*
 * Controls the HUD buttons: ShowButtons and HideButtons toggle the left and right buttons
 * together. The map button is shown at start only when the "loc03_into_chek" game point is
 * checked. ButtonShowMap sets its visibility and plays a short pulse.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIButtons : MonoBehaviourEx
{
    [SerializeField] private GameObject _buttonMap;

    [SerializeField] private GameObject _left;

    [SerializeField] private GameObject _right;

    public GameObject _buttonTasks;

    public Animation _zoneBack;
    public GameObject _zoneBackHighlight;

    public void ShowButtons()
    {
        _left.SetActive(true);
        _right.SetActive(true);
    }

    public void HideButtons()
    {
        _left.SetActive(false);
        _right.SetActive(false);
    }

    void Start()
    {
        if (GamepointManager.Instance != null && GamepointManager.Instance.Checked("loc03_into_chek"))
            _buttonMap.SetActive(true);

        else
            _buttonMap.SetActive(false);
    }

    public void ButtonShowMap(bool setMap = true)
    {
        _buttonMap.SetActive(setMap);
        // Scales to 1.2 over 0.2 s, then back to 1 over 0.2 s. The pulse runs even when setMap is
        // false.
        _buttonMap.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.2f).OnComplete(() => { _buttonMap.transform.DOScale(Vector3.one, 0.2f); });
    }
}
