using System;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Xunit;
using static SpacePC.Tests.JobTests;
namespace SpacePC.Tests
{
    [Collection("SpacePC")]
    public class Explore
    {
        [Fact]
        public void Dump()
        {
            string[] cfg = File.ReadAllText("/tmp/sp/w.cfg").Split(' ');
            int frames = int.Parse(cfg[0]), every = int.Parse(cfg[1]), from = int.Parse(cfg[2]);
            string log = "";
            ScriptedInput.Reset(); ScreenRecord.Clear();
            Game1 game = Start(File.ReadAllText("/tmp/sp/w.txt"));
            for (int f = 1; f <= frames; f++)
            {
                game.Tick();
                if (f % every == 0 && f >= from)
                {
                    Campaign c = Field<Campaign>(game, "Campaign");
                    log += "\n@" + f + " " + State(game) + " Z" + Items.money + " cur(" + (int)Cursor.cursorPosition.X + "," + (int)Cursor.cursorPosition.Y + ")";
                    if (c != null) log += " L" + c.level + " t" + c.levelTimer + " tip:" + (c.tip ?? "-").Replace("\n", " ").Substring(0, Math.Min(14, (c.tip ?? "-").Length)) + (c.gameOver ? " OVER:" + c.gameOverText : "") + (Field<bool>(c, "TextBoxOn") ? " TEXTBOX" : "");
                    foreach (Fleet fl in Items.fleetList.Where(x => x.alive && x.controller != null))
                        log += string.Format(" <{0}{1} ({2:0},{3:0}) n{4} h{5}{6}{7}>", fl.controller == Items.player ? "P" : "E", Items.fleetList.IndexOf(fl) % 75, fl.location.X, fl.location.Y, fl.Slot.Count(s => s != null && s.alive), fl.health, fl.attacking ? " att" : "", fl.selected ? " SEL" : "");
                    foreach (Ship s in Items.myShips.Concat(Items.enemyShips).Where(s => s.alive && !s.inFleetOn))
                        log += string.Format(" [{0}{1} ({2:0},{3:0}) h{4}{5}{6}]", s.controller == Items.player ? "P" : "E", s.type, s.location.X, s.location.Y, s.health, s.attackOn ? " att" : "", s.selected ? " SEL" : "");
                    foreach (int k in new[] { 1, 4, 2, 8 }) { Planet p = (Planet)Items.objList[Items.Planets[k]]; if (p.alive) log += string.Format(" P{0}:{1}({2:0},{3:0})h{4}{5}", k, p.controller == Items.player ? "me" : p.controller == Items.enemy ? "en" : "-", p.location.X, p.location.Y, p.health, p.upgrading ? " UPG" : ""); }
                }
            }
            File.WriteAllText("/tmp/sp/w.log", log);
            File.WriteAllLines("/tmp/sp/w.rec", ScreenRecord.Lines);
        }
    }
}
