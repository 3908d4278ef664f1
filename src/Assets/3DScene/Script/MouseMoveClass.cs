/*
 * Turns mouse motion into drag deltas: each Move call returns how far the pointer moved on its
 * axis since the previous call, scaled by 0.1. The call returns 0 and resets the stored position
 * on the frame the left button goes down, so a drag never jumps.
 */
using UnityEngine;

public class MouseMoveClass : MonoBehaviour {
    public static float OldmouseX = 0;
    public static float NewmouseX;
    public static float OldmouseY;
    public static float NewmouseY;

    public static float MoveX()
    {
         if (Input.GetMouseButtonDown(0)){
             OldmouseX = Input.mousePosition.x;
            return 0;
    }
    NewmouseX = Input.mousePosition.x;
        float ResultTX= NewmouseX - OldmouseX;
        OldmouseX = NewmouseX;
        // Example: x goes from 500 to 530 between two calls, giving 30 * 0.1 = 3.
        return ResultTX * 0.1f;
    }

    //初始化
    public static void Initialize()
    {
        OldmouseX = Input.mousePosition.x;
        OldmouseY = Input.mousePosition.y;
    }

    public static float MoveY()
    {
        if (Input.GetMouseButtonDown(0))
        {
            OldmouseY = Input.mousePosition.y;
            return 0;
        }
        NewmouseY = Input.mousePosition.y;
        float ResultTY = NewmouseY - OldmouseY;
        OldmouseY = NewmouseY;
        return ResultTY * 0.1f;
    }


}
