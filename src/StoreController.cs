/// <summary>
/// Declares a parameterless, void-returning delegate type for purchase notifications.
/// </summary>
public delegate void OnPurchase();
