/*
 * Builds a blurred two-channel shadow map of the queued renderables, seen from a fixed light
 * camera. The constructor loads the depth and blur shaders and allocates three 512 by 512 Rg32
 * targets with a matching depth buffer. It also precomputes horizontal and vertical 15-tap blur
 * kernels and builds a full-screen quad. Register queues entities for the current frame. Render
 * clears that queue on every call but redraws only every fifth call: it draws depths into the
 * shadow target, blurs horizontally into the first blur target, then vertically into the second,
 * and publishes the second as ShadowMap.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Engine.SceneGraph;
using Engine.Util;

namespace Engine.Graphics.Effects
{
  internal class ShadowMapFLOATRenderer : EffectRenderer
  {
    /// <summary>
    /// Built during type initialization, so Renderer.Singleton must already have its content
    /// manager and device when this class is first used.
    /// </summary>
    public static ShadowMapFLOATRenderer _singleton = new ShadowMapFLOATRenderer();
    /// <summary>
    /// Shared counter that drives the one-in-five frame skip in Render.
    /// </summary>
    static int _frameCount = 0;
    Effect _effect, _effect2;
    private bool _once = true;

    // DEPENDENCIES
    readonly List<Pair<ShadowMapFLOAT, IRenderable>> _entities;

    readonly EffectParameter
      _lightPositionParam, _worldParam, _wvpLightParam;

    /// <summary>
    /// Holds the raw depths drawn from the light and is the input to the horizontal blur.
    /// </summary>
    readonly RenderTarget2D _renderTargetShadow;
    /// <summary>
    /// Swapped in for the device's depth buffer while drawing into the 512 by 512 shadow target,
    /// and swapped back at the end of Render.
    /// </summary>
    readonly DepthStencilBuffer _stencilBufferShadow;
    readonly GraphicsDevice _dev;

    readonly EffectParameter _wvpSceneParam, _shadowMapParam;

    /// <summary>
    /// The first receives the horizontal blur; the second receives the vertical blur and becomes
    /// ShadowMap.
    /// </summary>
    RenderTarget2D _renderTargetBlur2, _renderTargetBlur1;

    /// <summary>
    /// Fifteen taps per direction, matching the indices 0 to 14 that SetBlurParameters writes.
    /// </summary>
    private Vector2[] _sampleOffsetsH = new Vector2[15];
    private float[] _sampleWeightsH = new float[15];
    private Vector2[] _sampleOffsetsV = new Vector2[15];
    private float[] _sampleWeightsV = new float[15];

    /// <summary>
    /// Null until the first full Render; between rebuilds it keeps the texture from the last one.
    /// </summary>
    public Texture2D ShadowMap { get; private set; }

    /// <summary>
    /// Fixed light viewpoint; its ViewProjection transforms each entity into shadow-map space.
    /// </summary>
    public Camera LightCam
    {
      get;
      private set;
    }

    public static ShadowMapFLOATRenderer Singleton
    {
      get { return _singleton; }
    }

    public ShadowMapFLOATRenderer()
      : base(RenderPass.PreSolidPass)
    {
      ShadowMap = null;
      _entities = new List<Pair<ShadowMapFLOAT, IRenderable>>();

      _effect =
        Renderer.Singleton.Content.Load<Effect>("Shaders/SofterShadowVSM");

      _effect2 =
        Renderer.Singleton.Content.Load<Effect>("Shaders/GaussianBlur2");

      _dev = Renderer.Singleton.Device;
      _lightPositionParam = _effect.Parameters["LightPosition"];
      _wvpLightParam = _effect.Parameters["WorldLightViewProjection"];
      _wvpSceneParam = _effect.Parameters["WorldCameraViewProjection"];
      _worldParam = _effect.Parameters["World"];
      _shadowMapParam = _effect.Parameters["ShadowMap"];

      // A 90 degree frustum with aspect ratio 1 matches the square 512 by 512 shadow target.
      LightCam = new Camera
      {
        FieldOfView = MathHelper.ToRadians(90f),
        AspectRatio = 1.0f,
        NearPlane = 1f,
        FarPlane = 10000.0f,
        LookAt = Vector3.Zero,
        Position = new Vector3(500, 1500, -700)
      };

      // Target size; texelSize below is taken from it.
      int w = 512;
      int h = 512;

      // Rg32 stores two 16-bit channels per texel.
      this._renderTargetShadow =
        new RenderTarget2D(_dev, w, h, 1, SurfaceFormat.Rg32);

      this._renderTargetBlur1 =
        new RenderTarget2D(_dev, w, h, 1, SurfaceFormat.Rg32);

      this._renderTargetBlur2 =
        new RenderTarget2D(_dev, w, h, 1, SurfaceFormat.Rg32);

      // Takes the format of whatever depth buffer the device has when this constructor runs.
      this._stencilBufferShadow =
        new DepthStencilBuffer(
          _dev, w, h, _dev.DepthStencilBuffer.Format);

      // With w = h = 512, one texel is 1/512, about 0.00195, in texture coordinates.
      Vector2 texelSize = new Vector2(1.0f / w, 1.0f / h);

      // The horizontal kernel steps only in X and the vertical kernel only in Y, so running both
      // passes gives a separable 2D blur.
      this.SetBlurParameters(texelSize.X, 0f, ref _sampleOffsetsH, ref _sampleWeightsH);
      this.SetBlurParameters(0f, texelSize.Y, ref _sampleOffsetsV, ref _sampleWeightsV);

      // Builds the quad that BlurShadow draws.
      this.CreateBlurStuff();
    }

    /// <summary>
    /// Computes the sample offsets and normalized weights of a 15 tap
    /// gaussian blur along the given direction
    /// </summary>
    /// <param name="dx">Horizontal texel step</param>
    /// <param name="dy">Vertical texel step</param>
    private void SetBlurParameters(float dx, float dy,
                                   ref Vector2[] vSampleOffsets,
                                   ref float[] fSampleWeights)
    {
      // Index 0 is the centre tap with zero offset; each loop step then fills one symmetric pair.
      fSampleWeights[0] = ComputeGaussian(0f);
      vSampleOffsets[0] = new Vector2(0f);

      float totalWeights = fSampleWeights[0];

      // Step i writes indices 2i+1 and 2i+2, so the seven steps reach index 14 and both arrays
      // need at least 15 entries.
      for (int i = 0; i < 7; i++)
      {
        float weight = ComputeGaussian(i + 1);

        fSampleWeights[i * 2 + 1] = weight;
        fSampleWeights[i * 2 + 2] = weight;

        // Each weight is used on both sides, so it counts twice in the total.
        totalWeights += weight * 2f;

        // Offsets run 1.5, 3.5 up to 13.5 texels; for the horizontal kernel, i = 0 gives (1.5/512,
        // 0), about 0.0029, at index 1 and its negation at index 2.
        float sampleOffset = i * 2 + 1.5f;

        Vector2 delta = new Vector2(dx, dy) * sampleOffset;

        vSampleOffsets[i * 2 + 1] = delta;
        vSampleOffsets[i * 2 + 2] = -delta;
      }

      // Dividing by the total makes the weights sum to 1, so the blur keeps overall brightness;
      // the loop covers the whole array length, so extra entries in a longer array would also be
      // scaled.
      for (int i = 0; i < fSampleWeights.Length; i++)
      {
        fSampleWeights[i] /= totalWeights;
      }
    }

    /// <summary>
    /// Gaussian of distance n with theta = 2. The leading constant cancels during normalization, so
    /// only exp(-n²/8) shapes the final weights; for example, n = 1 ends up about 0.88 of the
    /// centre tap.
    /// </summary>
    private float ComputeGaussian(float n)
    {
      float theta = 2f;

      return (float)((1.0 / Math.Sqrt(2 * Math.PI * theta)) *
                     Math.Exp(-(n * n) / (2f * theta * theta)));
    }

    /// <summary>
    /// Call once per entity per frame before Render; every call also registers this renderer with
    /// the shared Renderer.
    /// </summary>
    internal void Register(ShadowMapFLOAT shadowMapEffect,
                       IRenderable renderable)
    {
      Renderer.Singleton.Register(this);
      _entities.Add(
        Prelude.Pair(shadowMapEffect, renderable)
      );
    }

    internal override void Render()
    {
      // Pre-increment means calls one to four return early, and the fifth reaches 5, resets the
      // counter and rebuilds; the queue is dropped in both cases, so entities never carry over to
      // the next call.
      if (++_frameCount < 5)
      {
        _entities.Clear();
        return;
      }
      _frameCount = 0;
      _effect.CurrentTechnique = _effect.Techniques["DepthMap"];
      // The shadow target and its own depth buffer are bound before the clear, so the clear
      // reaches them and not the back buffer.
      _dev.SetRenderTarget(0, _renderTargetShadow);
      // Shadow buffer

      DepthStencilBuffer oldStencil = _dev.DepthStencilBuffer;
      _dev.DepthStencilBuffer = _stencilBufferShadow;
      // TransparentWhite leaves both stored channels at 1 wherever no geometry is drawn.
      _dev.Clear(Color.TransparentWhite);

      // Bind runs before the parameters are set and Unbind runs after the effect ends, so each
      // entity's state changes wrap only its own draw.
      foreach (Pair<ShadowMapFLOAT, IRenderable> pair in _entities)
      {
        pair.Second.Bind(RenderPass.PreSolidPass);
        _lightPositionParam.SetValue(LightCam.Position);
        _worldParam.SetValue(pair.Second.WorldMatrix);
        // The scene matrix uses the renderer's active camera and the light matrix uses LightCam;
        // both are built per entity from its world matrix.
        _wvpSceneParam.SetValue(pair.Second.WorldMatrix
                                * Renderer.Singleton.ActiveCamera.
                                    ViewProjection);
        _wvpLightParam.SetValue(pair.Second.WorldMatrix * LightCam.
                                                            ViewProjection);
        _effect.Begin();
        foreach (EffectPass pass in _effect.CurrentTechnique.Passes)
        {
          pass.Begin();
          pair.Second.Render(RenderPass.PreSolidPass);
          pass.End();
        }
        _effect.End();
        pair.Second.Unbind(RenderPass.PreSolidPass);
      }

      // -----

      _dev.SetRenderTarget(0, _renderTargetBlur1);

      // The blur target is bound before the shadow texture is read, so the shadow target is no
      // longer the one being drawn to.
      Texture2D shadowMap = _renderTargetShadow.GetTexture();
      BlurShadow(shadowMap, _sampleOffsetsH, _sampleWeightsH);

      _dev.SetRenderTarget(0, _renderTargetBlur2);

      Texture2D blurMap = _renderTargetBlur1.GetTexture();
      BlurShadow(blurMap, _sampleOffsetsV, _sampleWeightsV);

      // The back buffer is restored before the final blur texture is taken, and the original depth
      // buffer is put back after that.
      Renderer.Singleton.SetBackBuffer();

      ShadowMap = _renderTargetBlur2.GetTexture();
      _dev.DepthStencilBuffer = oldStencil;

      _entities.Clear();
    }

    VertexDeclaration _vertexDecl;
    VertexPositionTexture[] _verts;
    short[] _ib;

    /// <summary>
    /// Builds a full-screen quad in clip space where x and y span -1 to 1 and v is flipped, so y =
    /// 1 maps to v = 0. Only the first four of the six vertices are used, through the triangles
    /// 0-1-2 and 2-3-0.
    /// </summary>
    public void CreateBlurStuff()
    {
			_vertexDecl =
				new VertexDeclaration(_dev, VertexPositionTexture.VertexElements);
			_verts = new VertexPositionTexture[6];
			_verts[0] = new VertexPositionTexture(new Vector3(0, 0, 0), new Vector2(1, 1));
			_verts[1] = new VertexPositionTexture(new Vector3(0, 0, 0), new Vector2(0, 1));
			_verts[2] = new VertexPositionTexture(new Vector3(0, 0, 0), new Vector2(0, 0));
			_verts[3] = new VertexPositionTexture(new Vector3(0, 0, 0), new Vector2(1, 0));
			_ib = new short[] { 0,1,2,2,3,0 };
			_verts[0].Position.X = 1;
			_verts[0].Position.Y = -1;
			_verts[1].Position.X = -1;
			_verts[1].Position.Y = -1;
			_verts[2].Position.X = -1;
			_verts[2].Position.Y = 1;
			_verts[3].Position.X = 1;
			_verts[3].Position.Y = 1;
    }

      /// <summary>
      /// Applies one gaussian blur pass to a given shadow texture
      /// </summary>
      /// <param name="blurTexture">Texture to blur</param>
      /// <param name="sampleOffsets">Per-sample offsets</param>
      /// <param name="sampleWeights">Per-sample weights</param>
      public void BlurShadow(Texture2D blurTexture,
                      Vector2[] sampleOffsets,
                      float[] sampleWeights)
    {
      // Draws into whichever target the caller has bound, after clearing it to white.
      _dev.VertexDeclaration = _vertexDecl;
      _dev.Clear(Color.White);

      // The arrays passed in are the 15-entry kernels filled by SetBlurParameters.
      _effect2.Parameters["sampleWeights"].SetValue(sampleWeights);
      _effect2.Parameters["sampleOffsets"].SetValue(sampleOffsets);
      _effect2.Parameters["depthMap"].SetValue(blurTexture);

      _effect2.Begin();
      _effect2.CurrentTechnique.Passes[0].Begin();
      // Four vertices and two triangles, taken from the six indices in _ib.
      _dev.DrawUserIndexedPrimitives(
       PrimitiveType.TriangleList, _verts, 0, 4, _ib, 0, 2);
      _effect2.CurrentTechnique.Passes[0].End();
      _effect2.End();
    }

    public override void Dispose()
    {
      Prelude.Dispose(ref _effect);
    }
  }
}
