/// <summary>
/// 拼花的类型：一圈波打线，两圈波打线，单体
/// </summary>
public enum PinhuaType
{
    oneBodaxian,
    twoBodaxian,
    monomer
}
