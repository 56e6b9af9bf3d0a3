using System.ComponentModel;
using System.Runtime.CompilerServices;

/// <summary>
/// Exposes the stored settings and reports their changes
/// </summary>
internal sealed class SettingsViewModel : IObservableSettings, IPropertyChangeNotifier
{
    /// <summary>
    /// Listener list for this object. It is changed only inside the two synchronized methods below,
    /// and since delegates are immutable each change replaces the field.
    /// </summary>
    private PropertyChangedEventHandler propertyChanged;

    public int Count
    {
        get
        {
            // Nothing is cached here. Every read goes to the store, so a value changed directly in
            // the store is seen on the next read.
            return SettingsStore.GetInstance().GetCount();
        }

        set
        {
            SettingsStore.GetInstance().SetCount(value);
            // Each setter writes to the store first and then raises the change, so listeners read
            // the new value.
            RaisePropertyChanged(StringResources.LookupString(1477066380));
        }
    }

    public bool IsEnabled
    {
        get
        {
            // IsEnabled is backed by the store's visible flag, and IsVisible by its active flag.
            return SettingsStore.GetInstance().GetVisible();
        }

        set
        {
            SettingsStore.GetInstance().SetVisible(value);
            RaisePropertyChanged(StringResources.LookupString(1477066394));
        }
    }

    public string Title
    {
        get
        {
            return SettingsStore.GetInstance().GetDescription();
        }

        set
        {
            SettingsStore.GetInstance().SetDescription(value);
            RaisePropertyChanged(StringResources.LookupString(1477066425));
        }
    }

    public double Scale
    {
        get
        {
            return SettingsStore.GetInstance().GetRatio();
        }

        set
        {
            SettingsStore.GetInstance().SetRatio(value);
            RaisePropertyChanged(StringResources.LookupString(1477066059));
        }
    }

    public bool IsVisible
    {
        get
        {
            return SettingsStore.GetInstance().GetActive();
        }

        set
        {
            SettingsStore.GetInstance().SetActive(value);
            RaisePropertyChanged(StringResources.LookupString(1477066079));
        }
    }

    /// <summary>
    /// Add and remove lock on this instance, so subscribing from several threads at once does not
    /// lose handlers.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddPropertyChangedListener(PropertyChangedEventHandler handler)
    {
        // Adding or removing null leaves the list unchanged, and removing a handler that was never
        // added does nothing.
        propertyChanged += handler;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemovePropertyChangedListener(PropertyChangedEventHandler handler)
    {
        propertyChanged -= handler;
    }

    //OnPropertyChanged
    protected void RaisePropertyChanged(string propertyName)
    {
        // The field is copied once, so a listener removed on another thread between the check and
        // the call cannot leave null to invoke.
        PropertyChangedEventHandler handler = propertyChanged;
        if (handler != null)
        {
            // Calling the handler
            handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    private void OnStorePropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Changes made directly in the store are passed on to this object's listeners under the
        // same name.
        RaisePropertyChanged(e.PropertyName);
    }

    /// <summary>
    /// Constructor
    /// </summary>
    public SettingsViewModel()
    {
        // Every instance subscribes to the one store instance, so changes made in the store reach
        // this object's listeners from construction on.
        SettingsStore.GetInstance().AddPropertyChangedHandler(new PropertyChangedEventHandler(this.OnStorePropertyChanged));
    }
}
