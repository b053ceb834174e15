/*
 * Exposes a label's text as the popup message and shows or hides the popup by activating its
 * object.
 */
using UnityEngine;

public class Popup : MonoBehaviour {

    public UILabel messageLabel;


    public string message
    {
        get { return messageLabel.text; }
        set { messageLabel.text = value; }
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
