/// <summary>
/// Void callback type like GoMarket, but taking one bool named wait.
/// </summary>
public delegate void GoMarket2(bool wait);
