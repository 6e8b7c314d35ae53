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

        [Fact]
        public void Fire()
        {
            Run(ToLevel, 100);
            var sm = Manager.SceneManager;
            Enemy guard = sm.GetEntities().OfType<Enemy>().First(e => e.Name == "guard");
            o.WriteLine("guard " + guard.SceneNode.Position + " life " + guard.Life);
            for (int i = 0; i < 8; i++) {
            Run("1 Mouse.Left", 1);
            o.WriteLine("guard " + guard.SceneNode.Position + " life " + guard.Life + " v " + ((PhysicalNode)guard.SceneNode).Body.Velocity);
            }
            for (int i = 0; i < 8; i++) {
            Run("1 Mouse.Left", 15);
            o.WriteLine("guard " + guard.SceneNode.Position + " life " + guard.Life + " v " + ((PhysicalNode)guard.SceneNode).Body.Velocity + " " + string.Join(",", sm.GetEntities().Select(e=>e.GetType().Name)));
            }
        }
    }
}
