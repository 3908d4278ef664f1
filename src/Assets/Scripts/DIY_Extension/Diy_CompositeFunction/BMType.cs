/// <summary>
/// 背景墙部件类型
/// </summary>
public enum BMType
{
    DJX,    //顶角线
    HQB,    //护墙板
    HQBQB,  //护墙嵌板
    FZ,     //方柱
    FZQB,   //方柱嵌板
    BJK,    //背景框
    BJKQB,  //背景嵌板
    QX,     //墙芯
    TJX,    //踢脚线
    QT,     //其他异型
    BJZS,   //背景装饰
    QXZSB   //墙芯装饰板
}
