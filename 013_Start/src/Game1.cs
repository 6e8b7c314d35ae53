using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Engine.Graphics;
using Engine.Scene;
using Engine.Scene.Transitions;
using App.Scenes;
using GUISelector;

namespace Start
{
  /// <summary>
  /// The demo: asks for the screen settings, then plays LucyScene, a fade through black and
  /// EndScene, and ends when the timeline does.
  /// </summary>
  public class Game1 : Game
  {
    GraphicsDeviceManager graphics;
    SceneManager sceneManager;
    bool playing;

    public Game1()
    {
      graphics = new GraphicsDeviceManager(this);
      Content.RootDirectory = "Content";
      graphics.PreparingDeviceSettings += Graphics_PreparingDeviceSettings;
    }

    /// <summary>
    /// Shows the device selector before the device is made: OK applies its size and full screen
    /// setting, Cancel ends the program.
    /// </summary>
    void Graphics_PreparingDeviceSettings(object sender, PreparingDeviceSettingsEventArgs e)
    {
      EuphoriaGraphicsInfo choice = DeviceSelector.ShowDialog(e.GraphicsDeviceInformation);
      if (!choice.OK)
      {
        Exit();
        return;
      }
      PresentationParameters pp = e.GraphicsDeviceInformation.PresentationParameters;
      pp.BackBufferWidth = choice.ScreenWidth;
      pp.BackBufferHeight = choice.ScreenHeight;
      pp.IsFullScreen = choice.FullScreen;
    }

    protected override void LoadContent()
    {
      Renderer.Singleton.SetUp(graphics, Content);
      sceneManager = new SceneManager()
        .AddScene(new LucyScene())
        .AddTransition(new FadeToFromBlack(1f))
        .AddScene(new EndScene());
      playing = true;
    }

    protected override void UnloadContent()
    {
      if (sceneManager != null)
        sceneManager.Dispose();
    }

    protected override void Update(GameTime gameTime)
    {
      // False once the last scene is over; the timeline must not be rendered after that.
      if (playing && !sceneManager.Update((float)gameTime.TotalGameTime.TotalSeconds))
      {
        playing = false;
        Exit();
      }
      base.Update(gameTime);
    }

    protected override void Draw(GameTime gameTime)
    {
      if (playing)
        sceneManager.Render();
      base.Draw(gameTime);
    }
  }
}
