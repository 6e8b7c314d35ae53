/*
 * Checks that running the Initialization program's Main, reached by reflection because it is
 * non-public, raises the engine's before and after events around the components' Initialize calls.
 * It also checks that Main makes a camera named "default" active and loads the root game state. A
 * texture queued in the resource manager beforehand must be the same object the state's
 * ContentManager returns.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Tomahawk.Runtime;
using Tomahawk.Runtime.Utilities;
using Xunit;

public class InitializationTests
{
    /// <summary>
    /// Probe writes "initialize" into the shared list, so the list shows where component
    /// initialization falls between the two engine events.
    /// </summary>
    class Probe : GameComponent
    {
        private readonly List<string> order;
        public Probe(Game game, List<string> order) : base(game) { this.order = order; }
        public override void Initialize() { order.Add("initialize"); base.Initialize(); }
    }

    [Fact]
    public void StartRaisesTheEngineEventsAroundInitializationAndLoadsTheState()
    {
        List<string> order = new List<string>();
        Engine engine = Engine.Instance;
        engine.Components.Add(new Probe(engine, order));
        engine.OnBeforeInitialize += () => order.Add("before");
        engine.OnAfterInitialize += () => order.Add("after");
        engine.ResourceManager.AddResource<Texture2D>("Textures/Queued");

        // The variable is set only around the Main call and cleared right after, so it does not
        // carry into other tests.
        Environment.SetEnvironmentVariable("XNA_FRAMES", "3");
        Type program = Assembly.Load("Initialization").GetType("Initialization.Program");
        program.GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { new string[0] });
        Environment.SetEnvironmentVariable("XNA_FRAMES", null);

        Assert.Equal(new[] { "before", "initialize", "after" }, order);
        Assert.Equal("default", engine.CameraManager.ActiveCamera.Name);
        GameState state = (GameState)program.GetField("rootGameState", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        Assert.True(state.Loaded);
        Assert.Same(state.ContentManager.Load<Texture2D>("Textures/Queued"), engine.ResourceManager.Resources["Textures/Queued"]);
    }
}
