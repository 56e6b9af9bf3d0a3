using System;
using System.Collections;
using System.Windows.Forms;
using Xunit;

namespace Downloader.Tests
{
    public class ListSortTests
    {
        /// <summary>
        /// The comparers are non-public nested types, built with (column, order).
        /// </summary>
        private static IComparer Comparer(string name, int column, SortOrder order)
        {
            Type type = typeof(OwnerDrawListView).GetNestedType(name, System.Reflection.BindingFlags.NonPublic);
            return (IComparer)Activator.CreateInstance(type, column, order);
        }

        /// <summary>
        /// Sub-item 0 already exists, so the loop fills 1..6. Column 2 holds the number and column
        /// 4 the size. Column 3 is replaced by a progress bar cell.
        /// </summary>
        private static ListViewItem Row(string number, string size, int progress)
        {
            ListViewItem row = new ListViewItem();
            for (int i = 1; i < 7; i++)
            {
                row.SubItems.Add(new TextSubItem(i == 2 ? number : i == 4 ? size : "x"));
            }
            ControlSubItem bar = new ControlSubItem();
            bar.SetControl(new ProgressBar { Value = progress });
            row.SubItems[3] = bar;
            return row;
        }

        [Fact]
        public void ColumnComparersSortByNumberTextAndSize()
        {
            ListViewItem small = Row("9", "500 B", 80), large = Row("10", "1.5 KB", 20), named = Row("b", "5 MB", 50), other = Row("a", "5 MB", 50);

            // "10" after "9" means the column compares as numbers, since as text "10" sorts first.
            // Descending flips the sign, and non-numeric text still orders "a" before "b".
            Assert.True(Comparer("SubItemTextComparer", 2, SortOrder.Ascending).Compare(large, small) > 0);
            Assert.True(Comparer("SubItemTextComparer", 2, SortOrder.Descending).Compare(large, small) < 0);
            Assert.True(Comparer("SubItemTextComparer", 2, SortOrder.Ascending).Compare(named, other) > 0);
            // Sizes compare by unit: 1.5 KB > 500 B and 5 MB > 1.5 KB. Column 3 compares progress
            // values, so 20 sorts before 80.
            Assert.True(Comparer("MixedColumnComparer", 4, SortOrder.Ascending).Compare(large, small) > 0);
            Assert.True(Comparer("MixedColumnComparer", 4, SortOrder.Ascending).Compare(named, large) > 0);
            Assert.True(Comparer("MixedColumnComparer", 3, SortOrder.Ascending).Compare(large, small) < 0);
        }
    }
}
