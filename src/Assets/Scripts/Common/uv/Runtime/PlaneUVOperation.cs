/*
 * Lets a textured plane be rotated, tiled and dragged in texture space. Awake caches the mesh, the
 * material, the texture's pixel size, the current tiling and the plane's X/Z extent times its
 * local scale. RotateUV rotates the mesh UVs and adds to currentAngle, and the scale methods
 * change the tiling. Pointer drags turn movement in the plane's local space into a texture offset,
 * passed through a rotation built from that angle.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PlaneUVOperation : MonoBehaviour, IBeginDragHandler, IDragHandler
{
    private float currentAngle = 0;
    private Mesh mesh;
    private Material material;
    private Vector2 size;
    private Vector3 offset = new Vector3();
    private Vector2 actualOffset = new Vector2();
    private Vector2 scale;
    private Vector2 result = new Vector2();
    private Vector3 oldPos;
    private Vector3 newPos;
    private Matrix4x4 uvRotate = new Matrix4x4();
    private Matrix4x4 matRotate = new Matrix4x4();
    public Vector2 textureSize;

    void Awake()
    {
        mesh = GetComponent<MeshFilter>().mesh;
        material = GetComponent<MeshRenderer>().material;
        var texture = material.GetTexture("_MainTex");
        textureSize = new Vector2(texture.width, texture.height);
        scale = material.GetTextureScale("_MainTex");
        var s = mesh.bounds.size;
        size = new Vector2(s.x, s.z);
        size.Scale(new Vector2(transform.localScale.x, transform.localScale.z));
    }
    /// <summary>
    /// 旋转UV
    /// </summary>
    /// <param name="angle">以度为单位的旋转</param>
    public void RotateUV(float angle)
    {
        currentAngle += angle;
        QGlobalFunction.RotateUV(mesh, angle, 0);
    }
    public void Scale(Vector2 size)
    {
        scale = size;
        material.SetTextureScale("_MainTex", size);
    }
    /// <summary>
    /// 单位平铺数量
    /// </summary>
    /// <param name="count"></param>
    public void Tiling(int count)
    {
        Scale(new Vector2(count, count));
    }
    /// <summary>
    /// 按原图大小
    /// </summary>
    public void SetNativeSize()
    {
        // Treats one local unit as one texture pixel: a 2-unit-wide plane with a 1024-pixel
        // texture gets a tiling of 2/1024 on X.
        Scale(new Vector2(size.x / textureSize.x, size.y / textureSize.y));
    }
    void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
    {
        oldPos = eventData.pointerCurrentRaycast.worldPosition;
        uvRotate = QGlobalFunction.Rotate2D(uvRotate, currentAngle);
    }
    void IDragHandler.OnDrag(PointerEventData eventData)
    {
        Debug.Log("Drag");
        if (eventData.pointerEnter == null) { return; }
        newPos = eventData.pointerCurrentRaycast.worldPosition;
        // offset is never reset, so each drag carries on from where the last one left the texture.
        offset += transform.InverseTransformPoint(newPos) - transform.InverseTransformPoint(oldPos);
        actualOffset.Set(offset.x, offset.z);
        actualOffset = uvRotate * actualOffset;
        // Divides by plane size and multiplies by tiling: with size 2, tiling 4 and a 0.5 move,
        // the offset is 1, exactly one tile.
        result.Set(actualOffset.x * scale.x / size.x, actualOffset.y * scale.y / size.y);
        material.SetTextureOffset("_MainTex", result);
        oldPos = newPos;
    }


}
