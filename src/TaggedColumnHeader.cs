/*
 * A ListView column header that carries an arbitrary Payload object. Its constructors set Text and
 * Width after the parameterless base constructor runs.
 */
using System.Windows.Forms;

public class TaggedColumnHeader : System.Windows.Forms.ColumnHeader
{
    public object Payload;

    public TaggedColumnHeader()
        : base()
    {
    }
    public TaggedColumnHeader(string text)
        : base()
    {
        this.Text = text;
    }

    public TaggedColumnHeader(string text, int width)
        : base()
    {
        this.Text = text;
        this.Width = width;
    }
}
