/*
 * Rewrites the attached UI Text once at start so every character sits on its own line, stacking it
 * vertically.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextVertical : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        SetVerticalText(this.GetComponent<Text>().text);

    }
   public void SetVerticalText(string text)
    {
        string SS = string.Empty;
        for (int i = 0; i < text.Length; i++)
        {
            // A newline follows each character but the last, so "ABC" becomes "A\nB\nC" with no
            // trailing blank line.
            if (i != text.Length - 1)
            {
                SS += text.Substring(i, 1) + "\n";
            }
            else
            {
                SS += text.Substring(i, 1);

            }
        }
        this.GetComponent<Text>().text = SS;

    }
   
}
