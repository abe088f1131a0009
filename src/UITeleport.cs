using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class UITeleport : MonoBehaviourEx
{

    [SerializeField]
    private GameObject _levels;
    private string _level;

    public void ShowLevel(string name)
    {
        // The name must match a child of _levels, or Find returns null and the next line throws.
        // Every other child is hidden first so only one preview shows, and the hide timers of an
        // earlier Close are cancelled so they cannot hide this one.
        _level = name;
        StopAllCoroutines();
        foreach (Transform child in _levels.transform)
        {
            child.gameObject.SetActive(false);
        }
        GameObject go = _levels.transform.Find(name).gameObject;

        go.SetActive(true);
        go.GetComponent<Image>().DOFade(1, 0.5f);

        UIController.Instance.UIDialogsController.SwitchDialog(gameObject);
    }

    public void SelectLevel()
    {
        Debug.Log(_level);
        UIController.Instance.GoTo(_level);
        Close();

        AddTimer(0.5f, delegate
        {
            UIController.Instance.UIDialogsController.SwitchDialog(null);
        });
    }

    public void Close()
    {
        foreach (Transform child in _levels.transform)
        {
            Transform current = child;
            // A copy is taken per pass so each delayed callback hides its own child; the 0.4s
            // delay lets the closing play first.
            AddTimer(0.4f, delegate
            {
                current.gameObject.SetActive(false);
            });
        }
    }
}
