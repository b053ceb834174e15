/*
 * Static helpers show and hide a spinner panel and a popup found under the scene's UI Root object.
 * Each show call looks the child up by name, activates it and remembers it. Hide calls deactivate
 * only what was remembered and then clear it, so a hide with no successful show before it does
 * nothing.
 */
using UnityEngine;

/// <summary>
/// UIクラス
/// 
///     呼び出し： プレハブのインスタンスを作り出す。　UI.ShowSpinner();
/// </summary>
/// 
/// <remarks>
///     UIリストクラスを作成するのも良さそうだが、今回必要になるであろう機能に絞る。
/// </remarks>
public static class UI {

    // 分かりやすいようにUI.を付属させるために先に設計
    private static GameObject spinnerInstance;
    private static Popup popupInstance;

    public static void ShowSpinner()
    {
        Transform spinner = GameObject.Find("UI Root").transform.FindChild("SpinnerPanel");
        // A failed lookup clears any earlier reference, so a later HideSpinner leaves the old
        // panel alone.
        spinnerInstance = spinner ? spinner.gameObject : null;
        if (spinnerInstance)
        {
            spinnerInstance.SetActive(true);
        }
        else
        {
            Debug.LogWarning("Unable to find SpinnerPanel in scene");
        }
    }

    public static void HideSpinner()
    {
        if (spinnerInstance)
        {
            spinnerInstance.SetActive(false);
            spinnerInstance = null;
        }
    }

    public static void ShowPopup(string text = "")
    {
        Transform popup = GameObject.Find("UI Root").transform.FindChild("Popup");
        if(popup)
        {
            popupInstance = popup.GetComponent<Popup>();
            if(popupInstance)
            {
                popupInstance.message = text;
                popupInstance.Show();
                return;
            }
        }
        Debug.LogWarning("Unable to find Popup in scene");
    }

    public static void HidePopup()
    {
        if (popupInstance)
        {
            popupInstance.Hide();
            popupInstance = null;
        }
    }

}
