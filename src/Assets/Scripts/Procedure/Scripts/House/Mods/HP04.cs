/*
 * Builds the simplest panel, one white centre covering the full Width × Height, and saves and
 * restores it as a single XML element. Unlike the banded panels, it writes the texture attributes
 * on the panel element itself, and Reduction reads them from there. The texture is stored as a JPG
 * named after the centre child.
 */
using System;
using System.IO;
using UnityEngine;
using System.Xml;
using System.Security;
using System.Collections;

public class HP04 : HPBase
{
    /// <summary>
    /// Created in Start; UpdateRect, GetXMLString and Reduction all use it.
    /// </summary>
    GameObject Center;
	void Start ()
    {
        Center = new GameObject("Center" + Layer.ToString());
        Center.transform.SetParent(transform, false);
        Center.AddComponent<HPCenter>().DefaultColor = Color.white;
        Center.transform.localPosition = new Vector3(0.0f,LayerValue*Layer,0.0f);
        UpdateRect();
	}

    private void UpdateRect()
    {
        Center.GetComponent<HPCenter>().Size = new Vector2(Width, Height);
        // 50 * 0.002 gives a fixed minimum of 0.1 on each axis, since there are no bands to inset.
        MinSize = Vector2.one * 50 * 0.002f;
    }

    public override void DrawMesh()
    {
        UpdateRect();
    }

    /// <summary>
    /// Returns one self-closing element. Texture attributes are included only when the JPG was
    /// written, while size, layer and centre settings are appended after the try in either case.
    /// </summary>
    public override string GetXMLString(string filepath)
    {
        string xml = string.Empty;
        GameObject obj = Center;
        HPCenter hp = Center.GetComponent<HPCenter>();
        Material mat = obj.GetComponent<MeshRenderer>().material;
        Texture2D tex = (Texture2D)mat.mainTexture;
        Vector2 texScale = new Vector2(mat.mainTextureScale.x, mat.mainTextureScale.y);
        Vector2 texOffset = new Vector2(mat.mainTextureOffset.x, mat.mainTextureOffset.y);
        float texAngle = mat.GetFloat("_Angle");
        // The element is left open here so that the texture and size attributes below can be
        // appended.
        xml += "\n<xml modename='" + name + "' position='" + transform.localPosition.ToString("0.0000") + "' rotation='" +
            transform.localRotation.eulerAngles.ToString("0.0000") + "' scale='" + transform.localScale.ToString("0.000") + "' type='hp'";
        // A failure here, such as a null texture, is logged and the texture attributes are left
        // out, which Reduction treats as "no texture".
        try
        {
            byte[] bytes = tex.EncodeToJPG(90);
            if (bytes.Length > 0)
            {
                File.WriteAllBytes(filepath + "/" + obj.name + ".jpg", bytes);
                xml += " texturename='" + obj.name + ".jpg'" +
                            " productname='" + SecurityElement.Escape(tex.name) + "' tiling='" + texScale.ToString("0.000") + "' offset='" + texOffset.ToString("0.000") + "'" +
                            " angle='" + texAngle.ToString("0.000") + "' color='" + mat.color.ToString("0.000") + "'";
            }

        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
        xml += " width='" + Width.ToString("0.000") +
                            "' height='" + Height.ToString("0.000") + "' layout='" + Layer.ToString() + "' single='" + hp.Single.ToString() +
                            "' centerTextureScale='" + hp.DefaultTextureScale.ToString() + "'/>";
        return xml;
    }

    public override IEnumerator Reduction(XmlNode node, string filepath)
    {
        // Center comes from Start and is used below; this wait comes before that.
        yield return null;
        transform.localPosition = GlobalClass.StringToVector3(node.Attributes["position"].Value);
        transform.localRotation = Quaternion.Euler(GlobalClass.StringToVector3(node.Attributes["rotation"].Value));
        transform.localScale = GlobalClass.StringToVector3(node.Attributes["scale"].Value);
        // A missing texturename attribute, as written when the texture could not be saved, becomes
        // an empty string.
        string texturename = node.Attributes["texturename"] != null ? node.Attributes["texturename"].Value : string.Empty;
        string texturepath = filepath + "/" + texturename;
        Width = float.Parse(node.Attributes["width"].Value);
        Height = float.Parse(node.Attributes["height"].Value);
        Layer = int.Parse(node.Attributes["layout"].Value);
        // The centre settings are applied before the texture check so they are restored even when
        // no texture was saved.
        Center.GetComponent<HPCenter>().DefaultTextureScale = GlobalClass.StringToVector2(node.Attributes["centerTextureScale"].Value);
        Center.GetComponent<HPCenter>().Single = bool.Parse(node.Attributes["single"].Value);
        if (texturename == string.Empty)
        {
            yield break;//保存时中心区域没有铺贴
        }
        // Loads the JPG through a file URL and waits; on an error the centre keeps its current
        // material.
        WWW LoadTexture = new WWW("file://" + texturepath);
        yield return LoadTexture;
        if (string.IsNullOrEmpty(LoadTexture.error))
        {
            Material mat = Center.GetComponent<MeshRenderer>().material;
            mat.mainTexture = LoadTexture.texture;
            mat.mainTexture.name = node.Attributes["productname"].Value;
            mat.mainTextureOffset = GlobalClass.StringToVector2(node.Attributes["offset"].Value);
            mat.mainTextureScale = GlobalClass.StringToVector2(node.Attributes["tiling"].Value);
            mat.color = GlobalClass.StringToColor(node.Attributes["color"].Value);
            mat.SetFloat("_Angle", float.Parse(node.Attributes["angle"].Value));
        }
        LoadTexture.Dispose();
    }
}
