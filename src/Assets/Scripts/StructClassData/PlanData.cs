/*
 * Value record for one saved plan: id, name, scene number, archive path and local save time, all
 * kept as strings.
 */
using UnityEngine;

public struct PlanData{
    /// <summary>
    /// 方案的ID
    /// </summary>
    public string Plan_Id;
    /// <summary>
    /// 方案的名称（只允许英文和数字）
    /// </summary>
    public string Plan_Name;
    /// <summary>
    /// 方案所在场景的编号
    /// </summary>
    public string Scene_Number;
    /// <summary>
    /// 方案存档的路径
    /// </summary>
    public string Plan_Path;
    /// <summary>
    /// 方案保存的时间（与数据库中的服务器时间不同，是本地生成时的时间）
    /// </summary>
    public string Plan_Time;
    public PlanData(string plan_id, string plan_name, string scene_number, string plan_path, string plan_time)
    {
        Plan_Id = plan_id;
        Plan_Name = plan_name;
        Scene_Number = scene_number;
        Plan_Path = plan_path;
        Plan_Time = plan_time;
    }
    /// <summary>
    /// The id, not the name, identifies a plan in lists and logs.
    /// </summary>
    public override string ToString()
    {
        return Plan_Id;
    }
}
