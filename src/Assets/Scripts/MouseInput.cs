/// <summary>
/// 鼠标正在拖动视角，这时的点击不算铺贴
/// </summary>
public class MouseInput
{
    public static bool IsMove = false;
}
