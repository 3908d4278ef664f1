/*
 * Holds the price, quantity and note entered in one order row and keeps them in step with the
 * row's three input fields, which Start finds by child name. Edit handlers tidy the text while
 * typing. End-edit handlers parse it into Price and Sum and raise PriceChange so a subscriber can
 * react. The note is stored without raising the event.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public class OrderProduct : MonoBehaviour
{
    InputField PriceInput, SumInput, NoteInput;
    public double Price;
    public int Sum = 1;
    public string Note = string.Empty;

    public delegate void PriceChangeEventHandler();
    /// <summary>
    /// Raised after Price or Sum changes; when there is no subscriber, nothing is called.
    /// </summary>
    public event PriceChangeEventHandler PriceChange;

    void Start()
    {
        PriceInput = transform.Find("PriceInputField").GetComponent<InputField>();
        SumInput = transform.Find("SumInputField").GetComponent<InputField>();
        NoteInput = transform.Find("NoteInputField").GetComponent<InputField>();
    }

    public void PriceEndEdit()
    {
        // Unparsable text is replaced with "0" so the Parse below cannot fail.
        if (!double.TryParse(PriceInput.text, out Price))
        {
            PriceInput.text = "0";
            Price = 0;
        }
        Price = double.Parse(PriceInput.text);
        if (PriceChange != null)
        {
            PriceChange();
        }
    }
    public void PriceEdit()
    {
        // Keeps at most two digits after the point: in "12.345" the point is at index 2, which is
        // less than 6 - 2, so the text becomes "12.34".
        if (PriceInput.text.Contains(".") && PriceInput.text.IndexOf(".") < PriceInput.text.Length - 2)
        {
            PriceInput.text = PriceInput.text.Substring(0, PriceInput.text.IndexOf(".") + 3);
        }
        // Drops one leading zero unless a point follows, so "05" becomes "5" while "0.5" stays.
        if (PriceInput.text.Length > 1 && PriceInput.text.Substring(0, 1) == "0" && PriceInput.text.Substring(1, 1) != ".")
        {
            PriceInput.text = PriceInput.text.Remove(0, 1);
        }
    }
    public void SumEndEdit()
    {
        // Non-numeric text, values beyond int range and values below 1 all reset the quantity to
        // 1.
        if (!int.TryParse(SumInput.text, out Sum) || Sum < 1)
        {
            SumInput.text = "1";
            Sum = 1;
        }
        Sum = int.Parse(SumInput.text);
        if (PriceChange != null)
        {
            PriceChange();
        }
    }
    public void SumEdit()
    {
        if (SumInput.text.Length > 1 && SumInput.text.Substring(0, 1) == "0")
        {
            SumInput.text = SumInput.text.Remove(0, 1);
        }
    }
    /// <summary>
    /// The button name selects the step: Add stops at 999999 and Minus stops at 1, while any other
    /// name only rewrites the field and raises the event.
    /// </summary>
    public void ChangeSum(Button Btn)
    {
        switch (Btn.name)
        {
            case "Add":
                if (Sum < 999999)
                {
                    Sum++;
                }
                break;
            case "Minus":
                if (Sum > 1)
                {
                    Sum--;
                }
                break;
        }

        SumInput.text = Sum.ToString();

        if (PriceChange != null)
        {
            PriceChange();
        }
    }
    public void NoteEndEdit()
    {
        // Asterisks are removed from the note before it is stored.
        NoteInput.text = NoteInput.text.Replace("*", string.Empty);
        Note = NoteInput.text;
    }
}
