/*
 * Passes a Button handed to Button_Click on to every ButtonOnClick subscriber. Nothing happens
 * when there are no subscribers.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonClick : MonoBehaviour
{
    public delegate void ButtonClickEventHandler(Button Btn);

    public event ButtonClickEventHandler ButtonOnClick;

    public void Button_Click(Button Btn)
    {
        if (ButtonOnClick != null)
        {
            ButtonOnClick(Btn);
        }
    }
}
