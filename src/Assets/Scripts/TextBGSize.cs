/*
 * Once at Start, also in edit mode, widens this background to its child Label's preferred text
 * width plus 20 units while keeping its height.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class TextBGSize : MonoBehaviour {

    void Start()
    {
        GetComponent<RectTransform>().sizeDelta = new Vector2(transform.Find("Label").GetComponent<Text>().preferredWidth + 20, GetComponent<RectTransform>().sizeDelta.y);
    }
}
