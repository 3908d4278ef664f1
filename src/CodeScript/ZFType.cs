/*
 * Draws evenly spaced dividing lines inside its own rect as child Image objects: horizontal lines
 * between rows, vertical lines between columns, or both. Setting the row or column count, size,
 * line thickness or direction destroys and rebuilds every line. Setting the colour only recolours
 * the existing lines.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 砖缝、砖边、推槽：在自身范围内按行列画出分割线
/// </summary>
public class ZFType : MonoBehaviour
{
    public enum Type
    {
        None,
        ZF,         //砖缝
        Chamfer,    //砖边
        Slotting    //推槽
    }

    public enum Direction
    {
        None,
        Horizontal, //水平
        Vertical,   //垂直
        All         //交叉
    }

    [Header("线条的图片")]
    public Sprite LineSprite;
    private Color zfColor = Color.white;
    private int row = 1;
    private int column = 1;
    private Vector2 textureSize = Vector2.zero;
    /// <summary>
    /// Line thickness: y is used for horizontal lines and x for vertical ones.
    /// </summary>
    private Vector2 zfSize = Vector2.one * 2;
    private Direction cutType = Direction.All;
    private List<GameObject> Lines = new List<GameObject>();

    public Color ZFColor { get { return zfColor; } set { zfColor = value; SetLinesColor(); } }
    public int Row { get { return row; } set { row = value; DrawLines(); } }
    public int Column { get { return column; } set { column = value; DrawLines(); } }
    public Vector2 TextureSize { get { return textureSize; } set { textureSize = value; DrawLines(); } }
    public Vector2 ZFSize { get { return zfSize; } set { zfSize = value; DrawLines(); } }
    public Direction CutType { get { return cutType; } set { cutType = value; DrawLines(); } }

    void DrawLines()
    {
        foreach (GameObject line in Lines)
        {
            // Destroy takes effect at the end of the frame, so the old lines linger until then.
            Destroy(line);
        }
        Lines.Clear();
        if (cutType == Direction.All || cutType == Direction.Horizontal)
        {
            // Lines go only between cells, so 3 rows give 2 lines.
            for (int i = 1; i < row; i++)
            {
                // Positions are measured from the centre; with a height of 300 and 3 rows, the
                // lines sit at y = -50 and y = 50.
                AddLine(new Vector2(textureSize.x, zfSize.y), new Vector2(0, -textureSize.y * 0.5f + textureSize.y * i / row));
            }
        }
        if (cutType == Direction.All || cutType == Direction.Vertical)
        {
            for (int i = 1; i < column; i++)
            {
                // Full-height lines of width zfSize.x are placed at each column boundary.
                AddLine(new Vector2(zfSize.x, textureSize.y), new Vector2(-textureSize.x * 0.5f + textureSize.x * i / column, 0));
            }
        }
    }

    /// <summary>
    /// 只改已有线条的颜色
    /// </summary>
    void SetLinesColor()
    {
        foreach (GameObject line in Lines)
        {
            // Skips entries whose objects have already been destroyed.
            if (line != null)
            {
                line.GetComponent<Image>().color = zfColor;
            }
        }
    }

    void AddLine(Vector2 Size, Vector2 Position)
    {
        GameObject line = new GameObject("Line", typeof(RectTransform));
        // Passing false for worldPositionStays keeps the size and position in the parent's local
        // units.
        line.transform.SetParent(transform, false);
        RectTransform rt = line.GetComponent<RectTransform>();
        rt.sizeDelta = Size;
        rt.anchoredPosition = Position;
        Image image = line.AddComponent<Image>();
        image.sprite = LineSprite;
        image.color = zfColor;
        Lines.Add(line);
    }
}
