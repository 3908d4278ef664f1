/*
 * Loads a product image on the first Load call that has a non-empty path and sets it as a sprite
 * on the ProductDrag image. IsLoad is set before the download starts, so a failed download is not
 * retried.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 产品列表项：图片在显示到列表可见区域时才加载
/// </summary>
public class ImageItem : MonoBehaviour
{
    [System.NonSerialized]
    public string ImagePath;
    bool IsLoad;

    /// <summary>
    /// 加载图片到产品图
    /// </summary>
    public void Load()
    {
        if (IsLoad || string.IsNullOrEmpty(ImagePath))
            return;
        IsLoad = true;
        StartCoroutine(ILoad());
    }

    IEnumerator ILoad()
    {
        WWW LoadImage = new WWW(ImagePath);
        yield return LoadImage;
        if (string.IsNullOrEmpty(LoadImage.error))
        {
            GetComponent<ProductDrag>().ProductImage.sprite = ImageTool.CreatSprite(LoadImage.texture);
        }
    }
}
