/// <summary>
/// 铺贴方式：常规铺贴，不规则(异形)铺贴
/// </summary>
public enum PavingMethod
{
    Convention,
    Irregular
}
