/*
 * Widens this RectTransform to the preferred width of the SizeRect text plus 10, keeping its
 * height; the resize is done one frame after Start.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]//自动添加Rect组件
public class TypeWidth : MonoBehaviour
{
    public Text SizeRect;
    private RectTransform RT;
    void Start()
    {
        RT = this.GetComponent<RectTransform>();
        StartCoroutine(IStart());
    }
    IEnumerator IStart()
    {
        yield return null;
        this.GetComponent<RectTransform>().sizeDelta = new Vector2(SizeRect.preferredWidth + 10, RT.sizeDelta.y);
    }
}
