/*
 * Passes toggle changes and clicks from UI callbacks on to C# event subscribers. With no
 * subscribers, the calls do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIEvent : MonoBehaviour
{
    public delegate void ToggleValueChangeEventHandler(Toggle Tog);

    public event ToggleValueChangeEventHandler OnToggleValueChange;

    public delegate void ClickEventHandler(GameObject Obj);

    public event ClickEventHandler OnClick;

    public void Toggle_ValueChange(Toggle Tog)
    {
        // An event with no handlers is null, so it is checked before it is raised.
        if (OnToggleValueChange != null)
        {
            OnToggleValueChange(Tog);
        }
    }

    public void Click(GameObject Obj)
    {
        if (OnClick != null)
        {
            OnClick(Obj);
        }
    }
}
