using System;
using System.Linq;
using Xunit;
using Xunit.Abstractions;
using ModShooter.GameSystem.Entities;
using ModShooter.GameSystem.SceneNodes;

namespace ModShooter.Tests
{
    [Collection("ModShooter")]
    public class Probe : Harness
    {
        ITestOutputHelper o;
        public Probe(ITestOutputHelper o) { this.o = o; }
        void P(string s) { var sm = Manager.SceneManager; o.WriteLine(s + " cam " + sm.Camera.Position + " life " + sm.Player.Life + " " + string.Join(",", sm.GetEntities().Where(e => e is Item && !(e is WeaponPart) && !(e is Weapon)).Select(e => e.GetType().Name + e.SceneNode.Position))); }

        [Fact]
        public void Pick()
        {
            Run(ToLevel, 100);
            P("start");
            for (int i = 0; i < 4; i++) { Run("1-10 S D", 10); P("SD"); }
            for (int i = 0; i < 6; i++) { Run("1-10 W A", 10); P("WA"); }
            for (int i = 0; i < 6; i++) { Run("1-10 D\n1-5 S", 10); P("D"); }
        }
    }
}
