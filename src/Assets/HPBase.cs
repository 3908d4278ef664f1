/*
 * Base for a sized tile. Width and Height are in metres and stored as set. The mesh, the box
 * collider and the two resize handles made in Awake are rebuilt together in UpdateSize, starting
 * from the first Update. Layer raises each part by LayerValue per level and renames it so a plan
 * can save and restore it by name.
 */
using System.Collections;
using System.Xml;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 贴片(花片)基类：铺在地面或墙面上的装饰贴片，尺寸以米为单位，按层叠放
/// </summary>
public abstract class HPBase : MonoBehaviour
{
    /// <summary>
    /// 每一层的高度差
    /// </summary>
    public float LayerValue = 0.001f;
    private int layer;
    private float width = 1f;
    private float height = 1f;
    private bool IsStart;

    /// <summary>
    /// 最小尺寸
    /// </summary>
    public Vector2 MinSize { get; set; }

    /// <summary>
    /// 拖动指引区域调整尺寸时回调(毫米)
    /// </summary>
    public UnityAction<Vector2Int> ChangeSize;

    /// <summary>
    /// 层级，层级越高越靠上
    /// </summary>
    public int Layer
    {
        get { return layer; }
        set
        {
            // This is read before the new value is stored because the old suffix's length decides
            // how much of each name to cut. Example: "R03" going from layer 3 to 12 drops "3" and
            // becomes "R012".
            string OldLayer = layer.ToString();
            layer = value;
            foreach (Transform child in transform)
            {
                // Resize handles are skipped so they keep their names "Right" and "Top", which
                // HPCollider uses to tell its sides apart.
                if (child.GetComponent<HPCollider>() == null)
                {
                    //各部分按层级命名("R0" + Layer)，方案按名称保存和还原
                    child.name = child.name.Substring(0, child.name.Length - OldLayer.Length) + layer.ToString();
                    // Example: layer 5 with the default LayerValue lifts the part to y = 0.005.
                    child.localPosition = new Vector3(child.localPosition.x, LayerValue * layer, child.localPosition.z);
                }
            }
        }
    }

    public float Width
    {
        get { return width; }
        set
        {
            width = value;
            UpdateSize();
        }
    }

    public float Height
    {
        get { return height; }
        set
        {
            height = value;
            UpdateSize();
        }
    }

    void Awake()
    {
        // The handles use the same layer, and SetCollider switches colliders only on this layer.
        gameObject.layer = LayerMask.NameToLayer("Pinhua");
        gameObject.AddComponent<BoxCollider>();
        HPCollider.Creat(this, "Right");
        HPCollider.Creat(this, "Top");
    }

    void Update()
    {
        if (!IsStart)
        {
            IsStart = true;
            UpdateSize();
        }
    }

    void UpdateSize()
    {
        // Before the first Update, setting Width or Height only stores the value; the first Update
        // then draws once with the latest sizes.
        if (!IsStart)
            return;
        DrawMesh();
        GetComponent<BoxCollider>().size = new Vector3(width, 0.01f, height);
        foreach (HPCollider Collider in GetComponentsInChildren<HPCollider>(true))
        {
            Collider.SetPosition(width, height);
        }
    }

    /// <summary>
    /// 放到点击的表面上
    /// </summary>
    public void SetUp(RaycastHit hit)
    {
        transform.position = hit.point;
        transform.up = hit.normal;
    }

    /// <summary>
    /// 开关碰撞体(选中一个贴片时关闭其它贴片的)
    /// </summary>
    public void SetCollider(bool Enable)
    {
        foreach (Collider c in GetComponentsInChildren<Collider>(true))
        {
            if (c.gameObject.layer == gameObject.layer)
            {
                c.enabled = Enable;
            }
        }
    }

    /// <summary>
    /// 按尺寸重建各部分
    /// </summary>
    public abstract void DrawMesh();

    /// <summary>
    /// 保存到方案：贴片和各部分的贴图(写入方案目录)
    /// </summary>
    public abstract string GetXMLString(string filepath);

    /// <summary>
    /// 从方案还原
    /// </summary>
    public abstract IEnumerator Reduction(XmlNode node, string filepath);
}
