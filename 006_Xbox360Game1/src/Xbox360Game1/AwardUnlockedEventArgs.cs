/*
 * Carries the award that was just unlocked and the gamertag it belongs to, both set once by the
 * constructor and read-only afterwards.
 */
using System;
using Microsoft.Xna.Framework;

namespace Xbox360Game1 {
    public class AwardUnlockedEventArgs : EventArgs {

        //The award just unlocked
        public Award Award { get; private set; }
        public string Gamertag { get; private set;}
        public AwardUnlockedEventArgs(Award award, string gamertag) {
            this.Award = award;
            this.Gamertag = gamertag;
        }
    }
}
