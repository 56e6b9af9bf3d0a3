/*
 * Keeps a name-to-type table of IStreamSource implementations, plus a creating event whose
 * handlers may replace each new instance. Named creation uses the text before a looked-up
 * separator as the key. It activates the registered type through its parameterless constructor,
 * runs the handlers, and then calls Initialize when a task is given.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;

public static class PluginLoader
{
    private static EventHandler<CreatingEventArgs> creating;
    /// <summary>
    /// Register overwrites an earlier type stored under the same name. Unlike the handler methods,
    /// it takes no lock.
    /// </summary>
    private static Hashtable registeredTypes = new Hashtable();

    /// <summary>
    /// On a static method, Synchronized locks on the type, so adding and removing handlers never
    /// interleave.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.Synchronized)]
    public static void AddCreatingHandler(EventHandler<CreatingEventArgs> CreatePlugInInstance)
    {
        creating += CreatePlugInInstance;
    }

    [MethodImplAttribute(MethodImplOptions.Synchronized)]
    public static void RemoveCreatingHandler(EventHandler<CreatingEventArgs> CreatePlugInInstance)
    {
        creating -= CreatePlugInInstance;
    }

    public static void Register(string name, Type type)
    {
        registeredTypes[name] = type;
    }

    public static IStreamSource Create(string name, DownloadTask di)
    {
        IStreamSource plugInInstance = CreateNamed(name);

        if (di != null)
        {
            plugInInstance.Initialize(di);
        }

        return plugInInstance;
    }

    public static IStreamSource Create(string type)
    {
        return CreateNamed(type);
    }

    public static Type GetTypeForName(string plugInType)
    {
        // The key is the text before the first separator. A separator at index 0, or none at all,
        // returns null, and CreateInstance then throws ArgumentNullException from Activator.
        int separatorIndex = plugInType.IndexOf(StringResources.LookupString(1477080876));

        if (separatorIndex > 0)
        {
            string _key = plugInType.Substring(0, separatorIndex);

            return registeredTypes[_key] as Type;
        }

        return null;
    }

    public static IStreamSource Create(Type type, DownloadTask di)
    {         
        IStreamSource plugInInstance = CreateInstance(type);
        // Reading the field once keeps the invoked list fixed, even if a handler is removed in the
        // meantime.
        EventHandler<CreatingEventArgs> handler = creating;

        if (handler != null)
        {
            CreatingEventArgs e = new CreatingEventArgs(plugInInstance, null);

            handler.Invoke(null, e);

            // Handlers share one args object, so the last SetInstance wins. A null instance makes
            // the Initialize call below throw.
            plugInInstance = e.GetInstance();
        }

        // apply settings at first
        if (di != null)
        {
            plugInInstance.Initialize(di);
        }

        return plugInInstance;
    }

    private static IStreamSource CreateNamed(string type)
    {
        Type plugInType = GetTypeForName(type);

        IStreamSource plugInInstance = CreateInstance(plugInType);
        EventHandler<CreatingEventArgs> handler = creating;

        if (handler != null)
        {
            CreatingEventArgs e = new CreatingEventArgs(plugInInstance, type);

            handler.Invoke(null, e);

            plugInInstance = e.GetInstance();
        }

        return plugInInstance;
    }

    private static IStreamSource CreateInstance(Type type)
    {
        // Requires a public parameterless constructor. A type that does not implement
        // IStreamSource makes this cast throw InvalidCastException.
        return (IStreamSource)Activator.CreateInstance(type);
    }
}
