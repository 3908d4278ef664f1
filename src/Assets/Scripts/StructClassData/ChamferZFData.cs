using UnityEngine;

/// <summary>
/// ToString gives Id only, so lists and logs show the number, not Title.
/// </summary>
public struct ChamferZFData{
    /// <summary>
    /// 凸凹线条的数据编号
    /// </summary>
    public string Id;
    /// <summary>
    /// 凸凹线条的显示名称
    /// </summary>
    public string Title;
    /// <summary>
    /// 模型Ab的加载路径
    /// </summary>
    public string Src;
    /// <summary>
    /// 菜单列表用的大图路径
    /// </summary>
    public string BigImage;
    public ChamferZFData(string _id, string _title, string _src, string _bigimage)
    {
        Id = _id;
        Title = _title;
        Src = _src;
        BigImage = _bigimage;
    }
    public override string ToString()
    {
        return Id;
    }
}
