/*
 * Serializable floor-plan file contents: image bytes, plan size and a list of labelled points.
 * Vector2 values are stored as strings with three decimals so BinaryFormatter keeps them as text
 * for HXBase to parse back.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public struct HXFile{
    public byte[] HXImage;
    public string HXSize;
    public List<HXFPointInformation> Points;

    public HXFile(byte[] _hxImage,Vector2 _hxSize,List<HXFPointInformation> _points)
    {
        HXImage = _hxImage;
        // For example, a size of (1.5, 2) is stored as "(1.500, 2.000)".
        HXSize = _hxSize.ToString("0.000");
        Points = _points;
    }
}

[System.Serializable]
public struct HXFPointInformation
{
    public string Position;
    public string Name;
    public string Text;
    public HXFPointInformation(Vector2 _position,string _name,string _text)
    {
        Position = _position.ToString("0.000");
        Name = _name;
        Text = _text;
    }
}
