/*
 * Builds a floor-plan UI from an HXFile and, when one of its point buttons is clicked, finds the
 * matching scene and loads it on top of the current one. CreatBase sizes this RectTransform,
 * decodes the image into the Image sprite, and creates one PointBase prefab per point, each placed
 * by parsed string coordinates and wired to Icon_Click. Icon_Click looks up the XML node in
 * GlobalClass.HXLayout keyed by this GameObject's name and finds the child whose title equals the
 * clicked label. LoadScene then queries the scene row, checks the user's role against the vip
 * flag, reads the file, unpacks its asset bundle and loads the scene additively.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;

public class HXBase : MonoBehaviour {

    public void CreatBase(HXFile hxfile)
    {
        RectTransform Base = GetComponent<RectTransform>();
        // The size arrives as text written with Vector2.ToString("0.000") in HXFile and is parsed
        // back here.
        Base.sizeDelta = GlobalClass.StringToVector2(hxfile.HXSize);

        // A 0x0 texture is a placeholder that LoadImage resizes to the decoded image; if decoding
        // fails the sprite is left unchanged.
        Texture2D HXTexture = new Texture2D(0, 0, TextureFormat.RGBA32, false);
        if (HXTexture.LoadImage(hxfile.HXImage, true))
        {
            GetComponent<Image>().sprite = ImageTool.CreatSprite(HXTexture);
        }

        for (int i = 0; i < hxfile.Points.Count; i++)
        {
            HXFPointInformation hxfpi = hxfile.Points[i];
            GameObject PointGo = Instantiate(Resources.Load("HX/PointBase")) as GameObject;
            // Passing false keeps the prefab's local layout, so the anchoredPosition below is
            // relative to Base.
            PointGo.transform.SetParent(Base,false);
            PointGo.GetComponent<RectTransform>().anchoredPosition = GlobalClass.StringToVector2(hxfpi.Position);
            PointGo.name = hxfpi.Name;
            // This label text is what Icon_Click compares with the XML title attribute, so it must
            // match that title exactly.
            PointGo.transform.Find("TextBG/Label").GetComponent<Text>().text = hxfpi.Text;
            PointGo.GetComponent<ButtonClick>().ButtonOnClick += Icon_Click;
        }
        Resources.UnloadUnusedAssets();
    }



    public void Icon_Click(Button Btn)
    {
        Debug.Log(Btn.name);
        string ButtonText = Btn.transform.Find("TextBG/Label").GetComponent<Text>().text;
        // The lookup key is this object's own name, not the button's; if the layout has no entry
        // the click does nothing.
        if (GlobalClass.HXLayout.Contains(name))
        {
            XmlNodeList XNL = ((XmlNode)GlobalClass.HXLayout[name]).ChildNodes;
            foreach (XmlNode XN in XNL)
            {
                // The first child whose title equals the label wins, and break ensures only one
                // scene load starts per click.
                if (XN.Attributes["title"].Value == ButtonText)
                {
                    StartCoroutine(LoadScene(XN.Attributes["scene"].Value));
                    break;
                }
            }
        }
    }


    IEnumerator LoadScene(string Number)
    {
        Debug.Log(Number);

        //通过场景编号搜索场景资源
        System.Data.DataTable datatable = DataHelper.SelectSceneBySceneNumber(Number);
        // An empty result means the scene number is unknown, and only the message box is shown.
        if (datatable.Rows.Count>0)//场景资源存在
        {
            //获取资源路径和场景编号
            string filePath = GlobalClass.GetApp_FilePath() + "/" + datatable.Rows[0]["scene_path"].ToString();
            string url = "file://" + GlobalClass.EscapeURL(filePath);
            string Name = datatable.Rows[0]["scene_number"].ToString();

            //检查是否是VIP，可以跳转
            if (UserDataHelper.Role != "5" || (UserDataHelper.Role == "5" && datatable.Rows[0]["scene_vip"].ToString() == "0"))
            {
                UguiWaitingBox.Show("加载场景...");
                using (WWW LoadFile = new WWW(url))
                {
                    yield return LoadFile;
                    if (string.IsNullOrEmpty(LoadFile.error))
                    {
                        string PlanName = UserDataHelper.GetLastPlanName(Name);
                        // If a last plan exists for this scene number, PlanController is flagged
                        // so that plan is loaded with the scene.
                        if (PlanName!= string.Empty)
                        {
                            PlanController.LoadPlanName = PlanName;
                            PlanController.IsLoadPlan = true;
                        }

                        MySceneFile msf = PressData.ByteToStruct(LoadFile.bytes);

                        SendMessageToServer.SendSceneMessage(datatable.Rows[0]["id"].ToString());
                        PeiZhuanController.SceneTemp = AssetBundle.LoadFromMemory(msf.AbByte);
                        GlobalClass.OpenSceneName = Name;
                        //加载新场景，保存当前场景名称，在新场景关闭该场景
                        GlobalClass.HideSceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
                        // Additive mode keeps the current scene loaded, and the coroutine resumes
                        // only after the new scene finishes loading.
                        yield return UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(Name, UnityEngine.SceneManagement.LoadSceneMode.Additive);
                    }
                    else
                    {
                        UguiMessageBox.Show("提示", "文件不存在，请更新户型文件");
                    }
                }
            }
            else
            {
                UguiMessageBox.Show("提示", "这个场景是VIP场景，暂未向免费用户开放使用");
            }
        }
        else
        {
            UguiMessageBox.Show("提示", "文件不存在");
        }
    }
}
