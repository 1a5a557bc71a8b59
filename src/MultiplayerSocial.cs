public class MultiplayerSocial {

    public static MultiplayerSocial instance = new MultiplayerSocial();

    /// <summary>
    /// Set by the multiplayer part while the player views another player's game.
    /// </summary>
    public bool view;

    public bool isView() {
        return view;
    }
}
