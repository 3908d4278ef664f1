/*
 * Turns the camera while the left mouse button is held, but only after another script sets IsMove.
 * In Inside mode it turns in place; in Outside mode it orbits Target. It also keeps the shared
 * MouseInput.IsMove flag current for other scripts.
 */
using UnityEngine;

/// <summary>
/// 相机旋转方式：在房间内原地环视(全景)，或围绕模型旋转
/// </summary>
public enum CameraRotationType
{
    Inside,
    Outside
}

/// <summary>
/// 场景相机：拖动鼠标旋转视角
/// </summary>
public class CameraOrbit : MonoBehaviour
{
    public CameraRotationType RotationType = CameraRotationType.Outside;
    [Header("旋转中心(围绕模型旋转时)")]
    public Transform Target;
    public float Speed = 2.0f;
    /// <summary>
    /// 是否允许拖动旋转
    /// </summary>
    [System.NonSerialized]
    public bool IsMove = false;

    void Update()
    {
        if (!IsMove || !Input.GetMouseButton(0))
        {
            // The shared flag is cleared on every frame when no drag is under way.
            MouseInput.IsMove = false;
            return;
        }
        float x = MouseMoveClass.MoveX() * Speed;
        float y = MouseMoveClass.MoveY() * Speed;
        // True only on frames where the pointer actually moved, so a still press does not count as
        // a drag.
        MouseInput.IsMove = x != 0 || y != 0;
        if (RotationType == CameraRotationType.Inside)
        {
            Vector3 angles = transform.eulerAngles;
            // Yaw adds x and pitch subtracts y; roll is forced to 0 so the view never tilts.
            transform.rotation = Quaternion.Euler(angles.x - y, angles.y + x, 0);
        }
        else if (Target != null)
        {
            transform.RotateAround(Target.position, Vector3.up, x);
            // The second turn uses the camera's own right axis after the first turn, which tilts
            // the view up or down around the target.
            transform.RotateAround(Target.position, transform.right, -y);
        }
    }
}
