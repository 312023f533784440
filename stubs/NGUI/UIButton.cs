// Stand-in for NGUI's buttons (UIButton, UIButtonMessage, UICheckbox): clicks arrive as the OnClick message.
using UnityEngine;

/// <summary>
/// Empty here; NGUI's UIButton tints its target widget on hover, press and disable.
/// </summary>
public class UIButton : MonoBehaviour
{
}

public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    void OnClick()
    {
        GameObject receiver = target != null ? target : gameObject;
        receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}

public class UICheckbox : MonoBehaviour
{
    public UISprite checkSprite;
    public GameObject eventReceiver;
    public string functionName;
    bool state;

    public bool isChecked
    {
        get { return state; }
        set
        {
            state = value;
            if (checkSprite != null) checkSprite.enabled = value;
        }
    }

    void OnClick()
    {
        isChecked = !isChecked;
        if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
            eventReceiver.SendMessage(functionName, isChecked, SendMessageOptions.DontRequireReceiver);
    }
}
