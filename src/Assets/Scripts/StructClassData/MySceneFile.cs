/*
 * Wraps an asset-bundle byte array and a version string in MySceneFile and converts values to and
 * from bytes with BinaryFormatter. Serialization writes any value to a memory stream, while
 * DescSerialization and ByteToStruct read bytes back through SceneFileBinder, which accepts only
 * the four listed type names and throws SerializationException for anything else. ByteToStruct
 * catches every exception and returns MySceneFile(null, string.Empty), so an empty result shows as
 * a null AbByte. StructToByte is the inverse of ByteToStruct.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

[System.Serializable]
public struct MySceneFile {
    public byte[] AbByte;
    public string Version;
    public MySceneFile(byte[] abbyte, string version)
    {
        AbByte = abbyte;
        Version = version;
    }
}

public class PressData
{
    /// <summary>
    /// 数据转换成二进制，用来保存到文件中
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="temp">当前数据</param>
    /// <returns>返回当前数据对应的二进制</returns>
    public static byte[] Serialization<T>(T temp)
    {
        byte[] resultByte = null;
        BinaryFormatter bf = new BinaryFormatter();
        MemoryStream MS = new MemoryStream();
        // BinaryFormatter throws if T or any field type is not marked serializable.
        bf.Serialize(MS, temp);

        resultByte = MS.ToArray();
        //释放内存流对象
        MS.Close();
        MS.Dispose();
        return resultByte;
    }
    /// <summary>
    /// 二进制转换数据，用来读取存档文件
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="temp">读取的二进制</param>
    /// <returns>返回读取后的数据</returns>
    public static T DescSerialization<T>(byte[] temp)
    {
        //定义一个流
        MemoryStream MS = new MemoryStream();
        //将数据转换为流
        MS = new MemoryStream(temp);
        MS.Position = 0;

        T resultObj;
        BinaryFormatter bf = new BinaryFormatter();
        //只允许读取场景文件结构
        bf.Binder = new SceneFileBinder();
        //转换数据返回
        resultObj = (T)bf.Deserialize(MS);

        //释放内存流对象
        MS.Close();
        MS.Dispose();

        return resultObj;
    }

    public static MySceneFile ByteToStruct(byte[] data)
    {
        try
        {
            using (MemoryStream MS = new MemoryStream(data))
            {
                BinaryFormatter bf = new BinaryFormatter();
                //只允许读取场景文件结构
                bf.Binder = new SceneFileBinder();
                // Any type name outside the binder's list makes Deserialize throw, which the catch
                // below turns into an empty struct.
                return (MySceneFile)bf.Deserialize(MS);
            }
        }
        catch
        {
            // Null data, truncated bytes or an unexpected type all end here with a null AbByte and
            // an empty Version.
            return new MySceneFile(null, string.Empty);
        }
    }

    public static byte[] StructToByte(MySceneFile msf)
    {
        return Serialization<MySceneFile>(msf);
    }

    private sealed class SceneFileBinder : SerializationBinder
    {
        //场景文件和户型文件中的类型
        static readonly Type[] SceneFileTypes = { typeof(MySceneFile), typeof(HXFile), typeof(HXFPointInformation), typeof(List<HXFPointInformation>) };

        public override Type BindToType(string assemblyName, string typeName)
        {
            foreach (Type type in SceneFileTypes)
            {
                // Only the full type name is compared; the assembly name is ignored.
                if (typeName == type.FullName)
                {
                    return type;
                }
            }
            throw new SerializationException("Unexpected type in scene file: " + typeName);
        }
    }

}
