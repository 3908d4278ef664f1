using UnityEngine;

public struct SceneData {
    /// <summary>
    /// 场景编号
    /// </summary>
    public string Scene_Number;
    /// <summary>
    /// 场景图片
    /// </summary>
    public string Scene_Image;
    /// <summary>
    /// 场景资源的相对路径
    /// </summary>
    public string Scene_Path;
    /// <summary>
    /// Id
    /// </summary>
    public string Scene_ID;
    /// <summary>
    /// 是否是VR全景
    /// </summary>
    public string Istour;
    /// <summary>
    /// 面积
    /// </summary>
    public string Area;
    /// <summary>
    /// 设计说明
    /// </summary>
    public string Scene_Text;
    /// <summary>
    /// 场景过滤类型
    /// </summary>
    public int Type;
    /// <summary>
    /// 场景的版本，在户型更新后，用来更新数据库
    /// </summary>
    public string Version;

    /// <summary>
    /// 创建场景数据对象
    /// </summary>
    /// <param name="id"></param>
    /// <param name="number"></param>
    /// <param name="image"></param>
    /// <param name="path"></param>
    /// <param name="istour"></param>
    /// <param name="area"></param>
    /// <param name="text"></param>
    /// <param name="type">场景过滤类型，三种：空间面积筛选为0，设计风格筛选为1，户型省份类型为2</param>
    /// <param name="version"></param>
    public SceneData(string id,string number, string image, string path, string istour, string area, string text,int type,string version)
    {
        Scene_ID = id;
        Scene_Number = number;
        Scene_Image = image;
        Scene_Path = path;
        Istour = istour;
        Area = area;
        Scene_Text = text;
        Type = type;
        Version = version;
    }
    /// <summary>
    /// 快速创建场景数据对象
    /// </summary>
    /// <param name="id"></param>
    /// <param name="number"></param>
    /// <param name="image"></param>
    /// <param name="path"></param>
    /// <param name="istour"></param>
    /// <param name="area"></param>
    public SceneData(string id, string number, string image, string path, string istour, string area)
    {
        Scene_ID = id;
        Scene_Number = number;
        Scene_Image = image;
        Scene_Path = path;
        Istour = istour;
        Area = area;
        Scene_Text = string.Empty;
        Type = 0;
        Version = string.Empty;
    }
    /// <summary>
    /// An instance method, so it needs an existing value to call on. It returns all empty strings
    /// with Type 0.
    /// </summary>
    public SceneData GetEmpty()
    {
        return new SceneData(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
    }


    /// <summary>
    /// Returns Scene_ID, not Scene_Number.
    /// </summary>
    public override string ToString()
    {
        return Scene_ID;
    }
}
