/// <summary>
/// 组合的类型：画片，转角波导线
/// </summary>
public enum CombinationType
{
    huapian,
    zjbdx
}
