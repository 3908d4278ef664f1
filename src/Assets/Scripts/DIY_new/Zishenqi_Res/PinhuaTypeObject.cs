/*
 * Detects a double click or tap on this object. Both the press and the release must raycast,
 * within 100 units on the Pinhua layer, onto a collider with this object's name. Two such releases
 * within 0.18 s call DIYProcess.Init.ShowPinhuaWindows with the object's name. Input is ignored
 * while the pointer is over UI.
 */
using UnityEngine;

/// <summary>
/// 拼花点击控制器
/// </summary>
public class PinhuaTypeObject : MonoBehaviour
{
    public PinhuaType Type;
    public float PinhuaCameraSize;

    private bool IsDown;
    private float TempTime;
    private Ray ray;
    private RaycastHit hit;

    private void Double_Click()
    {
        DIYProcess.Init.ShowPinhuaWindows(gameObject.name);
    }

    private void Update()
    {
        if (!IPointerOverUI.Instance.IsPointerOverUIObject()) //没有UI的交互
        {
            if (Input.GetMouseButtonDown(0))
            {
                // IsDown is reset on every press, so a press that misses this object cancels it.
                IsDown = false;
                ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hit, 100, 1 << LayerMask.NameToLayer("Pinhua")))
                {
                    if (hit.collider.name == name) //射线打中的名字是自身
                    {
                        IsDown = true;
                    }
                }
            }
            if (Input.GetMouseButtonUp(0))
            {
                if (IsDown)
                {
                    IsDown = false;
                    ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    if (Physics.Raycast(ray, out hit, 100, 1 << LayerMask.NameToLayer("Pinhua")))
                    {
                        if (hit.collider.name == name) //射线打中的名字是自身
                        {
                            // On mobile a release counts only when exactly one touch is active, so
                            // multi-finger gestures don't register. TempTime is updated only in
                            // that case.
                            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
                            {
                                if (Input.touchCount == 1)
                                {
                                    // For example, releases at 2.00 s and 2.15 s are 0.15 s apart
                                    // and trigger. TempTime then becomes 2.15, so a third release
                                    // at 2.30 s triggers again.
                                    if (Time.time - TempTime <= 0.18f)
                                    {
                                        Double_Click();
                                    }
                                    TempTime = Time.time;
                                }
                            }
                            else
                            {
                                if (Time.time - TempTime <= 0.18f)
                                {
                                    Double_Click();
                                }
                                TempTime = Time.time;
                            }
                        }
                    }
                }
            }
        }
    }
}
