/*
 * Carries a newly created IStreamSource and its type name to creation handlers. A handler may
 * replace the instance with SetInstance before the creator reads it back.
 */
using System;

public sealed class CreatingEventArgs : EventArgs
{
    private IStreamSource instance;
    private string typeName;

    public CreatingEventArgs(IStreamSource instance, string name)
    {
        typeName = name;
        this.instance = instance;
    }

    public string GetTypeName()
    {
        return typeName;
    }

    public IStreamSource GetInstance()
    {
        return instance;
    }

    public void SetInstance(IStreamSource plugInInstance)
    {
        instance = plugInInstance;
    }
}
