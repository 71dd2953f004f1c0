/*
 * Yes/no prompt: Initialize sets the message and adds the caller's actions as button listeners,
 * and Update makes Submit and Cancel fire those same button events.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ConfirmationPanel : Panel
{
    public Text infoTag;
    public Button yes;
    public Button no;

    public void Initialize(string info, UnityAction yesAction)
    {
        infoTag.text = info;
        // Listeners pile up across calls, because nothing removes earlier ones.
        yes.onClick.AddListener(yesAction);
    }
    public void Initialize(string info, UnityAction yesAction, UnityAction noAction)
    {
        infoTag.text = info;
        yes.onClick.AddListener(yesAction);
        no.onClick.AddListener(noAction);
    }

	void Update()
    {
		if (Manager.InputInfo.GetButtonDown("Submit"))
        {
            yes.onClick?.Invoke();
        }
		if (Manager.InputInfo.GetButtonDown("Cancel"))
        {
            no.onClick?.Invoke();
        }
    }
}
