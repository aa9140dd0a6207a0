/// <summary>
/// Holds a map position and the direction a door faces there.
/// </summary>
public class Door
{
    #region Public Properties

    public MapPos pos;
    public Direction doorDirection;

    #endregion
}
