/// <summary>
/// Callback signature for alerts, receiving a UIAlertViewNew as sender.
/// </summary>
public delegate void AlertEventHandler(UIAlertViewNew sender);
