using System;
using System.Reflection;
using Xunit;

namespace Downloader.Tests
{
    public class ImageButtonTests
    {
        [Fact]
        public void PointerEnteringTheButtonRaisesMouseEnter()
        {
            using (ImageButton button = new ImageButton())
            {
                bool entered = false, hovered = false;
                button.MouseEnter += (s, e) => entered = true;
                button.MouseHover += (s, e) => hovered = true;

                // OnMouseEnter is non-public, so it is raised through reflection. Only MouseEnter
                // should fire, not MouseHover, and the hover flag must be set.
                typeof(ImageButton).GetMethod("OnMouseEnter", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(button, new object[] { EventArgs.Empty });

                Assert.True(entered);
                Assert.False(hovered);
                Assert.True(button.isHovered);
            }
        }
    }
}
