/// <summary>
/// The castles of the map.
/// </summary>
public class Castles {

    /// <summary>
    /// The castle the player is in; a castle sets itself while it is active.
    /// </summary>
    public Castle castle;

    public Castle get() {
        return castle;
    }
}
