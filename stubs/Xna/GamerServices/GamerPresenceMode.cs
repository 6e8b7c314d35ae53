// Stand-in for XNA's GamerPresenceMode: the presence strings the games set.
namespace Microsoft.Xna.Framework.GamerServices
{
    public enum GamerPresenceMode
    {
        None,
        AtMenu,
        CreatingASingleLevel,
        InGameStore,
        Multiplayer,
        PlayingASingleLevelEasy,
        PlayingASingleLevelMedium,
        PlayingASingleLevelHard,
        WaitingForPlayers,
        WonMatch
    }
}
