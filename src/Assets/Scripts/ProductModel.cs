/// <summary>
/// 点击场景时的模式：铺贴，或创建(花片等)
/// </summary>
public enum ProductModel
{
    /// <summary>
    /// This is the first member (0), so an unset ProductModel means Paving.
    /// </summary>
    Paving,
    Creat
}
