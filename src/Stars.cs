public class Stars {

    public static Stars instance = new Stars();

    /// <summary>
    /// The player's rank.
    /// </summary>
    public int rank;
}
