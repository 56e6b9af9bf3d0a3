using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Drawing;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using MyDownloader.Core;
using ResourceLocation = MyDownloader.Core.ResourceLocation;

public sealed class SessionHolder
{
    private ApplicationState state;

    private SessionHolder()
    {
    }

    /// <summary>
    /// The instance is created eagerly by the static initializer. The state starts as null until
    /// SetState is called.
    /// </summary>
    private static SessionHolder instance = new SessionHolder();
    public static SessionHolder GetInstance()
    {
        return instance;
    }
    
    public ApplicationState GetState()
    {
        return state;
    }

    public void SetState(ApplicationState newState)
    {
        state = newState;
    }
}
