using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

public sealed class PropertyChangedInfo : PropertyChangedEventArgs
{
	private ObservableNode node;

	public PropertyChangedInfo(ObservableNode node, string propertyName)
		: base(propertyName)
	{
		this.node = node;
	}
}
