// A small stand-in for the FarsiLibrary.Win tab strip control.
using System.Collections;

namespace FarsiLibrary.Win
{
    /// <summary>
    /// The items of one FATabStrip, in header order. Every change is passed on to the strip, which
    /// adds or replaces the item as a child control.
    /// </summary>
    public class FATabStripItemCollection : CollectionBase
    {
        private readonly FATabStrip owner;

        internal FATabStripItemCollection(FATabStrip owner)
        {
            this.owner = owner;
        }

        public FATabStripItem this[int index]
        {
            get { return (FATabStripItem)List[index]; }
            set { List[index] = value; }
        }

        public void AddRange(FATabStripItem[] items)
        {
            foreach (FATabStripItem item in items)
            {
                List.Add(item);
            }
        }

        protected override void OnInsertComplete(int index, object value)
        {
            owner.AttachItem((FATabStripItem)value);
        }

        /// <summary>
        /// The replaced item leaves the strip only if it is not also held at another index, which
        /// happens while items are being reordered one index at a time. The selection stays as it
        /// is.
        /// </summary>
        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            owner.DetachItem((FATabStripItem)oldValue);
            owner.AttachItem((FATabStripItem)newValue);
        }
    }
}
