/*
 * A placed product whose visible mesh is its "Zhuan" child, which the user can select, move over
 * room surfaces, rotate with clicks and resize. DefaultScale holds the target size, taken from the
 * texture's pixel size divided by 1000. UpdateSize applies that size either with joints drawn by
 * the shader, set up through ZFController, or by shrinking the scale by the joint and cut width.
 * Each frame Update reads the mouse: a press on this product's own collider selects it and counts
 * clicks, a drag with IsMove set follows raycast hits on walls and floors, and a release tells
 * single clicks from double clicks. SetUp places the product the same way from a hit supplied by
 * the caller.
 */
using UnityEngine;

/// <summary>
/// 设计工具模型管理
/// </summary>
public class DragMode : MonoBehaviour
{
    /// <summary>
    /// 射线和碰撞点记录
    /// </summary>
    private Ray ray;
    private RaycastHit hit;
    /// <summary>
    /// 是否可移动
    /// </summary>
    private bool IsMove = false;
    /// <summary>
    /// Kept out of serialization. ZFController writes it through ref, except while a plan is
    /// loading, when the stored value is passed in instead.
    /// </summary>
    [System.NonSerialized]
    public float ZFWidth;
    [System.NonSerialized]
    public int ZFColorIndex = 0;
    public string ChamferId;
    private bool isZhuanFeng = true;
    private float TempTime;

    /// <summary>
    /// Set to the product that was last double-clicked, just before the settings window opens.
    /// </summary>
    public static DragMode ModeBase;

    /// <summary>
    /// Zero means no size is set yet, and Start then derives one from the texture. A size set
    /// before Start is kept.
    /// </summary>
    public  Vector3 DefaultScale = Vector3.zero;
    private Vector3 OldhitNormal;
    /// <summary>
    /// Rotation added by clicks, in 45 degree steps from 0 to 315. It is added again whenever the
    /// product is turned to face a new surface normal.
    /// </summary>
    public float Angle = 0;
    private bool _isLockUV = false;
    /// <summary>
    /// The setter calls UpdateSize, so changing this property rebuilds the scale and tiling at
    /// once. IsZhuanFeng below does the same.
    /// </summary>
    public bool IsLockUV
    {
        get { return _isLockUV; }
        set
        {
            _isLockUV = value;
            UpdateSize();
        }
    }
    public bool IsZhuanFeng
    {
        get {return isZhuanFeng; }
        set
        {
            isZhuanFeng = value;
            UpdateSize();
        }
    }
    /// <summary>
    /// 是否锁定位置
    /// </summary>
    public bool IsLockPosition = false;
    
    /// <summary>
    /// 载入方案中
    /// </summary>
    public bool IsLoadPlan = false;

    /// <summary>
    /// 槽宽
    /// </summary>
    private float CutWidth = 0.0005f;
    private Vector3 OldHitPoint;
    void Start()
    {
        if (!ModeStaticClass.ModeClass.IsPanoramic)
        {
            CutWidth = 0.0015f;
        }
        if (DefaultScale == Vector3.zero)
        {
            // For example, a 600×1200 pixel texture gives (0.6, 1, 1.2).
            DefaultScale = new Vector3(GetMainTextureWidth(), 1, GetMainTextureHeight());
        }
       
        UpdateSize();
        // Cleared after the first UpdateSize, so only the sizing done in Start uses the joint
        // values passed in. Later calls let ZFController write them back.
        IsLoadPlan = false;

        //防止阴影
        int i = int.Parse(name.Replace("Product",string.Empty));
        transform.Find("Zhuan").transform.position += Vector3.up * 0.00005f * i;
    }

    public void SetWidth(float Width)
    {
        DefaultScale = new Vector3(Width,DefaultScale.y,DefaultScale.z);
        UpdateSize();
    }

    public float ResetWidth()
    {
        // Returns the restored width, in the same units as DefaultScale.
        float Width = GetMainTextureWidth();
        DefaultScale.x = Width;
        UpdateSize();
        return Width;
    }

    public float ResetHeight()
    {
        float Height = GetMainTextureHeight();
        DefaultScale.z = Height;
        UpdateSize();
        return Height;
    }

    public void SetHeight(float Height)
    {
        DefaultScale = new Vector3(DefaultScale.x, DefaultScale.y, Height);
        UpdateSize();
    }

    public void UpdateSize()
    {
        if (!isZhuanFeng)
        {
            // The joint width divided by the texture's pixel width.
            float width = GetZhuanFengSize();
            Material mat = transform.Find("Zhuan").GetComponent<MeshRenderer>().material;
            mat.SetFloat("_OpenZF", 0);
            if (!IsLockUV)
            {
                // Tiling is the size divided by the texture's native size; for example, a width of
                // 1.2 with a 0.6 texture repeats it twice. Locked UV stretches a single copy
                // instead.
                mat.mainTextureScale = new Vector2(DefaultScale.x / GetMainTextureWidth(), DefaultScale.z / GetMainTextureHeight());
            }
            else
            {
                mat.mainTextureScale = Vector2.one;
            }
            //半圆边可能出现闪面
            float X = float.Parse((DefaultScale.x - width - CutWidth).ToString("0.000"));
            float Z = float.Parse((DefaultScale.z - width - CutWidth).ToString("0.000"));
            transform.localScale = new Vector3(X, DefaultScale.y, Z);
        }
        else
        {
           
       
            Material mat = transform.Find("Zhuan").GetComponent<MeshRenderer>().material;
            if (!IsLoadPlan)
            {
                // The ref overload lets ZFController write back the width, colour index and
                // chamfer id it applied.
                ZFController.Init.SetZhuanFeng(mat, ref ZFWidth, ref ZFColorIndex, ref ChamferId);
            }
            else
            {
                ZFController.Init.SetZhuanFeng(mat, ZFWidth, ZFColorIndex, ChamferId);
            }
            // The shader draws the joints itself, which is why the full DefaultScale is used
            // below.
            mat.SetFloat("_OpenZF", 1);
            if (!_isLockUV)
            {
                mat.mainTextureScale = new Vector2(DefaultScale.x / GetMainTextureWidth(), DefaultScale.z / GetMainTextureHeight());
                mat.SetVector("_ZhuanFeng", new Vector2(DefaultScale.x / GetMainTextureWidth(), DefaultScale.z / GetMainTextureHeight()));
               
            }
            else
            {
                mat.mainTextureScale = Vector2.one;
                mat.SetVector("_ZhuanFeng", Vector2.one);
            }
            transform.localScale = DefaultScale;
        }

    }

    float GetMainTextureWScaleH()
    {
        // Returns the texture's height divided by its width.
        float W = transform.Find("Zhuan").GetComponent<MeshRenderer>().material.mainTexture.height;
        float H = transform.Find("Zhuan").GetComponent<MeshRenderer>().material.mainTexture.width;
        return W / H;
    }
    float GetMainTextureWidth()
    {
        float W = transform.Find("Zhuan").GetComponent<MeshRenderer>().material.mainTexture.width /1000f;
        return W;
    }

    float GetMainTextureHeight()
    {
        
        float H = transform.Find("Zhuan").GetComponent<MeshRenderer>().material.mainTexture.height / 1000f;
        return H;
    }

    float GetZhuanFengSize()
    {
        return ZFWidth / transform.Find("Zhuan").GetComponent<MeshRenderer>().material.mainTexture.width;
    }
    void Double_Click()  /// 双击事件
    {
        ModeBase = this;
        UIController.UIObject.ShowSetCreatWindows();
    }
    void Update()
    {
        // All input handling is skipped while the pointer is over UI.
        if(!IPointerOverUI.Instance.IsPointerOverUIObject())  //如果是点击到UI上面，就不执行
        {
            if(Input.GetMouseButtonDown(0))  //判断是否是按下对象
            {
                ray = Camera.main.ScreenPointToRay(Input.mousePosition);

                // Every product runs this Update, so a hit counts only when the collider is tagged
                // huapian and its parent has this object's name.
                if (Physics.Raycast(ray, out hit,100,1<<LayerMask.NameToLayer("Pinhua")))
                {
                    if (hit.collider.tag == "huapian" && hit.collider.transform.parent.name == name)
                    {
                        transform.Find("Zhuan").GetComponent<MeshRenderer>().material.color = GlobalClass.SelectModeColor;
                        if(ClickCount == 0)
                        {
                            // TempTime marks the first press of a click sequence; the 0.3 s
                            // double-click window is measured from it.
                            TempTime =  Time.time;
                        }
                        ClickCount++;

                        // Moving needs move mode and an unlocked position; it also turns
                        // QuanjingBtn off.
                        if (TextureController.UserTexture.IsMove)
                        {
                            if (IsLockPosition)
                                return;

                            UIController.UIObject.QuanjingBtn.isOn = false;
                            IsMove = true;
                        }
                    }
                }
                if (Physics.Raycast(ray, out hit,100,1<<LayerMask.NameToLayer("House")))
                {
                    // The House hit at press time is the starting point for moving the product by
                    // relative steps.
                    OldHitPoint = hit.point;
                }
            }

            if (Input.GetMouseButtonUp(0))
            {
                ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hit, 100, 1 << LayerMask.NameToLayer("Pinhua")))
                {
                    if (hit.collider.tag == "huapian" && hit.collider.transform.parent.name == name)
                    {
                        if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
                        {
                            // On touch devices, only a single-touch release counts as a click;
                            // with more touches the sequence is reset.
                            if(Input.touchCount == 1)
                            {
                                if(Time.time - TempTime <= 0.3f)
                                {
                                    if(ClickCount == 2)
                                    {
                                        Double_Click();
                                        ClickCount = 0;
                                    }
                                    Invoke("Click",0.15f);
                                }
                                else
                                {
                                    Click();
                                    ClickCount = 0;
                                }
                            }
                            else
                            {
                                ClickCount = 0;
                            }

                        }
                        else
                        {
                            // Trace: press gives count 1, and a release within 0.3 s schedules
                            // Click after 0.15 s, which rotates only if the count is still 1. A
                            // second press makes the count 2, and its release calls Double_Click
                            // and resets the count to 0, so the pending Click does nothing. A
                            // release after 0.3 s clicks at once.
                            if (Time.time - TempTime <= 0.3f)
                            {
                                if(ClickCount == 2)
                                {
                                    Double_Click();
                                    ClickCount = 0;
                                }
                                Invoke("Click",0.15f);
                            }
                            else
                            {
                                Click();
                                ClickCount = 0;
                            }
                        }
                    }
                    else
                    {
                        // Releasing on another product or on empty space resets the click count.
                        ClickCount = 0;
                    }
                }
                else
                {
                    ClickCount = 0;
                }

                IsMove = false;
                // Every release outside UI resets this product's tint, even when it wasn't the one
                // clicked.
                transform.Find("Zhuan").GetComponent<MeshRenderer>().material.color = Color.white;
            }

            if (Input.GetMouseButton(0) && IsMove)
            {
                if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    // Two or more touches stop the move for that frame.
                    if(Input.touchCount > 1)
                        return;
                }
                ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hit,100,1<<LayerMask.NameToLayer("House")))
                {
                    //转动法线同方向转动，法线不同时进行位移
                    if (hit.collider.tag == "wall" || hit.collider.tag == "floor" || hit.collider.tag == "beijingqiang")
                    {
                        // On a new surface normal the product jumps to the hit, faces that normal
                        // and turns by GetAngle plus Angle. On the same normal it moves by the
                        // pointer's change since the last hit, so its offset from the pointer is
                        // kept.
                        if (OldhitNormal != hit.normal)
                        {
                            transform.position = hit.point;
                            transform.up = hit.normal;
                            transform.rotation = transform.rotation * Quaternion.AngleAxis(GetAngle(hit.normal) + Angle, Vector3.up);

                            //转动产品，关联方向
                            OldhitNormal = hit.normal;
                        }
                        else
                        {
                            transform.position = transform.position + (hit.point - OldHitPoint);
                        }
                        OldHitPoint = hit.point;
                    }
                }
            }
        }
    }

    private int ClickCount = 0;
    void Click()
    {
        // Runs only when this is still a single click. In rotate mode an unlocked product turns 45
        // degrees, and Angle wraps so that 315 + 45 gives 0.
        if(ClickCount == 1)
        {
            if (TextureController.UserTexture.IsRotate)
            {
                if (IsLockPosition)  //锁住不能被移动和旋转
                {
                    ClickCount = 0;
                    return;
                }

                Angle += 45;
                if (Angle == 360)
                {
                    Angle = 0;
                }

                transform.Rotate(Vector3.up * 45);
            }
            ClickCount = 0;
        }
    }
    private float GetAngle(Vector3 n)
    {
        // Horizontal normals in three quadrants get a signed angle to forward. Normals with y not
        // zero and x or z zero give 0. All others use the unsigned angle, with exact multiples of
        // 90 set to 0. For example, a floor normal (0,1,0) gives 0, and (1,0,0) gives 90, which
        // becomes 0.
        if (n.x < 0 && n.z < 0 && n.y == 0)
            return Vector3.Angle(Vector3.forward, -n);
        if (n.x > 0 && n.z < 0 && n.y == 0)
            return -Vector3.Angle(Vector3.forward, -n);
        if (n.x < 0 && n.z > 0 && n.y == 0)
            return -Vector3.Angle(Vector3.forward, n);

        if ((n.y != 0 && n.x == 0) || (n.y != 0 && n.z == 0))
            return 0;

        float retvalue = Vector3.Angle(Vector3.forward, n);

        //如果是三百六十度，就等于0
        if (retvalue == 90 || retvalue == 180 || retvalue == 270 || retvalue == 360)
        {
            retvalue = 0;
        }
        return retvalue;
    }

    /// <summary>
    /// Uses the same OldhitNormal and OldHitPoint as the drag in Update, so both kinds of placement
    /// continue from each other's last hit.
    /// </summary>
    public void SetUp(RaycastHit hit)
    {
        //转动法线同方向转动，法线不同时进行位移
        if (OldhitNormal != hit.normal)
        {
            transform.position = hit.point;
            transform.up = hit.normal;
            transform.rotation = transform.rotation * Quaternion.AngleAxis(GetAngle(hit.normal) + Angle, Vector3.up);

            //转动产品，关联方向
            OldhitNormal = hit.normal;
        }
        else
        {
            transform.position = transform.position + (hit.point - OldHitPoint);
        }
        OldHitPoint = hit.point;
    }
}
