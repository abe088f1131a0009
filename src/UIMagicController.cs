/*
 * On Start, shows each spell icon whose unlocking gamepoint is checked and hides the matching
 * empty-slot image; emptySlots needs at least two entries once the second spell is unlocked.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMagicController : MonoBehaviour {
    public GameObject first;
    public GameObject _second;
    public System.Collections.Generic.List<Image> emptySlots;
    public System.Collections.Generic.List<Image> effects;

    void Start() {
        if (GamepointManager.Instance.Checked("loc01_cs01")) {
            first.SetActive(true);
            emptySlots[0].enabled = false;
        }
        if (GamepointManager.Instance.Checked("loc06_zm05_add_item_second_spell")) {
            _second.SetActive(true);
            emptySlots[1].enabled = false;
        }
    }
}
