/*
 * Fades a CanvasGroup window in and out, switching its input and two zone objects along with it,
 * and hands the chosen location name to the LocationSwitcher on open. Start fetches the
 * CanvasGroup and hides the zones, so OpenWindow must not run before Start.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UITeleportWindow : MonoBehaviour
{
    private string location;
    private CanvasGroup canvasGroup;

    [SerializeField]
    private LocationSwitcher locationSwitcher;
    [SerializeField]
    private Image locationImage;

    [SerializeField]
    private GameObject blockZone;

    [SerializeField]
    private GameObject goZone;

    void Start() {
        canvasGroup = GetComponent<CanvasGroup>();
        blockZone.SetActive(false);
        goZone.SetActive(false);
    }

    public void OpenWindow(string locName) {
        canvasGroup.DOFade(1, 0.5f);
        canvasGroup.interactable = true;
        canvasGroup.blocksRaycasts = true;
        blockZone.SetActive(true);
        goZone.SetActive(true);
        // CloseWindow leaves this name as set.
        locationSwitcher._locationName = locName;
    }

    public void CloseWindow() {
        canvasGroup.DOFade(0, 0.5f);
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;
        blockZone.SetActive(false);
        goZone.SetActive(false);
    }
}
