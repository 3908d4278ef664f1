/*
 * Gives static access to the drawing scene's UI through Init. PlanId holds the plan to open, and
 * UISetActive shows or hides the UI root object.
 */
using UnityEngine;

namespace DrawHome
{
    /// <summary>
    /// 效果图(户型设计)场景的界面
    /// </summary>
    public class UIController : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so it refers to the most recently awakened instance.
        /// </summary>
        public static UIController Init;
        /// <summary>
        /// 要打开的方案
        /// </summary>
        public static string PlanId = string.Empty;
        public GameObject UIObject;

        void Awake()
        {
            Init = this;
        }

        public void UISetActive(bool IsActive)
        {
            UIObject.SetActive(IsActive);
        }
    }
}
