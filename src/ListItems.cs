using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// A row of OwnerDrawListView. LastState holds the DownloaderState the row last showed, or null
/// while the row has never been refreshed.
/// </summary>
public class CustomListItem : ListViewItem
{
    public object LastState;

    public CustomListItem(string text)
        : base(text)
    {
    }
}

/// <summary>
/// A row whose first cell shows an image before its text.
/// </summary>
public sealed class ImageListItem : CustomListItem
{
    private Image image;

    public ImageListItem(string text)
        : base(text)
    {
    }

    public Image GetImage()
    {
        return image;
    }

    public void SetImage(Image value)
    {
        image = value;
    }
}

/// <summary>
/// A row that holds a list of images for its first cell.
/// </summary>
public sealed class ListCollectionItem : CustomListItem
{
    /// <summary>
    /// GetImages returns this same list, so callers fill and change it in place.
    /// </summary>
    private readonly ArrayList images = new ArrayList();

    public ListCollectionItem(string text)
        : base(text)
    {
    }

    public ArrayList GetImages()
    {
        return images;
    }
}

/// <summary>
/// A cell of OwnerDrawListView that draws its own content. The list calls DrawContent, then draws
/// the cell's Text at the x it returns.
/// </summary>
public abstract class CustomSubItem : ListViewItem.ListViewSubItem
{
    private string value;

    /// <summary>
    /// Draws what the cell shows besides its text, starting at x, and returns the x where the text
    /// starts. The base draws nothing and returns x.
    /// </summary>
    public virtual int Draw(DrawListViewSubItemEventArgs e, int x, TaggedColumnHeader column)
    {
        // The base draws nothing, so the text starts at x.
        return x;
    }

    /// <summary>
    /// What OwnerDrawListView calls for the cell. By default it is Draw, so a cell that overrides
    /// only Draw is still drawn.
    /// </summary>
    public virtual int DrawContent(DrawListViewSubItemEventArgs e, int x, TaggedColumnHeader column)
    {
        return Draw(e, x, column);
    }

    /// <summary>
    /// The value the cell sorts by: the text given to AddSubItem, or the shown Text when none was
    /// given.
    /// </summary>
    public string GetValue()
    {
        // Only null means no value was given; an empty string passed to AddSubItem is returned as
        // it is.
        return value ?? Text;
    }

    /// <summary>
    /// Stores a second text beside the shown one; GetValue returns it.
    /// </summary>
    protected void AddSubItem(string text)
    {
        value = text;
    }
}

/// <summary>
/// A cell that hosts a control, such as the progress bar or the format combo of a download row.
/// OwnerDrawListView places the control over the cell.
/// </summary>
public sealed class ControlSubItem : CustomSubItem
{
    private Control control;

    public Control GetControl()
    {
        return control;
    }

    public void SetControl(Control value)
    {
        control = value;
    }
}

/// <summary>
/// The icon cell of a download row. OwnerDrawListView raises Click when the cell is clicked under
/// a marked ImageColumnHeader. Owner is the row the cell was last drawn in, so it is known by the
/// time the cell can be clicked.
/// </summary>
public sealed class ClickableSubItem : CustomSubItem
{
    private readonly bool stopped;
    private Image image;

    public event EventHandler Click;

    public ClickableSubItem(bool stopped)
    {
        this.stopped = stopped;
    }

    /// <summary>
    /// Owner is null until the cell is drawn for the first time.
    /// </summary>
    public ListViewItem Owner { get; private set; }

    public bool IsStopped()
    {
        return stopped;
    }

    public void SetImage(Image value)
    {
        image = value;
    }

    public void RaiseClick(EventArgs e)
    {
        Click?.Invoke(this, e);
    }

    /// <summary>
    /// Draws the image centred vertically, shrunk to the cell height less 4 pixels when it is
    /// taller, and returns the x after it plus a 2-pixel gap.
    /// </summary>
    public override int Draw(DrawListViewSubItemEventArgs e, int x, TaggedColumnHeader column)
    {
        // Owner is set before the image check, so a cell without an image still records its row.
        Owner = e.Item;
        if (image == null)
        {
            return x;
        }
        // For a 32×32 image in a 20-pixel-high cell, height is 16, width is 32*16/32 = 16, y is
        // Bounds.Y+10-8, and Draw returns x+18. Integer division truncates the width.
        int height = Math.Min(image.Height, e.Bounds.Height - 4);
        int width = image.Width * height / image.Height;
        int y = e.Bounds.Y + e.Bounds.Height / 2 - height / 2;
        e.Graphics.DrawImage(image, new Rectangle(x, y, width, height));
        return x + width + 2;
    }
}

/// <summary>
/// A cell that shows a row of images and sorts by a value set apart from its text.
/// </summary>
public sealed class CollectionSubItem : CustomSubItem
{
    private readonly ArrayList images = new ArrayList();

    public ArrayList GetImages()
    {
        return images;
    }

    /// <summary>
    /// Sets the value GetValue returns.
    /// </summary>
    public void SetValue(string value)
    {
        // Passing null makes GetValue fall back to the shown Text again.
        AddSubItem(value);
    }

    /// <summary>
    /// Draws the images side by side, each centred vertically, and returns the x after the last
    /// one plus a 2-pixel gap.
    /// </summary>
    public override int Draw(DrawListViewSubItemEventArgs e, int x, TaggedColumnHeader column)
    {
        foreach (Image image in images)
        {
            // Images are not scaled. With a 20-pixel cell and a 16-pixel image, y is Bounds.Y+2.
            // Two 16-wide images drawn from x=4 return 40.
            int y = e.Bounds.Y + e.Bounds.Height / 2 - image.Height / 2;
            e.Graphics.DrawImage(image, new Rectangle(x, y, image.Width, image.Height));
            x += image.Width + 2;
        }
        return x;
    }
}

/// <summary>
/// A column whose cells are edited with a given control, or with the list's own text box when the
/// control is null. The editor's Tag is set to mark it as not yet attached to a list; the list
/// clears it when it adds the editor.
/// </summary>
public sealed class ControlColumnHeader : TaggedColumnHeader
{
    private readonly Control editor;

    public ControlColumnHeader(string text, int width, Control editor)
        : base(text, width)
    {
        this.editor = editor;
        // A null editor leaves editing to the list's own text box, so no Tag is set.
        if (editor != null)
        {
            editor.Tag = this;
        }
    }

    public Control GetEditorControl()
    {
        return editor;
    }
}

/// <summary>
/// A combo box used as a column editor. Its entries are TextItem (one image) or ImageItem (several
/// images); the list copies the chosen entry's images and text into the edited cell.
/// </summary>
public sealed class EditorComboBox : ComboBox
{
    /// <summary>
    /// An entry with a text and one image.
    /// </summary>
    public sealed class TextItem
    {
        private readonly string text;
        private readonly Image image;

        public TextItem(string text, Image image)
        {
            this.text = text;
            this.image = image;
        }

        public Image GetImage()
        {
            return image;
        }

        public string GetText()
        {
            return text;
        }

        /// <summary>
        /// The combo shows the text, and the list writes it into the cell.
        /// </summary>
        public override string ToString()
        {
            return text;
        }
    }

    /// <summary>
    /// An entry with a text and several images.
    /// </summary>
    public sealed class ImageItem
    {
        private readonly string text;
        private readonly ArrayList images;

        public ImageItem(string text, ArrayList images)
        {
            this.text = text;
            this.images = images;
        }

        public ArrayList GetImages()
        {
            return images;
        }

        public string GetText()
        {
            return text;
        }

        /// <summary>
        /// The combo shows the text, and the list writes it into the cell.
        /// </summary>
        public override string ToString()
        {
            return text;
        }
    }
}

/// <summary>
/// The progress bar hosted in a download row. OwnerDrawListView draws it 5 pixels lower than
/// other hosted controls. Its owner hides it whenever it is shown while KeepVisible is false.
/// </summary>
public sealed class InsetControl : ProgressBar
{
    /// <summary>
    /// KeepVisible is false by default, so the bar is hidden unless an owner sets it.
    /// </summary>
    public bool KeepVisible;
}

/// <summary>
/// The format drop-down hosted in a download row.
/// </summary>
public sealed class ComboCell : ComboBox
{
}
