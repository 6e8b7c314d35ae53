// Stand-in for XNA's Gamer: a gamer with a gamertag; SignedInGamers lists the local profiles signed in.
namespace Microsoft.Xna.Framework.GamerServices
{
    public abstract class Gamer
    {
        private static readonly SignedInGamerCollection signedInGamers = new SignedInGamerCollection();

        protected Gamer(string gamertag)
        {
            Gamertag = gamertag;
        }

        public string Gamertag { get; private set; }

        public static SignedInGamerCollection SignedInGamers
        {
            get { return signedInGamers; }
        }
    }
}
