// Stand-in for XNA's SignedInGamer: a local profile on one pad, never signed in to Live; its presence
// is kept and its picture is blank.
namespace Microsoft.Xna.Framework.GamerServices
{
    public sealed class SignedInGamer : Gamer
    {
        private GamerProfile profile;

        internal SignedInGamer(string gamertag, PlayerIndex playerIndex) : base(gamertag)
        {
            PlayerIndex = playerIndex;
            Presence = new GamerPresence();
            Privileges = new GamerPrivileges();
        }

        public PlayerIndex PlayerIndex { get; private set; }

        /// <summary>There is no Live here.</summary>
        public bool IsSignedInToLive
        {
            get { return false; }
        }

        public GamerPresence Presence { get; private set; }

        public GamerPrivileges Privileges { get; private set; }

        public GamerProfile GetProfile()
        {
            if (profile == null)
                profile = new GamerProfile();
            return profile;
        }

        internal static void SignIn(SignedInGamer gamer)
        {
            SignedInGamers.Add(gamer);
        }

        /// <summary>Stand-in only, for tests: signs every profile out, so a test starts with nobody signed in.</summary>
        public static void SignOutAll()
        {
            SignedInGamers.Clear();
        }
    }
}
