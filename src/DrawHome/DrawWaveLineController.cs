/*
 * Exposes the last instance to run Awake through a static field so other scripts can reach it.
 */
using UnityEngine;

namespace DrawHome
{
    /// <summary>
    /// 手绘波打线(效果图场景)，使用时点击归它处理
    /// </summary>
    public class DrawWaveLineController : MonoBehaviour
    {
        public static DrawWaveLineController Init;

        void Awake()
        {
            Init = this;
        }
    }
}
