/*
 * Extends the WinForms ListView into an owner-drawn details grid whose cells can host child
 * controls, be edited in place, and be sorted by clicking a column. HandleMouseClick records the
 * clicked item, sub-item and column in shared fields, and the commit handlers (Enter key, Leave,
 * combo value change) read those fields to write text back, so a click must come before any
 * commit. WndProc moves each control registered through AddEmbeddedControl onto its cell on every
 * paint message. HandleColumnClick toggles the sort order and installs one of four nested
 * comparers, chosen by column index, as ListViewItemSorter. Each comparer tries decimal order,
 * then date order, then string order.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.Runtime.InteropServices;
using System.Diagnostics;

/// <summary>
/// owner Draw for listview
/// </summary>
public sealed class OwnerDrawListView : ListView
{
    // user data
    public Object UserData = null;
    //SubItem
    ListViewItem.ListViewSubItem currentSubItem = null;
    //Item
    ListViewItem currentItem = null;
    // Index
    int currentColumn;
    // Edit field 
    TextBox editBox;
    // Cell padding between control and the cell's edges
    int itemPadding = 4;
    // For detecting which items are visible
    struct EmbeddedControlEntry
    {
        /// <summary>
        /// The child control shown over the cell; WndProc rewrites its Bounds and Visible on every
        /// paint.
        /// </summary>
        public Control HostedControl;
        /// <summary>
        /// The sub-item whose Bounds decide where HostedControl goes; RemoveEmbeddedControl finds
        /// entries by this reference.
        /// </summary>
        public ControlSubItem Host;
    };
    /// <summary>
    /// Holds boxed EmbeddedControlEntry values; the struct is copied on each read, and entries are
    /// only added and removed, never changed once stored.
    /// </summary>
    ArrayList embeddedControls = new ArrayList();
    //sort index 
    int sortColumn = -1;
    // sorted column's background color
    Brush sortColumnBrush = SystemBrushes.ControlLight;
    // selected item's background color
    Brush selectionBrush = SystemBrushes.Highlight;

    /// <summary>
    /// Sort item sorter
    /// </summary>
    private sealed class SubItemTextComparer : IComparer
    {
        public object Context;
        // sort column
        private int column = 0;
        //Sort order
        private SortOrder order = SortOrder.Ascending;

        // constructor
        public SubItemTextComparer()
        {
        }

        //constructor
        public SubItemTextComparer(int column, SortOrder order)
        {
            // column is the sub-item index read from both rows; a Descending order negates every
            // result.
            this.column = column;
            this.order = order;
        }

        //Comparing
        public int Compare(Object x, Object y)
        {
            // When a debugger is attached, writes the method name and a resource string to the
            // console as a trace line.
            if (Debugger.IsAttached)
            { Console.WriteLine(new StackTrace(new StackFrame(true)).GetFrame(0).GetMethod().Name + StringResources.LookupString(1477050714)); }
            // A lock handle from DownloadManager is held for the whole comparison; the finally
            // block disposes it on return and on exception alike.
            IDisposable lockHandle = DownloadManager.GetInstance().AcquireLock(true, new StackTrace(new StackFrame(true)));
            try
            {
                Int32 result = -1;
                // Both sub-items must be TextSubItem; any other type makes the cast throw, the
                // catch logs it, and the method returns 0, treating the two rows as equal.
                String textX = ((TextSubItem)((ListViewItem)x).SubItems[column]).Text;
                String textY = ((TextSubItem)((ListViewItem)y).SubItems[column]).Text;
                Decimal decimalX;
                Decimal decimalY;
                DateTime dateX;
                DateTime dateY;
                // Numeric text compares by value, so "10" sorts after "9" rather than before it as
                // strings would; dates are tried only when a side is not a decimal, and string
                // order is used when a side fails both parses.
                if (Decimal.TryParse(textX, out decimalX) && Decimal.TryParse(textY, out decimalY))
                {
                    result = Decimal.Compare(decimalX, decimalY);
                }

                else if (DateTime.TryParse(textX, out dateX) && DateTime.TryParse(textY, out dateY))
                {
                    result = DateTime.Compare(dateX, dateY);
                }

                else
                {
                    result = String.Compare(textX, textY);
                }

                if (order == SortOrder.Descending)
                {
                    // Negating the ascending result gives descending order, e.g. 1 becomes -1.
                    result *= -1;
                }

                return result;
            }
            catch (Exception ex)
            {
                StreamResolver.WriteLog(ex.ToString());
            }

            finally
            {
                if (lockHandle != null) lockHandle.Dispose();
            }

            // Reached only when the try block threw; returning 0 lets the sort go on with the two
            // rows treated as equal.
            return 0;
        }

    }

    // int column Class
    private sealed class MixedColumnComparer : IComparer
    {
        public object Context;
        private int column = 0;
        private SortOrder order = SortOrder.Ascending;

        // Constructor
        public MixedColumnComparer()
        {
        }

        // Constructor
        public MixedColumnComparer(int column, SortOrder order)
        {
            this.column = column;
            this.order = order;
        }

        //Comparing
        public int Compare(Object x, Object y)
        {

            if (Debugger.IsAttached)
            { Console.WriteLine(new StackTrace(new StackFrame(true)).GetFrame(0).GetMethod().Name + StringResources.LookupString(1477050714)); }
            IDisposable lockHandle = DownloadManager.GetInstance().AcquireLock(true, new StackTrace(new StackFrame(true)));
            try
            {
                Int32 result = -1;
                String textX = String.Empty;
                String textY = String.Empty;
                // Column 3 holds a ProgressBar hosted through a ControlSubItem; its Value is
                // compared as a number, e.g. 30 against 75 gives -1 in ascending order.
                if (column == 3)
                {
                    textX = ((ProgressBar)((ControlSubItem)((ListViewItem)x).SubItems[column]).GetControl()).Value.ToString();
                    textY = ((ProgressBar)((ControlSubItem)((ListViewItem)y).SubItems[column]).GetControl()).Value.ToString();
                }

                else if (column == 4)
                {
                    textX = ((ListViewItem)x).SubItems[column].Text;
                    textY = ((ListViewItem)y).SubItems[column].Text;

                    // Column 4 text passes through SizeFormatter.ToSortableSize before the
                    // decimal, date and string cascade below, so the cascade sees that helper's
                    // output rather than the displayed text.
                    textX = SizeFormatter.ToSortableSize(textX);
                    textY = SizeFormatter.ToSortableSize(textY);
                }

                else if (column == 5)
                {
                    // Column 5 compares the hosted ComboBox's SelectedIndex, so rows sort by the
                    // list position of their choice; a box with no selection gives -1 and sorts
                    // first when ascending.
                    textX = ((ComboBox)((ControlSubItem)((ListViewItem)x).SubItems[column]).GetControl()).SelectedIndex.ToString();
                    textY = ((ComboBox)((ControlSubItem)((ListViewItem)y).SubItems[column]).GetControl()).SelectedIndex.ToString();
                }

                else
                {
                    // Every other column, including 0 where SubItems[0] is the item's own text,
                    // compares the displayed text.
                    textX = ((ListViewItem)x).SubItems[column].Text;
                    textY = ((ListViewItem)y).SubItems[column].Text;
                }

                Decimal decimalX;
                Decimal decimalY;
                DateTime dateX;
                DateTime dateY;
                if (Decimal.TryParse(textX, out decimalX) && Decimal.TryParse(textY, out decimalY))
                {
                    result = Decimal.Compare(decimalX, decimalY);
                }

                else if (DateTime.TryParse(textX, out dateX) && DateTime.TryParse(textY, out dateY))
                {
                    result = DateTime.Compare(dateX, dateY);
                }

                else
                {
                    result = String.Compare(textX, textY);
                }

                if (order == SortOrder.Descending)
                {
                    result *= -1;
                }

                return result;
            }
            catch (Exception ex)
            {
                StreamResolver.WriteLog(ex.ToString());
            }

            finally
            {
                if (lockHandle != null) lockHandle.Dispose();
            }

            // This trailing trace runs only after an exception, because the successful path
            // returns inside the try block.
            if (Debugger.IsAttached)
            { Console.WriteLine(new StackTrace(new StackFrame(true)).GetFrame(0).GetMethod().Name + StringResources.LookupString(1477050711)); }

            return 0;
        }

    }

    //File size column 
    private sealed class CustomSubItemComparer : IComparer
    {
        public object Context;
        private int column = 0;
        private SortOrder order = SortOrder.Ascending;

        // Constructor 
        public CustomSubItemComparer()
        {
        }

        //Constructor
        public CustomSubItemComparer(int column, SortOrder order)
        {
            this.column = column;
            this.order = order;
        }

        //Comparer
        public int Compare(Object x, Object y)
        {
            if (Debugger.IsAttached)
            { Console.WriteLine(new StackTrace(new StackFrame(true)).GetFrame(0).GetMethod().Name + StringResources.LookupString(1477050714)); }
            IDisposable lockHandle = DownloadManager.GetInstance().AcquireLock(true, new StackTrace(new StackFrame(true)));
            try
            {
                Int32 result = -1;
                String textX = String.Empty;
                String textY = String.Empty;
                // Column 3 is read from its ProgressBar as in MixedColumnComparer; every other
                // column must hold a CustomSubItem, whose GetValue supplies the compared text in
                // place of the displayed Text.
                if (column == 3)
                {
                    textX = ((ProgressBar)((ControlSubItem)((ListViewItem)x).SubItems[column]).GetControl()).Value.ToString();
                    textY = ((ProgressBar)((ControlSubItem)((ListViewItem)y).SubItems[column]).GetControl()).Value.ToString();
                }

                else
                {
                    CustomSubItem subItemX = (CustomSubItem)((ListViewItem)x).SubItems[column];
                    textX = subItemX.GetValue();
                    textY = ((CustomSubItem)((ListViewItem)y).SubItems[column]).GetValue();
                }

                Decimal decimalX;
                Decimal decimalY;
                DateTime dateX;
                DateTime dateY;
                if (Decimal.TryParse(textX, out decimalX) && Decimal.TryParse(textY, out decimalY))
                {
                    result = Decimal.Compare(decimalX, decimalY);
                }

                else if (DateTime.TryParse(textX, out dateX) && DateTime.TryParse(textY, out dateY))
                {
                    result = DateTime.Compare(dateX, dateY);
                }

                else
                {
                    result = String.Compare(textX, textY);
                }

                if (order == SortOrder.Descending)
                {
                    result *= -1;
                }

                return result;
            }
            catch (Exception ex)
            {
                StreamResolver.WriteLog(ex.ToString());
            }

            finally
            {
                if (lockHandle != null) lockHandle.Dispose();
            }

            return 0;
        }

    }

    //List view Item sharing class
    private sealed class ItemTextComparer : IComparer
    {
        public object Context;
        private int column = 0;
        private SortOrder order = SortOrder.Ascending;

        // constructor
        public ItemTextComparer()
        {
        }

        // constructor
        public ItemTextComparer(int column, SortOrder order)
        {
            this.column = column;
            this.order = order;
        }

        //sharing
        public int Compare(Object x, Object y)
        {
            if (Debugger.IsAttached)
            { Console.WriteLine(new StackTrace(new StackFrame(true)).GetFrame(0).GetMethod().Name + StringResources.LookupString(1477050714)); }
            IDisposable lockHandle = DownloadManager.GetInstance().AcquireLock(true, new StackTrace(new StackFrame(true)));
            try
            {
                Int32 result = -1;
                // Reads the displayed Text of any sub-item type, so unlike the other comparers no
                // cast can fail here.
                String textX = ((ListViewItem)x).SubItems[column].Text;
                String textY = ((ListViewItem)y).SubItems[column].Text;
                Decimal decimalX;
                Decimal decimalY;
                DateTime dateX;
                DateTime dateY;
                if (Decimal.TryParse(textX, out decimalX) && Decimal.TryParse(textY, out decimalY))
                {
                    result = Decimal.Compare(decimalX, decimalY);
                }

                else if (DateTime.TryParse(textX, out dateX) && DateTime.TryParse(textY, out dateY))
                {
                    result = DateTime.Compare(dateX, dateY);
                }

                else
                {
                    result = String.Compare(textX, textY);
                }

                if (order == SortOrder.Descending)
                {
                    result *= -1;
                }

                return result;
            }
            catch (Exception ex)
            {
                StreamResolver.WriteLog(ex.ToString());
            }

            finally
            {
                if (lockHandle != null) lockHandle.Dispose();
            }

            return 0;
        }

    }

    //Win32 SendMessage
    [DllImport("user32.dll", EntryPoint = "SendMessage")]
    static extern bool SendMessage(IntPtr hWnd, uint msg, int wParam, int lParam);

    public OwnerDrawListView()
    {
        // OwnerDraw must be true for DrawColumnHeader and DrawSubItem to be raised, and those
        // sub-item events are raised only in Details view.
        OwnerDraw = true;
        FullRowSelect = true;
        View = View.Details;
        //MouseDown
        this.MouseDown += new MouseEventHandler(this.HandleMouseDown);
        //MouseClick
        this.MouseClick += new MouseEventHandler(HandleMouseClick);
        DrawColumnHeader += new DrawListViewColumnHeaderEventHandler(this.HandleDrawColumnHeader);
        DrawSubItem += new DrawListViewSubItemEventHandler(this.HandleDrawSubItem);
        //MouseMove
        this.MouseMove += new MouseEventHandler(HandleMouseMove);
        //ColumnClick
        ColumnClick += new ColumnClickEventHandler(this.HandleColumnClick);
        // Control Edit Field for edit a Cell 
        editBox = new TextBox();
        // The shared text editor starts hidden and is added as a child so it can be placed over a
        // cell; HandleMouseClick shows it, and the Enter key or losing focus commits and hides it.
        editBox.Visible = false;
        this.Controls.Add(editBox);
        editBox.Leave += new EventHandler(this.HandleEditorLeave);
        editBox.KeyPress += new KeyPressEventHandler(this.HandleEditorKeyPress);
    }

    /// <summary>
    /// Windows messages handling
    /// </summary>
    /// <param name="m"></param>
    protected override void WndProc(ref Message m)
    {
        // 0xf  : WM_PAINT
        if (m.Msg == 0xf)
        {
            // On each paint, every hosted control is moved onto its host sub-item's current
            // Bounds, which change with scrolling and column resizing.
            int offset;
            foreach (EmbeddedControlEntry item in embeddedControls)
            {
                Rectangle rect = item.Host.Bounds;
                // A control is shown only when its row's top is below 10 pixels and above the
                // bottom of the client area; otherwise it is hidden.
                if (rect.Y > 10 && rect.Y < this.ClientRectangle.Height)
                {
                    item.HostedControl.Visible = true;
                    offset = 0;
                    //Check whether the control is an inset control. Make its size smaller
                    if (item.HostedControl is InsetControl)
                    {
                        // With host bounds (100, 40, 80, 20) and padding 4 the control gets (104,
                        // 44, 72, 12), or (104, 49, 72, 12) as an InsetControl; only Y moves, the
                        // height is not reduced.
                        offset = 5;
                    }
                    // move the object
                    item.HostedControl.Bounds = new Rectangle(rect.X + itemPadding, rect.Y + itemPadding + offset, rect.Width - 2 * itemPadding, rect.Height - 2 * itemPadding);
                }

                else
                {
                    item.HostedControl.Visible = false;
                }
            }
        }

        //Check for scrolling and set the focus back
        switch (m.Msg)
        {
            // Scrolling moves focus to the list itself before the base handler runs, so a visible
            // editor loses focus and its Leave handler commits the text.
            case 0x114: // WM_HSCROLL - Horizontal scroll
            case 0x115: // WM_VSCROLL - Vertical scroll
            case 0x20A: // WM_MOUSEWHEEL - mouse wheel
                this.Focus();
                break;
        }

        // Base processing runs last for every message, so on a paint the controls are repositioned
        // before the list draws.
        base.WndProc(ref m);
    }

    //win32 SendMessage
    private void ScrollHorizontal(int dx, int dy)
    {
        // LVM_SCROLL asks the native list to scroll by dx horizontally and dy vertically; a
        // negative dx scrolls toward the left.
        const UInt32 LVM_SCROLL = 0x1014;
        SendMessage(this.Handle, LVM_SCROLL, dx, dy);
    }


    // Add a user control to the list view
    public void AddEmbeddedControl(Control control, ControlSubItem subItem)
    {
        // The control becomes a child of the list and is linked to its sub-item; it is not placed
        // here but on the next WM_PAINT, which sets its Bounds and visibility.
        this.Controls.Add(control);
        subItem.SetControl(control);
        EmbeddedControlEntry entry;
        entry.HostedControl = control;
        entry.Host = subItem;
        // add to list
        embeddedControls.Add(entry);
    }

    //remove a user control from the list view
    public void RemoveEmbeddedControl(ControlSubItem subItem)
    {
        // The control is read before the loop; only the first entry whose Host is this exact
        // sub-item is removed, its link cleared, and the control removed and disposed. With no
        // matching entry nothing changes.
        Control control = subItem.GetControl();
        for (int i = 0; i < embeddedControls.Count; i++)
        {
            if (((EmbeddedControlEntry)embeddedControls[i]).Host == subItem)
            {
                embeddedControls.RemoveAt(i);
                subItem.SetControl(null);
                this.Controls.Remove(control);
                control.Dispose();
                return;
            }
        }
    }

    /// <summary>
    /// Editing padding size
    /// </summary>
    /// <returns></returns>
    public int GetItemPadding()
    {
        return itemPadding;
    }

    public void SetItemPadding(int padding)
    {
        // A new padding takes effect on the next paint, when WndProc derives every hosted
        // control's bounds from it again.
        itemPadding = padding;
    }

    /// <summary>
    /// Returns the sorted column's background color 
    /// </summary>
    /// <returns></returns>
    public Brush GetSortColumnBrush()
    {
        return sortColumnBrush;
    }

    public void SetSortColumnBrush(Brush brush)
    {
        // The brush is kept by reference and used by HandleDrawSubItem; this class does not
        // dispose it.
        sortColumnBrush = brush;
    }

    /// <summary>
    /// Return the selected item's background color 
    /// </summary>
    /// <returns></returns>
    public Brush GetSelectionBrush()
    {
        return selectionBrush;
    }

    public void SetSelectionBrush(Brush brush)
    {
        // The selection fill is painted after the sort-column fill, so on a selected row in the
        // sorted column this brush is the one seen.
        selectionBrush = brush;
    }

    /// <summary>
    /// key press event handler
    /// </summary>
    /// <param name="sender">Event Observation Object</param>
    /// <param name="e">KeyPress Event Data</param>
    private void HandleEditorKeyPress(object sender, KeyPressEventArgs e)
    {
        // Only Enter commits: the text goes to the sub-item recorded by the last click, the editor
        // hides, and the item's Tag, the hover flag set by HandleMouseMove, is cleared so the next
        // mouse move repaints the row.
        if (e.KeyChar == '\r')
        {
            currentSubItem.Text = editBox.Text;
            editBox.Visible = false;
            currentItem.Tag = null;
        }
    }

    /// <summary>
    /// Leave event handler for cellediting 
    /// </summary>
    /// <param name="sender">Event Observation Object</param>
    /// <param name="e">Event Data</param>
    private void HandleEditorLeave(object sender, EventArgs e)
    {
        // Shared by the text editor and every column editor wired up in HandleMouseClick, so it
        // uses the sender rather than editBox; it commits the same way as the Enter key.
        Control editor = (Control)sender;
        currentSubItem.Text = editor.Text;
        editor.Visible = false;
        currentItem.Tag = null;
    }

    private void HandleMouseDown(object sender, MouseEventArgs e)
    {
        // A click on a sub-item partly scrolled off the left edge scrolls by its negative left
        // offset, e.g. a left of -30 scrolls 30 pixels so the cell's left edge comes to 0.
        ListViewHitTestInfo hitInfo = HitTest(e.X, e.Y);
        ListViewItem.ListViewSubItem subItem = hitInfo.SubItem;
        if (subItem == null)
        {
            return;
        }
        // Getting left the sub item
        int left = subItem.Bounds.Left;
        if (left < 0)
        {
            this.ScrollHorizontal(left, 0);
        }
    }

    /// <summary>
    /// MouseEvent lister
    /// MouseClick event handler
    /// </summary>
    /// <param name="sender">Event Observation Object</param>
    /// <param name="e">MouseEvent Data</param>
    private void HandleMouseClick(object sender, MouseEventArgs e)
    {
        try
        {
            // Only left clicks on a CustomListItem start editing; anything else leaves the
            // recorded item and sub-item as they were.
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            // Getting target item 
            CustomListItem item = GetItemAt(e.X, e.Y) as CustomListItem;
            if (item == null)
            {
                return;
            }

            currentItem = item;
            // Getting the left point of sub item
            int x = item.Bounds.Left;
            // Column widths are added from the row's left edge until the sum passes the click X,
            // then x is set back to the found column's left edge. With the row left at 0 and
            // widths 100 and 80, a click at X 150 stops at column 1 with x 100.
            int columnIndex = 0;

            // Getting column width count
            for (; columnIndex < Columns.Count; columnIndex++)
            {
                // Add sub item's width to x
                x += Columns[columnIndex].Width;
                // check x value
                if (x > e.X)
                {
                    x -= Columns[columnIndex].Width;
                    currentSubItem = item.SubItems[columnIndex];
                    currentColumn = columnIndex;
                    break;
                }
            }

            //Getting the item's type
            if (!(Columns[columnIndex] is TaggedColumnHeader))
            {
                return; //exit 
            }

            TaggedColumnHeader header = (TaggedColumnHeader)Columns[columnIndex];
            //ComBo cell Edit 
            if (header.GetType() == typeof(ControlColumnHeader))
            {
                // A ControlColumnHeader may supply its own editor control; when it gives none, the
                // shared editBox is used.
                ControlColumnHeader controlHeader = (ControlColumnHeader)header;
                // Getting the controle that user applied
                if (controlHeader.GetEditorControl() != null)
                {
                    // A non-null Tag marks an editor not yet hosted: on first use it is added as a
                    // child, its Tag cleared and its handlers attached, so later clicks reuse it
                    // without attaching handlers twice.
                    Control editor = controlHeader.GetEditorControl();
                    // Put current sub item's text
                    if (editor.Tag != null)
                    {
                        this.Controls.Add(editor);
                        editor.Tag = null;
                        if (editor is ComboBox)
                        {
                            ((ComboBox)editor).SelectedValueChanged += new EventHandler(HandleComboValueChanged);
                        }
                        editor.Leave += new EventHandler(this.HandleEditorLeave);
                    }
                    // The editor is laid over the cell at the column's left x and the row's top,
                    // as wide as the column, but only as wide as the client area when the column
                    // is wider than the control.
                    editor.Location = new Point(x, GetItemRect(Items.IndexOf(item)).Y);
                    editor.Width = Columns[columnIndex].Width;
                    if (editor.Width > this.Width)
                    {
                        editor.Width = this.ClientRectangle.Width;
                    }
                    // Text is set while the editor is still hidden, so a ComboBox whose selection
                    // changes here is ignored by the visibility check in HandleComboValueChanged.
                    editor.Text = currentSubItem.Text;
                    editor.Visible = true;
                    editor.BringToFront();
                    editor.Focus();
                }

                else
                {
                    // Without a column-specific editor, the shared editBox is placed and shown the
                    // same way.
                    editBox.Location = new Point(x, GetItemRect(Items.IndexOf(item)).Y);
                    editBox.Width = Columns[columnIndex].Width;
                    if (editBox.Width > this.Width)
                    {
                        editBox.Width = this.ClientRectangle.Width;
                    }
                    editBox.Text = currentSubItem.Text;
                    editBox.Visible = true;
                    editBox.BringToFront();
                    editBox.Focus();
                }
            }

            //Boolean Cell edit
            else if (header.GetType() == typeof(ImageColumnHeader))
            {
                ImageColumnHeader imageHeader = (ImageColumnHeader)header;
                // For a marked image column the clicked cell must be a ClickableSubItem; its click
                // event is raised and only that cell's rectangle is repainted.
                if (imageHeader.GetIsMarked())
                {
                    ClickableSubItem clickable = (ClickableSubItem)(Object)currentSubItem;
                    clickable.RaiseClick(EventArgs.Empty);
                    // Redraw the clicked cell
                    this.Invalidate(clickable.Bounds);
                }
            }
        }
        catch (Exception ex)
        {
            // Any failure while locating or showing the editor is logged and the click is dropped.
            StreamResolver.WriteLog(ex.ToString());
        }
    }

    /// <summary>
    /// Combo box value changed event handler
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void HandleComboValueChanged(object sender, EventArgs e)
    {
        if (Debugger.IsAttached)
        { Console.WriteLine(new StackTrace(new StackFrame(true)).GetFrame(0).GetMethod().Name + StringResources.LookupString(1477050714)); }
        IDisposable lockHandle = DownloadManager.GetInstance().AcquireLock(true, new StackTrace(new StackFrame(true)));
        try
        {
            // Changes made while the combo is hidden, or before any cell was clicked, are ignored,
            // so only a selection in a shown editor commits.
            if (!((Control)sender).Visible || currentSubItem == null)
            {
                return;
            }
            // editor combo box
            if (sender.GetType() == typeof(EditorComboBox))
            {
                // For an EditorComboBox the selected entry also sets images: a TextItem carries
                // one image, an ImageItem a list; column 0 updates the row item itself, other
                // columns the clicked sub-item, each matched by exact type.
                EditorComboBox editorCombo = (EditorComboBox)sender;
                object selected = editorCombo.SelectedItem;
                // item with a single image
                if (selected.GetType() == typeof(EditorComboBox.TextItem))
                {
                    EditorComboBox.TextItem textItem = (EditorComboBox.TextItem)selected;
                    // Column 0 replaces the item's image; a ListCollectionItem has its image list
                    // cleared and given just this one image.
                    if (currentColumn == 0)
                    {
                        // Editing image
                        if (currentItem.GetType() == typeof(ImageListItem))
                        {
                            ((ImageListItem)currentItem).SetImage(textItem.GetImage());
                        }

                        else if (currentItem.GetType() == typeof(ListCollectionItem))
                        {
                            ListCollectionItem collectionItem = (ListCollectionItem)currentItem;
                            //clear
                            collectionItem.GetImages().Clear();
                            // Adding to item
                            collectionItem.GetImages().Add(textItem.GetImage());
                        }
                    }

                    // image sub item
                    else if (currentSubItem.GetType() == typeof(ImageSubItem))
                    {
                        ImageSubItem imageSubItem = (ImageSubItem)currentSubItem;
                        imageSubItem.SetImage(textItem.GetImage());
                    }

                    // collection sub item
                    else if (currentSubItem.GetType() == typeof(CollectionSubItem))
                    {
                        // A collection sub-item has its images replaced by this single image and
                        // its value set to the entry's text.
                        CollectionSubItem collectionSubItem = (CollectionSubItem)currentSubItem;
                        collectionSubItem.GetImages().Clear();
                        collectionSubItem.GetImages().Add(textItem.GetImage());
                        collectionSubItem.SetValue(textItem.GetText());
                    }
                }

                // item with several images
                else if (selected.GetType() == typeof(EditorComboBox.ImageItem))
                {
                    EditorComboBox.ImageItem imageItem = (EditorComboBox.ImageItem)selected;
                    // For an ImageItem, single-image targets take the first image of the list,
                    // while collection targets receive the whole list.
                    if (currentColumn == 0)
                    {
                        //Editing image
                        if (currentItem.GetType() == typeof(ImageListItem))
                        {
                            ((ImageListItem)currentItem).SetImage((Image)imageItem.GetImages()[0]);
                        }

                        if (currentItem.GetType() == typeof(ListCollectionItem))
                        {
                            ListCollectionItem collectionItem = (ListCollectionItem)currentItem;
                            //clear
                            collectionItem.GetImages().Clear();
                            //ADD
                            collectionItem.GetImages().AddRange(imageItem.GetImages());
                        }
                    }

                    // image sub item
                    else if (currentSubItem.GetType() == typeof(ImageSubItem))
                    {
                        ImageSubItem imageSubItem = (ImageSubItem)currentSubItem;
                        // The sub-item keeps its old image when the entry has no image list.
                        if (imageItem.GetImages() != null)
                        {
                            imageSubItem.SetImage((Image)imageItem.GetImages()[0]);
                        }
                    }

                    // collection sub item
                    else if (currentSubItem.GetType() == typeof(CollectionSubItem))
                    {
                        CollectionSubItem collectionSubItem = (CollectionSubItem)currentSubItem;
                        collectionSubItem.GetImages().Clear();
                        collectionSubItem.GetImages().AddRange(imageItem.GetImages());
                        collectionSubItem.SetValue(imageItem.GetText());
                    }
                }
            }
            // For any combo, its displayed text is written to the sub-item, the combo hidden and
            // the hover flag cleared, as the text editor does.
            ComboBox comboBox = (ComboBox)sender;
            currentSubItem.Text = comboBox.Text;
            comboBox.Visible = false;
            currentItem.Tag = null;
        }
        catch (Exception ex)
        {
            StreamResolver.WriteLog(ex.ToString());
        }

        finally
        {
            if (lockHandle != null) lockHandle.Dispose();
        }

        if (Debugger.IsAttached)
        { Console.WriteLine(new StackTrace(new StackFrame(true)).GetFrame(0).GetMethod().Name + StringResources.LookupString(1477050711)); }
    }

    /// <summary>
    /// Mouse over event handler
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void HandleMouseMove(object sender, MouseEventArgs e)
    {
        try
        {
            // Each row is invalidated once when the pointer first reaches it; setting Tag marks
            // it, and further moves over the row do nothing until an edit commit or a column click
            // clears the Tag.
            ListViewItem item = GetItemAt(e.X, e.Y);
            if (item != null && item.Tag == null)
            {
                this.Invalidate(item.Bounds);
                item.Tag = StringResources.LookupString(1477080432);
            }
        }
        catch (Exception ex)
        {
            StreamResolver.WriteLog(ex.ToString());
        }
    }

    private void HandleDrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
    {
        // Headers use the system drawing, leaving only the cells owner-drawn.
        e.DrawDefault = true;
    }

    /// <summary>
    /// Drawing listview sub item
    /// </summary>
    private void HandleDrawSubItem(object sender, DrawListViewSubItemEventArgs e)
    {
        try
        {
            // Paint order is background, then the sorted-column fill, then the selection fill,
            // each covering the one before.
            e.DrawBackground();
            if (e.ColumnIndex == sortColumn)
            {
                e.Graphics.FillRectangle(sortColumnBrush, e.Bounds);
            }
            if ((e.ItemState & ListViewItemStates.Selected) != 0)
            {
                e.Graphics.FillRectangle(selectionBrush, e.Bounds);
            }

            // Text is centred vertically: bounds Y 20, height 24 and a font 14 high give textY 20
            // + 12 - 7 = 25; x starts 2 pixels inside the cell.
            int textY = e.Bounds.Y + e.Bounds.Height / 2 - e.SubItem.Font.Height / 2;
            int x = e.Bounds.X + 2;
            if (e.ColumnIndex == 0)
            {
                // Column 0 requires a CustomListItem; an ImageListItem with an image draws it
                // centred at x and pushes the text right by its width plus 2, e.g. a 16-pixel
                // image moves the text from 2 to 20 pixels into the cell.
                CustomListItem item = (CustomListItem)e.Item;
                if (item.GetType() == typeof(ImageListItem))
                {
                    ImageListItem imageItem = (ImageListItem)item;
                    if (imageItem.GetImage() != null)
                    {
                        // imagelist Image
                        Image image = imageItem.GetImage();
                        int imageY = e.Bounds.Y + e.Bounds.Height / 2 - image.Height / 2;
                        e.Graphics.DrawImage(image, x, imageY, image.Width, image.Height);
                        x += image.Width + 2;
                    }
                }
                using (Brush brush = new SolidBrush(e.SubItem.ForeColor))
                {
                    e.Graphics.DrawString(e.SubItem.Text, e.SubItem.Font, brush, x, textY);
                }
            }
            else
            {
                // custom sub item
                CustomSubItem subItem = e.SubItem as CustomSubItem;
                // Plain sub-items fall back to default drawing; custom ones draw their own content
                // through DrawContent, which returns the x where the text starts, and receive a
                // null header when the column is not a TaggedColumnHeader.
                if (subItem == null)
                {
                    e.DrawDefault = true;
                }

                else
                {
                    x = subItem.DrawContent(e, x, Columns[e.ColumnIndex] as TaggedColumnHeader);
                    // Drawing 
                    using (Brush brush = new SolidBrush(e.SubItem.ForeColor))
                    {
                        e.Graphics.DrawString(e.SubItem.Text, e.SubItem.Font, brush, x, textY);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // A drawing error is logged and the cell is left as drawn so far.
            StreamResolver.WriteLog(ex.ToString());
        }
    }

    /// <summary>
    /// ListView column click event handler
    /// </summary>
    /// <param name="sender">Event Observation Object</param>
    /// <param name="e">ColumnClick event data</param>
    private void HandleColumnClick(object sender, ColumnClickEventArgs e)
    {
        if (Debugger.IsAttached)
        { Console.WriteLine(new StackTrace(new StackFrame(true)).GetFrame(0).GetMethod().Name + StringResources.LookupString(1477050714)); }
        IDisposable lockHandle = DownloadManager.GetInstance().AcquireLock(true, new StackTrace(new StackFrame(true)));
        try
        {
            // With no items there is nothing to sort, and the arrows and sort state stay as they
            // were.
            if (Items.Count == 0)
            {
                return;
            }
            int columnIndex;
            // Remove all arrows next to the column name.
            for (columnIndex = 0; columnIndex < Columns.Count; columnIndex++)
            {
                // Clearing every ImageKey removes the previous arrow before the clicked column
                // gets its new one.
                Columns[columnIndex].ImageKey = null;
            }

            // Reset the hover flag of all items
            int itemIndex;
            for (itemIndex = 0; itemIndex < Items.Count; itemIndex++)
            {
                // Clearing each Tag resets the hover flag so HandleMouseMove repaints rows again
                // after the reorder.
                Items[itemIndex].Tag = null;
            }

            // ordering
            if (e.Column != sortColumn)
            {
                // A new column starts ascending; clicking the same column again toggles between
                // ascending and descending, and the header image key follows the chosen order.
                sortColumn = e.Column; // Column
                Sorting = SortOrder.Ascending; // Order
                Columns[e.Column].ImageKey = StringResources.LookupString(1477050985); // Ascending
            }

            else if (Sorting == SortOrder.Ascending)
            {
                Sorting = SortOrder.Descending; // Order
                Columns[e.Column].ImageKey = StringResources.LookupString(1477050974); //Descending
            }

            else
            {
                Sorting = SortOrder.Ascending; // Order
                Columns[e.Column].ImageKey = StringResources.LookupString(1477050985); // Ascending
            }

            // text columns
            if (sortColumn == 2 || sortColumn == 6 || sortColumn == 1)
            {
                // Columns 1, 2 and 6 compare TextSubItem text; a click on column 1 sorts by column
                // 6's text while column 1 shows the arrow.
                if (sortColumn == 1)
                {
                    // Assigning ListViewItemSorter makes the ListView sort its items at once with
                    // the new comparer.
                    ListViewItemSorter = new SubItemTextComparer(6, Sorting);
                }

                else
                {
                    ListViewItemSorter = new SubItemTextComparer(e.Column, Sorting);
                }
                return;
            }

            else
            {
                // progress bar, size and combo box columns
                if (sortColumn == 3 || sortColumn == 4 || sortColumn == 5)
                {
                    // Columns 3, 4 and 5 and column 0 use MixedColumnComparer, which reads 3, 4
                    // and 5 each in its own way and column 0 as text.
                    ListViewItemSorter = new MixedColumnComparer(e.Column, Sorting);
                    return;
                }

                else
                {
                    if (sortColumn == 0)
                    {
                        ListViewItemSorter = new MixedColumnComparer(e.Column, Sorting);
                        return;
                    }

                    else
                    {
                        // For any other column, the exact type of the first row's sub-item picks
                        // the comparer: exactly CustomSubItem gets ItemTextComparer, any other
                        // type gets CustomSubItemComparer, which casts each row's sub-item to
                        // CustomSubItem.
                        if (Items[0].SubItems[sortColumn].GetType() == typeof(CustomSubItem))
                        {
                            ListViewItemSorter = new ItemTextComparer(e.Column, Sorting);
                        }

                        else  // file size column
                        {
                            ListViewItemSorter = new CustomSubItemComparer(e.Column, Sorting);
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // A failure is only logged, leaving the arrows and order as already changed.
            StreamResolver.WriteLog(ex.ToString());
        }

        finally
        {
            if (lockHandle != null) lockHandle.Dispose();
        }

        // Early returns inside the try skip this trailing trace.
        if (Debugger.IsAttached)
        { Console.WriteLine(new StackTrace(new StackFrame(true)).GetFrame(0).GetMethod().Name + StringResources.LookupString(1477050711)); }
    }
}
