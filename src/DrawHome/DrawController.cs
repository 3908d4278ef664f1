/*
 * Keeps the most recently awakened instance in a static field so other scripts can reach it.
 */
using UnityEngine;

namespace DrawHome
{
    /// <summary>
    /// 户型设计(效果图场景中绘制户型)
    /// </summary>
    public class DrawController : MonoBehaviour
    {
        public static DrawController Init;

        void Awake()
        {
            Init = this;
        }
    }
}
