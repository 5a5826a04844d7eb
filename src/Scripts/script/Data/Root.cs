/// <summary>
/// Binds DataContainer to Data.Root, adding no members or behaviour of its own.
/// </summary>
public class Root : DataContainer<Data.Root> { }
