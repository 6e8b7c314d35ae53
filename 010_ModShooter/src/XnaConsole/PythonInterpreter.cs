/*
 * Embeds an IronPython engine behind an on-screen console and also serves a few level-editing
 * commands. The constructor creates the engine and one shared scope, routes Python output into a
 * memory buffer, imports the XNA namespaces, and registers Execute as the console's input handler.
 * Execute first checks for the save, load and spawn commands and otherwise runs the line as
 * Python, collecting lines into a block once one ends with a colon. getOutput reads and clears the
 * buffer after each run, and every path calls Console.Prompt again so the next line is handled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using IronPython.Hosting;
using IronPython.Modules;
using IronPython.Compiler;
using Microsoft.Scripting;
using Microsoft.Scripting.Hosting;
using System.IO;
using ModShooter.GameSystem;
using System.Xml;


namespace XnaConsole
{
    public class PythonInterpreter : DrawableGameComponent
    {
        GameManager gameManager;
        const string Prompt = ">>> ";
        const string PromptCont = "... ";
        /// <summary>
        /// Text of an open multi-line block, one line per newline; empty means no block is open.
        /// </summary>
        string multi;

        public XnaConsoleComponent Console;
        ScriptEngine PythonEngine;
        /// <summary>
        /// One scope serves all input, so names defined on one line stay visible to later lines,
        /// along with AddGlobal values.
        /// </summary>
        ScriptScope PythonScope;
        MemoryStream PythonOutput;
        System.Text.ASCIIEncoding ASCIIEncoder;

        public PythonInterpreter(GameManager gameManager, SpriteFont font)
            : base(gameManager.ScreenManager.Game)
        {
            PythonEngine = Python.CreateEngine();
            PythonScope = PythonEngine.CreateScope();

            PythonOutput = new MemoryStream();
            PythonEngine.Runtime.IO.SetOutput(PythonOutput, System.Text.Encoding.ASCII);

            ASCIIEncoder = new System.Text.ASCIIEncoding();

            // Loading the XNA framework assembly into the runtime lets the import statements below
            // resolve.
            PythonEngine.Runtime.LoadAssembly(typeof(Game).Assembly);

            
            PythonEngine.Execute("from Microsoft.Xna.Framework import *", PythonScope);
            PythonEngine.Execute("from Microsoft.Xna.Framework.Graphics import *", PythonScope);
            PythonEngine.Execute("from Microsoft.Xna.Framework.Content import *", PythonScope);
            
            multi = "";
            Console = new XnaConsoleComponent(gameManager.Game, font);
            gameManager.Game.Components.Add(Console);
            // Execute passes itself back to Console.Prompt on every path, so this first call
            // starts the loop that handles each later line.
            Console.Prompt(Prompt, new InputHandler(Execute));

            // Scripts reach the console through a global named Console.
            AddGlobal("Console", Console);
            this.gameManager = gameManager;
        }

        string getOutput()
        {
            // Reads the whole buffer from the start, then rewinds and truncates it, so each call
            // returns only what was printed since the previous one. The bytes are decoded as
            // ASCII, matching the output encoding set in the constructor.
            byte[] result = new byte[PythonOutput.Length];
            PythonOutput.Position = 0;
            PythonOutput.Read(result, 0, (int)PythonOutput.Length);
            PythonOutput.Position = 0;
            PythonOutput.SetLength(0);
            return ASCIIEncoder.GetString(result);
        }

        public void Execute(string input)
        {
            // Splitting on single separators keeps empty tokens, so save followed by two spaces
            // and a name gives three tokens and prints the usage line. Commands are checked before
            // the block state, so a line whose first word is save, load or spawn never reaches
            // Python, even inside an open block, and the block stays open.
            var split = new List<string>(input.Split(' ', '\t', '\n'));

            if (split.Count != 0 && split[0] == "save")
            {
                this.HandleSaveCommand(split);
                Console.Prompt(Prompt, new InputHandler(this.Execute));
                return;
            }
            else if (split.Count != 0 && split[0] == "load")
            {
                HandleLoadCommand(split);
                Console.Prompt(Prompt, new InputHandler(this.Execute));
                return;
            }
            else if (split.Count != 0 && split[0] == "spawn")
            {
                HandleSpawnCommand(split);
                Console.Prompt(Prompt, new InputHandler(this.Execute));
                return;
            }

            try
            {
                // The emptiness check guards the last-character index. For example, "for i in
                // range(3):", then "  print i", then a blank line runs both lines together.
                if (input != "" && (input[input.Length - 1].ToString() == ":" || multi != ""))
                {
                    multi += input + "\n";
                    Console.Prompt(PromptCont, new InputHandler(this.Execute));
                    return;
                }
                else if (multi != "" && input == "")
                {
                    // multi is cleared before running, so a block that raises is dropped rather
                    // than left open for the next line.
                    string temp = multi;
                    multi = "";
                    // A block runs as ordinary code and its output is printed unchanged; a single
                    // line below runs as interactive code and its output passes through
                    // Console.Chomp.
                    PythonEngine.Execute(temp, PythonScope);
                    Console.WriteLine(this.getOutput());
                    Console.Prompt(Prompt, new InputHandler(this.Execute));
                    return;
                }
                else if (input == "")
                {
                    // A blank line with no block open runs nothing.
                    Console.Prompt(Prompt, new InputHandler(this.Execute));
                    return;
                }
                else
                {
                    PythonEngine.CreateScriptSourceFromString(input, SourceCodeKind.InteractiveCode).Execute(PythonScope);
                    Console.WriteLine(Console.Chomp(this.getOutput()));
                    Console.Prompt(Prompt, new InputHandler(this.Execute));
                    return;
                }
            }
            catch (Exception e)
            {
                // Compile and runtime errors from either path end here; only the message is shown,
                // then the normal prompt returns.
                Console.WriteLine("ERROR: " + e.Message);
                Console.Prompt(Prompt, new InputHandler(this.Execute));
            }
        }

        private void HandleSaveCommand(List<string> inputSplit)
        {
            // Requires exactly two tokens, the command and a path under Levels/: "save a.xml"
            // writes Levels/a.xml.
            if (inputSplit.Count == 2)
            {
                // Paths are relative to Levels/; a failure here is reported on the console.
                try
                {
                    gameManager.LevelManager.CurrentLevel.WriteLevel("Levels/" + inputSplit[1]);
                }
                catch
                {
                    Console.WriteLine("Error saving " + inputSplit[1]);
                }
            }
            else
            {
                Console.WriteLine("Usage: save path");
            }
        }

        private void HandleLoadCommand(List<string> inputSplit)
        {
            if (inputSplit.Count == 2)
            {
                try
                {
                    // Same shape as save, but the path goes to the level manager's LoadLevel.
                    gameManager.LevelManager.LoadLevel("Levels/" + inputSplit[1]);
                }
                catch
                {
                    Console.WriteLine("Error loading " + inputSplit[1]);
                }
            }
            else
            {
                Console.WriteLine("Usage: load path");
            }
        }

        /// <summary>
        /// Syntax is spawn, a type word, then keyword/value pairs in any order, each value being
        /// the token after its keyword. For "spawn item model crate scale 2", IndexOf("model") is
        /// 2, so modelIndex is 3 (crate), and scaleIndex is 5 (2). A missing keyword gives -1 + 1 =
        /// 0, so the word spawn itself is used. A keyword in last place indexes past the list and
        /// lands in the catch.
        /// </summary>
        private void HandleSpawnCommand(List<string> inputSplit)
        {
            try
            {
                ModShooter.GameSystem.Entities.Entity entity;
                // Unit vector from the camera toward its target; it places some entities ahead of
                // the view and pushes spawned bodies forward.
                Vector3 directionFaced = gameManager.SceneManager.Camera.CameraTarget - gameManager.SceneManager.Camera.Position;
                directionFaced.Normalize();
                // With no type word, inputSplit[1] is out of range and the catch reports it like
                // any other bad command.
                if (inputSplit[1] == "item")
                {
                    entity = new ModShooter.GameSystem.Entities.Item(gameManager);
                    XmlDocument xmlDoc = new XmlDocument();
                    int modelIndex = inputSplit.IndexOf("model") + 1;
                    int scaleIndex = inputSplit.IndexOf("scale") + 1;
                    // Every branch builds an XML element by string concatenation and passes it to
                    // LoadFromXml; positions are written as x,y,z, here at the camera target.
                    xmlDoc.LoadXml("<item>"
                            + "<name>" + "item" + "</name>"
                            + "<model>" + "Content/Models/" + inputSplit[modelIndex] + "</model>"
                            + "<position>" + gameManager.SceneManager.Camera.CameraTarget.X + "," + gameManager.SceneManager.Camera.CameraTarget.Y + "," + gameManager.SceneManager.Camera.CameraTarget.Z + "</position>"
                            + "<scale>" + inputSplit[scaleIndex] + "</scale>"
                        + "</item>");
                    entity.LoadFromXml(xmlDoc.DocumentElement);
                }
                else if (inputSplit[1] == "enemy")
                {
                    entity = new ModShooter.GameSystem.Entities.Enemy(gameManager);
                    int modelIndex = inputSplit.IndexOf("model") + 1;
                    int scaleIndex = inputSplit.IndexOf("scale") + 1;
                    int enemyTypeIndex = inputSplit.IndexOf("enemytype") + 1;
                    XmlDocument xmlDoc = new XmlDocument();
                    // Enemies always get a life of 50 and also read an enemytype value.
                    xmlDoc.LoadXml("<enemy>"
                            + "<name>" + "enemy" + "</name>"
                            + "<model>" + "Content/Models/" + inputSplit[modelIndex] + "</model>"
                            + "<position>" + gameManager.SceneManager.Camera.CameraTarget.X + "," + gameManager.SceneManager.Camera.CameraTarget.Y + "," + gameManager.SceneManager.Camera.CameraTarget.Z + "</position>"
                            + "<scale>" + inputSplit[scaleIndex] + "</scale>"
                            + "<life>" + 50 + "</life>"
                            + "<enemytype>" + inputSplit[enemyTypeIndex] + "</enemytype>"
                        + "</enemy>");
                    entity.LoadFromXml(xmlDoc.DocumentElement);
                }
                else if (inputSplit[1] == "warpbox")
                {
                    entity = new ModShooter.GameSystem.Entities.WarpBox(gameManager);
                    int scaleIndex = inputSplit.IndexOf("scale") + 1;
                    int levelIndex = inputSplit.IndexOf("level") + 1;
                    XmlDocument xmlDoc = new XmlDocument();
                    // Warp and damage boxes always use the Cats model and sit two units past the
                    // camera target along the view direction.
                    xmlDoc.LoadXml("<warpBox>"
                            + "<name>" + "eventBox" + "</name>"
                            + "<model>" + "Content/Models/Cats" + "</model>"
                            + "<position>" + (gameManager.SceneManager.Camera.CameraTarget.X + directionFaced.X*2) + "," + (gameManager.SceneManager.Camera.CameraTarget.Y + directionFaced.Y*2) + "," + (gameManager.SceneManager.Camera.CameraTarget.Z + directionFaced.Z*2) + "</position>"
                            + "<scale>" + inputSplit[scaleIndex] + "</scale>"
                            + "<nextLevel>" + inputSplit[levelIndex] + "</nextLevel>"
                        + "</warpBox>");
                    entity.LoadFromXml(xmlDoc.DocumentElement);
                }
                else if (inputSplit[1] == "damagebox")
                {
                    entity = new ModShooter.GameSystem.Entities.DamageBox(gameManager);
                    int scaleIndex = inputSplit.IndexOf("scale") + 1;
                    int damageIndex = inputSplit.IndexOf("damage") + 1;
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml("<damageBox>"
                            + "<name>" + "damageBox" + "</name>"
                            + "<model>" + "Content/Models/Cats" + "</model>"
                            + "<position>" + (gameManager.SceneManager.Camera.CameraTarget.X + directionFaced.X * 2) + "," + (gameManager.SceneManager.Camera.CameraTarget.Y + directionFaced.Y * 2) + "," + (gameManager.SceneManager.Camera.CameraTarget.Z + directionFaced.Z * 2) + "</position>"
                            + "<scale>" + inputSplit[scaleIndex] + "</scale>"
                            + "<damage>" + inputSplit[damageIndex] + "</damage>"
                        + "</damageBox>");
                    entity.LoadFromXml(xmlDoc.DocumentElement);
                }
                else if (inputSplit[1] == "healthbox")
                {
                    entity = new ModShooter.GameSystem.Entities.HealthBox(gameManager);
                    int modelIndex = inputSplit.IndexOf("model") + 1;
                    int scaleIndex = inputSplit.IndexOf("scale") + 1;
                    int healthIndex = inputSplit.IndexOf("health") + 1;
                    // Health and drop boxes sit four units ahead of the camera position rather
                    // than relative to its target.
                    Vector3 temp = gameManager.SceneManager.Camera.Position + directionFaced * 4;
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml("<healthBox>"
                            + "<name>" + "item" + "</name>"
                            + "<model>" + "Content/Models/" + inputSplit[modelIndex] + "</model>"
                            + "<position>" + temp.X + "," + temp.Y + "," + temp.Z + "</position>"
                            + "<scale>" + inputSplit[scaleIndex] + "</scale>"
                            + "<health>" + inputSplit[healthIndex] + "</health>"
                        + "</healthBox>");
                    entity.LoadFromXml(xmlDoc.DocumentElement);
                }
                else if (inputSplit[1] == "dropbox")
                {
                    entity = new ModShooter.GameSystem.Entities.DropBox(gameManager);
                    int modelIndex = inputSplit.IndexOf("model") + 1;
                    int scaleIndex = inputSplit.IndexOf("scale") + 1;
                    Vector3 temp = gameManager.SceneManager.Camera.Position + directionFaced * 4;
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml("<dropBox>"
                            + "<name>" + "item" + "</name>"
                            + "<model>" + "Content/Models/" + inputSplit[modelIndex] + "</model>"
                            + "<position>" + temp.X + "," + temp.Y + "," + temp.Z + "</position>"
                            + "<scale>" + inputSplit[scaleIndex] + "</scale>"
                        + "</dropBox>");
                    entity.LoadFromXml(xmlDoc.DocumentElement);
                }
                else
                {
                    // Unknown type words end in the same catch as malformed arguments.
                    throw new ArgumentException("Entity type does not exist.");
                }

                // A force proportional to mass gives every spawned body the same acceleration:
                // mass 2 gets 1000, mass 10 gets 5000, along the view direction.
                if (entity.SceneNode is ModShooter.GameSystem.SceneNodes.PhysicalNode)
                {
                    (entity.SceneNode as ModShooter.GameSystem.SceneNodes.PhysicalNode).AddForce(directionFaced * (entity.SceneNode as ModShooter.GameSystem.SceneNodes.PhysicalNode).Mass * 500);
                }
            }
            catch
            {
                // Index, XML parse and entity loading failures all produce this single message,
                // with no detail.
                Console.WriteLine("Unable to interpret spawn command");
            }
        }

        public void AddGlobal(string name, object value)
        {
            // Replaces any variable of the same name in the shared scope, so later scripts see the
            // new value.
            PythonScope.SetVariable(name, value);
        }
    }
}
