/*
 * Names the three ways an image can be placed: centered, stretched or tiled.
 */
namespace Kobush.Windows.Forms
{
    public enum ImageSizeMode
    {
        Centered = 0,
        Stretched = 1,
        Tiled = 2
    }
}
