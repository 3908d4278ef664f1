/*
 * Checks the two pairs of PressData conversions. StructToByte and ByteToStruct round-trip a
 * MySceneFile, and any other serialized object or unreadable bytes read back as an empty file
 * instead of throwing. Serialization and DescSerialization round-trip an HXFile and throw
 * SerializationException when the bytes hold another type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using Xunit;

public class PressDataTests
{
    [Fact]
    public void ASceneFileReadsBackItsBundleAndVersion()
    {
        byte[] bundle = Encoding.UTF8.GetBytes("scene Room01");
        MySceneFile read = PressData.ByteToStruct(PressData.StructToByte(new MySceneFile(bundle, "1.2")));
        Assert.Equal("1.2", read.Version);
        Assert.Equal(bundle, read.AbByte);
    }

    [Fact]
    public void AnythingButASceneFileReadsAsEmpty()
    {
        var ms = new MemoryStream();
        // A Uri written by BinaryFormatter is a valid payload of the wrong type. Unlike it, three
        // bytes are not a payload at all.
        new BinaryFormatter().Serialize(ms, new Uri("http://127.0.0.1/"));
        Assert.Equal(string.Empty, PressData.ByteToStruct(ms.ToArray()).Version);
        Assert.Null(PressData.ByteToStruct(new byte[] { 1, 2, 3 }).AbByte);
    }

    [Fact]
    public void AHouseLayoutReadsBackAndAnotherTypeIsRefused()
    {
        var plan = new HXFile(new byte[] { 1, 2 }, new UnityEngine.Vector2(600, 400),
            new List<HXFPointInformation> { new HXFPointInformation(new UnityEngine.Vector2(150, 200), "P1", "客餐厅") });
        HXFile read = PressData.DescSerialization<HXFile>(PressData.Serialization(plan));
        Assert.Equal("客餐厅", read.Points[0].Text);
        Assert.Throws<SerializationException>(() => PressData.DescSerialization<HXFile>(PressData.Serialization(new Uri("http://127.0.0.1/"))));
    }
}
