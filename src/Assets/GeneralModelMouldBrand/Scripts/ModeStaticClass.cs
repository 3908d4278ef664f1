/*
 * Sets up a freshly loaded model scene when it starts. It unloads a scene queued for unloading,
 * keeps the first instance as the static ModeClass and destroys any later one, and hides the root
 * objects of a previously opened scene. It then reassigns shaders on the objects under this
 * object's parent and removes those on the ZhuanFeng layer, adding the overrides listed in
 * ShaderNames when there are any. Finally it instantiates the PublicMode resource and either a VR
 * controller wired to a new Canvas and the orbit camera, or a plain Canvas. The child lookups read
 * ModeParent, which Start sets, so they need Start to have run unless ModeParent was assigned in
 * the Inspector.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;

//下面这个结构体中ZhuanFengWidth参数指的是转风块的宽度，ColorIndex参数指的是转风块的颜色，对应ColorIndex参数其值为
//Colors中的索引   ZhuanFengId 可以理解为模型的缩略图，是为了使用这个而传得的参数
public struct ZhuanFeng
{
    public float ZhuanFengWidth;
    public int ColorIndex;
    public string ZhuanFengId;
    /// <summary>
    /// zhuanfengid is optional, so callers may pass only a width and a color index.
    /// </summary>
    public ZhuanFeng(float zfWidth, int colorIndex,string zhuanfengid = "")
    {
        this.ZhuanFengWidth = zfWidth;
        this.ColorIndex = colorIndex;
        this.ZhuanFengId = zhuanfengid;
    }
}


public class ModeStaticClass : MonoBehaviour {
    /// <summary>
    /// Set by the first instance to reach Start; any later instance destroys itself there.
    /// </summary>
    public static ModeStaticClass ModeClass;

    [Header("记录模型使用的shader名称")]
    public ModeShaders[] ShaderNames;


    public GameObject LocationObject;

    [Header("是否启用阴影")]
    public bool IsEnableShadow = true;

    [Header("平面场景阴影")]
    public RawImage Shadow;

    [Header("平面场景地面反射")]
    public RawImage Reflection;

    [Header("平面场景墙面反射")]
    public RawImage WallReflection;

    [Header("720场景阴影")]
    public GameObject ShadowGO;

    [Header("720场景地板反射")]
    public GameObject FloorReflectionGO;

    [Header("720场景墙面反射")]
    public GameObject WallReflectionGO;

    [Header("720场景地面反射强度")]
    public float ReflectionDepth = 0.5f;

    [Header("720场景墙面反射强度")]
    public float WallReflectionDepth = 0.5f;

    public GameObject ImageList;

    public GameObject JiaJu;

    public GameObject[] Floor_zf;

    public GameObject[] Wall_zf;


    [Header("是否是全景场景（勾选为全景，不勾选不是全景）")]
    public bool IsPanoramic;

    [Header("是否是配石宝场景（勾选为配石宝场景，不勾选不是配石宝场景）")]
    public bool IsPSB;

    public CameraOrbit CameraOrbitController;

    [Header("组合")]
    public List<GameObject> Group = new List<GameObject>();

    public Hashtable HaveZhuanFeng = new Hashtable();

    [Header("光影组合")]
    public RawImage[] TypeImageList;

    public Transform ModeParent;

    /// <summary>
    /// 获取模型中的某个子物体
    /// </summary>
    /// <param name="GOName"></param>
    /// <returns></returns>
    public GameObject GetGameObject(string GOName)
    {
        // Transform.Find matches a direct child name or a slash-separated path under ModeParent,
        // and null is returned when nothing matches.
        return (ModeParent.transform.Find(GOName) != null) ? ModeParent.transform.Find(GOName).gameObject : null;
    }

    /// <summary>
    /// 地板墙面显示隐藏
    /// </summary>
    /// <param name="Type"></param>
    /// <returns></returns>
    public GameObject GetGameObjectByBJQType(string Type)
    {
        // Scans only the direct children of ModeParent and returns the first whose BJQType enum
        // name equals Type exactly, including case, or null when none does.
        for (int i = 0; i < ModeParent.transform.childCount; i++)
        {
            BJQType BJQ = ModeParent.transform.GetChild(i).GetComponent<BJQType>();

            if (BJQ != null && BJQ.Type.ToString() == Type)
            {
                return ModeParent.transform.GetChild(i).gameObject;
            }
        }
        return null;
    }

    public void SetBJQTypeImage(Texture2D Texture, string Type)
    {
        for (int i = 0; i < TypeImageList.Length; i++)
        {
            // Both names are upper-cased, so a Type of "floor" matches an image named "Floor".
            // Only the first match gets the texture, and with no match nothing changes.
            if (TypeImageList[i].name.ToUpper() == Type.ToUpper())
            {
                TypeImageList[i].GetComponent<RawImage>().texture = Texture;
                break;
            }
        }
    }

    private void Start()
    {
        // Read by GetGameObject and GetGameObjectByBJQType, so it is set before anything else.
        ModeParent = transform.parent;

        //关闭场景异步等待框
        UguiWaitingBox.Close();
        
        // Runs before the singleton check, so a duplicate instance still unloads the pending scene
        // before destroying itself.
        ClearScene();

        if (ModeClass == null)
        {
            ModeClass = this;
        }
        else
        {
            // Destroy takes effect at the end of the frame, so the return stops the duplicate from
            // rerunning shader setup and creating a second Canvas.
            Destroy(gameObject);
            return;
        }

        //隐透明场景
        HideOldScene();
        //设置透明场景模型shader
        StartMode();
        //如果ShaderNames数组为空或者为0,调用StarMode函数还原 

        if (ShaderNames == null || ShaderNames.Length == 0)
        {
            StartMode();
        }
        else
        {
            //设置shader
            SetModeShader();
        }

        Instantiate(Resources.Load("PublicMode"));

        //全景场景且启用VR时加入VR控制器，否则加入Canvas预设体
        if (IsPanoramic && CameraOrbitController != null && CameraOrbitController.RotationType == CameraRotationType.Inside && GlobalClass.IsEnableVR())
        {
            GameObject VRController = Instantiate(Resources.Load("VRShowController"))as GameObject;

            VRController.GetComponent<VRShowController>().UI = Instantiate(Resources.Load("Canvas")) as GameObject;
            VRController.GetComponent<VRShowController>().MainCamera = CameraOrbitController.gameObject;
            UIController.UIObject.VRButton.SetActive(true);

            // Clicking the VR button calls ShowVR on this controller.
            UIController.UIObject.VRButton.GetComponent<ButtonClick>().ButtonOnClick += VRController.GetComponent<VRShowController>().ShowVR;
        }
        else
        {
            Instantiate(Resources.Load("Canvas"));
            UIController.UIObject.VRButton.SetActive(false);
        }
    }

    private void ClearScene()
    {
        Scene UnLoadScene = SceneManager.GetSceneByName(GlobalClass.UnLoadSceneName);
        // GetSceneByName returns an invalid scene for an unknown name, and its isLoaded is false,
        // so nothing is unloaded. Clearing the name afterwards makes later calls skip this step.
        if (UnLoadScene.isLoaded)
        {
            Debug.Log(GlobalClass.UnLoadSceneName);
            SceneManager.UnloadSceneAsync(GlobalClass.UnLoadSceneName);
            GlobalClass.UnLoadSceneName = string.Empty;
        }
    }

    /// <summary>
    /// 隐藏透明场景
    /// </summary>
    private void HideOldScene()
    {
        if (GlobalClass.OpenSceneName != string.Empty)
        {
            Debug.Log("HideOldScene:" + GlobalClass.OpenSceneName);
            try
            {
                //重置SceneManager.GetActiveScene()返回的场景
                SceneManager.SetActiveScene(SceneManager.GetSceneByName(GlobalClass.OpenSceneName));
                //如果名为HideSceneName的场景有效，隐藏其所有根物体
                Scene HideScene = SceneManager.GetSceneByName(GlobalClass.HideSceneName);
                if (HideScene.IsValid())
                {
                    GameObject[] Objs = HideScene.GetRootGameObjects();
                    for (int i = 0; i < Objs.Length; i++)
                    {
                        // Only root objects are deactivated; their children become inactive in the
                        // hierarchy with them.
                        Objs[i].SetActive(false);
                    }
                }
            }
            catch { }
        }
    }

    /// <summary>
    /// 定制场景，设置表面
    /// </summary>
    public void SetModeShader()
    {
        for (int i = 0; i < ShaderNames.Length; i++)
        {
            GameObject tempGO = ShaderNames[i].Mode;

            // MeshRenderer takes precedence over RawImage, and an object with neither is left
            // unchanged. Renderer.material gives this renderer its own material instance, so the
            // new shader applies only to this object.
            if (tempGO.GetComponent<MeshRenderer>() != null)
            {
                Material tempMaterial = tempGO.GetComponent<MeshRenderer>().material;
                tempMaterial.shader = Shader.Find(ShaderNames[i].ShaderName);
            }
            else if (tempGO.GetComponent<RawImage>() != null)
            {
                tempGO.GetComponent<RawImage>().material.shader = Shader.Find(ShaderNames[i].ShaderName);
            }
        }

        Transform moduleParent = transform.parent;

        for (int i = 0; i < moduleParent.childCount; i++)
        {
            GameObject itemGo = moduleParent.GetChild(i).gameObject;

            // The House-layer shader depends on the camera mode: Zhuan when there is no orbit
            // controller or the rotation is Inside, and ZhuanDiffuse for any other rotation type.
            if (itemGo.layer == LayerMask.NameToLayer("House"))
            {
                if (CameraOrbitController == null)
                {
                    itemGo.GetComponent<MeshRenderer>().material.shader = Shader.Find("MyShader/Zhuan");
                }
                else if (CameraOrbitController.RotationType == CameraRotationType.Inside)
                {
                    itemGo.GetComponent<MeshRenderer>().material.shader = Shader.Find("MyShader/Zhuan");
                }
                else
                {
                    itemGo.GetComponent<MeshRenderer>().material.shader = Shader.Find("MyShader/ZhuanDiffuse");
                }
            }               

            
        }

        RenderSettings.skybox.shader = Shader.Find("Skybox/Procedural");


    }

    /// <summary>
    /// 查询到的模型未定制，设置表面
    /// </summary>
    public void StartMode()
    {
        if (IsPanoramic)
        {
            // The panoramic objects are the children of LocationObject's grandparent. Only direct
            // children that have a MeshRenderer are changed.
            Transform ModeChildren = LocationObject.transform.parent.parent;

            for (int i = 0; i < ModeChildren.childCount; i++)
            {
                GameObject itemGo = ModeChildren.GetChild(i).gameObject;
                if (itemGo.GetComponent<MeshRenderer>() != null)
                {
                    //材质颜色一起背景，需要返回背景，[地板反射，墙面反射，阴影]
                    if (itemGo == FloorReflectionGO || itemGo == WallReflectionGO || itemGo == ShadowGO)
                    {
                        ModeChildren.GetChild(i).GetComponent<MeshRenderer>().material.shader = Shader.Find("Sprites/Default");
                    }
                    else
                    {
                        ModeChildren.GetChild(i).GetComponent<MeshRenderer>().material.shader = Shader.Find("Unlit/Transparent");
                    }
                }
            }
        }
        RenderSettings.skybox.shader = Shader.Find("Skybox/Procedural");
        Transform ModeParent = transform.parent;

        for (int i = 0; i < ModeParent.childCount; i++)
        {
            GameObject itemGo = ModeParent.GetChild(i).gameObject;
            if (itemGo.layer == LayerMask.NameToLayer("House"))
            {
                if (CameraOrbitController == null)
                {
                    itemGo.GetComponent<MeshRenderer>().material.shader = Shader.Find("MyShader/Zhuan");
                }
                else if (CameraOrbitController.RotationType == CameraRotationType.Inside)
                {
                    itemGo.GetComponent<MeshRenderer>().material.shader = Shader.Find("MyShader/Zhuan");                    
                }
                else
                {
                    itemGo.GetComponent<MeshRenderer>().material.shader = Shader.Find("MyShader/ZhuanDiffuse");
                }
                
            }
            else
            {
                // Children not on the House layer are passed to SetShader, which handles them and
                // all their descendants recursively.
                SetShader(itemGo.transform);
            }
        }
        //删除转风块
        for (int i = 0; i < ModeParent.childCount; i++)
        { 
            GameObject itemGo = ModeParent.GetChild(i).gameObject;
            // Destroy is deferred to the end of the frame, so childCount and the indices stay
            // stable in this loop and every ZhuanFeng child is reached.
            if (itemGo.layer == LayerMask.NameToLayer("ZhuanFeng"))
            {
                Destroy(itemGo);
            }
        }

    }

    private void SetShader(Transform Target)
    {
        if (Target.GetComponent<MeshRenderer>() != null)
        {
            // Covers every submesh material. Each one gets back the shader that Shader.Find
            // returns for its own current shader name.
            Material[] tempMaterials = Target.GetComponent<MeshRenderer>().materials;
            for (int i = 0; i < tempMaterials.Length; i++)
            {
                tempMaterials[i].shader = Shader.Find(tempMaterials[i].shader.name);
            }
        }
        // Recurses depth-first, so every descendant renderer is processed, not just direct
        // children.
        for (int i = 0; i < Target.childCount; i++)
        {
            SetShader(Target.GetChild(i));
        }
    }

    private void OnDestroy()
    {
        // Drops the references to the Inspector-assigned shadow, reflection and ZhuanFeng objects
        // when this component is destroyed.
        Shadow = null;

        Reflection = null;

        FloorReflectionGO = null;
        WallReflectionGO = null;
        ShadowGO = null;

        Floor_zf = null;
        Wall_zf = null;
    }
}
