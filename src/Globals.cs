using NauticalLife;

public static class Globals {

    /// <summary>
    /// The same instance as NPCS.instance.
    /// </summary>
    public static NPCS npcs {
        get { return NPCS.instance; }
    }

    public static Castles castles = new Castles();
}
