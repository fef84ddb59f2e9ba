/// <summary>
/// A method with no arguments and no result, passed along to be run later.
/// </summary>
public delegate void Callback();
