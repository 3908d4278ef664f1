/*
 * Value record for one product menu entry: id, name, parent id and type, with ToString returning
 * the id.
 */
using UnityEngine;

public struct ProductMenuData
{
    public string Id;
    public string Name;
    public string ParentId;
    public string Type;
    public ProductMenuData(string _id, string _name, string _parentid, string _type)
    {
        Id = _id;
        Name = _name;
        ParentId = _parentid;
        Type = _type;
    }
    public override string ToString()
    {
        return Id;
    }
    /// <summary>
    /// Returns an entry whose four fields are all string.Empty, usable as a blank placeholder.
    /// </summary>
    public static ProductMenuData GetEmpty()
    {
        return new ProductMenuData(string.Empty, string.Empty, string.Empty, string.Empty);
    }
}
