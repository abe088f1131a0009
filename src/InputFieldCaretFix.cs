/*
 * Focuses this object's InputField and activates it on start. If no caret object is assigned, it
 * waits 0.01 s, finds the child named "InputField Input Caret" and moves it to (fixX, fixY).
 */
using UnityEngine;
using UnityEngine.UI;

public class InputFieldCaretFix : MonoBehaviourEx
{
    public float fixX;
    public float fixY;
    public GameObject caret;

    private void Start()
    {
        GetComponent<InputField>().Select();
        GetComponent<InputField>().ActivateInputField();

        if (!caret)
            AddTimer(0.01f, () =>
            {
                caret = transform.FindChild("InputField Input Caret").gameObject;
                caret.GetComponent<RectTransform>().anchoredPosition = new Vector2(fixX, fixY);
            });
    }
}
