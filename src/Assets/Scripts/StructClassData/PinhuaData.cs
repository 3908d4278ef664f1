/*
 * Pairs a texture to be saved with the temporary GameObject used while assembling the picture.
 */
using UnityEngine;

public struct PinhuaData{
    /// <summary>
    /// 用来保存的图片
    /// </summary>
    public Texture2D Image;
    /// <summary>
    /// 拼画时的临时物体
    /// </summary>
    public GameObject PinhuaObject;
    public PinhuaData(Texture2D _image, GameObject _pinhuaObject)
    {
        Image = _image;
        PinhuaObject = _pinhuaObject;
    }
}
