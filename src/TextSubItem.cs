using System.Windows.Forms;

/// <summary>
/// Text SubItem class
/// </summary>
public sealed class TextSubItem : CustomSubItem
{
    // additional data
    public object Annotation = null;

    // constructor
    public TextSubItem()
    {
    }

    // constructor
    public TextSubItem(string text)
    {
        Text = text;
    }

    public override int DrawContent(
        DrawListViewSubItemEventArgs e,
        int x,
        TaggedColumnHeader column)
    {
        return x;
    }
}
