/*
 * Shows one shared, self-closing notice. Show creates NoticeBoxCanvas from Resources or reuses the
 * open one. ShowBox sets the text and restarts the timer, and IClose then destroys the notice and
 * clears the static reference.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UguiNoticeBox : MonoBehaviour
{
    public static GameObject NoticeBox;
    public Text Message;

    public void ShowBox(string message, float time)
    {
        Message.text = message;
        // Without this, an earlier timer could close a newer message early. For example, with a 2
        // s notice and another shown 1.5 s later, the second would close after only 0.5 s.
        StopAllCoroutines();
        StartCoroutine(IClose(time));
    }

    IEnumerator IClose(float time)
    {
        yield return new WaitForSeconds(time);
        Destroy(NoticeBox);
        NoticeBox = null;
    }

    //显示提示信息，到时间后自动关闭
    public static void Show(string message, float time = 2f)
    {
        if (NoticeBox == null)
        {
            GameObject NBC = Instantiate(Resources.Load("NoticeBoxCanvas")) as GameObject;
            NBC.name = "NoticeBoxCanvas";
            NoticeBox = NBC;
        }
        NoticeBox.GetComponent<UguiNoticeBox>().ShowBox(message, time);
    }
}
