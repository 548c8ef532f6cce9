/// <summary>
/// Callback with no arguments and no result; Timer raises OnComplete through it.
/// </summary>
public delegate void VoidEventHandler();
