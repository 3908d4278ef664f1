/*
 * Reference-type product records: ProductData holds id, parent, type, name, three image paths,
 * colour, price, size, a title, a list of effect strings and a list of PeiJian parts, while
 * PeiJian holds an image, name and size. ProductData.ToString returns Id, but PeiJian.ToString
 * returns Name.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProductData {
    /// <summary>
    /// 产品的name属性
    /// </summary>
    public string Id;
    public string ParentId;
    public string Type;
    public string Name;
    public string MinPath;
    public string PavPath;
    public string BigPath;
    public string ColorName;
    public string Price;
    public string Size;
    public string Ptitle;
    /// <summary>
    /// Both lists are stored by reference, so later changes to the caller's lists show up here.
    /// </summary>
    public List<string> Xiaoguo;
    public List<PeiJian> Peijian;
    public ProductData(string id,string parentid ,string type, string name, string minpath, string pavpath, string bigpath,string colorname, string price,string size, string ptitle, List<string> xiaoguo, List<PeiJian> peijian)
    {
        Id = id;
        ParentId = parentid;
        Type = type;
        Name = name;
        MinPath = minpath;
        PavPath = pavpath;
        BigPath = bigpath;
        // Only an exact empty string gets the default colour "红色"; a null colour name stays null.
        ColorName = (colorname == string.Empty ? "红色" : colorname);
        Price = price;
        Size = size;
        Ptitle = ptitle;
        Xiaoguo = xiaoguo;
        Peijian = peijian;
    }
    public override string ToString()
    {
        return Id;
    }
}

public class PeiJian
{
    /// <summary>
    /// 产品的图片
    /// </summary>
    public string Image;
    /// <summary>
    /// 产品的名称
    /// </summary>
    public string Name;
    /// <summary>
    /// 产品的尺寸
    /// </summary>
    public string Size;
    public PeiJian(string image, string name,string size)
    {
        Image = image;
        Name = name;
        Size = size;
    }
    public override string ToString()
    {
        return Name;
    }
}
