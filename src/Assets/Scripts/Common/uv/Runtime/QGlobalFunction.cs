/*
 * Rotates a mesh's UV coordinates around the texture centre (0.5, 0.5). RotateUV reads one
 * channel, gets a rotation matrix from Rotate2D, turns every coordinate and assigns the array back
 * to the same channel.
 */
using UnityEngine;

public class QGlobalFunction
{
    /// <summary>
    /// 旋转UV
    /// </summary>
    /// <param name="mesh">网格</param>
    /// <param name="angle">以度为单位的旋转</param>
    /// <param name="channel">UV通道，0为uv，1为uv2</param>
    public static void RotateUV(Mesh mesh, float angle, int channel)
    {
        // Any channel other than 0 selects uv2. The mesh hands back a copy of the array, which is
        // why it is assigned back below.
        Vector2[] uvs = channel == 0 ? mesh.uv : mesh.uv2;
        Matrix4x4 rotate = Rotate2D(Matrix4x4.identity, angle);
        Vector2 center = new Vector2(0.5f, 0.5f);
        for (int i = 0; i < uvs.Length; i++)
        {
            // Positive angles turn counter-clockwise: at 90°, (1, 0.5) becomes (0.5, 1).
            uvs[i] = (Vector2)(rotate * (uvs[i] - center)) + center;
        }
        if (channel == 0)
        {
            mesh.uv = uvs;
        }
        else
        {
            mesh.uv2 = uvs;
        }
    }

    /// <summary>
    /// 二维旋转矩阵
    /// </summary>
    /// <param name="matrix">要设置的矩阵</param>
    /// <param name="angle">以度为单位的旋转</param>
    public static Matrix4x4 Rotate2D(Matrix4x4 matrix, float angle)
    {
        matrix = Matrix4x4.identity;
        float rad = angle * Mathf.Deg2Rad;
        matrix.m00 = Mathf.Cos(rad);
        matrix.m01 = -Mathf.Sin(rad);
        matrix.m10 = Mathf.Sin(rad);
        matrix.m11 = Mathf.Cos(rad);
        return matrix;
    }
}
