/// <summary>
/// A node that raises PropertyChanged for its own changes and passes each change up the parent
/// chain to every ancestor's change listeners.
/// </summary>
public abstract class ObservableNode : System.ComponentModel.INotifyPropertyChanged
{
    private ObservableNode _parent;
    private System.ComponentModel.PropertyChangedEventHandler _propertyChangedHandler;
    private ChangeEventHandler _changeHandler;

    protected ObservableNode()
    {
    }

    public ObservableNode GetParent()
    {
        return _parent;
    }

    public void SetParent(ObservableNode value)
    {
        _parent = value;
    }

    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
    {
        // Synchronized takes the lock on this instance, so adding and removing handlers are
        // serialized per node.
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        add { _propertyChangedHandler += value; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        remove { _propertyChangedHandler -= value; }
    }

    protected virtual void RaisePropertyChanged(string propertyName)
    {
        if (_propertyChangedHandler != null)
        {
            _propertyChangedHandler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        // Propagation runs after the PropertyChanged handlers, and it runs even when none are
        // attached.
        PropagateChange(this, propertyName);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void AddChangeListener(ChangeEventHandler value)
    {
        _changeHandler += value;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void RemoveChangeListener(ChangeEventHandler value)
    {
        _changeHandler -= value;
    }

    protected virtual void PropagateChange(ObservableNode pParent, string propertyName)
    {
        if (_changeHandler != null)
        {
            // Each node is the sender for its own listeners, while the info keeps the node whose
            // property changed.
            _changeHandler(this, new PropertyChangedInfo(pParent, propertyName));
        }

        // The parent chain must not form a cycle, or this recursion never ends.
        if (GetParent() != null)
        {
            GetParent().PropagateChange(pParent, propertyName);
        }
    }
}
