/*
 * Builds a panel with one blue band R0 around a white centre, and saves and restores it through
 * XML and JPG textures. Start creates both children at height LayerValue * Layer and sizes them
 * with UpdateRect. The band width setting or DrawMesh reruns the sizing. GetXMLString writes a JPG
 * per piece and a child element naming it; Reduction reapplies the panel attributes and reloads
 * each piece's texture.
 */
using System;
using System.IO;
using UnityEngine;
using System.Xml;
using System.Security;
using System.Collections;

public class HP03 : HPBase
{
    /// <summary>
    /// The band, tagged floor on the House layer; Center sits inside it.
    /// </summary>
    private GameObject R0;
    private GameObject Center;

    /// <summary>
    /// Default 100 becomes a band 0.1 wide in UpdateRect.
    /// </summary>
    private int r0width = 100;
    public int R0Width
    {
        get { return r0width; }
        set
        {
            // Skips UpdateRect when the value is unchanged; UpdateRect needs R0 and Center from
            // Start.
            if (r0width != value)
            {
                r0width = value;
                UpdateRect();
            }
        }
    }
	void Start () {
        R0 = new GameObject("R0" + Layer.ToString());
        R0.layer = LayerMask.NameToLayer("House");
        R0.tag = "floor";
        R0.transform.SetParent(transform, false);
        R0.transform.localPosition = new Vector3(0.0f, LayerValue * Layer, 0.0f);
        R0.AddComponent<HPRect>().DefaultColor = Color.blue;

        Center = new GameObject("Center" + Layer.ToString());
        Center.transform.SetParent(transform, false);
        Center.transform.localPosition = new Vector3(0.0f, LayerValue * Layer, 0.0f);
        Center.AddComponent<HPCenter>().DefaultColor = Color.white;

        UpdateRect();
	}

    /// <summary>
    /// The centre is inset by the band on both sides. With 100 on a 2 × 1.5 panel, Center is 1.8 ×
    /// 1.3 and MinSize is 0.2.
    /// </summary>
    private void UpdateRect()
    {
        R0.GetComponent<HPRect>().Width = R0Width * 0.001f;
        R0.GetComponent<HPRect>().Size = new Vector2(Width, Height);

        Center.GetComponent<HPCenter>().Size = new Vector2(Width - R0Width * 0.002f, Height - R0Width * 0.002f);
        MinSize = Vector2.one * r0width * 0.002f;
    }

    public override void DrawMesh()
    {
        UpdateRect();
    }

    /// <summary>
    /// Returns the panel element with its transform, layer, size and band width, plus a child
    /// element for each piece whose JPG was written.
    /// </summary>
    public override string GetXMLString(string filepath)
    {
        GameObject[] objs = { R0, Center };
        string txtXML = "\n<xml modename='" + name + "' position='" + transform.localPosition.ToString("0.0000") + "' rotation='" + 
            transform.localRotation.eulerAngles.ToString("0.0000") + "' scale='" + transform.localScale.ToString("0.0000") + 
            "' type='hp' layout='" + Layer.ToString() + "' width='" + Width.ToString("0.000") + "' height='" + Height.ToString("0.000") + 
            "' r0width='" + R0Width.ToString() + "'>";
        for (int i = 0; i < objs.Length; ++i)
        {
            GameObject obj = objs[i];
            Material mat = obj.GetComponent<MeshRenderer>().material;
            Texture2D tex = (Texture2D)mat.mainTexture;
            Vector2 texScale = new Vector2(mat.mainTextureScale.x, mat.mainTextureScale.y);
            Vector2 texOffset = new Vector2(mat.mainTextureOffset.x, mat.mainTextureOffset.y);
            float texAngle = mat.GetFloat("_Angle");
            // Encoding or writing failures, such as a null texture, are logged and that piece gets
            // no child element.
            try
            {
                byte[] bytes = tex.EncodeToJPG(90);
                if (bytes.Length > 0)
                {
                    File.WriteAllBytes(filepath + "/" + obj.name + ".jpg", bytes);
                    txtXML += "\n<xml modename='" + obj.name + "' texturename='" + obj.name + ".jpg' productname='" + SecurityElement.Escape(tex.name) +
                                "' tiling='" + texScale.ToString("0.000") + "' offset='" + texOffset.ToString("0.000") + "' angle='" +
                                texAngle.ToString("0.0000") + "' color='" + mat.color.ToString("0.000") + "'";
                    // Only the centre stores single and centerTextureScale.
                    if (obj.name.Contains("Center"))
                    {
                        HPCenter hp = obj.GetComponent<HPCenter>();
                        txtXML += " single='" + hp.Single.ToString() + "' centerTextureScale='" + hp.DefaultTextureScale.ToString() + "'/>";
                    }
                    else
                        txtXML += "/>";
                }

            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }
        }
        txtXML += "</xml>";
        return txtXML;
    }

    /// <summary>
    /// Coroutine that restores the panel from its saved element and reloads the JPGs in filepath.
    /// </summary>
    public override IEnumerator Reduction(XmlNode node, string filepath)
    {
        XmlNodeList nodes = node.ChildNodes;

        // R0Width's setter below resizes the children created in Start; the wait comes first.
        yield return null;
        transform.localPosition = GlobalClass.StringToVector3(node.Attributes["position"].Value);
        transform.localRotation = Quaternion.Euler(GlobalClass.StringToVector3(node.Attributes["rotation"].Value));
        transform.localScale = GlobalClass.StringToVector3(node.Attributes["scale"].Value);
        Width = float.Parse(node.Attributes["width"].Value);
        Height = float.Parse(node.Attributes["height"].Value);
        Layer = int.Parse(node.Attributes["layout"].Value);
        R0Width = int.Parse(node.Attributes["r0width"].Value);

        foreach (XmlNode cnode in nodes)
        {
            // Each child element is matched to a child by its saved name; elements without a match
            // are skipped.
            Transform found = transform.Find(cnode.Attributes["modename"].Value);
            GameObject temp = found != null ? found.gameObject : null;
            if (temp != null)
            {
                if (temp.name.Contains("Center"))
                {
                    temp.GetComponent<HPCenter>().DefaultTextureScale = GlobalClass.StringToVector2(cnode.Attributes["centerTextureScale"].Value);
                    temp.GetComponent<HPCenter>().Single = bool.Parse(cnode.Attributes["single"].Value);
                }
                string texturename = cnode.Attributes["texturename"].Value;
                string texturepath = filepath + "/" + texturename;
                // Waits for the file load; on an error the piece keeps its current material
                // settings.
                WWW LoadTexture = new WWW("file://" + texturepath);
                yield return LoadTexture;
                if (string.IsNullOrEmpty(LoadTexture.error))
                {
                    Material mat = temp.GetComponent<MeshRenderer>().material;
                    mat.mainTexture = LoadTexture.texture;
                    mat.mainTexture.name = cnode.Attributes["productname"].Value;
                    mat.mainTextureOffset = GlobalClass.StringToVector2(cnode.Attributes["offset"].Value);
                    mat.mainTextureScale = GlobalClass.StringToVector2(cnode.Attributes["tiling"].Value);
                    mat.color = GlobalClass.StringToColor(cnode.Attributes["color"].Value);
                    mat.SetFloat("_Angle", float.Parse(cnode.Attributes["angle"].Value));
                }
                LoadTexture.Dispose();
            }
        }
    }

}
