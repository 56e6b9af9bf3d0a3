/*
 * Defines a pluggable extension by its name and the settings user interface object it supplies.
 */
namespace MyDownloader.Core.Extensions
{
    public interface IExtension
    {
        string Name
        {
            get;
        }

        IUIExtension UIExtension
        {
            get;
        }
    }
}
