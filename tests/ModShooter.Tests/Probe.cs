using System;
using System.Linq;
using Xunit;
using Xunit.Abstractions;
using ModShooter.GameSystem.Entities;

namespace ModShooter.Tests
{
    [Collection("ModShooter")]
    public class Probe : Harness
    {
        ITestOutputHelper o;
        public Probe(ITestOutputHelper o) { this.o = o; }
        void P(string s) { var sm = Manager.SceneManager; var g = sm.GetEntities().OfType<Enemy>().FirstOrDefault(e => e.Name == "guard"); o.WriteLine(s + " cam " + sm.Camera.Position + " rot " + sm.Camera.Rotation + " crouch " + sm.Camera.IsCrouching + " guard " + (g == null ? "dead" : g.Life + " " + g.SceneNode.Position)); }

        [Fact]
        public void Route()
        {
            Run(ToLevel, 100);
            P("start");
            Run("1-20 Space", 40); P("jump");
            Run("1-10 LeftControl", 20); P("crouch");
            Run("1 Mouse=440,300\n3 Mouse=360,300", 10); P("look");
            Run("1-30 W LeftShift\n31-60 S LeftShift", 70); P("sprint");
            for (int i = 0; i < 6; i++) { Run("1 Mouse.Left", 15); P("fire"); }
        }
    }
}
