// A small stand-in for the FarsiLibrary.Win tab strip control.
using System;
using FarsiLibrary.Win;

namespace FarsiLibrary.Win
{
    /// <summary>
    /// Data of FATabStrip.TabStripItemSelectionChanged. It carries nothing: handlers read the
    /// strip's SelectedItem.
    /// </summary>
    public class TabStripItemChangedEventArgs : EventArgs
    {
    }
}

namespace TabStrip
{
    /// <summary>
    /// Handler of FATabStrip.TabStripItemSelectionChanged.
    /// </summary>
    public delegate void TabStripItemChangedHandler(TabStripItemChangedEventArgs e);
}
