[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
[System.Diagnostics.DebuggerNonUserCodeAttribute()]
internal sealed class ImageResources
{
    private static System.Resources.ResourceManager resourceMan;

    private static System.Globalization.CultureInfo resourceCulture;

    internal ImageResources()
    {
    }

    internal static System.Resources.ResourceManager GetResourceManager()
    {
        if (object.ReferenceEquals(resourceMan, null))
        {
            System.Resources.ResourceManager temp = new System.Resources.ResourceManager(StringResources.LookupString(1477062907), typeof(ImageResources).Assembly);
            resourceMan = temp;
        }
        return resourceMan;
    }

    internal static System.Globalization.CultureInfo GetResourceCulture()
    {
        return resourceCulture;
    }

    internal static void SetResourceCulture(System.Globalization.CultureInfo value)
    {
        resourceCulture = value;
    }

    internal static System.Drawing.Bitmap LoadBitmapOne()
    {
        object obj = GetResourceManager().GetObject(StringResources.LookupString(1477062815), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap LoadBitmapTwo()
    {
        object obj = GetResourceManager().GetObject(StringResources.LookupString(1477062828), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap LoadBitmapThree()
    {
        object obj = GetResourceManager().GetObject(StringResources.LookupString(1477062840), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap LoadBitmapFour()
    {
        object obj = GetResourceManager().GetObject(StringResources.LookupString(1477066572), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap LoadBitmapFive()
    {
        object obj = GetResourceManager().GetObject(StringResources.LookupString(1477066587), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap LoadBitmapSix()
    {
        object obj = GetResourceManager().GetObject(StringResources.LookupString(1477066606), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap LoadBitmapSeven()
    {
        object obj = GetResourceManager().GetObject(StringResources.LookupString(1477066621), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap LoadBitmapEight()
    {
        object obj = GetResourceManager().GetObject(StringResources.LookupString(1477066500), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap LoadBitmapNine()
    {
        object obj = GetResourceManager().GetObject(StringResources.LookupString(1477066518), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap LoadBitmapTen()
    {
        object obj = GetResourceManager().GetObject(StringResources.LookupString(1477066556), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap LoadBitmapEleven()
    {
        object obj = GetResourceManager().GetObject(StringResources.LookupString(1477066699), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap LoadBitmapTwelve()
    {
        object obj = GetResourceManager().GetObject(StringResources.LookupString(1477066706), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap LoadBitmapThirteen()
    {
        object obj = GetResourceManager().GetObject(StringResources.LookupString(1477066724), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap LoadBitmapFourteen()
    {
        object obj = GetResourceManager().GetObject(StringResources.LookupString(1477066634), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap LoadBitmapFifteen()
    {
        object obj = GetResourceManager().GetObject(StringResources.LookupString(1477066648), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap LoadBitmapSixteen()
    {
        object obj = GetResourceManager().GetObject(StringResources.LookupString(1477066670), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap LoadBitmapSeventeen()
    {
        object obj = GetResourceManager().GetObject(StringResources.LookupString(1477066687), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
}
