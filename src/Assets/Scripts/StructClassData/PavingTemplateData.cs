/*
 * Value record for one paving template: name, image path and type string, with ToString returning
 * the name.
 */
using UnityEngine;

public struct PavingTemplateData{
    /// <summary>
    /// 拉伸模式名称
    /// </summary>
    public string Mode_Name;
    /// <summary>
    /// 图片路径
    /// </summary>
    public string Mode_Ipath;
    /// <summary>
    /// 类型，0为C0室内，1为C0室外
    /// </summary>
    public string Mode_Type;
    public PavingTemplateData(string mode_name,string mode_ipath ,string mode_type)
    {
        Mode_Name = mode_name;
        Mode_Ipath = mode_ipath;
        Mode_Type = mode_type;
    }
    public override string ToString()
    {
        return Mode_Name;
    }
}
