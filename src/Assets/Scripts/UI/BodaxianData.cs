/*
 * Saves one Bodaxian line to a plan and restores it. GetXMLString writes one self-closing element,
 * and GetBodaxianData reads its name and product name back onto a texture loaded separately. The
 * texture file name comes from the index, so index 2 gives bodaxian2.jpg.
 */
using System.Security;
using System.Xml;
using UnityEngine;

namespace DIY
{
    /// <summary>
    /// 一条波打线：贴图和产品名称，保存到方案和从方案还原
    /// </summary>
    public class BodaxianData
    {
        public Texture2D LineTexture;
        public string Name;

        public BodaxianData(string name, Texture2D lineTexture)
        {
            Name = name;
            LineTexture = lineTexture;
        }

        /// <summary>
        /// 方案中的一行
        /// </summary>
        public string GetXMLString(int index)
        {
            // SecurityElement.Escape turns quotes, < and & into entities, so names holding them do
            // not break the attribute.
            return "<xml type='bodaxian' texturename='bodaxian" + index.ToString() + ".jpg' productname='" + SecurityElement.Escape(LineTexture.name) + "' name='" + SecurityElement.Escape(Name) + "' />";
        }

        public static BodaxianData GetBodaxianData(XmlNode node, Texture2D texture)
        {
            // The product name is restored as the texture's name, mirroring the LineTexture.name
            // that GetXMLString saved.
            texture.name = node.Attributes["productname"].Value;
            return new BodaxianData(node.Attributes["name"].Value, texture);
        }
    }
}
