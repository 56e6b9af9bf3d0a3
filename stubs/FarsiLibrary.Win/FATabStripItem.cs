// A small stand-in for the FarsiLibrary.Win tab strip control.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FarsiLibrary.Win
{
    /// <summary>
    /// One page of a FATabStrip: a panel holding the page's controls, with a title shown on its
    /// header.
    /// </summary>
    public class FATabStripItem : Panel
    {
        private string title = string.Empty;

        /// <summary>
        /// Raised when Title changes, so the strip can redraw the headers.
        /// </summary>
        public event EventHandler Changed;

        /// <summary>
        /// Whether the user may close this item. The strip draws no close button, so the value is
        /// only kept.
        /// </summary>
        public bool CanClose { get; set; }

        /// <summary>
        /// Whether the header of this item is drawn. The strip sets it on each layout: false when
        /// the header does not fit in the strip's width.
        /// </summary>
        public bool IsDrawn { get; set; }

        /// <summary>
        /// Whether this item is the strip's selected item. The strip sets it whenever its
        /// selection changes.
        /// </summary>
        public bool Selected { get; set; }

        public string Title
        {
            get { return title; }
            set
            {
                if (title == value)
                {
                    return;
                }
                title = value;
                OnChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Where the strip last placed this item's header, in the strip's coordinates.
        /// </summary>
        internal Rectangle HeaderBounds { get; set; }

        protected virtual void OnChanged(EventArgs e)
        {
            Changed?.Invoke(this, e);
        }
    }
}
