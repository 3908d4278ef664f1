/*
 * Shows one shared message box at a time. Every Show overload ends in the five-argument one, which
 * instantiates MessageBoxCanvas from Resources when none exists and fills it in. Calling Show
 * while a box is open reuses it and overwrites its text and callback. Ok_Click and Cancel_Click
 * close the box and report which button was pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// 提示框显示的按钮
/// </summary>
public enum UguiMessageButtonStyle
{
    Ok,
    OkAndCanel
}

/// <summary>
/// 点击的按钮
/// </summary>
public enum UguiMessageButton
{
    Ok,
    Cancel,
    /// <summary>
    /// OK is an alias with the same value as Ok.
    /// </summary>
    OK = Ok
}

public class UguiMessageBox : MonoBehaviour
{
    public static GameObject MessageBox;
    public Text Title;
    public Text Message;
    public Text OkText;
    public Text CancelText;
    public GameObject CancelBtn;
    UnityAction<UguiMessageButton> CallBack;

    /// <summary>
    /// 是否有提示框正在显示
    /// </summary>
    public static bool IsShow
    {
        get { return MessageBox != null; }
    }

    public void ShowBox(string title, string message, string[] buttons, UguiMessageButtonStyle style, UnityAction<UguiMessageButton> _CallBack)
    {
        Title.text = title;
        Message.text = message;
        // The buttons array needs at least two entries, and the cancel text is set even when that
        // button is hidden.
        OkText.text = buttons[0];
        CancelText.text = buttons[1];
        CancelBtn.SetActive(style == UguiMessageButtonStyle.OkAndCanel);
        CallBack = _CallBack;
    }

    public static void Show(string title, string message)
    {
        Show(title, message, UguiMessageButtonStyle.Ok, null);
    }

    public static void Show(string title, string message, UguiMessageButtonStyle style)
    {
        Show(title, message, style, null);
    }

    public static void Show(string title, string message, UguiMessageButtonStyle style, UnityAction<UguiMessageButton> CallBack)
    {
        // The default labels are "确定" and "取消".
        Show(title, message, new string[] { "确定", "取消" }, style, CallBack);
    }

    //显示提示框，点击按钮后关闭并回调
    public static void Show(string title, string message, string[] buttons, UguiMessageButtonStyle style, UnityAction<UguiMessageButton> CallBack)
    {
        if (MessageBox == null)
        {
            GameObject MBC = Instantiate(Resources.Load("MessageBoxCanvas")) as GameObject;
            MBC.name = "MessageBoxCanvas";
            MessageBox = MBC;
        }
        MessageBox.GetComponent<UguiMessageBox>().ShowBox(title, message, buttons, style, CallBack);
    }

    public void Ok_Click()
    {
        Close(UguiMessageButton.Ok);
    }

    public void Cancel_Click()
    {
        Close(UguiMessageButton.Cancel);
    }

    void Close(UguiMessageButton button)
    {
        // The static reference and the callback are cleared before the callback runs, so a
        // callback that calls Show gets a fresh box instead of the one being destroyed.
        UnityAction<UguiMessageButton> _CallBack = CallBack;
        CallBack = null;
        Destroy(MessageBox);
        MessageBox = null;
        if (_CallBack != null)
        {
            _CallBack(button);
        }
    }
}
