using System.ComponentModel;

public sealed class PropertyChangedInfo : PropertyChangedEventArgs
{
	private ObservableNode node;

	public PropertyChangedInfo(ObservableNode node, string propertyName)
		: base(propertyName)
	{
		// This is the node whose property changed, which can differ from the event's sender.
		this.node = node;
	}
}
