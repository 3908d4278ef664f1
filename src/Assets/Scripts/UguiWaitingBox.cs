/*
 * Single shared waiting dialog. The static Show methods instantiate the WaitingBoxCanvas prefab
 * once and keep it in WaitingBox; later calls reuse it by changing the message and callbacks. The
 * WWW overloads start IStartWWW, which waits for the request and runs the completion only while
 * WaitingComplete is still set, and ITimer, which accumulates frame time up to TimeOutSpeed and
 * then shows CloseBtn if a completion is still pending. Setting WaitingComplete to null cancels
 * pending callbacks. SelfClose runs WaitingClose, clears state and destroys the box, while Close
 * only destroys it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Events;

public class UguiWaitingBox : MonoBehaviour {

    /// <summary>
    /// IStartWWW and ITimer both test this for null, so clearing it cancels the pending callback
    /// and hides the close button.
    /// </summary>
    public UnityAction<WWW> WaitingComplete;
    public UnityAction WaitingClose;
    /// <summary>
    /// A static reference shared by all callers; null means no box is on screen.
    /// </summary>
    public static GameObject WaitingBox;
    public Text Message;
    /// <summary>
    /// 强制关闭控件
    /// </summary>
    public GameObject CloseBtn;
    /// <summary>
    /// 已等待的时间
    /// </summary>
    public float TimeOut;
    /// <summary>
    /// 强制关闭按钮何时显示
    /// </summary>
    public float TimeOutSpeed = 30;

    /// <summary>
    /// Guards against a second ITimer starting while one is already counting.
    /// </summary>
    bool IsStartTimer = false;

    public void ShowBox(string message)
    {
        // A plain message clears the completion so that an earlier request still loading will not
        // call back.
        WaitingComplete = null;
        Message.text = message;
    }

    public void ShowBox(string message, WWW wwwObject,UnityAction<WWW> _Complete)
    {
        Message.text = message;
        WaitingComplete = _Complete;
        StartCoroutine(IStartWWW(wwwObject, _Complete));
        if (!IsStartTimer)
        {
            StartCoroutine(ITimer());
        }
    }
    public void ShowBox(string message, WWW wwwObject, UnityAction<WWW> _Complete,UnityAction _WaitingClose)
    {
        Message.text = message;
        WaitingComplete = _Complete;
        WaitingClose = _WaitingClose;
        StartCoroutine(IStartWWW(wwwObject, _Complete));
        if (!IsStartTimer)
        {
            StartCoroutine(ITimer());
        }
    }

    IEnumerator IStartWWW(WWW NetworkObject, UnityAction<WWW> Complete)
    {
        yield return NetworkObject;
        // The callback that runs is the Complete captured when this request started, even if
        // WaitingComplete has since been replaced by a newer request.
        if (WaitingComplete!=null && Complete!=null)
        {
            Complete(NetworkObject);
        }
    }

    IEnumerator ITimer()
    {
        IsStartTimer = true;
        // TimeOut is not reset here, so a box reused after timing out leaves the loop at once; at
        // 0.02 s per frame, reaching 30 takes about 1500 frames.
        while (TimeOut < TimeOutSpeed)
        {
            TimeOut += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        // Plain-message boxes have no completion, so they never show the close button.
        if (WaitingComplete!=null)
        {
            CloseBtn.SetActive(true);
        }
        IsStartTimer = false;
    }

    //显示加载框，显示后需关闭
    public static void Show(string message)
    {
        if (WaitingBox == null)
        {
            GameObject MBC = Instantiate(Resources.Load("WaitingBoxCanvas")) as GameObject;
            MBC.name = "WaitingBoxCanvas";
            MBC.GetComponent<UguiWaitingBox>().ShowBox(message);
            WaitingBox = MBC;
        }
        else
        {
            // Reusing the box for a plain message drops any pending request's callback.
            WaitingBox.GetComponent<UguiWaitingBox>().WaitingComplete = null;
            WaitingBox.GetComponent<UguiWaitingBox>().Message.text = message;
        }
    }
    public static void Show(string message, WWW wwwObject, UnityAction<WWW> Complete)
    {
        if (WaitingBox == null)
        {
            GameObject MBC = Instantiate(Resources.Load("WaitingBoxCanvas")) as GameObject;
            MBC.name = "WaitingBoxCanvas";
            MBC.GetComponent<UguiWaitingBox>().ShowBox(message, wwwObject, Complete);
            WaitingBox = MBC;
        }
        else
        {
            WaitingBox.GetComponent<UguiWaitingBox>().Message.text = message;
            // The timer is restarted only while the close button is hidden; once shown, it stays
            // visible for later requests.
            if (!WaitingBox.GetComponent<UguiWaitingBox>().CloseBtn.activeSelf)
            {
                WaitingBox.GetComponent<UguiWaitingBox>().TimeOut = 0;
            }
            // Earlier IStartWWW coroutines keep running, so their own callbacks still fire as long
            // as WaitingComplete is not null.
            WaitingBox.GetComponent<UguiWaitingBox>().ShowBox(message, wwwObject, Complete);
        }
    }

    public static void Show(string message, WWW wwwObject, UnityAction<WWW> Complete,UnityAction WaitClose)
    {
        if (WaitingBox == null)
        {
            GameObject MBC = Instantiate(Resources.Load("WaitingBoxCanvas")) as GameObject;
            MBC.name = "WaitingBoxCanvas";
            MBC.GetComponent<UguiWaitingBox>().ShowBox(message, wwwObject, Complete, WaitClose);
            WaitingBox = MBC;
        }
        else
        {
            WaitingBox.GetComponent<UguiWaitingBox>().Message.text = message;
            if (!WaitingBox.GetComponent<UguiWaitingBox>().CloseBtn.activeSelf)
            {
                WaitingBox.GetComponent<UguiWaitingBox>().TimeOut = 0;
            }
            WaitingBox.GetComponent<UguiWaitingBox>().ShowBox(message, wwwObject, Complete,WaitClose);
        }
    }

    /// <summary>
    /// Runs the close callback, then destroys the shared instance, which also stops its coroutines.
    /// </summary>
    public void SelfClose()
    {
        if (WaitingClose!=null)
        {
            WaitingClose();
        }
        IsStartTimer = false;
        WaitingComplete = null;
        Destroy(WaitingBox);
        WaitingBox = null;
    }

    /// <summary>
    /// Unlike SelfClose, this neither runs WaitingClose nor clears the callbacks; the coroutines
    /// end only because the GameObject is destroyed.
    /// </summary>
    public static void Close()
    {
        if (WaitingBox != null)
        {
            Destroy(WaitingBox);
            WaitingBox = null;
        }
    }
}
