/*
 * Holds the gameplay subsystems for one game screen and drives them from its own component
 * collection instead of the game's. Initialize builds the debug drawer, collision, level, editor,
 * scene, HUD and console objects. LoadContent then registers five of them, initializes those and
 * loads the starting level. Each frame Update resets sampler and depth state and, unless paused,
 * updates the collection and then the level editor. Draw renders the collection in insertion order
 * even while paused, then the editor's sprites when it is active.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ModShooter.GameSystem.Entities;
using Microsoft.Xna.Framework.Audio;
using System;
using ModShooter.ScreenSystem;
using xWinFormsLib;
namespace ModShooter.GameSystem
{
  /// <summary>
  /// The GameManager manages all the draw an update methods of all the objects in the game
  /// </summary>
  public class GameManager : DrawableGameComponent
  {
    public GameScreen Screen { get; private set; }
    public ScreenManager ScreenManager { get; private set; }
    public Game Game { get; private set; }
    public GraphicsDevice GraphicsDevice { get; private set; }
    public ContentManager Content { get; private set; }
    public GameComponentCollection Components { get; private set; }
    private SoundEffect applause;
    public CollisionManager Collision { get; private set; }
    public SceneManager SceneManager { get; private set; }
    public LevelManager LevelManager { get; private set; }
    public global::ModShooter.GameSystem.Entities.LevelEditor LevelEditor { get; private set; }
    public XnaConsole.PythonInterpreter Console { get; private set; }
    public DebugDrawer DebugDrawer { get; private set; }
    public HUD HUD { get; private set; }
    /// <summary>
    /// The device, content manager and game all come from the owning screen's ScreenManager, so the
    /// screen must already have one when this runs.
    /// </summary>
    public GameManager(GameScreen screen)
      : base(screen.ScreenManager.Game)
    {
      Screen = screen;
      ScreenManager = Screen.ScreenManager;
      Game = ScreenManager.Game;
      GraphicsDevice = ScreenManager.GraphicsDevice;
      Content = ScreenManager.ContentManager;
      // A private collection separate from Game.Components, so the game loop never updates or
      // draws these objects itself; this manager does.
      Components = new GameComponentCollection();
      DrawOrder = -1;
    }

    public override void Initialize()
    {
      DebugDrawer = new DebugDrawer(this);
      Collision = new CollisionManager(this);
      LevelManager = new LevelManager(this);
      LevelEditor = new global::ModShooter.GameSystem.Entities.LevelEditor(this);
      SceneManager = new SceneManager(this);
      HUD = new HUD(this);
      Console = new XnaConsole.PythonInterpreter(this, ScreenManager.SpriteFonts.DiagnosticSpriteFont);
      // Exposes this manager to console scripts under the name game.
      Console.AddGlobal("game", this);
      // base.Initialize triggers LoadContent, so every subsystem must be constructed before this
      // call.
      base.Initialize();
    }

    public void AddComponent(IGameComponent component)
    {
      Components.Insert(Components.Count, component);
    }

    protected override void LoadContent()
    {
      applause = Content.Load<SoundEffect>("content\\audio\\applause");

      Components.Add(DebugDrawer);
      Components.Add(Collision);
      Components.Add(LevelManager);
      Components.Add(SceneManager);
      Components.Add(HUD);

      // The components are initialized by hand because this collection is not owned by the game.
      for (int i = 0; i < Components.Count; i++)
      {
        Components[i].Initialize();
      }
      // Runs after the loop so the level loads into already initialized subsystems.
      LevelManager.LoadLevel("Levels/room.xml");
      base.LoadContent();
    }

    public void Win()
    {
      applause.Play();
      ScreenManager.AddScreen(new ScreenSystem.WinScreen());
      Screen.ExitScreen();
    }

    protected override void Dispose(bool disposing)
    {
      // Disposes every component that implements IDisposable, including any added through
      // AddComponent.
      foreach (IGameComponent component in Components)
      {
        IDisposable deadComponent = component as IDisposable;
        if (deadComponent != null)
          deadComponent.Dispose();
      }

      base.Dispose(disposing);
    }

    protected override void UnloadContent()
    {
      base.UnloadContent();
    }

    public bool Paused { get; private set; }

    public void Pause()
    {
      Paused = true;
      Game.IsMouseVisible = true;
    }

    public void Unpause()
    {
      Paused = false;
      Game.IsMouseVisible = false;
    }
    
    public override void Update(GameTime gameTime)
    {
      // Reset each frame before any component runs, so textures tile and depth testing is on
      // whatever state earlier drawing left.
      GraphicsDevice.SamplerStates[0].AddressU = TextureAddressMode.Wrap;
      GraphicsDevice.SamplerStates[0].AddressV = TextureAddressMode.Wrap;
      GraphicsDevice.RenderState.DepthBufferEnable = true;

      
      // While paused nothing advances, but Draw still runs, so the last scene stays visible.
      if (!Paused)
      {
        foreach (IGameComponent component in Components)
        {
          IUpdateable c = component as IUpdateable;
          if (c != null)
            c.Update(gameTime);
        }
        // The level editor is not in Components, so it is updated separately, after them.
        LevelEditor.Update(gameTime);
        base.Update(gameTime);
      }
    }

    public override void Draw(GameTime gameTime)
    {
      foreach (IGameComponent component in Components)
      {
        IDrawable dwbl = component as IDrawable;
        if (dwbl != null)
          dwbl.Draw(gameTime);
      }
      if (LevelEditor.Active)
        LevelEditor.DrawSprites();
      base.Draw(gameTime);
    }
  }
}
