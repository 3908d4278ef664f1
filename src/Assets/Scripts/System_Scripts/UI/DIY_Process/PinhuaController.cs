/*
 * Places, retextures, saves and deletes the Pinhua pieces in the room. A piece to edit comes
 * either from CreatPinHua, which loads a template from an asset bundle, or from ManagePinhuaUI,
 * which copies a piece already placed. Both go through SetUIPinhua, which puts the piece under the
 * Pinhua camera, builds one toggle per textured part and shows the size panel. ChangeTexture and
 * SizeEndEdit edit that UIPinhua. SavePinhua snapshots the camera image and copies UIPinhua,
 * either replacing the managed piece in PinhuaList or holding it until Update sees a click on the
 * floor. Pieces are matched by GameObject name throughout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 拼花：放置、贴图、管理、保存和删除房间中的拼花
/// </summary>
public class PinhuaController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened instance.
    /// </summary>
    public static PinhuaController UserController;
    /// <summary>
    /// Placed pieces, each paired with its preview image, and looked up by the name of their
    /// object.
    /// </summary>
    public List<PinhuaData> PinhuaList = new List<PinhuaData>();
    [Header("拼花各部分的贴图按钮")]
    public RectTransform ButtonList;
    [Header("拼花尺寸面板")]
    public GameObject DefaultPanel;
    public InputField WidthInput;
    public InputField HeightInput;
    [Header("拼花预览")]
    public RawImage PinhuaImage;
    [System.NonSerialized]
    public bool IsChangeTexture;
    /// <summary>
    /// 正在放置拼花
    /// </summary>
    [System.NonSerialized]
    public bool CreatPinhua;
    /// <summary>
    /// 拼花相机下正在编辑的拼花
    /// </summary>
    [System.NonSerialized]
    public GameObject UIPinhua;
    //管理中的拼花名称，新建时为空
    string EditName = string.Empty;
    //等待点击地面放置的拼花
    GameObject NewPinhua;
    /// <summary>
    /// NewImage is the snapshot that goes with NewPinhua, and it joins PinhuaList with it once the
    /// piece is placed. EditName stays empty for a new piece, so the name lookups in SavePinhua and
    /// DeletePinhua find nothing for it.
    /// </summary>
    Texture2D NewImage;
    //当前尺寸(米)，输入无效时还原
    Vector2 Size;

    void Awake()
    {
        UserController = this;
    }

    //点击地面放置拼花
    void Update()
    {
        // Placement runs only while a new piece is waiting, on mouse release, and not when the
        // pointer is over UI.
        if (CreatPinhua && Input.GetMouseButtonUp(0) && !IPointerOverUI.Instance.IsPointerOverUIObject())
        {
            RaycastHit hit;
            // The ray reaches 100 units and hits only the House layer, and only a collider tagged
            // floor counts. Any other click leaves the piece waiting.
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 100, 1 << LayerMask.NameToLayer("House")) && hit.collider.tag == "floor")
            {
                // The piece is raised 1 mm so it is drawn above the floor surface it lies on.
                NewPinhua.transform.position = hit.point + Vector3.up * 0.001f;
                NewPinhua.SetActive(true);
                PinhuaList.Add(new PinhuaData(NewImage, NewPinhua));
                CreatPinhua = false;
            }
        }
    }

    /// <summary>
    /// 按模板创建拼花
    /// </summary>
    public void CreatPinHua(string Name)
    {
        // Clearing first removes any piece and part buttons from an earlier edit.
        ClearPinhua();
        EditName = string.Empty;
        StartCoroutine(LoadPinhua(Name));
    }

    IEnumerator LoadPinhua(string Name)
    {
        using (WWW LoadAsset = new WWW("file://" + GlobalClass.EscapeURL(GlobalClass.GetAssetBunlde_Path() + "/" + Name)))
        {
            yield return LoadAsset;
            if (string.IsNullOrEmpty(LoadAsset.error))
            {
                GameObject go = Instantiate(LoadAsset.assetBundle.LoadAsset(Name)) as GameObject;
                // Unload(false) frees the bundle but keeps the object already instantiated from
                // it.
                LoadAsset.assetBundle.Unload(false);
                // The timestamp suffix (Name*yyyyMMddHHmmssfff) gives each new piece a distinct
                // name, which matters because every lookup goes by name.
                go.name = Name + "*" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
                SetUIPinhua(go);
            }
            else
            {
                UguiMessageBox.Show("提示", "加载拼花模型失败，文件不存在");
            }
        }
    }

    /// <summary>
    /// 管理：编辑房间中已有的拼花
    /// </summary>
    public void ManagePinhuaUI(string Name)
    {
        ClearPinhua();
        EditName = Name;
        // A copy is edited, and the placed original stays in the room until SavePinhua replaces
        // it.
        SetUIPinhua(CopyPinhua(PinhuaList.Find(p => p.PinhuaObject.name == Name).PinhuaObject));
    }

    //复制拼花：单体拼花的直径不随Instantiate复制(它的Start按直径重置大小)
    GameObject CopyPinhua(GameObject Source)
    {
        GameObject go = Instantiate(Source);
        go.name = Source.name;
        if (go.GetComponent<PinhuaMonomer>() != null) go.GetComponent<PinhuaMonomer>().Diameter = Source.GetComponent<PinhuaMonomer>().Diameter;
        return go;
    }

    //放到拼花相机下，创建各部分的贴图按钮
    void SetUIPinhua(GameObject go)
    {
        UIPinhua = go;
        go.transform.SetParent(PublicModeClass.UserMode.PinhuaCamera, false);
        // The piece sits 5 units in front of the Pinhua camera.
        go.transform.localPosition = new Vector3(0, 0, 5);
        Camera PinhuaCamera = PublicModeClass.UserMode.PinhuaCamera.GetComponent<Camera>();
        // Each piece type carries the orthographic size that frames it in the camera.
        PinhuaCamera.orthographicSize = go.GetComponent<PinhuaTypeObject>().PinhuaCameraSize;
        PinhuaImage.texture = PinhuaCamera.targetTexture;
        // Button names must match the part names ChangeTexture checks for each type.
        switch (go.GetComponent<PinhuaTypeObject>().Type)
        {
            case PinhuaType.oneBodaxian:
                PinhuaChildPosition One = go.GetComponent<PinhuaChildPosition>();
                One.Initialize();
                AddButton("Zhuanjiao", One.Zhuanjiao);
                AddButton("Bodaxian", One.Bodaxian);
                AddButton("Huapian", One.Huapian);
                SetSizeText(One.w, One.h);
                break;
            case PinhuaType.twoBodaxian:
                Pinhua2ChildPosition Two = go.GetComponent<Pinhua2ChildPosition>();
                Two.Initialize();
                AddButton("Zhuanjiao", Two.Zhuanjiao);
                AddButton("Bodaxian", Two.Bodaxian);
                AddButton("Bodaxian2", Two.Bodaxian2);
                AddButton("Huapian", Two.Huapian);
                SetSizeText(Two.w, Two.h);
                break;
            case PinhuaType.monomer:
                List<int> Indexs;
                // The monomer type gives parallel lists of part indexes and textures. Each button
                // is named by its index so ChangeTexture can int.Parse it back.
                List<Texture2D> Textures = go.GetComponent<PinhuaMonomer>().GetTextures(out Indexs);
                for (int i = 0; i < Indexs.Count; i++)
                {
                    AddButton(Indexs[i].ToString(), Textures[i]);
                }
                SetSizeText(go.GetComponent<PinhuaMonomer>().Diameter, go.GetComponent<PinhuaMonomer>().Diameter);
                break;
        }
        // Switching the first toggle on keeps one part selected, so SetUIPinhua needs at least one
        // button.
        ButtonList.GetChild(0).GetComponent<Toggle>().isOn = true;
        DefaultPanel.SetActive(true);
    }

    void AddButton(string Part, Texture Tex)
    {
        GameObject go = Instantiate(Resources.Load("Prefabs/CombinationUIBtnBase")) as GameObject;
        go.name = Part;
        go.transform.SetParent(ButtonList, false);
        go.transform.Find("ProductImage").GetComponent<RawImage>().texture = Tex;
        go.GetComponent<Toggle>().group = ButtonList.GetComponent<ToggleGroup>();
    }

    //尺寸以毫米显示
    void SetSizeText(float w, float h)
    {
        Size = new Vector2(w, h);
        // Sizes are kept in metres and shown in millimetres, so 0.6 becomes "600".
        WidthInput.text = (w * 1000).ToString("0");
        HeightInput.text = (h * 1000).ToString("0");
    }

    /// <summary>
    /// 输入拼花尺寸(毫米)
    /// </summary>
    public void SizeEndEdit()
    {
        float Value;
        //输入无效时还原当前尺寸(同DIYCutController.WidthEditEnd)
        if (!float.TryParse(WidthInput.text, out Value) || Value <= 0 || !float.TryParse(HeightInput.text, out Value) || Value <= 0)
        {
            // If either field is not a positive number, both fields go back to the last valid
            // size, so the parses below succeed. For example, "abc" is restored to "600" and gives
            // 0.6.
            SetSizeText(Size.x, Size.y);
        }
        float w = float.Parse(WidthInput.text) / 1000f;
        float h = float.Parse(HeightInput.text) / 1000f;
        Size = new Vector2(w, h);
        switch (UIPinhua.GetComponent<PinhuaTypeObject>().Type)
        {
            case PinhuaType.oneBodaxian:
                UIPinhua.GetComponent<PinhuaChildPosition>().w = w;
                UIPinhua.GetComponent<PinhuaChildPosition>().h = h;
                break;
            case PinhuaType.twoBodaxian:
                UIPinhua.GetComponent<Pinhua2ChildPosition>().w = w;
                UIPinhua.GetComponent<Pinhua2ChildPosition>().h = h;
                break;
            case PinhuaType.monomer:
                // A monomer piece takes only the width, as its diameter, and ignores the height.
                UIPinhua.GetComponent<PinhuaMonomer>().Diameter = w;
                break;
        }
    }

    /// <summary>
    /// 选中的部分换成选择的产品
    /// </summary>
    public void ChangeTexture()
    {
        Texture2D Tex = TextureController.UserTexture.SelectTexture;
        for (int i = 0; i < ButtonList.childCount; i++)
        {
            Toggle Tog = ButtonList.GetChild(i).GetComponent<Toggle>();
            // The texture goes to each toggle that is on, which is the one selected in the toggle
            // group.
            if (Tog.isOn)
            {
                Tog.transform.Find("ProductImage").GetComponent<RawImage>().texture = Tex;
                switch (UIPinhua.GetComponent<PinhuaTypeObject>().Type)
                {
                    case PinhuaType.oneBodaxian:
                        PinhuaChildPosition One = UIPinhua.GetComponent<PinhuaChildPosition>();
                        // Any name other than the ones checked falls through to Huapian.
                        if (Tog.name == "Zhuanjiao") One.Zhuanjiao = Tex;
                        else if (Tog.name == "Bodaxian") One.Bodaxian = Tex;
                        else One.Huapian = Tex;
                        break;
                    case PinhuaType.twoBodaxian:
                        Pinhua2ChildPosition Two = UIPinhua.GetComponent<Pinhua2ChildPosition>();
                        if (Tog.name == "Zhuanjiao") Two.Zhuanjiao = Tex;
                        else if (Tog.name == "Bodaxian") Two.Bodaxian = Tex;
                        else if (Tog.name == "Bodaxian2") Two.Bodaxian2 = Tex;
                        else Two.Huapian = Tex;
                        break;
                    case PinhuaType.monomer:
                        // The button name is the part index given by GetTextures.
                        UIPinhua.GetComponent<PinhuaMonomer>().ChangeTexture(int.Parse(Tog.name), Tex);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// 应用：新拼花等待点击地面放置，已有的拼花被替换
    /// </summary>
    public void SavePinhua()
    {
        // The snapshot is read before ClearPinhua destroys UIPinhua, and it becomes the piece's
        // preview.
        Texture2D Image = ImageTool.ReadRenderTexture(PublicModeClass.UserMode.PinhuaCamera.GetComponent<Camera>().targetTexture);
        // A copy is placed because UIPinhua itself is destroyed by ClearPinhua below.
        GameObject go = CopyPinhua(UIPinhua);
        int Index = PinhuaList.FindIndex(p => p.PinhuaObject.name == EditName);
        // A match means an existing piece is being managed. The copy takes over its position,
        // rotation and list slot.
        if (Index >= 0)
        {
            GameObject Old = PinhuaList[Index].PinhuaObject;
            go.transform.position = Old.transform.position;
            go.transform.rotation = Old.transform.rotation;
            Destroy(Old);
            PinhuaList[Index] = new PinhuaData(Image, go);
            DIYProcess.Init.UpdateManagePinhuaImage(EditName, Image);
        }
        else
        {
            go.SetActive(false);
            // A piece still waiting to be placed is discarded, along with its image, when another
            // is saved.
            if (CreatPinhua)//上一个新拼花还未放置
            {
                Destroy(NewPinhua);
                Destroy(NewImage);
            }
            NewPinhua = go;
            NewImage = Image;
            CreatPinhua = true;
            UguiNoticeBox.Show("请点击地面放置拼花");
        }
        ClearPinhua();
    }

    /// <summary>
    /// 清除正在编辑的拼花
    /// </summary>
    public void ClearPinhua()
    {
        GlobalClass.ClearList(ButtonList);
        Destroy(UIPinhua);
        UIPinhua = null;
        DefaultPanel.SetActive(false);
    }

    /// <summary>
    /// 删除管理中的拼花
    /// </summary>
    public void DeletePinhua()
    {
        // Removes the managed piece from the room, the list and the manage panel, or does nothing
        // if EditName matches none. EditName is cleared either way.
        int Index = PinhuaList.FindIndex(p => p.PinhuaObject.name == EditName);
        if (Index >= 0)
        {
            Destroy(PinhuaList[Index].PinhuaObject);
            PinhuaList.RemoveAt(Index);
            DIYProcess.Init.DeletePinhua(EditName);
        }
        EditName = string.Empty;
    }
}
