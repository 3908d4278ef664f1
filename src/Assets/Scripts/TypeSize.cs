/*
 * Sizes this layout element to the linked Text's preferred height plus 10.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TypeSize : MonoBehaviour {

	// Use this for initialization
	void Start () {
        StartCoroutine(IStart());
	}

    IEnumerator IStart()
    {
        // Waits one frame before reading the Text's preferred height.
        yield return null;
        this.GetComponent<LayoutElement>().preferredHeight = SizeRect.preferredHeight+10;
    }
	
    public Text SizeRect;
}
