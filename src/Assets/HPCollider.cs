/*
 * Adds a resize handle on a tile's right or top edge. It runs its own mouse handling each frame. A
 * press that hits this handle starts a drag. While the button is held, rays against the "House"
 * layer set the tile's new Width or Height, and ChangeSize reports the size in millimetres.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 贴片的拖动指引区域：拖动它调整贴片尺寸
/// </summary>
public class HPCollider : MonoBehaviour
{
    HPBase Base;
    bool IsDrag;
    Vector3 StartPoint;
    Vector2 StartSize;

    /// <summary>
    /// 在贴片的右边或上边创建指引区域
    /// </summary>
    public static HPCollider Creat(HPBase hp, string Side)
    {
        // The name is the side. SetPosition and Update treat "Right" as the right edge and any
        // other name as the top edge.
        GameObject go = new GameObject(Side);
        go.layer = LayerMask.NameToLayer("Pinhua");
        go.transform.SetParent(hp.transform, false);
        go.AddComponent<BoxCollider>();
        HPCollider Collider = go.AddComponent<HPCollider>();
        Collider.Base = hp;
        return Collider;
    }

    public void SetPosition(float Width, float Height)
    {
        if (name == "Right")
        {
            // The tile is centred, so the edge sits half the width out. Example: width 1.2 puts
            // the handle at x = 0.6.
            transform.localPosition = new Vector3(Width * 0.5f, 0, 0);
            GetComponent<BoxCollider>().size = new Vector3(0.1f, 0.02f, Height);
        }
        else
        {
            transform.localPosition = new Vector3(0, 0, Height * 0.5f);
            GetComponent<BoxCollider>().size = new Vector3(Width, 0.02f, 0.1f);
        }
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit hit;
            IsDrag = false;
            // The ray tests only this handle's own layer, and only while
            // TextureController.UserTexture.IsMove is set. Every handle runs this code, so the hit
            // collider must be this very object.
            if (TextureController.UserTexture.IsMove && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 100, 1 << gameObject.layer)
                && hit.collider.gameObject == gameObject)
            {
                IsDrag = true;
                // The start point is kept in the tile's local space so the drag is measured along
                // the tile's own axes, whatever its rotation.
                StartPoint = Base.transform.InverseTransformPoint(hit.point);
                StartSize = new Vector2(Base.Width, Base.Height);
            }
        }
        else if (Input.GetMouseButton(0) && IsDrag)
        {
            RaycastHit hit;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 100, 1 << LayerMask.NameToLayer("House")))
            {
                Vector3 Move = Base.transform.InverseTransformPoint(hit.point) - StartPoint;
                // Doubled because a centred tile grows on both sides. Example: width 1, right
                // handle dragged 0.1 → width 1.2.
                Vector2 Size = name == "Right" ? new Vector2(StartSize.x + Move.x * 2, StartSize.y) : new Vector2(StartSize.x, StartSize.y + Move.z * 2);
                // Each axis is clamped separately to MinSize.
                Size = Vector2.Max(Size, Base.MinSize);
                Base.Width = Size.x;
                Base.Height = Size.y;
                if (Base.ChangeSize != null)
                {
                    // Metres become floored millimetres. Example: 1.2345 → 1234.
                    Base.ChangeSize(new Vector2Int(Mathf.FloorToInt(Size.x * 1000), Mathf.FloorToInt(Size.y * 1000)));
                }
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            IsDrag = false;
        }
    }

    /// <summary>
    /// 闪动指引区域提示用户
    /// </summary>
    public void PlayAnim()
    {
        // A new flash restarts the sequence instead of running alongside an old one.
        StopAllCoroutines();
        StartCoroutine(IPlayAnim());
    }

    IEnumerator IPlayAnim()
    {
        // Three pulses of 0.2 s up and 0.2 s down, about 1.2 s in all, ending at normal scale.
        for (int i = 0; i < 3; i++)
        {
            transform.localScale = Vector3.one * 1.5f;
            yield return new WaitForSeconds(0.2f);
            transform.localScale = Vector3.one;
            yield return new WaitForSeconds(0.2f);
        }
    }
}
