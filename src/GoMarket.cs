/// <summary>
/// Parameterless void callback type; any matching method can be assigned.
/// </summary>
public delegate void GoMarket();
