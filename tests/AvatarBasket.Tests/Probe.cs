using System;
using System.Linq;
using Xunit;
using Xunit.Abstractions;
using AvatarBasket.PhysicObjects;

namespace AvatarBasket.Tests
{
    public class Probe : Harness
    {
        private readonly ITestOutputHelper output;
        public Probe(ITestOutputHelper output) { this.output = output; }

        [Fact]
        public void Trace()
        {
            int k = int.Parse(Environment.GetEnvironmentVariable("PK") ?? "12");
            Run(ToMatch + "230-241 Pad1.RightY=1\n270-" + (269 + k) + " Pad1.X\n", 270 + k);
            for (int f = 0; f < 400; f++)
            {
                Game.Tick();
                PhysicObject b = Field<PhysicObject>("balonActual");
                if (b != null && f % 5 == 0)
                    output.WriteLine(f + " " + b.PhysicsBody.Position + " v " + b.PhysicsBody.Velocity + " ang " + Field<float>("valorAnguloTiro") + " sup " + Field<bool>("detectorSuperiorDetectado"));
            }
            output.WriteLine("sounds " + string.Join(",", Microsoft.Xna.Framework.Graphics.ScreenRecord.Lines.SelectMany(l => l.Split(new[]{" | "}, StringSplitOptions.None)).Where(i => i.Contains("sound") && !i.Contains("music")).Select(i => i.Substring(i.IndexOf("sound"))))); output.WriteLine("canastas " + Field<int>("numCanastas"));
        }
    }
}
