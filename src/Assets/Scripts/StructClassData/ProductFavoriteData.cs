using UnityEngine;

public struct ProductFavoriteData{
    /// <summary>
    /// 收藏编号
    /// </summary>
    public string Id;
    /// <summary>
    /// 产品m_id
    /// </summary>
    public string Product_Id;

    /// <summary>
    /// fid is the favourite's own number, and pid the product's.
    /// </summary>
    public ProductFavoriteData(string fid,string pid)
    {
        Id = fid;
        Product_Id = pid;
    }
}
