/*
 * Declares delegate signatures for change, task and plain events, and one that produces a
 * message-handling window.
 */
using System;

public delegate void ChangeEventHandler(object sender, PropertyChangedInfo e);

public delegate void TaskEventHandler(object sender, TaskEventArgs e);

public delegate void SimpleEventHandler(object sender, EventArgs e);

public delegate IAppWindow MessageListenerFactory();
