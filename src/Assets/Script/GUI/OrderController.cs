using UnityEngine;

/// <summary>
/// 订单：保存方案后填写订单
/// </summary>
public class OrderController : MonoBehaviour
{
    public static OrderController Init;

    void Awake()
    {
        Init = this;
    }

    public void SetOrderInformation(string PlanName, string SceneNumber, string PlanPath)
    {
    }
}
