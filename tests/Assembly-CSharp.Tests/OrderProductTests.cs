/*
 * Checks the input rules of one order line. Each test builds the line from the layout text and
 * steps once, then types into its fields or clicks its buttons. It then reads Price, Sum and Note
 * from the OrderProduct component and counts its PriceChange events.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OrderProductTests : EngineTest
{
    // An order line wired as in the order window: the fields' events call OrderProduct, + and − call ChangeSum.
    const string Line = @"
Line: RectTransform, OrderProduct
  PriceInputField: InputField
    InputField.onValueChanged = Line:OrderProduct.PriceEdit
    InputField.onEndEdit = Line:OrderProduct.PriceEndEdit
  SumInputField: InputField
    InputField.onValueChanged = Line:OrderProduct.SumEdit
    InputField.onEndEdit = Line:OrderProduct.SumEndEdit
  NoteInputField: InputField
    InputField.onEndEdit = Line:OrderProduct.NoteEndEdit
  Add: Button
    Button.onClick = Line:OrderProduct.ChangeSum(Line/Add)
  Minus: Button
    Button.onClick = Line:OrderProduct.ChangeSum(Line/Minus)
";

    [Fact]
    public void EditingALineKeepsTwoDecimalsAQuantityFromOneTo999999AndTheNote()
    {
        GameObject line = Spawn(Line);
        Host.Step();
        OrderProduct product = line.GetComponent<OrderProduct>();
        int changes = 0;
        product.PriceChange += () => changes++;
        InputField price = line.transform.Find("PriceInputField").GetComponent<InputField>();
        InputField sum = line.transform.Find("SumInputField").GetComponent<InputField>();

        // Typing 012.345 shows 12.34. The leading zero is dropped, and the third decimal is cut
        // off rather than rounded up to 12.35.
        Host.Type(price, "012.345");
        Assert.Equal("12.34", price.text);
        Assert.Equal(12.34, product.Price);

        // Minus at a quantity of 1 leaves it at 1, the lower bound.
        Host.Click(line.transform.Find("Minus").gameObject);
        Assert.Equal(1, product.Sum);
        Host.Click(line.transform.Find("Add").gameObject);
        Assert.Equal("2", sum.text);
        // At 999999 a further Add leaves the quantity unchanged, and typing 0 is lifted back to 1.
        Host.Type(sum, "999999");
        Host.Click(line.transform.Find("Add").gameObject);
        Assert.Equal(999999, product.Sum);
        Host.Type(sum, "0");
        Assert.Equal(1, product.Sum);
        // Six edits and clicks come before this line, and the count expects one PriceChange for
        // each of them, the clamped ones included.
        Assert.Equal(6, changes);

        // The asterisk is removed from the stored note.
        Host.Type(line.transform.Find("NoteInputField").GetComponent<InputField>(), "白色*款");
        Assert.Equal("白色款", product.Note);
    }

    [Fact]
    public void AnEmptyPriceBecomesZero()
    {
        GameObject line = Spawn(Line);
        Host.Step();
        InputField price = line.transform.Find("PriceInputField").GetComponent<InputField>();
        // An emptied price field is refilled with 0 rather than left blank.
        Host.Type(price, "");
        Assert.Equal("0", price.text);
        Assert.Equal(0, line.GetComponent<OrderProduct>().Price);
    }
}
