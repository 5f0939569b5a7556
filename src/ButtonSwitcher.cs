/*
 * Keeps two buttons mutually exclusive: showing one hides the other, and showing a button also
 * sends its configured message to a target object.
 */
using System;
using UnityEngine;

[Serializable]
public class ObjectMessage
{
    public GameObject button;
    public bool IsActive;
    public GameObject SendTo;
    public string MessageToSend;

    /// <summary>
    /// Only activation sends the message; DontRequireReceiver avoids an error when the target has
    /// no matching method.
    /// </summary>
    public void ActiveMe(bool doit)
    {
        if (doit)
        {
            IsActive = true;
            button.SetActive(true);
            if (SendTo != null)
            {
                SendTo.SendMessage(MessageToSend, SendMessageOptions.DontRequireReceiver);
            }
        }
        else
        {
            IsActive = false;
            button.SetActive(false);
        }
    }
}

public class ButtonSwitcher : MonoBehaviour
{
    public ObjectMessage button1;
    public ObjectMessage button2;

    public void SetButton1()
    {
        button1.ActiveMe(true);
        button2.ActiveMe(false);
    }

    public void SetButton2()
    {
        button1.ActiveMe(false);
        button2.ActiveMe(true);
    }

    /// <summary>
    /// Decides from button1's IsActive flag, which only ActiveMe and the inspector set, so it can
    /// differ from the object's real active state.
    /// </summary>
    public void SwitchButtons()
    {
        if (button1.IsActive)
        {
            button1.ActiveMe(false);
            button2.ActiveMe(true);
        }
        else
        {
            button1.ActiveMe(true);
            button2.ActiveMe(false);
        }
    }
}
