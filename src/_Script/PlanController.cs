/*
 * Saves the current room design as a plan folder and rebuilds a scene from such a folder. Saving
 * runs SavePlan_Click, then SavePlan, then CreatPlanXml. IsUseProduct first checks that at least
 * one real product texture is in use. A screenshot is then taken with the UI hidden. Finally
 * paving.xml is built through CreatPavingString, followed by the image files and plan.xml, which
 * describes house surfaces, free tiles, pinhua, bodaxian and HP objects. Loading runs RestorePlan
 * into LoadPlan, or Start when the static IsLoadPlan and LoadPlanName are set, and recreates each
 * object from plan.xml's nodes, so every attribute name written on save must match the one read on
 * load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Xml;
using System.Security;
using System;
using UnityEngine.SceneManagement;
using DIY;

/// <summary>
/// A MonoBehaviour whose first instance is published in the static UserPlan by Awake. Saving and
/// loading both run as coroutines on this component, so its GameObject has to stay active until
/// they finish; deactivating it would stop them partway.
/// </summary>
public class PlanController : MonoBehaviour
{
    /// <summary>
    /// Hidden at the start of SavePlan so it does not appear in the screenshot. It is shown again
    /// only for role "5"; for any other role the order flow takes over and the panel stays hidden.
    /// </summary>
    public GameObject WindowsUI;///< 小面板
    /// <summary>
    /// Static, so the value survives a scene load. Start reads it together with LoadPlanName, and
    /// LoadPlan resets both when it finishes, so a requested plan is restored only once.
    /// </summary>
    public static bool IsLoadPlan = false;///< 是否加载方案
    /// <summary>
    /// Folder name of the plan under GlobalClass.GetUserPlan_Path(). An empty string means no plan
    /// is waiting, and Start then does nothing.
    /// </summary>
    public static string LoadPlanName;///< 加载方案名称

    #region 保存方案
    /// <summary>
    /// 创建方案XML
    /// </summary>
    /// <param name="Dirpath">方案目录</param>
    public void CreatPlanXml(string Dirpath)
    {
        // Dirpath is the folder SavePlan has just recreated empty. Everything a plan needs
        // (paving.xml, plan.xml and every image named in the nodes) lives in this one folder, and
        // LoadPlan resolves every texturename, image or texture-k attribute relative to it.
        string CreatPath = Dirpath + "/" + "plan.xml";
        //创建铺装信息文件
        CreatMaterialDetailed(Dirpath);
        //创建方案XML文件
        string xmlStr = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" + "<note><scenenumber psbparent='" + GlobalClass.OpenSceneName + "'>" + GlobalClass.OpenSceneName + "</scenenumber>content</note>";
        // Nodes are appended in a fixed order: version, reject, house surfaces and free tiles,
        // index, pinhua, bodaxian, then HP objects. LoadPlan applies them in that same document
        // order.
        string content = string.Empty;
        // LoadPlan accepts only files whose second child is this version node with content 5.0.
        // Changing the number here makes every plan saved with the old value report that it can no
        // longer be used.
        content += "\n<version content='5.0'/>";
        // Stores RejectController's two reflection depths and shadow flag. LoadPlan reads them
        // back with float.Parse and bool.Parse, so the values must stay in the form ToString
        // produces, e.g. True or False for the flag.
        content += "\n<xml type='reject' floorReflection='" + RejectController.Init.FloorReflectionDepth.ToString() +
                   "' wallReflection='" + RejectController.Init.WallReflectionDepth.ToString() +
                   "' isEnableShadow='" + RejectController.Init.IsEnableShadow.ToString() + "' />";
        // Only the direct children of this parent are inspected here, whereas CreatPavingString
        // walks all active descendants. A House object nested deeper can therefore appear in
        // paving.xml without getting a node in plan.xml.
        Transform Parent = ModeStaticClass.ModeClass.transform.parent;
        //遍历户型获取户型信息
        for (int i = 0; i < Parent.childCount; i++)
        {
            GameObject child = Parent.GetChild(i).gameObject;
            // Each House-layer child becomes a zhuan node holding its material's tiling, offset,
            // angle and seam settings. LoadPlan finds the object again by this same name, so the
            // name is the link between the saved node and the scene object.
            if (child.layer == LayerMask.NameToLayer("House"))
            {
                Material mat = child.GetComponent<MeshRenderer>().material;
                Texture2D tex = (Texture2D)mat.mainTexture;
                Vector2 Tiling = new Vector2(mat.mainTextureScale.x, mat.mainTextureScale.y);
                Vector2 Offset = new Vector2(mat.mainTextureOffset.x, mat.mainTextureOffset.y);
                // _Angle, _OpenZF and _ZhuanFeng are read from the material as they are. LoadPlan
                // writes them back with SetFloat and SetVector on the same material.
                float Angle = mat.GetFloat("_Angle");
                float OpenZF = mat.GetFloat("_OpenZF");
                Vector2 ZFTiling = mat.GetVector("_ZhuanFeng");
                // Defaults for a surface that has no entry in HaveZhuanFeng are width 0, colour
                // index -1 and an empty id. On load, a zfcolorindex below zero means no seam entry
                // is recreated.
                float ZFWidth = 0f;
                int ZFColorIndex = -1;
                string ZFID = string.Empty;
                if (ModeStaticClass.ModeClass.HaveZhuanFeng.Contains(child.name))
                {
                    // The seam entry is keyed by the object's name; LoadPlan uses the same name as
                    // the key when it refills HaveZhuanFeng.
                    ZFWidth = ((ZhuanFeng)ModeStaticClass.ModeClass.HaveZhuanFeng[child.name]).ZhuanFengWidth;
                    ZFColorIndex = ((ZhuanFeng)ModeStaticClass.ModeClass.HaveZhuanFeng[child.name]).ColorIndex;
                    ZFID = ((ZhuanFeng)ModeStaticClass.ModeClass.HaveZhuanFeng[child.name]).ZhuanFengId;
                }
                // A failure while encoding or writing this surface's image is only logged. The
                // surface then gets no node and the remaining objects are still saved.
                try
                {
                    Byte[] pngData = tex.EncodeToJPG();
                    // An empty encoding also produces no node, so a zhuan node is only added after
                    // its image has been written.
                    if (pngData.Length > 0)
                    {
                        // The image file is named after the object, e.g. an object Floor_1 gives
                        // Floor_1.jpg. Two children with the same name therefore share one file,
                        // and the later one overwrites it.
                        File.WriteAllBytes(Dirpath + "/" + child.name + ".jpg", pngData);
                        // Vectors use Unity's Vector2.ToString format, e.g. tiling (2, 3) becomes
                        // "(2.000, 3.000)", which GlobalClass.StringToVector2 parses on load.
                        // productname keeps the texture name, escaped for the attribute, because
                        // CreatPavingString and IsUseProduct read product data from texture names
                        // and LoadPlan restores that name.
                        content += "\n<xml modename='" + child.name + "' type='zhuan' texturename='" + child.name + ".jpg' productname='" + SecurityElement.Escape(tex.name) + "' tiling='" + Tiling.ToString("0.000") + "' offset='" + Offset.ToString("0.000") + "' angle='" + Angle.ToString("0.000") + "' openzf='" + OpenZF.ToString() + "' zftiling='" + ZFTiling.ToString("0.000") + "' zfwidth='" + ZFWidth.ToString() + "' zfcolorindex='" + ZFColorIndex.ToString() + "' chamferzfid='" + ZFID + "'/>";
                    }
                }
                catch (Exception ex)
                {
                    // Only the exception message is logged; the user sees no message and the save
                    // carries on.
                    Debug.Log(ex.Message);
                }
            }
            else if (child.GetComponent<DragMode>() != null)//自由铺贴的砖，加载时按housepinhua还原
            {
                DragMode dragMode = child.GetComponent<DragMode>();
                // The texture sits on the child named Zhuan, which the ProductModeBase prefab used
                // on load also has. This write is not wrapped in try, so an exception here
                // propagates out of CreatPlanXml.
                Texture2D tex = (Texture2D)child.transform.Find("Zhuan").GetComponent<MeshRenderer>().material.mainTexture;
                File.WriteAllBytes(Dirpath + "/" + child.name + ".jpg", tex.EncodeToJPG());
                // Rotation is stored as Euler angles with four decimals and rebuilt with
                // Quaternion.Euler. The angle and both lock flags are treated as optional on load
                // and default to 0 and false when missing.
                content += "\n<xml modename='" + child.name + "' type='housepinhua' texturename='" + child.name + ".jpg' productname='" + SecurityElement.Escape(tex.name) + "' iszhuanfeng='" + dragMode.IsZhuanFeng.ToString() + "' position='" + child.transform.localPosition.ToString("0.0000") + "' rotation='" + child.transform.localRotation.eulerAngles.ToString("0.0000") + "' scale='" + dragMode.DefaultScale.ToString("0.000") + "' angle='" + dragMode.Angle.ToString() + "' islockposition='" + dragMode.IsLockPosition.ToString() + "' islockuv='" + dragMode.IsLockUV.ToString() + "'/>";
            }
        }
        // Saves TextureController.UserTexture.Index for the index node. It is written after every
        // surface node, so on load the surfaces are applied before the index is changed.
        content += "\n<xml type='index' value='" + TextureController.UserTexture.Index.ToString() + "'/>";
        //遍历拼花和汲取地板贴图保存拼花图片和贴图
        for (int i = 0; i < PinhuaController.UserController.PinhuaList.Count; i++)
        {
            GameObject Pinhua = PinhuaController.UserController.PinhuaList[i].PinhuaObject;
            string TypeName = Pinhua.name.Split('*')[0];
            string PinhuaName = Pinhua.name.Split('*')[1];
            switch (TypeName)
            {
                // Linear pinhua: the Zhuanjiao, Bodaxian and Huapian textures are each written
                // only when IsUseTextrue accepts them. A skipped texture gets no attribute, and
                // the ph01 loader then keeps the prefab's own texture for that part.
                case "ph01"://线性拼花
                    PinhuaChildPosition temp1 = Pinhua.GetComponent<PinhuaChildPosition>();
                    // Collects the optional texture attributes; each one that is added starts with
                    // a space so it can sit between the fixed attributes.
                    string content2 = string.Empty;
                    if (IsUseTextrue(temp1.Zhuanjiao.name))
                    {
                        File.WriteAllBytes(Dirpath + "/" + "Zhuanjiao" + PinhuaName + ".jpg", temp1.Zhuanjiao.EncodeToJPG());
                        content2 += " zhuanjiao='" + "Zhuanjiao" + PinhuaName + ".jpg" + "' zjproductname='" + SecurityElement.Escape(temp1.Zhuanjiao.name) + "'";
                    }
                    if (IsUseTextrue(temp1.Bodaxian.name))
                    {
                        File.WriteAllBytes(Dirpath + "/" + "Bodaxian" + PinhuaName + ".jpg", temp1.Bodaxian.EncodeToJPG());
                        content2 += " bodaxian='" + "Bodaxian" + PinhuaName + ".jpg" + "' bdxproductname='" + SecurityElement.Escape(temp1.Bodaxian.name) + "'";
                    }
                    if (IsUseTextrue(temp1.Huapian.name))
                    {
                        File.WriteAllBytes(Dirpath + "/" + "Huapian" + PinhuaName + ".jpg", temp1.Huapian.EncodeToJPG());
                        content2 += " huapian='" + "Huapian" + PinhuaName + ".jpg" + "' hpproductname='" + SecurityElement.Escape(temp1.Huapian.name) + "'";
                    }
                    // The pinhua's preview image from PinhuaData is saved as PNG under its name.
                    // The loader reads it back through the image attribute and falls back to a
                    // default picture when that attribute is absent.
                    string PinhuaPath = Dirpath + "/" + PinhuaName + ".png";
                    PinhuaData t1 = PinhuaController.UserController.PinhuaList[i];
                    File.WriteAllBytes(PinhuaPath, t1.Image.EncodeToPNG());
                    float Angle = temp1.Angle;
                    Vector2 size = new Vector2(temp1.w, temp1.h);
                    // Saves world position and rotation, while house tiles use local values. The
                    // loader assigns these to transform.position and transform.rotation to match.
                    Vector3 position = Pinhua.transform.position;
                    Vector3 rotation = new Vector3(Pinhua.transform.rotation.eulerAngles.x, Pinhua.transform.rotation.eulerAngles.y, Pinhua.transform.rotation.eulerAngles.z);
                    // size packs w and h into a single Vector2 string, e.g. w 1.2 and h 0.8 become
                    // "(1.200, 0.800)", which the loader splits back into w and h.
                    content += "\n<xml modename='" + Pinhua.name + "' image='" + PinhuaName + ".png'" + "   type='pinhua' dazhuancut='" + temp1.IsDaZhuanCut.ToString() + "' zfwidth='" + temp1.ZFWidth.ToString() + "' zhuanfengcolorindex='" + temp1.ZFColorIndex.ToString() + "' " + content2 + " size='" + size.ToString("0.000") + "' position='" + position.ToString("0.000") + "' rotation='" + rotation.ToString("0.000") + "' angle='" + Angle.ToString("0.000") + "' bodaxianwidth='" + temp1.BodaxianWidth.ToString() + "'/>";
                    break;
                // Arc pinhua: same layout as ph01 plus a second border texture, Bodaxian2, which
                // only the ph02 loader reads. No zfwidth attribute is written for this type.
                case "ph02"://"弧"型拼花
                    Pinhua2ChildPosition temp2 = Pinhua.GetComponent<Pinhua2ChildPosition>();
                    string content3 = string.Empty;
                    if (IsUseTextrue(temp2.Zhuanjiao.name))
                    {
                        File.WriteAllBytes(Dirpath + "/" + "Zhuanjiao" + PinhuaName + ".jpg", temp2.Zhuanjiao.EncodeToJPG());
                        content3 += " zhuanjiao='" + "Zhuanjiao" + PinhuaName + ".jpg" + "'" + "  zjproductname='" + SecurityElement.Escape(temp2.Zhuanjiao.name) + "'";
                    }
                    if (IsUseTextrue(temp2.Bodaxian.name))
                    {
                        File.WriteAllBytes(Dirpath + "/" + "Bodaxian" + PinhuaName + ".jpg", temp2.Bodaxian.EncodeToJPG());
                        content3 += " bodaxian='" + "Bodaxian" + PinhuaName + ".jpg" + "'" + "  bdxproductname='" + SecurityElement.Escape(temp2.Bodaxian.name) + "'";
                    }
                    if (IsUseTextrue(temp2.Bodaxian2.name))
                    {
                        File.WriteAllBytes(Dirpath + "/" + "Bodaxian2" + PinhuaName + ".jpg", temp2.Bodaxian2.EncodeToJPG());
                        content3 += " bodaxian2='" + "Bodaxian2" + PinhuaName + ".jpg" + "' bdx2productname='" + SecurityElement.Escape(temp2.Bodaxian2.name) + "'";
                    }
                    if (IsUseTextrue(temp2.Huapian.name))
                    {
                        File.WriteAllBytes(Dirpath + "/" + "Huapian" + PinhuaName + ".jpg", temp2.Huapian.EncodeToJPG());
                        content3 += " huapian='" + "Huapian" + PinhuaName + ".jpg" + "'" + "  hpproductname='" + SecurityElement.Escape(temp2.Huapian.name) + "'";
                    }
                    // The file names match the ph01 pattern, so a ph01 and a ph02 with the same
                    // name part would write to the same files.
                    string PinhuaPath1 = Dirpath + "/" + PinhuaName + ".png";
                    PinhuaData t2 = PinhuaController.UserController.PinhuaList[i];
                    File.WriteAllBytes(PinhuaPath1, t2.Image.EncodeToPNG());
                    float Angle1 = temp2.Angle;
                    Vector2 size1 = new Vector2(temp2.w, temp2.h);
                    Vector3 position1 = Pinhua.transform.position;
                    Vector3 rotation1 = new Vector3(Pinhua.transform.rotation.eulerAngles.x, Pinhua.transform.rotation.eulerAngles.y, Pinhua.transform.rotation.eulerAngles.z);
                    content += "\n<xml modename='" + Pinhua.name + "'" + "  image='" + PinhuaName + ".png'" + "  type='pinhua' dazhuancut='" + temp2.IsDaZhuanCut.ToString() + "' zhuanfengcolorindex='" + temp2.ZFColorIndex.ToString() + "'" + content3 + " size='" + size1.ToString("0.000") + "' position='" + position1.ToString("0.000") + "' rotation='" + rotation1.ToString("0.000") + "' angle='" + Angle1.ToString("0.000") + "' bodaxianwidth='" + temp2.BodaxianWidth.ToString() + "'/>";
                    break;
                default://组合拼花
                    string content4 = string.Empty;
                    // Combination pinhua: each material slot k that uses the Unlit/Texture shader
                    // gets texture-k and productnamek attributes. Keeping the slot index lets the
                    // loader put each image back on materials[k]; e.g. slot 2 of a pinhua named B
                    // gives B_2.jpg.
                    for (int k = 0; k < Pinhua.GetComponent<MeshRenderer>().materials.Length; k++)
                    {
                        if (Pinhua.GetComponent<MeshRenderer>().materials[k].shader.name == "Unlit/Texture")
                        {
                            if (IsUseTextrue(Pinhua.GetComponent<MeshRenderer>().materials[k].mainTexture.name))
                            {
                                // Here the texture goes through ImageTool.ApplyTextureByTexture
                                // before encoding, whereas the ph01 and ph02 branches encode their
                                // stored textures directly.
                                File.WriteAllBytes(Dirpath + "/" + PinhuaName + "_" + k.ToString() + ".jpg", ImageTool.ApplyTextureByTexture(Pinhua.GetComponent<MeshRenderer>().materials[k].mainTexture as Texture2D).EncodeToJPG());
                                content4 += " texture-" + k.ToString() + "='" + PinhuaName + "_" + k.ToString() + ".jpg' productname" + k.ToString() + "='" + SecurityElement.Escape(Pinhua.GetComponent<MeshRenderer>().materials[k].mainTexture.name) + "'";
                            }
                        }
                    }
                    File.WriteAllBytes(Dirpath + "/" + PinhuaName + ".png", PinhuaController.UserController.PinhuaList[i].Image.EncodeToPNG());
                    // Combination pinhua store a single Diameter instead of a w/h pair, so their
                    // size attribute is one number, which the loader reads with float.Parse.
                    float size2 = Pinhua.GetComponent<PinhuaMonomer>().Diameter;
                    Vector3 position2 = Pinhua.transform.position;
                    Vector3 rotation2 = new Vector3(Pinhua.transform.rotation.eulerAngles.x, Pinhua.transform.rotation.eulerAngles.y, Pinhua.transform.rotation.eulerAngles.z);
                    // This node has no angle or dazhuancut. The combination loader reads only
                    // image, texture-k, productnamek, size, position and rotation.
                    content += "\n<xml modename='" + Pinhua.name + "'" + " image='" + PinhuaName + ".png'" + "  type='pinhua'" + content4 + " size='" + size2.ToString("0.000") + "' position='" + position2.ToString("0.000") + "' rotation='" + rotation2.ToString("0.000") + "'/>";
                    break;
            }
        }
        //遍历所有波打线并保存贴图
        for (int i = 0; i < BodaxianController.Init.BodaxianList.Count; i++)
        {
            BodaxianData Data = BodaxianController.Init.BodaxianList[i];
            try
            {
                Byte[] pngData = Data.LineTexture.EncodeToJPG();
                if (pngData.Length > 0)
                {
                    File.WriteAllBytes(Dirpath + "/" + "bodaxian" + i.ToString() + ".jpg", pngData);
                    content += "\n" + Data.GetXMLString(i);
                }
            }
            catch (Exception ex)
            {
                Debug.Log(ex.Message);
            }
        }
        // HP objects produce their own node text and are given the plan folder. Nothing is
        // inserted between them here, so any separators come from GetXMLString itself.
        for (int i = 0; i < HPController.Init.HPS.Count; i++)
        {
            content += HPController.Init.HPS[i].GetXMLString(Dirpath);
        }
        // String.Replace scans only the template, so occurrences of the word content inside the
        // inserted nodes, such as the version attribute, are left as they are.
        xmlStr = xmlStr.Replace("content", content);
        // Overwrites plan.xml in the plan folder with the finished document.
        File.WriteAllText(CreatPath, xmlStr);
    }

    #region 创建铺装信息文档
    /// <summary>
    /// 创建铺装信息文档
    /// </summary>
    /// <param name="DirPath"></param>
    private void CreatMaterialDetailed(string DirPath)
    {
        // Writes the text from CreatPavingString as paving.xml next to plan.xml, replacing any
        // existing file.
        string CreatPath = DirPath + "/" + "paving.xml";
        string MaterialInformation = CreatPavingString();
        File.WriteAllText(CreatPath, MaterialInformation);
    }
    /// <summary>
    /// 创建写入数据
    /// </summary>
    /// <returns></returns>
    public string CreatPavingString()
    {
        // Builds the paving.xml text with one node per object that uses a known product, listing
        // the paving kind, its number and the product names. It only reads the scene and the
        // controller lists and writes no files itself, so it can be called on its own.
        string BaseString = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" + "<note>content</note>";
        string content = string.Empty;
        //遍历户型添加数据
        Transform[] transforms = ModeStaticClass.ModeClass.transform.parent.GetComponentsInChildren<Transform>();
        for (int i = 0; i < transforms.Length; i++)
        {
            GameObject child = transforms[i].gameObject;
            if (child.layer == LayerMask.NameToLayer("House"))
            {
                // A House object whose material has no texture contributes nothing.
                if (child.GetComponent<MeshRenderer>().material.mainTexture != null)
                {
                    string ProductName = child.GetComponent<MeshRenderer>().material.mainTexture.name;
                    // Product texture names have the form kind@number@products, e.g. 常规铺贴@cg01@A$B
                    // splits into the kind, cg01 and the '$'-joined list A$B. A name whose first
                    // part is one of the five kinds below must have all three parts, because
                    // Products[1] and Products[2] are read without a check.
                    string[] Products = ProductName.Split('@');
                    // A texture whose first part is any other value, for example a name with no
                    // '@', is left out of the file.
                    if (Products[0] == "不规则铺贴" || Products[0] == "组合铺贴" || Products[0] == "常规铺贴" || Products[0] == "背景墙" || Products[0] == "腰线")
                    {
                        content += "\n<xml objectname='" + child.name + "' pavingname='" + Products[0] + "' pavingnum='" + Products[1] + "' productnames='" + SecurityElement.Escape(Products[2]) + "'/>";
                    }
                }
            }
        }
        for (int i = 0; i < BodaxianController.Init.BodaxianList.Count; i++)
        {
            BodaxianData bodaxdata = BodaxianController.Init.BodaxianList[i];
            string ProductName = bodaxdata.LineTexture.name;
            string[] Products = ProductName.Split('@');
            // A bodaxian texture of the combination kind is copied with its own number and product
            // list. Any other name whose first part is non-empty is listed as regular paving cg01,
            // with the whole texture name as the product.
            if (Products[0] == "组合铺贴")
            {
                content += "\n<xml objectname='" + bodaxdata.Name + "' pavingname='" + Products[0] + "' pavingnum='" + Products[1] + "' productnames='" + SecurityElement.Escape(Products[2]) + "' />";
            }
            else if (Products[0] != string.Empty)
            {
                content += "\n<xml objectname='" + bodaxdata.Name + "' pavingname='常规铺贴' pavingnum='cg01' productnames='" + SecurityElement.Escape(ProductName) + "' />";
            }
        }

        // Every pinhua gets a node, even when none of its textures counts as a product;
        // productnames is then empty.
        for (int i = 0; i < PinhuaController.UserController.PinhuaList.Count; i++)
        {
            GameObject Pinhua = PinhuaController.UserController.PinhuaList[i].PinhuaObject;
            string ProducetName = string.Empty;
            // Collects product names in the order Zhuanjiao, Bodaxian, Bodaxian2 (twoBodaxian
            // only) and Huapian, or in material order for monomer, and that order is kept in the
            // output.
            ArrayList arrayList = new ArrayList();
            // The branch comes from PinhuaTypeObject.Type here, not from the name prefix used in
            // CreatPlanXml.
            switch (Pinhua.GetComponent<PinhuaTypeObject>().Type)
            {
                case PinhuaType.oneBodaxian:
                    // A combination texture carries several products in its third '@' part. Each
                    // '$'-separated entry is added unless IsNotDefaultTextrue rejects it, e.g.
                    // 组合铺贴@n@A$Default$B adds A and B.
                    if (Pinhua.GetComponent<PinhuaChildPosition>().Zhuanjiao.name.Contains("组合铺贴"))
                    {
                        string[] pros = Pinhua.GetComponent<PinhuaChildPosition>().Zhuanjiao.name.Split('@');
                        string[] zhuanjiaos = pros[2].Split('$');
                        for (int g = 0; g < zhuanjiaos.Length; g++)
                        {
                            if (IsNotDefaultTextrue(zhuanjiaos[g]))
                            {
                                arrayList.Add(zhuanjiaos[g]);
                            }
                        }
                    }
                    else
                    {
                        // A single texture is added under its full name when it is neither a
                        // default nor an irregular one.
                        if (IsNotDefaultTextrue(Pinhua.GetComponent<PinhuaChildPosition>().Zhuanjiao.name))
                        {
                            arrayList.Add(Pinhua.GetComponent<PinhuaChildPosition>().Zhuanjiao.name);
                        }
                    }
                    if (Pinhua.GetComponent<PinhuaChildPosition>().Bodaxian.name.Contains("组合铺贴"))
                    {
                        string[] pros = Pinhua.GetComponent<PinhuaChildPosition>().Bodaxian.name.Split('@');
                        string[] bodaxians = pros[2].Split('$');
                        for (int g = 0; g < bodaxians.Length; g++)
                        {
                            if (IsNotDefaultTextrue(bodaxians[g]))
                            {
                                arrayList.Add(bodaxians[g]);
                            }
                        }
                    }
                    else
                    {
                        if (IsNotDefaultTextrue(Pinhua.GetComponent<PinhuaChildPosition>().Bodaxian.name))
                        {
                            arrayList.Add(Pinhua.GetComponent<PinhuaChildPosition>().Bodaxian.name);
                        }
                    }
                    if (Pinhua.GetComponent<PinhuaChildPosition>().Huapian.name.Contains("组合铺贴"))
                    {
                        string[] pros = Pinhua.GetComponent<PinhuaChildPosition>().Huapian.name.Split('@');
                        string[] huapians = pros[2].Split('$');
                        for (int g = 0; g < huapians.Length; g++)
                        {
                            if (IsNotDefaultTextrue(huapians[g]))
                            {
                                arrayList.Add(huapians[g]);
                            }
                        }
                    }
                    else
                    {
                        if (IsNotDefaultTextrue(Pinhua.GetComponent<PinhuaChildPosition>().Huapian.name))
                        {
                            arrayList.Add(Pinhua.GetComponent<PinhuaChildPosition>().Huapian.name);
                        }
                    }
                    break;
                // Same per-texture rules as oneBodaxian, read from Pinhua2ChildPosition, with
                // Bodaxian2 handled between Bodaxian and Huapian.
                case PinhuaType.twoBodaxian:
                    if (Pinhua.GetComponent<Pinhua2ChildPosition>().Zhuanjiao.name.Contains("组合铺贴"))
                    {
                        string[] pros = Pinhua.GetComponent<Pinhua2ChildPosition>().Zhuanjiao.name.Split('@');
                        string[] zhuanjiaos = pros[2].Split('$');
                        for (int g = 0; g < zhuanjiaos.Length; g++)
                        {
                            if (IsNotDefaultTextrue(zhuanjiaos[g]))
                            {
                                arrayList.Add(zhuanjiaos[g]);
                            }
                        }
                    }
                    else
                    {
                        if (IsNotDefaultTextrue(Pinhua.GetComponent<Pinhua2ChildPosition>().Zhuanjiao.name))
                        {
                            arrayList.Add(Pinhua.GetComponent<Pinhua2ChildPosition>().Zhuanjiao.name);
                        }
                    }
                    if (Pinhua.GetComponent<Pinhua2ChildPosition>().Bodaxian.name.Contains("组合铺贴"))
                    {
                        string[] pros = Pinhua.GetComponent<Pinhua2ChildPosition>().Bodaxian.name.Split('@');
                        string[] bodaxians = pros[2].Split('$');
                        for (int g = 0; g < bodaxians.Length; g++)
                        {
                            if (IsNotDefaultTextrue(bodaxians[g]))
                            {
                                arrayList.Add(bodaxians[g]);
                            }
                        }
                    }
                    else
                    {
                        if (IsNotDefaultTextrue(Pinhua.GetComponent<Pinhua2ChildPosition>().Bodaxian.name))
                        {
                            arrayList.Add(Pinhua.GetComponent<Pinhua2ChildPosition>().Bodaxian.name);
                        }
                    }
                    // Bodaxian2 is first filtered as a whole name. Only after that is a
                    // combination name split, its entries being checked again one by one, while a
                    // plain name is added as it is.
                    if (IsNotDefaultTextrue(Pinhua.GetComponent<Pinhua2ChildPosition>().Bodaxian2.name))
                    {
                        if (Pinhua.GetComponent<Pinhua2ChildPosition>().Bodaxian2.name.Contains("组合铺贴"))
                        {
                            string[] pros = Pinhua.GetComponent<Pinhua2ChildPosition>().Bodaxian2.name.Split('@');
                            string[] bodaxian2s = pros[2].Split('$');
                            for (int g = 0; g < bodaxian2s.Length; g++)
                            {
                                if (IsNotDefaultTextrue(bodaxian2s[g]))
                                {
                                    arrayList.Add(bodaxian2s[g]);
                                }
                            }
                        }
                        else
                        {
                            arrayList.Add(Pinhua.GetComponent<Pinhua2ChildPosition>().Bodaxian2.name);
                        }
                    }
                    if (Pinhua.GetComponent<Pinhua2ChildPosition>().Huapian.name.Contains("组合铺贴"))
                    {
                        string[] pros = Pinhua.GetComponent<Pinhua2ChildPosition>().Huapian.name.Split('@');
                        string[] huapians = pros[2].Split('$');
                        for (int g = 0; g < huapians.Length; g++)
                        {
                            if (IsNotDefaultTextrue(huapians[g]))
                            {
                                arrayList.Add(huapians[g]);
                            }
                        }
                    }
                    else
                    {
                        if (IsNotDefaultTextrue(Pinhua.GetComponent<Pinhua2ChildPosition>().Huapian.name))
                        {
                            arrayList.Add(Pinhua.GetComponent<Pinhua2ChildPosition>().Huapian.name);
                        }
                    }
                    break;
                // For monomer pinhua only materials with the Unlit/Texture shader are examined,
                // the same slots CreatPlanXml saves images for.
                case PinhuaType.monomer:
                    for (int j = 0; j < Pinhua.GetComponent<MeshRenderer>().materials.Length; j++)
                    {
                        if (Pinhua.GetComponent<MeshRenderer>().materials[j].shader.name == "Unlit/Texture")
                        {
                            if (Pinhua.GetComponent<MeshRenderer>().materials[j].mainTexture.name.Contains("组合铺贴"))
                            {
                                string[] pros = Pinhua.GetComponent<MeshRenderer>().materials[j].mainTexture.name.Split('@');
                                string[] Textures = pros[2].Split('$');
                                for (int g = 0; g < Textures.Length; g++)
                                {
                                    if (IsNotDefaultTextrue(Textures[g]))
                                    {
                                        arrayList.Add(Textures[g]);
                                    }
                                }
                            }
                            else
                            {
                                if (IsNotDefaultTextrue(Pinhua.GetComponent<MeshRenderer>().materials[j].mainTexture.name))
                                {
                                    arrayList.Add(Pinhua.GetComponent<MeshRenderer>().materials[j].mainTexture.name);
                                }
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
            // Joins the collected names with '$', e.g. [A, B, C] gives A$B$C. An empty list leaves
            // the string empty.
            for (int j = 0; j < arrayList.Count; j++)
            {
                if (j == 0)
                {
                    ProducetName += arrayList[j].ToString();
                }
                else
                {
                    ProducetName += "$" + arrayList[j].ToString();
                }
            }
            // objectname is Pinhua plus the list index, so it follows list order rather than the
            // object's name. pavingnum is the prefix before '*', such as ph01.
            content += "\n<xml objectname='" + "Pinhua" + i.ToString() + "' pavingname='" + "拼花'" + " pavingnum='" + Pinhua.name.Split('*')[0] + "' " + " productnames='" + SecurityElement.Escape(ProducetName) + "'/>";
        }
        BaseString = BaseString.Replace("content", content);
        return BaseString;
    }
    /// <summary>
    /// Rejects names containing Irregular or Default. Unlike IsNotDefaultTextrue it accepts an
    /// empty name. CreatPlanXml uses it to decide which pinhua textures get their own image files.
    /// </summary>
    private bool IsUseTextrue(string name)
    {
        if (name.Contains("Irregular") || name.Contains("Default"))
        {
            return false;
        }
        else
        {
            return true;
        }
    }
    /// <summary>
    /// The same test as IsUseTextrue, and it also rejects the empty string that Split can produce,
    /// e.g. the last entry of A$. It is used wherever a name is counted as a product.
    /// </summary>
    private bool IsNotDefaultTextrue(string name)
    {
        if (name.Contains("Irregular") || name.Contains("Default") || name == string.Empty)
        {
            return false;
        }
        else
        {
            return true;
        }
    }
    /// <summary>
    /// Walks the same three sources in the same order as CreatPavingString and returns true at the
    /// first texture name that IsNotDefaultTextrue accepts, or false when there is none.
    /// SavePlan_Click refuses to save when it returns false.
    /// </summary>
    private bool IsUseProduct()
    {
        bool result = false;
        //遍历户型添加数据
        Transform[] transforms = ModeStaticClass.ModeClass.transform.parent.GetComponentsInChildren<Transform>();
        for (int i = 0; i < transforms.Length; i++)
        {
            GameObject child = transforms[i].gameObject;
            if (child.layer == LayerMask.NameToLayer("House"))
            {
                if (child.GetComponent<MeshRenderer>().material.mainTexture != null)
                {
                    string ProductName = child.GetComponent<MeshRenderer>().material.mainTexture.name;
                    string[] Products = ProductName.Split('@');
                    if (Products[0] == "不规则铺贴" || Products[0] == "组合铺贴" || Products[0] == "常规铺贴" || Products[0] == "背景墙" || Products[0] == "腰线")
                    {
                        // The kind filter matches CreatPavingString, but here each '$' entry of
                        // the product part is tested, so a surface whose products are all defaults
                        // does not count.
                        for (int j = 0; j < Products[2].Split('$').Length; j++)
                        {
                            if (IsNotDefaultTextrue(Products[2].Split('$')[j]))
                            {
                                result = true;
                                return result;
                            }
                        }
                    }
                }
            }
        }
        for (int i = 0; i < BodaxianController.Init.BodaxianList.Count; i++)
        {
            BodaxianData bodaxdata = BodaxianController.Init.BodaxianList[i];
            string ProductName = bodaxdata.LineTexture.name;
            string[] Products = ProductName.Split('@');
            if (Products[0] == "组合铺贴")
            {
                for (int j = 0; j < Products[2].Split('$').Length; j++)
                {
                    if (IsNotDefaultTextrue(Products[2].Split('$')[j]))
                    {
                        result = true;
                        return result;
                    }
                }
            }
            else if (Products[0] != string.Empty)
            {
                // For a plain bodaxian texture the first '@' part is tested; with no '@' that part
                // is the whole texture name.
                if (IsNotDefaultTextrue(Products[0]))
                {
                    result = true;
                    return result;
                }
            }
        }
        for (int i = 0; i < PinhuaController.UserController.PinhuaList.Count; i++)
        {
            GameObject Pinhua = PinhuaController.UserController.PinhuaList[i].PinhuaObject;
            // Uses the same per-type rules as CreatPavingString but stops at the first accepted
            // name instead of collecting them.
            switch (Pinhua.GetComponent<PinhuaTypeObject>().Type)
            {
                case PinhuaType.oneBodaxian:
                    if (Pinhua.GetComponent<PinhuaChildPosition>().Zhuanjiao.name.Contains("组合铺贴"))
                    {
                        string[] pros = Pinhua.GetComponent<PinhuaChildPosition>().Zhuanjiao.name.Split('@');
                        string[] zhuanjiaos = pros[2].Split('$');
                        for (int g = 0; g < zhuanjiaos.Length; g++)
                        {
                            if (IsNotDefaultTextrue(zhuanjiaos[g]))
                            {
                                result = true;
                                return result;
                            }
                        }
                    }
                    else
                    {
                        if (IsNotDefaultTextrue(Pinhua.GetComponent<PinhuaChildPosition>().Zhuanjiao.name))
                        {
                            result = true;
                            return result;
                        }
                    }
                    if (Pinhua.GetComponent<PinhuaChildPosition>().Bodaxian.name.Contains("组合铺贴"))
                    {
                        string[] pros = Pinhua.GetComponent<PinhuaChildPosition>().Bodaxian.name.Split('@');
                        string[] bodaxians = pros[2].Split('$');
                        for (int g = 0; g < bodaxians.Length; g++)
                        {
                            if (IsNotDefaultTextrue(bodaxians[g]))
                            {
                                result = true;
                                return result;
                            }
                        }
                    }
                    else
                    {
                        if (IsNotDefaultTextrue(Pinhua.GetComponent<PinhuaChildPosition>().Bodaxian.name))
                        {
                            result = true;
                            return result;
                        }
                    }
                    if (Pinhua.GetComponent<PinhuaChildPosition>().Huapian.name.Contains("组合铺贴"))
                    {
                        string[] pros = Pinhua.GetComponent<PinhuaChildPosition>().Huapian.name.Split('@');
                        string[] huapians = pros[2].Split('$');
                        for (int g = 0; g < huapians.Length; g++)
                        {
                            if (IsNotDefaultTextrue(huapians[g]))
                            {
                                result = true;
                                return result;
                            }
                        }
                    }
                    else
                    {
                        if (IsNotDefaultTextrue(Pinhua.GetComponent<PinhuaChildPosition>().Huapian.name))
                        {
                            result = true;
                            return result;
                        }
                    }
                    break;
                case PinhuaType.twoBodaxian:
                    if (Pinhua.GetComponent<Pinhua2ChildPosition>().Zhuanjiao.name.Contains("组合铺贴"))
                    {
                        string[] pros = Pinhua.GetComponent<Pinhua2ChildPosition>().Zhuanjiao.name.Split('@');
                        string[] zhuanjiaos = pros[2].Split('$');
                        for (int g = 0; g < zhuanjiaos.Length; g++)
                        {
                            if (IsNotDefaultTextrue(zhuanjiaos[g]))
                            {
                                result = true;
                                return result;
                            }
                        }
                    }
                    else
                    {
                        if (IsNotDefaultTextrue(Pinhua.GetComponent<Pinhua2ChildPosition>().Zhuanjiao.name))
                        {
                            result = true;
                            return result;
                        }
                    }
                    if (Pinhua.GetComponent<Pinhua2ChildPosition>().Bodaxian.name.Contains("组合铺贴"))
                    {
                        string[] pros = Pinhua.GetComponent<Pinhua2ChildPosition>().Bodaxian.name.Split('@');
                        string[] bodaxians = pros[2].Split('$');
                        for (int g = 0; g < bodaxians.Length; g++)
                        {
                            if (IsNotDefaultTextrue(bodaxians[g]))
                            {
                                result = true;
                                return result;
                            }
                        }
                    }
                    else
                    {
                        if (IsNotDefaultTextrue(Pinhua.GetComponent<Pinhua2ChildPosition>().Bodaxian.name))
                        {
                            result = true;
                            return result;
                        }
                    }
                    // Unlike CreatPavingString, Bodaxian2 is not filtered as a whole name first: a
                    // combination name is split and each entry is tested.
                    if (Pinhua.GetComponent<Pinhua2ChildPosition>().Bodaxian2.name.Contains("组合铺贴"))
                    {
                        string[] pros = Pinhua.GetComponent<Pinhua2ChildPosition>().Bodaxian2.name.Split('@');
                        string[] bodaxian2s = pros[2].Split('$');
                        for (int g = 0; g < bodaxian2s.Length; g++)
                        {
                            if (IsNotDefaultTextrue(bodaxian2s[g]))
                            {
                                result = true;
                                return result;
                            }
                        }
                    }
                    else
                    {
                        if (IsNotDefaultTextrue(Pinhua.GetComponent<Pinhua2ChildPosition>().Bodaxian2.name))
                        {
                            result = true;
                            return result;
                        }
                    }
                    if (Pinhua.GetComponent<Pinhua2ChildPosition>().Huapian.name.Contains("组合铺贴"))
                    {
                        string[] pros = Pinhua.GetComponent<Pinhua2ChildPosition>().Huapian.name.Split('@');
                        string[] huapians = pros[2].Split('$');
                        for (int g = 0; g < huapians.Length; g++)
                        {
                            if (IsNotDefaultTextrue(huapians[g]))
                            {
                                result = true;
                                return result;
                            }
                        }
                    }
                    else
                    {
                        if (IsNotDefaultTextrue(Pinhua.GetComponent<Pinhua2ChildPosition>().Huapian.name))
                        {
                            result = true;
                            return result;
                        }
                    }
                    break;
                case PinhuaType.monomer:
                    for (int j = 0; j < Pinhua.GetComponent<MeshRenderer>().materials.Length; j++)
                    {
                        if (Pinhua.GetComponent<MeshRenderer>().materials[j].shader.name == "Unlit/Texture")
                        {
                            if (Pinhua.GetComponent<MeshRenderer>().materials[j].mainTexture.name.Contains("组合铺贴"))
                            {
                                string[] pros = Pinhua.GetComponent<MeshRenderer>().materials[j].mainTexture.name.Split('@');
                                string[] Textures = pros[2].Split('$');
                                for (int g = 0; g < Textures.Length; g++)
                                {
                                    if (IsNotDefaultTextrue(Textures[g]))
                                    {
                                        result = true;
                                        return result;
                                    }
                                }
                            }
                            else
                            {
                                if (IsNotDefaultTextrue(Pinhua.GetComponent<MeshRenderer>().materials[j].mainTexture.name))
                                {
                                    result = true;
                                    return result;
                                }
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        // Reached only when no source produced an accepted name, so result is still false.
        return result;
    }
    #endregion
    #endregion 保存方案

    #region 保存和读取方案
    /// <summary>
    /// 保存方案
    /// </summary>
    public void SavePlan_Click()
    {
        // When IsUseProduct finds no accepted product texture, a message box is shown and no
        // folder or file is written.
        if (IsUseProduct())
        {
            StartCoroutine(SavePlan());
        }
        else
        {
            UguiMessageBox.Show("提示", "必须使用一种产品才可以保存方案", UguiMessageButtonStyle.Ok);
        }
    }

    /// <summary>
    /// 开始保存方案
    /// </summary>
    /// <returns>协程</returns>
    IEnumerator SavePlan()
    {
        // Hides the panel, the location object and the DrawHome UI before waiting for the frame to
        // end, so the screenshot taken after the wait shows only the scene.
        WindowsUI.SetActive(false);
        // Remembers whether the location object was visible, so that afterwards it is shown again
        // only if it was shown before.
        bool LocationShow = false;
        if (ModeStaticClass.ModeClass.LocationObject != null)
        {
            LocationShow = ModeStaticClass.ModeClass.LocationObject.activeSelf;
        }
        if (LocationShow)
        {
            ModeStaticClass.ModeClass.LocationObject.SetActive(false);
        }
        if (DrawHome.UIController.Init != null)
        {
            DrawHome.UIController.Init.UISetActive(false);
        }
        // ReadPixels copies from the frame being rendered. Waiting for WaitForEndOfFrame lets the
        // frame with the UI hidden finish rendering before it is read.
        yield return new WaitForEndOfFrame();
        DateTime time = DateTime.Now;
        // The plan name is the scene name followed by GlobalClass.MD5Encrypt of the current time
        // string. The same time value is later stored by InsertPlan.
        string PlanName = GlobalClass.OpenSceneName + GlobalClass.MD5Encrypt(time.ToString());//方案名称 当前访问户型+MD5加密的时间串
        string Dirpath = GlobalClass.GetUserPlan_Path() + "/" + PlanName;
        // A folder with the same name is deleted with its contents, so every save starts from an
        // empty folder.
        if (Directory.Exists(Dirpath))
        {
            Directory.Delete(Dirpath, true);
        }
        Directory.CreateDirectory(Dirpath);
        // The whole screen is captured into an RGB24 texture without mipmaps and saved as
        // SceneImage.jpg at quality 90.
        int Texturewidth = Screen.width;
        int Textureheight = Screen.height;
        Texture2D t = new Texture2D(Texturewidth, Textureheight, TextureFormat.RGB24, false);
        t.ReadPixels(new Rect(0, 0, Texturewidth, Textureheight), 0, 0, false);
        File.WriteAllBytes(Dirpath + "/" + "SceneImage.jpg", t.EncodeToJPG(90));
        // The hidden UI is restored right after the capture, before CreatPlanXml runs in the same
        // frame.
        if (LocationShow)
        {
            ModeStaticClass.ModeClass.LocationObject.SetActive(true);
        }
        if (DrawHome.UIController.Init != null)
        {
            DrawHome.UIController.Init.UISetActive(true);
        }
        // Writes paving.xml, plan.xml and every image synchronously. An exception here ends the
        // coroutine before InsertPlan, so the plan is not recorded.
        CreatPlanXml(Dirpath);
        // Records the plan with its scene name and the save time formatted as yyyy-MM-dd HH:mm.
        UserDataHelper.InsertPlan(PlanName, GlobalClass.OpenSceneName, time.ToString("yyyy-MM-dd HH:mm"));
        // Role "5" only gets a notice and the panel back. Any other role passes the plan name,
        // scene and folder to OrderController, and the panel stays hidden.
        if (UserDataHelper.Role == "5")
        {
            UguiNoticeBox.Show("方案已经保存到本地，请前往个人中心查看");
            WindowsUI.SetActive(true);
        }
        else
        {
            OrderController.Init.SetOrderInformation(PlanName, GlobalClass.OpenSceneName, Dirpath);
        }
    }

    /// <summary>
    /// 置空列表
    /// </summary>
    /// <param name="List"></param>
    private void ClearList(RectTransform List)
    {
        // Destroy only takes effect at the end of the frame, so the loop indices stay valid.
        // DetachChildren then sets childCount to zero at once, and UnloadUnusedAssets asks Unity
        // to free assets no longer referenced.
        for (int i = 0; i < List.childCount; i++)
        {
            Destroy(List.GetChild(i).gameObject);
        }
        List.DetachChildren();
        Resources.UnloadUnusedAssets();
    }

    public static PlanController UserPlan;///< 用户方案引用
    private void Awake()
    {
        // Only the first instance is stored; later instances leave UserPlan pointing at the first,
        // and nothing in this class clears it.
        if (UserPlan == null)
        {
            UserPlan = this;
        }
    }

    /// <summary>
    /// 载入方案
    /// </summary>
    /// <param name="PlanName">方案名称</param>
    public void RestorePlan(string PlanName)
    {
        // Builds the plan folder path from the plan name and starts LoadPlan as a coroutine on
        // this component.
        string Dirpath = GlobalClass.GetUserPlan_Path() + "/" + PlanName;
        StartCoroutine(LoadPlan(Dirpath));
    }

    /// <summary>
    /// Loads a product asset bundle from FilePath and instantiates the asset named ModeName in
    /// lower case. It then swaps that object in for the scene objects of the same BJQType type,
    /// e.g. type W replaces the objects returned for W and WQB.
    /// </summary>
    IEnumerator LoadMode(string ModeName, string FilePath, Texture2D Texture)
    {
        AssetBundleCreateRequest ABWWW = AssetBundle.LoadFromFileAsync(FilePath);
        yield return ABWWW;
        AssetBundle ModeAB = ABWWW.assetBundle;
        // The bundle must contain an asset whose name is ModeName in lower case, and that prefab
        // must carry BJQType.
        GameObject Temp = Instantiate(ModeAB.LoadAsset(ModeName.ToLower())) as GameObject;
        BJQType TempType = Temp.GetComponent<BJQType>();
        GameObject OldMode = ModeStaticClass.ModeClass.GetGameObjectByBJQType(TempType.Type.ToString());
        GameObject OldModeQB = ModeStaticClass.ModeClass.GetGameObjectByBJQType(TempType.Type.ToString() + "QB");
        if (TempType.Image != null)
        {
            ModeStaticClass.ModeClass.SetBJQTypeImage(TempType.Image, TempType.Type.ToString());
        }
        Temp.name = ModeName;
        // Every Group entry that pointed at the old object now points at the new one, so Group
        // holds the replacement in the same place.
        for (int i = 0; i < ModeStaticClass.ModeClass.Group.Count; i++)
        {
            if (ModeStaticClass.ModeClass.Group[i] == OldMode)
            {
                ModeStaticClass.ModeClass.Group[i] = Temp;
            }
        }
        Temp.transform.SetParent(ModeStaticClass.ModeClass.transform.parent);
        Temp.SetActive(true);
        // The saved texture is applied only when an old object was replaced. A new object with no
        // predecessor keeps the bundle's own material texture.
        if (OldMode != null)
        {
            Temp.GetComponent<MeshRenderer>().material.mainTexture = Texture;
            Destroy(OldMode);
        }
        if (OldModeQB != null)
        {
            Destroy(OldModeQB);
        }
        // Unload(false) frees the bundle while keeping the instantiated object and the assets it
        // uses.
        ModeAB.Unload(false);
    }
    /// <summary>
    /// 重构方案
    /// </summary>
    /// <param name="dirpath">方案路径</param>
    /// <returns></returns>
    IEnumerator LoadPlan(string dirpath)
    {
        // Shows a waiting box, which is closed on each of the three outcomes below: read failure,
        // wrong version, or finished load.
        UguiWaitingBox.Show("加载中...");
        WWW LoadXml = new WWW("file://" + GlobalClass.EscapeURL(dirpath + "/" + "plan.xml"));
        yield return LoadXml;
        // If plan.xml cannot be read, the waiting box is closed without a message and the flags at
        // the end are still reset.
        if (string.IsNullOrEmpty(LoadXml.error))
        {
            XmlDocument XDT = new XmlDocument();
            // With a null XmlResolver, XmlDocument does not resolve external entities or DTDs
            // while parsing the plan.
            XDT.XmlResolver = null;
            XDT.LoadXml(LoadXml.text);
            // With the default PreserveWhitespace of false, the line breaks between nodes are not
            // children, so index 0 is scenenumber and index 1 is version.
            XmlNodeList pavnodes = XDT.SelectSingleNode("note").ChildNodes;
            // Only version 5.0 files are loaded; any other file shows a message that the plan is
            // no longer usable and leaves the scene unchanged.
            if (pavnodes[1].Name == "version" && pavnodes[1].Attributes["content"].Value == "5.0")
            {
                // Before applying nodes, clears ZFScaleList and removes every child of the model
                // parent whose name contains Product.
                TextureController.UserTexture.ZFScaleList.Clear();
                // Destroy is deferred to the end of the frame, so removing objects inside this
                // loop does not shift the child indices being walked.
                for (int i = 0; i < ModeStaticClass.ModeClass.transform.parent.childCount; i++)
                {
                    if (ModeStaticClass.ModeClass.transform.parent.GetChild(i).name.Contains("Product"))
                    {
                        UnityEngine.Object.Destroy(ModeStaticClass.ModeClass.transform.parent.GetChild(i).gameObject);
                    }
                }
                // Nodes are handled in document order, and every texture load yields, so objects
                // appear over several frames. The scenenumber and version nodes are skipped
                // because their names are not xml.
                foreach (XmlNode node in pavnodes)
                {
                    if (node.Name == "xml")
                    {
                        // An xml node whose type matches none of these cases is ignored.
                        switch (node.Attributes["type"].Value)
                        {
                            case "reject":
                                // Restores the reflection depths and shadow flag written by
                                // CreatPlanXml in a single call to RejectController.
                                float FloorReflectionDepth = float.Parse(node.Attributes["floorReflection"].Value);
                                float WallReflectionDepth = float.Parse(node.Attributes["wallReflection"].Value);
                                bool IsEnableShadow = bool.Parse(node.Attributes["isEnableShadow"].Value);
                                RejectController.Init.SetReflectionAndShadow(FloorReflectionDepth, WallReflectionDepth, IsEnableShadow);
                                break;
                            case "bodaxian":
                                // Loads the image named by texturename and renames it to
                                // productname, so product rules see the product again. It is then
                                // added to BodaxianList and drawn by CreatLine under the node's
                                // name; a failed load skips this bodaxian without a message.
                                using (WWW LoadTexture = new WWW("file://" + GlobalClass.EscapeURL(dirpath + "/" + node.Attributes["texturename"].Value)))
                                {
                                    yield return LoadTexture;
                                    if (string.IsNullOrEmpty(LoadTexture.error))
                                    {
                                        Texture2D SBLine = LoadTexture.texture;
                                        SBLine.name = node.Attributes["productname"].Value;
                                        BodaxianController.Init.BodaxianList.Add(BodaxianData.GetBodaxianData(node, SBLine));
                                        BodaxianController.Init.CreatLine(node.Attributes["name"].Value, SBLine);
                                    }
                                }
                                break;
                            case "zhuan"://加载转角并且重置它的材质
                                // Logs each surface's modename as it is processed.
                                Debug.Log(node.Attributes["modename"].Value);
                                using (WWW LoadTexture = new WWW("file://" + GlobalClass.EscapeURL(dirpath + "/" + node.Attributes["texturename"].Value)))
                                {
                                    yield return LoadTexture;
                                    if (string.IsNullOrEmpty(LoadTexture.error))
                                    {
                                        string FileName = node.Attributes["modename"].Value;
                                        // For names containing '_', a product file is looked for
                                        // when the object is missing from the scene. QB is removed
                                        // from the file name unless the second part is exactly
                                        // HQB; e.g. Wall_1QB looks for wall_1, while Door_HQB
                                        // looks for door_hqb.
                                        if (FileName.Split('_').Length > 1)
                                        {
                                            if (FileName.Split('_')[1] != "HQB")
                                            {
                                                FileName = FileName.Replace("QB", string.Empty);
                                            }
                                            string FilePath = GlobalClass.GetProduct_Path() + "/" + FileName.ToLower();
                                            if (File.Exists(FilePath) && ModeStaticClass.ModeClass.GetGameObject(node.Attributes["modename"].Value) == null)
                                            {
                                                // LoadMode receives the full modename, so the asset
                                                // inside the bundle is looked up by the unstripped
                                                // name while the file uses the stripped one.
                                                yield return StartCoroutine(LoadMode(node.Attributes["modename"].Value, FilePath, LoadTexture.texture));
                                            }
                                        }
                                        GameObject ZhuanObject = ModeStaticClass.ModeClass.GetGameObject(node.Attributes["modename"].Value);
                                        if (ZhuanObject == null)
                                        {
                                            break;//场景中没有该模型，也没有它的产品文件
                                        }
                                        Material zhuan = ZhuanObject.GetComponent<MeshRenderer>().material;
                                        // The texture is rebuilt through
                                        // ImageTool.ApplyTextureOfMips and renamed to productname,
                                        // because later saves read product data back from texture
                                        // names.
                                        zhuan.mainTexture = ImageTool.ApplyTextureOfMips(LoadTexture.texture);
                                        zhuan.mainTexture.name = node.Attributes["productname"].Value;
                                        Vector2 tiling = GlobalClass.StringToVector2(node.Attributes["tiling"].Value);
                                        Vector2 offset = GlobalClass.StringToVector2(node.Attributes["offset"].Value);
                                        float angle = float.Parse(node.Attributes["angle"].Value);
                                        float openzf = float.Parse(node.Attributes["openzf"].Value);
                                        Vector2 zftiling = GlobalClass.StringToVector2(node.Attributes["zftiling"].Value);
                                        float zfwidth = float.Parse(node.Attributes["zfwidth"].Value);
                                        // Offset, tiling and the three shader values are set back
                                        // exactly as CreatPlanXml read them from the material.
                                        zhuan.mainTextureOffset = offset;
                                        zhuan.mainTextureScale = tiling;
                                        zhuan.SetFloat("_Angle", angle);
                                        zhuan.SetFloat("_OpenZF", openzf);
                                        zhuan.SetVector("_ZhuanFeng", zftiling);
                                        int zfcolorindex = int.Parse(node.Attributes["zfcolorindex"].Value);
                                        // CreatPlanXml writes -1 when no seam entry existed, so
                                        // only surfaces that had one get a HaveZhuanFeng entry and
                                        // a call to ZFController.Init.SetZhuanFeng.
                                        if (zfcolorindex >= 0)//保存时该位置设置了砖缝
                                        {
                                            ModeStaticClass.ModeClass.HaveZhuanFeng[ZhuanObject.name] = new ZhuanFeng(zfwidth, zfcolorindex, node.Attributes["chamferzfid"].Value);
                                            ZFController.Init.SetZhuanFeng(ZhuanObject);
                                        }
                                    }
                                    else
                                    {
                                        // Unlike the other node types, a failed texture load for a
                                        // surface is reported in a message box.
                                        UguiMessageBox.Show("提示", LoadTexture.error, UguiMessageButtonStyle.Ok);
                                    }
                                }
                                break;
                            case "housepinhua":
                                using (WWW LoadTexture = new WWW("file://" + GlobalClass.EscapeURL(dirpath + "/" + node.Attributes["texturename"].Value)))
                                {
                                    yield return LoadTexture;
                                    if (string.IsNullOrEmpty(LoadTexture.error))
                                    {
                                        // Free tiles are rebuilt from the ProductModeBase prefab
                                        // with the saved image on its Zhuan child, renamed to
                                        // productname. DragMode is told it is being loaded from a
                                        // plan.
                                        GameObject temp = Instantiate(Resources.Load("Prefabs/ProductModeBase")) as GameObject;
                                        temp.name = node.Attributes["modename"].Value;
                                        Material mat = temp.transform.Find("Zhuan").GetComponent<MeshRenderer>().material;
                                        mat.mainTexture = LoadTexture.texture;
                                        mat.mainTexture.name = node.Attributes["productname"].Value;
                                        DragMode dragMode = temp.GetComponent<DragMode>();
                                        dragMode.IsLoadPlan = true;
                                        dragMode.IsZhuanFeng = bool.Parse(node.Attributes["iszhuanfeng"].Value);
                                        // The parent is set before localPosition and
                                        // localRotation, so both are interpreted in the same space
                                        // they were saved in.
                                        temp.transform.SetParent(ModeStaticClass.ModeClass.transform.parent);
                                        temp.transform.localPosition = GlobalClass.StringToVector3(node.Attributes["position"].Value);
                                        temp.transform.localRotation = Quaternion.Euler(GlobalClass.StringToVector3(node.Attributes["rotation"].Value));
                                        dragMode.DefaultScale = GlobalClass.StringToVector3(node.Attributes["scale"].Value);
                                        // These three attributes are optional: a missing one gives
                                        // angle 0 and leaves both locks off, so nodes without them
                                        // still load.
                                        dragMode.Angle = node.Attributes["angle"] == null ? 0 : float.Parse(node.Attributes["angle"].Value);
                                        dragMode.IsLockPosition = node.Attributes["islockposition"] == null ? false : bool.Parse(node.Attributes["islockposition"].Value);
                                        dragMode.IsLockUV = node.Attributes["islockuv"] == null ? false : bool.Parse(node.Attributes["islockuv"].Value);
                                    }
                                }
                                break;
                            case "index":
                                // Restores the texture index saved after the surface nodes.
                                TextureController.UserTexture.Index = int.Parse(node.Attributes["value"].Value);
                                break;
                            case "hp"://加载汉普类型
                                string modename = node.Attributes["modename"].Value;
                                // The modename prefix before '*' must be one of HP01 to HP05. Any
                                // other prefix adds no component for GetComponent<HPBase>() to
                                // find.
                                string hptype = modename.Split('*')[0];
                                GameObject t1 = new GameObject(modename);
                                // SetParent with false keeps the new object's identity local
                                // transform, so it starts at the parent's origin.
                                t1.transform.SetParent(ModeStaticClass.ModeClass.transform.parent, false);
                                switch (hptype)
                                {
                                    case "HP01":
                                        t1.AddComponent<HP01>();
                                        break;
                                    case "HP02":
                                        t1.AddComponent<HP02>();
                                        break;
                                    case "HP03":
                                        t1.AddComponent<HP03>();
                                        break;
                                    case "HP04":
                                        t1.AddComponent<HP04>();
                                        break;
                                    case "HP05":
                                        t1.AddComponent<HP05>();
                                        break;
                                }
                                // Layer is read from the layout attribute before Reduction runs.
                                // The object joins HPS before its rebuild finishes, and LoadPlan
                                // waits for Reduction before moving to the next node.
                                t1.GetComponent<HPBase>().Layer = int.Parse(node.Attributes["layout"].Value);//子物体按层级命名(同HPController.CreatHP)
                                HPController.Init.HPS.Add(t1.GetComponent<HPBase>());
                                yield return StartCoroutine(t1.GetComponent<HPBase>().Reduction(node, dirpath));
                                break;
                            case "pinhua"://加载拼花
                                // The modename prefix before '*' picks the loader: ph01, ph02, or
                                // any other prefix, which is read as a combination pinhua from a
                                // bundle of that name.
                                string ModeName = node.Attributes["modename"].Value;
                                string Name = ModeName.Split('*')[0];
                                if (Name == "ph01")
                                {
                                    // The linear pinhua prefab comes from a bundle file named ph01
                                    // in the asset bundle folder, holding an asset of the same
                                    // name.
                                    using (WWW LoadAsset = new WWW("file://" + GlobalClass.EscapeURL(GlobalClass.GetAssetBunlde_Path() + "/" + "ph01")))
                                    {
                                        yield return LoadAsset;
                                        if (string.IsNullOrEmpty(LoadAsset.error))
                                        {
                                            GameObject temp = Instantiate(LoadAsset.assetBundle.LoadAsset("ph01")) as GameObject;
                                            // The instance stays inactive until its saved fields
                                            // are set; it is then activated and Initialize is
                                            // called.
                                            temp.SetActive(false);
                                            // Unload(false) frees the bundle but keeps the
                                            // instance just created.
                                            LoadAsset.assetBundle.Unload(false);
                                            temp.name = ModeName;
                                            // Each optional texture replaces the prefab's texture
                                            // only when its attribute exists and the file loads;
                                            // otherwise the prefab's own texture stays.
                                            if (node.Attributes["zhuanjiao"] != null)
                                            {
                                                using (WWW LoadTexture = new WWW("file://" + GlobalClass.EscapeURL(dirpath + "/" + node.Attributes["zhuanjiao"].Value)))
                                                {
                                                    yield return LoadTexture;
                                                    if (string.IsNullOrEmpty(LoadTexture.error))
                                                    {
                                                        temp.GetComponent<PinhuaChildPosition>().Zhuanjiao = ImageTool.ApplyTextureOfMips(LoadTexture.texture);
                                                        temp.GetComponent<PinhuaChildPosition>().Zhuanjiao.name = node.Attributes["zjproductname"].Value;
                                                    }
                                                }
                                            }
                                            if (node.Attributes["bodaxian"] != null)
                                            {
                                                using (WWW LoadTexture = new WWW("file://" + GlobalClass.EscapeURL(dirpath + "/" + node.Attributes["bodaxian"].Value)))
                                                {
                                                    yield return LoadTexture;
                                                    if (string.IsNullOrEmpty(LoadTexture.error))
                                                    {
                                                        temp.GetComponent<PinhuaChildPosition>().Bodaxian = ImageTool.ApplyTextureOfMips(LoadTexture.texture);
                                                        temp.GetComponent<PinhuaChildPosition>().Bodaxian.name = node.Attributes["bdxproductname"].Value;
                                                    }
                                                }
                                            }
                                            if (node.Attributes["huapian"] != null)
                                            {
                                                using (WWW LoadTexture = new WWW("file://" + GlobalClass.EscapeURL(dirpath + "/" + node.Attributes["huapian"].Value)))
                                                {
                                                    yield return LoadTexture;
                                                    if (string.IsNullOrEmpty(LoadTexture.error))
                                                    {
                                                        temp.GetComponent<PinhuaChildPosition>().Huapian = ImageTool.ApplyTextureOfMips(LoadTexture.texture);
                                                        temp.GetComponent<PinhuaChildPosition>().Huapian.name = node.Attributes["hpproductname"].Value;
                                                    }
                                                }
                                            }
                                            temp.GetComponent<PinhuaChildPosition>().IsDaZhuanCut = bool.Parse(node.Attributes["dazhuancut"].Value);
                                            Vector3 position = GlobalClass.StringToVector3(node.Attributes["position"].Value);
                                            Vector3 rotation = GlobalClass.StringToVector3(node.Attributes["rotation"].Value);
                                            Vector2 size = GlobalClass.StringToVector2(node.Attributes["size"].Value);
                                            temp.transform.position = position;
                                            temp.GetComponent<PinhuaChildPosition>().Angle = float.Parse(node.Attributes["angle"].Value);
                                            temp.transform.rotation = Quaternion.Euler(rotation);
                                            temp.GetComponent<PinhuaChildPosition>().w = size.x;
                                            temp.GetComponent<PinhuaChildPosition>().h = size.y;
                                            // bodaxianwidth is optional; when it is missing, the
                                            // prefab's BodaxianWidth is kept.
                                            temp.GetComponent<PinhuaChildPosition>().BodaxianWidth = node.Attributes["bodaxianwidth"] != null ? float.Parse(node.Attributes["bodaxianwidth"].Value) : temp.GetComponent<PinhuaChildPosition>().BodaxianWidth;
                                            // The Y scale is forced to 0.001, while X and Z keep
                                            // the prefab's values.
                                            temp.transform.localScale = new Vector3(temp.transform.localScale.x, 0.001f, temp.transform.localScale.z);
                                            temp.SetActive(true);
                                            temp.GetComponent<PinhuaChildPosition>().Initialize();
                                            // The image attribute points to the preview saved with
                                            // the plan. Without it, the default picture type.jpg
                                            // (e.g. ph01.jpg) is taken from
                                            // GlobalClass.GetPinhuaImage_Path().
                                            if (node.Attributes["image"] != null)
                                            {
                                                PinhuaController.UserController.PinhuaList.Add(new PinhuaData(ImageTool.LoadTexture2DByPath(dirpath + "/" + node.Attributes["image"].Value, false), temp));
                                            }
                                            else
                                            {
                                                PinhuaController.UserController.PinhuaList.Add(new PinhuaData(ImageTool.LoadTexture2DByPath(GlobalClass.GetPinhuaImage_Path() + "/" + Name + ".jpg", false), temp));
                                            }
                                        }
                                        else
                                        {
                                            // Shown when the ph01 bundle cannot be read; nothing
                                            // is added for this node.
                                            UguiMessageBox.Show("提示", "加载拼花模型失败，文件不存在");
                                        }
                                    }
                                }
                                else if (Name == "ph02")
                                {
                                    using (WWW LoadAsset = new WWW("file://" + GlobalClass.EscapeURL(GlobalClass.GetAssetBunlde_Path() + "/" + "ph02")))
                                    {
                                        yield return LoadAsset;
                                        if (string.IsNullOrEmpty(LoadAsset.error))
                                        {
                                            // Unlike ph01, this instance is not deactivated while
                                            // its fields are filled; SetActive(true) and
                                            // Initialize follow once they are set.
                                            GameObject temp = Instantiate(LoadAsset.assetBundle.LoadAsset("ph02")) as GameObject;
                                            LoadAsset.assetBundle.Unload(false);
                                            temp.name = ModeName;
                                            if (node.Attributes["zhuanjiao"] != null)
                                            {
                                                using (WWW LoadTexture = new WWW("file://" + GlobalClass.EscapeURL(dirpath + "/" + node.Attributes["zhuanjiao"].Value)))
                                                {
                                                    yield return LoadTexture;
                                                    if (string.IsNullOrEmpty(LoadTexture.error))
                                                    {
                                                        temp.GetComponent<Pinhua2ChildPosition>().Zhuanjiao = ImageTool.ApplyTextureOfMips(LoadTexture.texture);
                                                        temp.GetComponent<Pinhua2ChildPosition>().Zhuanjiao.name = node.Attributes["zjproductname"].Value;
                                                    }
                                                }
                                            }
                                            if (node.Attributes["bodaxian"] != null)
                                            {
                                                using (WWW LoadTexture = new WWW("file://" + GlobalClass.EscapeURL(dirpath + "/" + node.Attributes["bodaxian"].Value)))
                                                {
                                                    yield return LoadTexture;
                                                    if (string.IsNullOrEmpty(LoadTexture.error))
                                                    {
                                                        temp.GetComponent<Pinhua2ChildPosition>().Bodaxian = ImageTool.ApplyTextureOfMips(LoadTexture.texture);
                                                        temp.GetComponent<Pinhua2ChildPosition>().Bodaxian.name = node.Attributes["bdxproductname"].Value;
                                                    }
                                                }
                                            }
                                            // Bodaxian2 exists only on ph02 and follows the same
                                            // optional-attribute rule as the other textures.
                                            if (node.Attributes["bodaxian2"] != null)
                                            {
                                                using (WWW LoadTexture = new WWW("file://" + GlobalClass.EscapeURL(dirpath + "/" + node.Attributes["bodaxian2"].Value)))
                                                {
                                                    yield return LoadTexture;
                                                    if (string.IsNullOrEmpty(LoadTexture.error))
                                                    {
                                                        temp.GetComponent<Pinhua2ChildPosition>().Bodaxian2 = ImageTool.ApplyTextureOfMips(LoadTexture.texture);
                                                        temp.GetComponent<Pinhua2ChildPosition>().Bodaxian2.name = node.Attributes["bdx2productname"].Value;
                                                    }
                                                }
                                            }
                                            if (node.Attributes["huapian"] != null)
                                            {
                                                using (WWW LoadTexture = new WWW("file://" + GlobalClass.EscapeURL(dirpath + "/" + node.Attributes["huapian"].Value)))
                                                {
                                                    yield return LoadTexture;
                                                    if (string.IsNullOrEmpty(LoadTexture.error))
                                                    {
                                                        temp.GetComponent<Pinhua2ChildPosition>().Huapian = ImageTool.ApplyTextureOfMips(LoadTexture.texture);
                                                        temp.GetComponent<Pinhua2ChildPosition>().Huapian.name = node.Attributes["hpproductname"].Value;
                                                    }
                                                }
                                            }
                                            temp.GetComponent<Pinhua2ChildPosition>().IsDaZhuanCut = bool.Parse(node.Attributes["dazhuancut"].Value);
                                            Vector3 position = GlobalClass.StringToVector3(node.Attributes["position"].Value);
                                            Vector3 rotation = GlobalClass.StringToVector3(node.Attributes["rotation"].Value);
                                            Vector2 size = GlobalClass.StringToVector2(node.Attributes["size"].Value);
                                            temp.transform.position = position;
                                            temp.GetComponent<Pinhua2ChildPosition>().Angle = float.Parse(node.Attributes["angle"].Value);
                                            temp.transform.rotation = Quaternion.Euler(rotation);
                                            temp.GetComponent<Pinhua2ChildPosition>().w = size.x;
                                            temp.GetComponent<Pinhua2ChildPosition>().h = size.y;
                                            temp.GetComponent<Pinhua2ChildPosition>().BodaxianWidth = node.Attributes["bodaxianwidth"] != null ? float.Parse(node.Attributes["bodaxianwidth"].Value) : temp.GetComponent<Pinhua2ChildPosition>().BodaxianWidth;
                                            temp.transform.localScale = new Vector3(temp.transform.localScale.x, 0.001f, temp.transform.localScale.z);
                                            temp.SetActive(true);
                                            temp.GetComponent<Pinhua2ChildPosition>().Initialize();
                                            if (node.Attributes["image"] != null)
                                            {
                                                PinhuaController.UserController.PinhuaList.Add(new PinhuaData(ImageTool.LoadTexture2DByPath(dirpath + "/" + node.Attributes["image"].Value, false), temp));
                                            }
                                            else
                                            {
                                                PinhuaController.UserController.PinhuaList.Add(new PinhuaData(ImageTool.LoadTexture2DByPath(GlobalClass.GetPinhuaImage_Path() + "/" + Name + ".jpg", false), temp));
                                            }
                                        }
                                        else
                                        {
                                            UguiMessageBox.Show("提示", "加载拼花模型失败，文件不存在");
                                        }
                                    }
                                }
                                else
                                {
                                    #region 读取组合拼花
                                    // Every file in the Combination folder is loaded once into
                                    // DIYProcess.TextureAssetBundles, keyed by file name. Bundles
                                    // already in the dictionary are reused, and none of them is
                                    // unloaded here.
                                    FileInfo[] Textures = new DirectoryInfo(GlobalClass.GetAssetBunlde_Path() + "/" + "Combination").GetFiles();//获取组合磨具数目
                                    foreach (FileInfo temp in Textures)
                                    {
                                        if (!DIYProcess.TextureAssetBundles.ContainsKey(temp.Name))
                                        {
                                            using (WWW LoadAsset = new WWW("file://" + GlobalClass.EscapeURL(temp.FullName)))//拿到最新的组合磨具数据
                                            {
                                                yield return LoadAsset;
                                                if (string.IsNullOrEmpty(LoadAsset.error))
                                                {
                                                    DIYProcess.TextureAssetBundles.Add(temp.Name, LoadAsset.assetBundle);
                                                }
                                            }
                                        }
                                    }
                                    // The combination prefab comes from a bundle named after the
                                    // modename prefix, holding an asset of that same name.
                                    using (WWW LoadAsset = new WWW("file://" + GlobalClass.EscapeURL(GlobalClass.GetAssetBunlde_Path() + "/" + Name)))
                                    {
                                        yield return LoadAsset;
                                        if (string.IsNullOrEmpty(LoadAsset.error))
                                        {
                                            GameObject temp = Instantiate(LoadAsset.assetBundle.LoadAsset(Name)) as GameObject;
                                            temp.SetActive(false);
                                            LoadAsset.assetBundle.Unload(false);
                                            temp.name = ModeName;
                                            for (int i = 0; i < temp.GetComponent<MeshRenderer>().materials.Length; i++)
                                            {
                                                // Each texture-i attribute pairs with productnamei
                                                // for the same slot written by CreatPlanXml. Slots
                                                // without an attribute keep the prefab's material
                                                // texture.
                                                if (node.Attributes["texture-" + i] != null)
                                                {
                                                    using (WWW LoadTexture = new WWW("file://" + GlobalClass.EscapeURL(dirpath + "/" + node.Attributes["texture-" + i].Value)))
                                                    {
                                                        yield return LoadTexture;
                                                        if (string.IsNullOrEmpty(LoadTexture.error))
                                                        {
                                                            temp.GetComponent<MeshRenderer>().materials[i].mainTexture = ImageTool.ApplyTextureOfMips(LoadTexture.texture);
                                                            temp.GetComponent<MeshRenderer>().materials[i].mainTexture.name = node.Attributes["productname" + i].Value;
                                                        }
                                                        else
                                                        {
                                                            // A failed slot texture is only logged, and the slot
                                                            // keeps its prefab texture.
                                                            Debug.Log(LoadTexture.error);
                                                        }
                                                    }
                                                }
                                            }
                                            Vector3 position = GlobalClass.StringToVector3(node.Attributes["position"].Value);
                                            Vector3 rotation = GlobalClass.StringToVector3(node.Attributes["rotation"].Value);
                                            // Combination size is the single Diameter value
                                            // written on save.
                                            float size = float.Parse(node.Attributes["size"].Value);
                                            temp.transform.position = position;
                                            temp.transform.rotation = Quaternion.Euler(rotation);
                                            temp.GetComponent<PinhuaMonomer>().Diameter = size;
                                            temp.SetActive(true);
                                            if (node.Attributes["image"] != null)
                                            {
                                                PinhuaController.UserController.PinhuaList.Add(new PinhuaData(ImageTool.LoadTexture2DByPath(dirpath + "/" + node.Attributes["image"].Value, false), temp));
                                            }
                                            else
                                            {
                                                PinhuaController.UserController.PinhuaList.Add(new PinhuaData(ImageTool.LoadTexture2DByPath(GlobalClass.GetPinhuaImage_Path() + "/" + Name + ".jpg", false), temp));
                                            }
                                        }
                                        else
                                        {
                                            UguiMessageBox.Show("提示", "加载拼花模型失败，文件不存在");
                                        }
                                    }
                                    #endregion
                                }
                                break;
                        }
                    }
                }
                // Once every node is handled, assets no longer referenced are unloaded and the
                // waiting box is closed.
                Resources.UnloadUnusedAssets();
                UguiWaitingBox.Close();
            }
            else
            {
                UguiWaitingBox.Close();
                // Shown for any file whose second node is not version 5.0.
                UguiMessageBox.Show("提示", "由于系统功能更新，您当前的方案已经不可用！");
            }
        }
        else
        {
            UguiWaitingBox.Close();
        }
        // The flags are reset after every outcome, so Start will not restore the same plan again.
        IsLoadPlan = false;
        LoadPlanName = string.Empty;
    }
    #endregion
    /// <summary>
    /// If IsLoadPlan and LoadPlanName were set before this component starts, the named plan is
    /// restored; LoadPlan clears both flags when it ends.
    /// </summary>
    void Start()
    {
        if (IsLoadPlan && LoadPlanName != string.Empty)
        {
            RestorePlan(LoadPlanName);
        }
    }
}
