/// <summary>
/// A PlayerManager subclass that adds nothing and inherits everything unchanged.
/// </summary>
public class PlayerTestManager : PlayerManager
{
    
}
