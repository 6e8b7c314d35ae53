/*
 * Runs a basketball shooting game on the XNA Game loop, with the ball simulated by a JigLibX
 * physics world. Update steps through global states: a splash screen, asset loading split over
 * several frames, and a wait for Start or Enter that picks the active controller. After that,
 * UpdateAllAssets runs HUD, avatar, shot power, physics stepping and input bookkeeping in a fixed
 * order every frame. The HUD moves between menu, playing, paused and summary screens and hands
 * each match to rules for free style, timed, survivor or limited-shot play. A basket counts only
 * when the ball passes an upper point near the hoop before a lower one. Scores are kept per mode
 * and difficulty, and the global table is saved to and loaded from a storage device.
 */
#region Using Statements
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
using System;
using AvatarBasket.PhysicObjects;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;

#endregion

namespace AvatarBasket
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class AvatarBasket : Microsoft.Xna.Framework.Game
    {
        #region Miembros

        // objetos generales
        private cEstadosGlobales estadosGlobales = cEstadosGlobales.eg_logoGarvovik;
        /// <summary>
        /// Current step of the staged load in LoadAssets. It advances one step per call, so each
        /// frame loads one group of assets and the loading text can change between groups.
        /// </summary>
        private cEstadosDeCarga estadosDeCarga = cEstadosDeCarga.l_scene;
        private GraphicsDeviceManager graphics;
        /// <summary>
        /// A ContentManager separate from the base Content property. Its root directory is never
        /// set, so LoadScene loads the physics meshes through it with paths starting with
        /// "content/". UnloadContent unloads it, while sprites and textures go through the base
        /// Content rooted at "Content".
        /// </summary>
        private ContentManager content;
        private SpriteBatch spriteBatch;
        /// <summary>
        /// Input snapshot for the current frame. UpdateHUD and UpdateAvatar overwrite it with the
        /// neutral states to swallow a press, so later steps in the same frame see nothing pressed.
        /// </summary>
        private GamePadState gamepadState;
        private KeyboardState keyState;
        /// <summary>
        /// Default state with no keys down. It is assigned over keyState to consume keyboard input
        /// for the rest of the frame.
        /// </summary>
        private KeyboardState keyNeutralState = new KeyboardState();

        private MouseState mouseState;
        /// <summary>
        /// Controller state from the previous frame, copied at the end of UpdateBasicsB. A shot is
        /// released on the frame X reads released now but pressed here. If the HUD neutralised
        /// input, this copy is neutral too.
        /// </summary>
        private GamePadState gamepadLastState;
        private KeyboardState keyLastState;
        private GamePadState gamepadNeutralState = new GamePadState();
        /// <summary>
        /// Holds one music track per stage, in the same order as listaEscenarios. UpdateMusicas
        /// indexes it with indiceEscenarioActual, so both lists must stay the same length.
        /// </summary>
        private List<cSound> listaMusicas = new List<cSound>();
        
        /// <summary>
        /// Blur effect whose depth is pulled in while a shot is charging and pushed back otherwise
        /// (UpdatePowerIncreaser). It is applied at the end of DrawAssets.
        /// </summary>
        DepthOfField depthOfField;
        /// <summary>
        /// Number of rows in both score tables and the number of playable modes. The fifth
        /// cTipoPartida value, t_exit, has no row.
        /// </summary>
        private const int NUM_MODOSDEJUEGO = 4;
        /// <summary>
        /// Number of columns in the score tables, one per cDificultad value from 0 to 4. It also
        /// sets how many difficulty textures LoadHUD loads.
        /// </summary>
        private const int NUM_DIFICULTADES = 5;
        SoundManager soundManager;
        /// <summary>
        /// Created only once a player presses Start or Enter, so the storage prompt goes to that
        /// controller. It stays null until then, and every save and load path checks for that.
        /// </summary>
        private StorageDeviceManager deviceManager;
        private PlayerIndex indiceJugadorActivo = PlayerIndex.One;
        /// <summary>
        /// Set when the title screen accepts Start or Enter. Until then UpdateAvatar does not call
        /// avatar.Update, so the avatar stays idle behind the title.
        /// </summary>
        private bool startApretadoEIndiceSeleccionado = false;
        /// <summary>
        /// Best score per mode and difficulty. It is written to the save file and read back from
        /// it, and it is raised whenever the matching local score passes it.
        /// </summary>
        private int[,] highScoreGlobal = new int[NUM_MODOSDEJUEGO, NUM_DIFICULTADES];
        /// <summary>
        /// Score gathered in this session per mode and difficulty. Each basket adds ten times its
        /// distance. After the constructor nothing here resets it, so it keeps growing across
        /// matches.
        /// </summary>
        private float[,] highScoreLocal = new float[NUM_MODOSDEJUEGO, NUM_DIFICULTADES];
        /// <summary>
        /// Mode page shown on the ranking panel. It wraps within 0 to NUM_MODOSDEJUEGO - 1 while B
        /// is held.
        /// </summary>
        private int indicePaginaEstadisticasEnBaseAModoDeJuego = 0;
        // sonidos
        private cSound sonidoTiempoAcabandose;
        private cSound sonidoBalonRebotando;
        private cSound sonidoCambioSeleccion;
        private cSound sonidoFinDePartida;
        private cSound sonidoInicioDePartida;
        private cSound sonidoLanzamientoBola;
        /// <summary>
        /// Both basket sounds load the same "canasta" cue. InformarAPartidaDeNuevaCanasta picks one
        /// of the two at random, so back-to-back baskets can each start their own instance.
        /// </summary>
        private cSound sonidoCanastaA;
        private cSound sonidoCanastaB;
        private cSound sonidoError;
        
        // temporizadores
        private cTimer temporizadorPartida = new cTimer();
        /// <summary>
        /// Cooldown after any menu action. A held stick or button then changes the selection once
        /// per cooldown instead of on every frame.
        /// </summary>
        private float tiempoEntreAccionesDeMenus = 0.25f;
        private cTimer temporizadorEntreAccionesDeMenus = new cTimer();
        /// <summary>
        /// Delay set on every release and throw. On Very Easy, HayQueMoverseOEsperar blocks
        /// charging until it runs out.
        /// </summary>
        private float tiempoEsperaParaNuevoTiro = 0.5f;
        private cTimer temporizadorEsperaParaNuevoTiro = new cTimer();
        /// <summary>
        /// Set to 1 on every frame X charges a shot. UpdateVibracionMando raises the rumble while
        /// this timer is running and lowers it once the timer reaches zero.
        /// </summary>
        private cTimer temporizadorVibracionMando = new cTimer();
        private cTimer temporizadorParpadeo = new cTimer();
        /// <summary>
        /// Short delay on the splash screen before loading starts (eg_pasandoACargar).
        /// </summary>
        private cTimer temporizadorLogoGarvovik = new cTimer();
        private cTimer temporizadorFondoTiempoExtra = new cTimer();
        private cTimer temporizadorFondoTirosExtra = new cTimer();
        /// <summary>
        /// Set when a mode locked in trial is chosen. While it runs, the locked-in-trial notice
        /// fades in.
        /// </summary>
        private cTimer temporizadorActivarMensajeLockedInTrial = new cTimer();
        /// <summary>
        /// Grace delay of 4 between a match running out of time or shots and the summary screen.
        /// Each mode handler holds it at 4 while the match is still live.
        /// </summary>
        private cTimer temporizadorAntesDeAcabarPartidas = new cTimer();
        /// <summary>
        /// Started by X on the trial menu. While it runs, the guest notice fades in and the
        /// purchase check is skipped. It is cleared at once if the marketplace opens.
        /// </summary>
        private cTimer temporizadorEresUnGuest = new cTimer();

        // objetos de partida
        private cTipoPartida tipoPartida = cTipoPartida.t_freeStyle;
        
        // partidaFreestyle
        private cEstadosPartidaFreeStyle estadosPartidaFreeStyle = cEstadosPartidaFreeStyle.mfe_enJuego;

        // partida2Minutes
        private cEstadosPartida2Minutes estadosPartida2Minutes = cEstadosPartida2Minutes.m2m_contadorAntesDeEmpezar;

        // partidaSurvivor
        private cEstadosPartidaSurvivor estadosPartidaSurvivor = cEstadosPartidaSurvivor.ms_contadorAntesDeEmpezar;
        
        // partidaMaster
        private cEstadosPartidaMaster estadosPartidaMaster = cEstadosPartidaMaster.mm_enJuego;
        /// <summary>
        /// Shots left in the match. Every throw lowers it, and in master mode every basket raises
        /// it. Free style, timed and survivor set it to 999999, and the stats line hides values of
        /// 9999 or more.
        /// </summary>
        private int numTirosMaximoEnPartida = 0;
        /// <summary>
        /// Throws in the current match, used only for the hit ratio in the summary.
        /// ResetearPartidas clears it.
        /// </summary>
        private int numeroVecesLanzadaLaPelotaEnPartidaActual = 0;

        // juego clave
        
        private cEstadosJuego estadosJuego = cEstadosJuego.e_menu;

        /// <summary>
        /// Every 3D entity drawn in DrawAssets. The Entity constructors receive this list, and the
        /// constructors in LoadScene are given this.scene.
        /// </summary>
        private List<Entity> scene = new List<Entity>();
        private cAvatar avatar;
        
        /// <summary>
        /// The ball that is actually drawn. UpdateAvatar copies its world matrix from balonActual's
        /// physics body each frame. Until the first throw it sits far below the scene.
        /// </summary>
        private Entity entidadBalon;
        private Model modeloBalon;
        /// <summary>
        /// Flat shadow drawn at the ball's X and Z, just above the floor, at half fading.
        /// </summary>
        private Entity sombraBalon;
        /// <summary>
        /// Physics sphere of the latest throw. NuevoTiro replaces it, after ResetScene has removed
        /// the previous one from Components. It is null before the first throw, so the
        /// ball-following code checks it.
        /// </summary>
        private PhysicObject balonActual;

        private List<cAmigoAvatar> listaAmigosAvatar = new List<cAmigoAvatar>();

	    /// <summary>
	    /// Aim direction: the avatar's facing plus valorAnguloTiro added to Y. It is rebuilt every
	    /// frame in UpdateAvatar and used for the aiming dots.
	    /// </summary>
	    private Vector3 direccionConAnguloCalculadaEnTiempoReal;
        /// <summary>
        /// Launch velocity of 2 × power × aim, recomputed every frame. It is copied into
        /// velocidadCuandoLanzamiento only on the release edge of X.
        /// </summary>
        private Vector3 velocidadLanzamientoCalculadaEnTiempoReal;

        /// <summary>
        /// Shared downward shift of 0.2 applied to the stage meshes and to the court, hoop and
        /// scenery physics meshes. The drawn and collision geometry therefore move together.
        /// </summary>
        private Vector3 offset = new Vector3(0f, -0.2f, 0f);

        /// <summary>
        /// Ball's vertical velocity on the previous frame. A change from negative to positive marks
        /// a bounce.
        /// </summary>
        private float direccionAnteriorBalon;

        private List<Entity> listaEscenarios = new List<Entity>();
        /// <summary>
        /// Water height per stage, in the same order as listaEscenarios. A value whose magnitude is
        /// 999 or more means the stage has no water.
        /// </summary>
        private List<float> listaEscenariosConAgua = new List<float>();
        private int indiceEscenarioActual = 0;

        private List<cObject2D> listaFondosEscenario = new List<cObject2D>();

		/// <summary>
		/// Ball entities reused as aiming dots. They are shown only while charging on Very Easy and
		/// parked out of sight otherwise.
		/// </summary>
		private List<Entity> listaPuntosAyudaDeTiro = new List<Entity>();

		//hud
        private cFrameRateCounter frameRateCounter = new cFrameRateCounter();
        /// <summary>
        /// Menu entries: one per mode, plus one for the exit entry.
        /// </summary>
        private List<cObject2D> listaFondosOpcion = new List<cObject2D>();
        private List<Texture2D> listaTexturasDificultad = new List<Texture2D>();
        /// <summary>
        /// Starting difficulty is Easy. Menu changes wrap within the five cDificultad values.
        /// </summary>
        private cDificultad dificultad = cDificultad.dif_facil;
        private cObject2D fondoMenu;
        private cObject2D fondoStats;
        private cObject2D fondoAnguloDeTiro;
        private cObject2D fondoPedirAyuda;
        private cObject2D fondoAyuda;
        private cObject2D fondoPedirRanking;
        private cObject2D fondoRanking;
        private cObject2D fondoPurchase;
        private cObject2D fondoVolverAMenu;
        private cObject2D fondoPause;
        private cObject2D fondoResumen;
        private cObject2D fondoDificultad;
        private cObject2D fondoTiempoExtra;
        private cObject2D fondoTirosExtra;
        private cObject2D fondoMoverse;
        private cObject2D fondoEspera;
        private cTextWriter manejadorDeTextoEstadisticasDeJuego;
        private cTextWriter manejadorDeTextoResumen;
        private cTextWriter manejadorDeTextoHighscores;
        private cTextWriter manejadorDeTextoDebug;
        
        // hud inicial
        private cObject2D logoGarvovik;
        private cObject2D fondoPressStart;
        private cObject2D fondoPressStartParpadeo;
        private cObject2D fondoInsertGamepad;
        private cObject2D fondoLockedInDemo;
        private cObject2D fondoEresUnGuest;
        /// <summary>
        /// Loading and splash text. Its fading follows the splash logo, so both disappear together.
        /// </summary>
        private cTextWriter manejadorDeTextoEstadosCarga;

        /// <summary>
        /// Upward part of the aim, kept in the range 0 to 2. The angle meter's screen position is
        /// derived from it.
        /// </summary>
        private float valorAnguloTiro = 1;
        /// <summary>
        /// Direction of the automatic sweep on Normal. It flips to -1 when the angle reaches 2 and
        /// to 1 when it reaches 0.
        /// </summary>
        private int direccionAnguloTiro = 1;
        /// <summary>
        /// Rumble strength sent to the active controller, clamped to 0 to 0.2.
        /// </summary>
        private float factorVibracion = 0f;

        /// <summary>
        /// Two checkpoints on the hoop axis, the upper one at Y 16.5 and the lower one 2 below it.
        /// UpdateAvatar registers the ball when it comes within 1.3 of either point.
        /// </summary>
        private Vector3 posicionDeteccionSuperior;
        private Vector3 posicionDeteccionInferior;
        private bool detectorSuperiorDetectado = false;
        private bool detectorInferiorDetectado = false;
        /// <summary>
        /// Shot charge. It starts at 1, grows while X is held, is capped at maxPowerAcumulation and
        /// returns to 1 on release. A release only throws if the charge is above 1.
        /// </summary>
        private float PowerAcumulation = 1;
        private const float maxPowerAcumulation = 27;

        /// <summary>
        /// Cleared when the ball reaches the lower checkpoint before the upper one, and again right
        /// after a basket scores, so one throw scores at most once. ResetScene sets it again for
        /// the next ball.
        /// </summary>
        private bool canastaCuantificable = true;
        /// <summary>
        /// Score distance of the last basket: half the straight distance from the launch point to
        /// the upper checkpoint, truncated to an integer.
        /// </summary>
        private int distanciaUltimaCanasta = 0;
        private int numCanastas = 0;


        /// <summary>
        /// Avatar position at the last release. It starts far away, so the first shot is never
        /// blocked. On difficulties other than Very Easy, standing exactly here blocks the next
        /// shot.
        /// </summary>
        private Vector3 posicionCuandoLanzamiento = new Vector3(99999, 99999, 99999);
        /// <summary>
        /// Launch velocity captured at release. It is applied to the new sphere once the avatar
        /// reports the ball as thrown.
        /// </summary>
        private Vector3 velocidadCuandoLanzamiento = Vector3.Zero;
        /// <summary>
        /// Spawn point of the latest ball, set by NuevoTiro and used for the basket distance.
        /// </summary>
        private Vector3 posicionUltimoLanzamiento = Vector3.Zero;

        private float lastPositionY;
        
        private System.Random random = new System.Random();

        // debug
        private float tiempoParaPeticionDeSeleccionDeDispositivo = 999999;
        /// <summary>
        /// True until saved scores have been read once. UpdateSaveGameManager clears it after the
        /// first load attempt with a connected device, even if that attempt failed inside
        /// GetSavedData.
        /// </summary>
        private bool GameLoadRequested = true;

        private JigLibX.Physics.ConstraintWorldPoint objectController = new JigLibX.Physics.ConstraintWorldPoint();
        private JigLibX.Physics.ConstraintVelocity damperController = new JigLibX.Physics.ConstraintVelocity();

        //vars
        private bool savedataDisabled;
        /// <summary>
        /// Physics world for the ball and the static meshes. It is stepped by hand in
        /// UpdatemanejadorDeTextoEstadisticasDeJuego rather than by a component.
        /// </summary>
        private JigLibX.Physics.PhysicsSystem physicSystem;
        private cSkyBox skyBox;
        private cWaterTipeA water;
        #endregion

        /// <summary>
        /// Creates the graphics manager, the separate content manager and the physics world before
        /// any device or content exists. GamerServicesComponent is registered because the Guide and
        /// SignedInGamers calls in UpdateHUD need gamer services running.
        /// </summary>
        public AvatarBasket()
        {
            graphics = new GraphicsDeviceManager(this);
            content = new ContentManager(Services);
            Content.RootDirectory = "Content";

            physicSystem = new JigLibX.Physics.PhysicsSystem();
            // Sweep-and-prune broad phase. Sweep tests check moving bodies along their motion, not
            // only at their end positions.
            physicSystem.CollisionSystem = new JigLibX.Collision.CollisionSystemSAP();
            // Lets bodies that come to rest be frozen and skipped by the solver until something
            // disturbs them.
            physicSystem.EnableFreezing = true;
            physicSystem.SolverType = JigLibX.Physics.PhysicsSystem.Solver.Normal;
            physicSystem.CollisionSystem.UseSweepTests = true;
            // Extra collision, contact and penetration-relaxation iterations per step. Resting
            // contact is then resolved over more passes.
            physicSystem.NumCollisionIterations = 8;
            physicSystem.NumContactIterations = 8;
            physicSystem.NumPenetrationRelaxtionTimesteps = 15;

			// Both score tables start at zero. GetSavedData may later fill the global one from
			// storage.
			for (int i = 0; i < NUM_MODOSDEJUEGO; i++)
            {
                for (int j = 0; j < NUM_DIFICULTADES; j++)
                {
                    highScoreGlobal[i, j] = 0;
                    highScoreLocal[i, j] = 0;
                }
            }
            // Gamer services must be added before the game runs, so that Guide and the signed-in
            // gamer list are available in Update.
            Components.Add(new GamerServicesComponent(this));
			
		}

		/// <summary>
		/// Allows the game to perform any initialization it needs to before starting to run.
		/// This is where it can query for any required services and load any non-graphic
		/// related content.  Calling base.Initialize will enumerate through any components
		/// and initialize them as well.
		/// </summary>
		protected override void Initialize()
		{
			// Requests a 1280×720 back buffer with shader model 3.0, vsync, 24-bit depth with
			// stencil and multisampling. The requests take effect when ApplyChanges runs below.
			graphics.PreferredBackBufferWidth = 1280;
			graphics.PreferredBackBufferHeight = 720;
			graphics.MinimumVertexShaderProfile = ShaderProfile.VS_3_0;
			graphics.MinimumPixelShaderProfile = ShaderProfile.PS_3_0;
			graphics.SynchronizeWithVerticalRetrace = true;
			graphics.PreferredDepthStencilFormat = DepthFormat.Depth24Stencil8;
			graphics.PreferMultiSampling = true;
			graphics.GraphicsDevice.RenderState.MultiSampleAntiAlias = true;
			graphics.GraphicsDevice.PresentationParameters.MultiSampleType = MultiSampleType.FourSamples;
			graphics.GraphicsDevice.PresentationParameters.MultiSampleQuality = 4;
			// Anisotropic filtering on sampler 0 at the highest level set here (16), with linear
			// mip blending.
			GraphicsDevice.SamplerStates[0].MinFilter = TextureFilter.Anisotropic;
			GraphicsDevice.SamplerStates[0].MagFilter = TextureFilter.Anisotropic;
			GraphicsDevice.SamplerStates[0].MipFilter = TextureFilter.Linear;
			GraphicsDevice.SamplerStates[0].MaxAnisotropy = 16;
			graphics.ApplyChanges();
			base.Initialize();
		}

        /// <summary>
        /// Forwards to the avatar's camera. The avatar is created only in LoadAvatars, so reading
        /// this earlier throws NullReferenceException.
        /// </summary>
        public Matrix CameraView
        {
            get { return avatar.CameraView; }
        }

        public Matrix CameraProjection
        {
            get 
            {
                return avatar.CameraProjection;
            }
        }

        /// <summary>
        /// Unloads the separate content manager, which holds the physics meshes, before the base
        /// unload.
        /// </summary>
        protected override void UnloadContent()
        {
            content.Unload();
            base.UnloadContent();
        }

        /// <summary>
        /// Converts degrees to radians as 2·deg·π/360. For example, 90 gives π/2 and 180 gives π.
        /// </summary>
        private float GetRadians(float degree)
        {
            return (2 * degree * (float)Math.PI) / 360.0f;
        } 

        #region salvar partida
        /// <summary>
        /// Event raised when the Device in use by the DeviceManager is
        /// disconnected.
        /// </summary>
        private void DeviceDisconnected(object sender, StorageDeviceEventArgs e)
        {
            // Both storage handlers answer with the same Force response, so a disconnected device
            // and a cancelled picker are handled the same way.
            e.EventResponse = StorageDeviceSelectorEventResponse.Force;
        }

        /// <summary>
        /// This is a event handler called when the user cancels the disk picker
        /// </summary>
        private void DeviceSelectorCanceled(object sender, StorageDeviceEventArgs e)
        {
            e.EventResponse = StorageDeviceSelectorEventResponse.Force;
        }

        //This function will be called whenever the game closes.
        protected override void OnExiting(Object sender, EventArgs args)
        {
            // Saves the global scores one last time when a connected device is present. Any
            // exception is swallowed, so base.OnExiting always runs.
            try
            {
                if (!savedataDisabled && deviceManager != null  && deviceManager.Device  != null  && deviceManager.Device.IsConnected)
                    SaveGameData();
            }
            catch
            {
            }
            base.OnExiting(sender, args);

        }

        /// <summary>
        /// Reads 20 Int32 values (4 modes × 5 difficulties) into highScoreGlobal in the same order
        /// SaveGameData writes them. A missing file leaves the zeros in place, and any exception is
        /// swallowed, possibly after some cells were already filled.
        /// </summary>
        private void GetSavedData()
        {
            try
            {
                if (!savedataDisabled && deviceManager != null && deviceManager.Device != null && deviceManager.Device.IsConnected)
                {
                    // Open a storage container.
                    using (StorageContainer container = deviceManager.Device.OpenContainer("AvatarBasketBallContainer"))
                    {
                        // The container and file names must match those in SaveGameData, or saved
                        // scores are never found.
                        string filename = Path.Combine(container.Path,  "GameData.sav");
                        // Check to see whether the save exists.
                        if (!File.Exists(filename))
                        {
                            // If not, we're done.
                            return;
                        }

                        // Open the file.
                        using (FileStream stream = new FileStream(filename, FileMode.Open))
                        {
                            // Read the data from the file.
                            using (BinaryReader reader = new BinaryReader(stream))
                            {
                                // Mode-major order: [0,0] to [0,4], then [1,0], and so on.
                                // Changing either constant changes the file layout and how older
                                // save files are read.
                                for (int i = 0; i < NUM_MODOSDEJUEGO; i++)
                                {
                                    for (int j = 0; j < NUM_DIFICULTADES; j++)
                                    {
                                        // The device is checked again before each value. If it
                                        // disconnects partway through, the remaining cells keep
                                        // their current values.
                                        if (deviceManager != null && deviceManager.Device != null && deviceManager.Device.IsConnected)
                                            highScoreGlobal[i,j] = reader.ReadInt32();                        
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// FileMode.Create replaces any earlier save. The table is written in the same mode-major
        /// order GetSavedData reads, so both loops must change together.
        /// </summary>
        private void SaveGameData()
        {
            try
            {
                if (!savedataDisabled && deviceManager != null && deviceManager.Device != null && deviceManager.Device.IsConnected)
                {
                    // Open a storage container.
                    using (StorageContainer container = deviceManager.Device.OpenContainer("AvatarBasketBallContainer"))
                    {
                        string filename = Path.Combine(container.Path, 
                            "GameData.sav");
                        if (deviceManager != null && deviceManager.Device != null && deviceManager.Device.IsConnected)
                        {
                            // Create the file.
                            using (FileStream stream = new FileStream(filename, FileMode.Create))
                            {
                                // Write the data to the file.
                                using (BinaryWriter writer = new BinaryWriter(stream))
                                {
                                    for (int i = 0; i < NUM_MODOSDEJUEGO; i++)
                                    {
                                        for (int j = 0; j < NUM_DIFICULTADES; j++)
                                        {
                                            // If the device drops during the write, the remaining
                                            // cells are skipped and the file holds fewer values.
                                            if (deviceManager != null && deviceManager.Device != null && deviceManager.Device.IsConnected)
                                                writer.Write(highScoreGlobal[i,j]);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Called every frame from UpdateAllAssets. It tries the load on the first frame a
        /// connected device is available, then turns itself off through GameLoadRequested.
        /// </summary>
        private void UpdateSaveGameManager(GameTime gameTime)
        {
            try
            {
                if (!savedataDisabled && GameLoadRequested && deviceManager != null && deviceManager.Device != null && deviceManager.Device.IsConnected)
                {
                    GetSavedData();
                    GameLoadRequested = false;
                }
            }
            catch
            {
            }
        }
        #endregion
        #region Update and Draw
        /// <summary>
        /// Hacer sonar la musica
        /// </summary>
        private void UpdateMusicas()
        {
            // Restarts the current stage's track whenever it is not playing, stopping every other
            // track first. This loops the track and also switches music after a stage change,
            // since the new index's track is not yet playing.
            if (!listaMusicas[indiceEscenarioActual].IsPlaying())
            {
                for (int i = 0; i < listaMusicas.Count; i++)
                {
                    listaMusicas[i].Stop();
                }
                listaMusicas[indiceEscenarioActual].RestartAndPlay();
            }
        }

        /// <summary>
        /// Reports whether a new shot is blocked. On Very Easy the block lasts while the post-throw
        /// wait timer runs. On every other difficulty it holds while the avatar stands at exactly
        /// the Vector3 where the last shot was released, so the player must move between shots.
        /// </summary>
        private bool HayQueMoverseOEsperar()
        {
            bool retorno = false;

            if (dificultad == cDificultad.dif_muyFacil)
            {
                retorno = !(temporizadorEsperaParaNuevoTiro.GetZero());
            }
            else
            {
                if (posicionCuandoLanzamiento == avatar.AvatarPosition)
                {
                    retorno = true;
                }
            }

            return retorno;
        }

        /// <summary>
        /// Metodo que se encarga de hacer crecer la fuerza
        /// </summary>
        /// <param name="gameTime"></param>
        private void UpdatePowerIncreaser(GameTime gameTime)
        {
            // While X is held and shooting is allowed, power grows by elapsed ms / 40. For
            // example, a 16 ms frame adds 0.4, so going from 1 to the cap of 27 takes about 1040
            // ms of holding. A blocked press plays the error sound once and sets click so a hint
            // panel fades in.
            bool powerAcumulationActivada = false;
            bool click = false;
            // si el avatar puede lanzar otra pelota
            if (avatar.SePuedeLanzarOtra && gamepadState.Buttons.X == ButtonState.Pressed)
            {
                if (!HayQueMoverseOEsperar())
                {
                    // The depth-of-field value falls while charging and rises again at the same
                    // rate once charging stops.
                    depthOfField.DecrementarDepth(2 * gameTime.ElapsedGameTime.Milliseconds);
                    PowerAcumulation += (float)(gameTime.ElapsedGameTime.Milliseconds) / 40;

                    if (PowerAcumulation > maxPowerAcumulation)
                        PowerAcumulation = maxPowerAcumulation;
                    // Holding the rumble timer at 1 on every charging frame keeps it from running
                    // out until the charge ends.
                    temporizadorVibracionMando.ActualTime = 1;

                    powerAcumulationActivada = true;
                }
                else
                {
                    if (!sonidoError.IsPlaying())
                        sonidoError.RestartAndPlay();
                    click = true;
                    depthOfField.IncrementarDepth(2 * gameTime.ElapsedGameTime.Milliseconds);
                }
            }
            else
                depthOfField.IncrementarDepth(2 * gameTime.ElapsedGameTime.Milliseconds);

            #region fondo de ayuda
            // Hint panel: the "move" hint on most difficulties and the "wait" hint on Very Easy,
            // matching the two blocking rules in HayQueMoverseOEsperar. It fades out twice as fast
            // as it fades in.
            if (click)
            {
                if (dificultad != cDificultad.dif_muyFacil)
                    fondoMoverse.IncrementarFading(gameTime.ElapsedGameTime.Milliseconds);
                else
                    fondoEspera.IncrementarFading(gameTime.ElapsedGameTime.Milliseconds);

            }
            else
                if (dificultad != cDificultad.dif_muyFacil)
                    fondoMoverse.DecrementarFading(2*gameTime.ElapsedGameTime.Milliseconds);
                else
                    fondoEspera.DecrementarFading(2 * gameTime.ElapsedGameTime.Milliseconds);
            #endregion

			// The aiming dots appear only on Very Easy. Other difficulties clear the flag even
			// while charging.
			if (dificultad != cDificultad.dif_muyFacil)
				powerAcumulationActivada = false;

			// puntos de ayuda
			if (powerAcumulationActivada)
			{
				Vector3 pointA;
				Vector3 pointB;
				float distAB;
				float spaceX;
				// Each dot step adds π/22 to the sine, so the lift runs over half a sine period
				// and peaks at the middle dot.
				float radians = MathHelper.Pi / listaPuntosAyudaDeTiro.Count;

				// The arc starts 2.5 ahead of the avatar and 5 up. Its length is (6 + 4·power/27)
				// times the aim vector, so at full power (27) it reaches 10 times the aim. Dot i
				// also drops 0.3·i. For example, dot 11 gets +1 from the sine and -3.3 from the
				// drop.
				pointA = avatar.AvatarPosition + (2.5f) * avatar.Direction + 5 * Vector3.Up;
				pointB = pointA + (6 + 4*(this.PowerAcumulation/AvatarBasket.maxPowerAcumulation)) * this.direccionConAnguloCalculadaEnTiempoReal;
				distAB = Vector3.Distance(pointA, pointB);
				spaceX = distAB / listaPuntosAyudaDeTiro.Count;
				for (int i = 0; i < listaPuntosAyudaDeTiro.Count; i++)
				{
					listaPuntosAyudaDeTiro[i].Fading = 1;
					listaPuntosAyudaDeTiro[i].Position = pointA 
						+ this.direccionConAnguloCalculadaEnTiempoReal * i * spaceX
						+ (float)System.Math.Sin(i * radians) * Vector3.Up - Vector3.Up * .3f * i;
				}
			}
			else
				for (int i = 0; i < listaPuntosAyudaDeTiro.Count; i++)
				{
					// Hidden dots are parked far above the scene and faded out, so they are
					// neither seen nor near the play area.
					listaPuntosAyudaDeTiro[i].Position = 999999 * Vector3.Up;
					listaPuntosAyudaDeTiro[i].Fading = 0;
				}		
		}

        /// <summary>
        /// Builds the stats line and, unless the exit entry is selected, also steps the physics
        /// world. The step is the frame time capped at 1/60 s, so a 25 ms frame integrates only
        /// 16.67 ms and the simulation slows down instead of taking large steps. The frame counter
        /// updates in every case.
        /// </summary>
        private void UpdatemanejadorDeTextoEstadisticasDeJuego(GameTime gameTime)
        {
            if (tipoPartida != cTipoPartida.t_exit)
            {
                string stringPartida = "";
                string stringTirosTotales;

                // Values of 9999 or more stand for "unlimited" (ActivarPartidaActual uses 999999),
                // so the time or shot count is left off the line.
                if (this.temporizadorPartida.ActualTime < 9999)
                    stringPartida = "    Left Time: " + ((int)this.temporizadorPartida.ActualTime).ToString();

                stringTirosTotales = "";
                if (this.numTirosMaximoEnPartida < 9999)
                {
                    // Each throw lowers the shot count even after it reaches zero, so negative
                    // values are shown as 0.
                    if (numTirosMaximoEnPartida < 0)
                        stringTirosTotales = "   Left shoots: " + 0;
                    else
                        stringTirosTotales = "   Left shoots: " + numTirosMaximoEnPartida.ToString();
                }
                
                manejadorDeTextoEstadisticasDeJuego.Text = "You made " + numCanastas.ToString()
                        + " baskets    Distance of the last basket: " + distanciaUltimaCanasta.ToString()
                        + "\nGlobal HighScore: " + highScoreGlobal[(int)tipoPartida, (int)dificultad].ToString()
                        + "    Local HighScore: " + ((int)highScoreLocal[(int)tipoPartida, (int)dificultad]).ToString() + stringPartida + stringTirosTotales;

                // GameTime ticks are 100 ns, so dividing by 10,000,000 gives seconds.
                float steep = gameTime.ElapsedGameTime.Ticks / 10000000f;
				if (steep < 0.0166666678f)
                    physicSystem.Integrate(steep);
                else
                    physicSystem.Integrate(0.0166666678f);
            }

			frameRateCounter.Update(gameTime);
        }

        /// <summary>
        /// First step of each frame. It empties the texts that are rebuilt later in the frame (the
        /// high-score text is built with +=, so it must start empty here). Live input is read only
        /// when updateInputSate is true; before play starts the previous snapshot is reused. It
        /// also ticks the post-throw timer and exits on Escape.
        /// </summary>
        private void UpdateBasicsA(GameTime gameTime, bool updateInputSate)
        {
            manejadorDeTextoEstadisticasDeJuego.Text = "";
            manejadorDeTextoResumen.Text = "";
            manejadorDeTextoHighscores.Text = "";
            manejadorDeTextoDebug.Text = "";

            if (updateInputSate)
            {
                this.gamepadState = GamePad.GetState(indiceJugadorActivo);
                this.keyState = Keyboard.GetState();
                this.mouseState = Mouse.GetState();
            }

            temporizadorEsperaParaNuevoTiro.Update(gameTime);


            if (keyState.IsKeyDown(Keys.Escape))
                this.Exit();
        }

        /// <summary>
        /// Last shared step of the frame. It updates the spectators (given the drawn ball's
        /// position), the sky and the water. It must run after UpdateAvatar, because it stores this
        /// frame's input as the last state and then calls base.Update so that registered
        /// components, including physics objects and the storage manager, update.
        /// </summary>
        private void UpdateBasicsB(GameTime gameTime)
        {
            for (int i = 0; i < listaAmigosAvatar.Count; i++)
                listaAmigosAvatar[i].Update(gameTime, avatar, entidadBalon.LocalWorld.Translation);


            skyBox.Update(gameTime, avatar);

            water.Update(gameTime.ElapsedGameTime.Milliseconds);
            
            #region Actualizar controles antiguos y las físicas
            gamepadLastState = gamepadState;
            keyLastState = keyState;
            base.Update(gameTime);
            #endregion
        }

        /// <summary>
        /// Label for each difficulty. Any value outside the five cases gives an empty string.
        /// </summary>
        private string GetDificultadActualEnString(cDificultad dif)
        {
            switch (dif)
            {
                case cDificultad.dif_muyFacil:
                    return "Very Easy";
                case cDificultad.dif_facil:
                    return "Easy";
                case cDificultad.dif_normal:
                    return "Normal";
                case cDificultad.dif_dificil:
                    return "Hard";
                case cDificultad.dif_locura:
                    return "Impossible";
            }

            return "";
        }

        /// <summary>
        /// Label for each playable mode. t_exit has no case and gives an empty string.
        /// </summary>
        private string GetTipoPartidaActualEnString(cTipoPartida partida)
        {
            switch (partida)
            {
                case cTipoPartida.t_freeStyle:
                    return "FreeStyle";
                case cTipoPartida.t_2Minutes:
                    return "2Minutes";
                case cTipoPartida.t_survivor:
                    return "Survivor";
                case cTipoPartida.t_master:
                    return "Master";
            }

            return "";
        }

        /// <summary>
        /// Rebuilds the summary only while its panel is visible at all, and matches the text's
        /// fading to the panel. Example: 7 baskets from 20 throws gives a ratio of 100·7/20 = 35.
        /// The guard avoids a division by zero when nothing was thrown.
        /// </summary>
        private void UpdateResumen(GameTime gameTime)
        {
            if (fondoResumen.Fading > 0)
            {
                float averageRatio = 0;
                if (numeroVecesLanzadaLaPelotaEnPartidaActual > 0)
                {
                    averageRatio = (100f * this.numCanastas) / numeroVecesLanzadaLaPelotaEnPartidaActual;
                }
                manejadorDeTextoResumen.Text = "You shoot " + numeroVecesLanzadaLaPelotaEnPartidaActual.ToString() + " times."
                    + "\nYou made " + numCanastas.ToString() + " baskets."
                    + "\nThe average ratio is " + averageRatio.ToString() + "%"
                    + "\nThe highest distance is " + distanciaUltimaCanasta.ToString()
                    + "\n\nYour local higscore in " + this.GetTipoPartidaActualEnString(tipoPartida)
                    + "\nand " + this.GetDificultadActualEnString(dificultad) + " mode is " + highScoreLocal[(int)tipoPartida, (int)dificultad].ToString()
                    + "\n\nYour global highscore is " + highScoreGlobal[(int)tipoPartida, (int)dificultad].ToString() + "\n";
            }

            manejadorDeTextoResumen.Fading = fondoResumen.Fading;
        }

        /// <summary>
        /// Appends one page to the ranking text: the mode chosen by
        /// indicePaginaEstadisticasEnBaseAModoDeJuego, followed by the local and global score for
        /// each of the five difficulties. It relies on UpdateBasicsA having emptied the text
        /// earlier in the same frame.
        /// </summary>
        private void UpdateHighscores(GameTime gameTime)
        {
            if (fondoRanking.Fading > 0)
            {
                switch (indicePaginaEstadisticasEnBaseAModoDeJuego)
                {
                    case 0:
                        manejadorDeTextoHighscores.C1 = Color.Black;
                        manejadorDeTextoHighscores.C2 = Color.Gray;
                        break;
                    case 1:
                        manejadorDeTextoHighscores.C1 = Color.Black;
                        manejadorDeTextoHighscores.C2 = Color.Blue;
                        break;
                    case 2:
                        manejadorDeTextoHighscores.C1 = Color.Black;
                        manejadorDeTextoHighscores.C2 = Color.Brown;
                        break;
                    case 3:
                        manejadorDeTextoHighscores.C1 = Color.Black;
                        manejadorDeTextoHighscores.C2 = Color.Yellow;
                        break;
                    case 4:
                        manejadorDeTextoHighscores.C1 = Color.Black;
                        manejadorDeTextoHighscores.C2 = Color.Red;
                        break;
                }

                manejadorDeTextoHighscores.C1 = Color.Black;
                manejadorDeTextoHighscores.C2 = Color.Black;

                manejadorDeTextoHighscores.Text += GetTipoPartidaActualEnString((cTipoPartida)indicePaginaEstadisticasEnBaseAModoDeJuego) + "\n\n";
                for (int i = 0; i < NUM_DIFICULTADES; i++)
                {
                    manejadorDeTextoHighscores.Text += "     " + this.GetDificultadActualEnString((cDificultad)i).ToString() + "-> ";
                    manejadorDeTextoHighscores.Text += " Local: " + highScoreLocal[indicePaginaEstadisticasEnBaseAModoDeJuego, i].ToString();
                    manejadorDeTextoHighscores.Text += " // Global: " + highScoreGlobal[indicePaginaEstadisticasEnBaseAModoDeJuego, i].ToString() + "\n\n";
                }
            }

            manejadorDeTextoHighscores.Fading = fondoRanking.Fading;
        }

        /// <summary>
        /// While the rumble timer runs, strength rises by ms/1000, reaching the 0.2 cap after 200
        /// ms. Once the timer has expired it falls by ms/400, going from 0.2 to 0 in 80 ms. The
        /// timer is ticked only while running, and the value is sent to the active controller every
        /// frame.
        /// </summary>
        private void UpdateVibracionMando(GameTime gameTime)
        {
            if (this.temporizadorVibracionMando.GetZero())
            {
                factorVibracion -= (float)(gameTime.ElapsedGameTime.Milliseconds) / 400.0f;
            }
            else
            {
                factorVibracion += (float)(gameTime.ElapsedGameTime.Milliseconds) / 1000.0f;
                temporizadorVibracionMando.Update(gameTime);
            }
            if (factorVibracion > .2f)
                factorVibracion = .2f;
            if (factorVibracion < 0)
                factorVibracion = 0;
            GamePad.SetVibration(indiceJugadorActivo, factorVibracion, factorVibracion);
        }

        /// <summary>
        /// The order matters. Input comes first. The HUD runs before the avatar, so a press
        /// swallowed by help or ranking never reaches the shot logic. The avatar runs before power,
        /// so the aim is current for the dots. Physics steps next. UpdateBasicsB then stores the
        /// last input. The summary and ranking texts come after the HUD has set their panels'
        /// fading.
        /// </summary>
        private void UpdateAllAssets(GameTime gameTime, bool updateInputSate)
        {
            UpdateBasicsA(gameTime, updateInputSate);
            UpdateSaveGameManager(gameTime);
            UpdateHUD(gameTime);
            UpdateAvatar(gameTime);
            UpdatePowerIncreaser(gameTime);
            UpdatemanejadorDeTextoEstadisticasDeJuego(gameTime);
            UpdateBasicsB(gameTime);
            UpdateResumen(gameTime);
            UpdateHighscores(gameTime);
            UpdateMusicas();
            UpdateVibracionMando(gameTime);
        }

        /// <summary>
        /// Called once, when Start or Enter selects the player. It registers the storage manager as
        /// a component so base.Update drives it, hooks both handlers, then asks that player to
        /// choose a device. Scores load later in UpdateSaveGameManager once a device is connected.
        /// </summary>
        private void ActivarDeviceManager()
        {
            deviceManager = new StorageDeviceManager(this, indiceJugadorActivo);
            Components.Add(deviceManager);
            deviceManager.DeviceSelectorCanceled += new EventHandler<StorageDeviceEventArgs>(DeviceSelectorCanceled);
            deviceManager.DeviceDisconnected += new EventHandler<StorageDeviceEventArgs>(DeviceDisconnected);
            deviceManager.PromptForDevice();
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // The whole frame is inside a catch-all, so an exception anywhere silently skips the
            // rest of that frame and the next frame runs again from the current state.
            try
            {
                switch (estadosGlobales)
                {
                    // First frame only. It creates the splash, press-start sprites and loading
                    // text needed before any other asset exists, starts the splash delay and moves
                    // straight on.
                    case cEstadosGlobales.eg_logoGarvovik:
                        logoGarvovik = new cObject2D(this, "logoGarvovik",
                                                                new Vector2(512, -384),
                                                                new Vector2(1024, 768));
                        logoGarvovik.Fading = 1;

                        this.fondoPressStart = new cObject2D(this, "fondoPressStart",
                                                                new Vector2(512, -384),
                                                                new Vector2(1024, 768));
                        fondoPressStart.Fading = 1;

                        this.fondoPressStartParpadeo = new cObject2D(this, "fondoPressStart_parpadeo",
                                                                new Vector2(512, -384),
                                                                new Vector2(1024, 768));
                        fondoPressStartParpadeo.Fading = 1;

                        this.manejadorDeTextoEstadosCarga = new cTextWriter(this, new Vector2(400, -630), cTextWriter.cSize.z_24);
                        this.manejadorDeTextoEstadosCarga.C1 = Color.White;
                        this.manejadorDeTextoEstadosCarga.C2 = Color.White;
                        manejadorDeTextoEstadosCarga.Fading = 1;
                        manejadorDeTextoEstadosCarga.Text = "LOADING... SCENE";

                        temporizadorLogoGarvovik.ActualTime = .5f;

                        estadosGlobales = cEstadosGlobales.eg_pasandoACargar;
                        break;

                    // The expiry is checked before the timer ticks, so the change to loading
                    // happens on the frame after the timer reaches zero.
                    case cEstadosGlobales.eg_pasandoACargar:
                        if (temporizadorLogoGarvovik.GetZero())
                            estadosGlobales = cEstadosGlobales.eg_cargando;
                        temporizadorLogoGarvovik.Update(gameTime);
                        break;
                    // LoadAssets does one step per call and returns true only on the fifth call
                    // (scene, music, HUD, avatars, then finished). Loading therefore spans five
                    // frames and Draw shows each step's text.
                    case cEstadosGlobales.eg_cargando:
                        if (this.LoadAssets())
                            estadosGlobales = cEstadosGlobales.eg_pidiendoPressStart;
                        break;

                    // Fades the splash out while press-start blinks, swapping its two sprites
                    // every 0.4. Start and Enter are accepted only after the splash has fully
                    // faded.
                    case cEstadosGlobales.eg_pidiendoPressStart:
                        logoGarvovik.DecrementarFading(2 * gameTime.ElapsedGameTime.Milliseconds);
                        manejadorDeTextoEstadosCarga.Fading = logoGarvovik.Fading;

                        if (temporizadorParpadeo.GetZero())
                        {
                            temporizadorParpadeo.ActualTime = .4f;
                            if (fondoPressStart.Fading >= 1)
                            {
                                fondoPressStartParpadeo.Fading = 1;
                                fondoPressStart.Fading = 0;
                            }
                            else
                            {
                                fondoPressStartParpadeo.Fading = 0;
                                fondoPressStart.Fading = 1;
                            }
                        }
                        temporizadorParpadeo.Update(gameTime);
                        if (logoGarvovik.Fading <= 0)
                        {
                            // Enter always selects player one. Otherwise the lowest-numbered
                            // controller with Start down becomes the active player, and setting i
                            // to 99999 ends the loop after the first match.
                            if (Keyboard.GetState().IsKeyDown(Keys.Enter))
                            {
                                indiceJugadorActivo = PlayerIndex.One;
                                startApretadoEIndiceSeleccionado = true;
                                sonidoInicioDePartida.RestartAndPlay();
                                ActivarDeviceManager();
                                estadosGlobales = cEstadosGlobales.eg_pasandoARefrescando;
                            }
                            else
                                for (int i = 0; i < 4; i++)
                                    if (GamePad.GetState((PlayerIndex)i).Buttons.Start == ButtonState.Pressed)
                                    {
                                        indiceJugadorActivo = (PlayerIndex)i;
                                        startApretadoEIndiceSeleccionado = true;
                                        ActivarDeviceManager();
                                        estadosGlobales = cEstadosGlobales.eg_pasandoARefrescando;
                                        sonidoInicioDePartida.RestartAndPlay();
                                        i = 99999;
                                    }
                        }
                        // The world already runs behind the title, but with input not refreshed.
                        // The avatar stays idle until a player is chosen.
                        UpdateAllAssets(gameTime, false);
                        break;

                    // Fades out every title sprite. Live input begins only when all three are
                    // fully transparent.
                    case cEstadosGlobales.eg_pasandoARefrescando:
                        logoGarvovik.DecrementarFading(2 * gameTime.ElapsedGameTime.Milliseconds);
                        manejadorDeTextoEstadosCarga.Fading = logoGarvovik.Fading;

                        this.fondoPressStart.DecrementarFading(2 * gameTime.ElapsedGameTime.Milliseconds);
                        this.fondoPressStartParpadeo.DecrementarFading(2 * gameTime.ElapsedGameTime.Milliseconds);

                        if (logoGarvovik.Fading <= 0 && 
                            this.fondoPressStart.Fading <= 0 &&
                            this.fondoPressStartParpadeo.Fading <= 0)
                        {
                            estadosGlobales = cEstadosGlobales.eg_refrescando;
                        }
                        UpdateAllAssets(gameTime, false);
                        break;

                    // Normal play: the full update, reading fresh input every frame.
                    case cEstadosGlobales.eg_refrescando:
                        UpdateAllAssets(gameTime, true);
                        break;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Shows only the selected stage mesh and sets up its water. Stages a to c store 999 and
        /// get no water. Stage d stores -2, so its water is enabled at Y -2. The water object must
        /// already exist, so this requires LoadContent to have run.
        /// </summary>
        private void LoadActualEscenario()
        {
            for (int i = 0; i < listaEscenarios.Count; i++)
            {
                listaEscenarios[i].Fading = 0;
            }

            water.Enable = false;
            listaEscenarios[indiceEscenarioActual].Fading = 1;
            if (System.Math.Abs(listaEscenariosConAgua[indiceEscenarioActual]) < 999)
            {
                water.Enable = true;
                water.Position = listaEscenariosConAgua[indiceEscenarioActual] * Vector3.UnitY;
            }
        }

        /// <summary>
        /// Metodo autogenerado por C#
        /// </summary>
        protected override void LoadContent()
        {
            // Runs before the first Update. It creates only what the splash and the per-frame code
            // need right away: text writers, sky, disabled water, depth of field and the sound
            // manager. The stage, sound, HUD and avatar assets are loaded later, one step per
            // frame, by LoadAssets.
            spriteBatch = new SpriteBatch(graphics.GraphicsDevice);

            this.manejadorDeTextoEstadisticasDeJuego = new cTextWriter(this, new Vector2(220, -560), cTextWriter.cSize.z_18);
            this.manejadorDeTextoEstadisticasDeJuego.C2 = Color.White;
            // The stats, summary and ranking texts start invisible. Their fading is driven later
            // by UpdateHUD and by their panels.
            manejadorDeTextoEstadisticasDeJuego.Fading = 0;
            this.manejadorDeTextoResumen = new cTextWriter(this, new Vector2(280, -200), cTextWriter.cSize.z_24);
            manejadorDeTextoResumen.Fading = 0;
            this.manejadorDeTextoHighscores = new cTextWriter(this, new Vector2(230, -195), cTextWriter.cSize.z_24);
            manejadorDeTextoHighscores.Fading = 0;
            this.manejadorDeTextoDebug = new cTextWriter(this, new Vector2(220, -370), cTextWriter.cSize.z_24);

            this.skyBox = new cSkyBox(this);
            
            this.water = new cWaterTipeA(this, new Vector3(0, -1f, 0), new Vector3(1000, 0, 1000));
            this.water.Enable = false;

            //depthOfField
            depthOfField = new DepthOfField();
            depthOfField.Initialize(this.graphics.GraphicsDevice, this.Content);

            //musicManager
            soundManager = new SoundManager();

            // Initial input snapshot. It is reused until live input starts in eg_refrescando.
            gamepadState = GamePad.GetState(indiceJugadorActivo);
            keyState = Keyboard.GetState();
            mouseState = Mouse.GetState();

            base.LoadContent();
        }
        #endregion

        /// <summary>
        /// Management for Sound
        /// </summary>
        private void LoadMusicAndSound()
        {
            // Needs listaEscenarios filled, so it runs after LoadScene. It adds one track per
            // stage, named music_<stage>_1 (the inner loop runs once), and starts the first
            // stage's track.
            for (int i = 0; i < listaEscenarios.Count; i++)
                for (int j = 0; j < 1; j++)
                    listaMusicas.Add(new cSound(soundManager, "music_" + (i + 1) + "_" + (j + 1)));
            listaMusicas[0].RestartAndPlay();
            this.sonidoTiempoAcabandose = new cSound(soundManager, "tiempoAcabandose");
            this.sonidoBalonRebotando = new cSound(soundManager, "balonRebotando");
            this.sonidoCambioSeleccion = new cSound(soundManager, "cambioSeleccion");
            this.sonidoCanastaA = new cSound(soundManager, "canasta");
            this.sonidoCanastaB = new cSound(soundManager, "canasta");
            this.sonidoFinDePartida = new cSound(soundManager, "finDePartida");
            this.sonidoInicioDePartida = new cSound(soundManager, "inicioDePartida");
            this.sonidoLanzamientoBola = new cSound(soundManager, "lanzamientoBola");
            this.sonidoError = new cSound(soundManager, "error");
        }

        /// <summary>
        /// Builds the visual entities, each added to scene by its constructor, plus invisible
        /// triangle-mesh physics components for the court, the hoop pieces and the scenery, all
        /// shifted by offset. It must run before LoadMusicAndSound and LoadHUD, which size their
        /// lists from listaEscenarios.
        /// </summary>
        private void LoadScene()
        {
			Entity skydome = new Entity(this, scene, "skydome_malla", cTipoRender.normal, true);
			skydome.Scale = 400 * Vector3.One;

            listaEscenarios.Add(new Entity(this, scene, "escenario_a", cTipoRender.lightmap, true));
            // 999 marks a stage with no water. The lists must gain one entry for each stage added.
            listaEscenariosConAgua.Add(999);
           

            listaEscenarios.Add(new Entity(this, scene, "escenario_b", cTipoRender.normal, true));
            listaEscenariosConAgua.Add(999);
            

            listaEscenarios.Add(new Entity(this, scene, "escenario_c", cTipoRender.normal, true));
            listaEscenariosConAgua.Add(999);
            

			listaEscenarios.Add(new Entity(this, scene, "escenario_d", cTipoRender.normal, true));
			listaEscenariosConAgua.Add(-2);

            // Drawn copies of the court and hoop. Collision comes from the separate hidden
            // TriangleMeshObject components below.
            Entity cancha = new Entity(this, scene, "cancha_a", cTipoRender.normal, true);
            Entity canasta = new Entity(this, scene, "canasta_a", cTipoRender.normal, true);
            
            // The court's collision mesh is raised 0.15 above the shared offset, unlike the other
            // physics meshes.
            TriangleMeshObject canchaFisica =
                    new TriangleMeshObject(this, content.Load<Model>(@"content/cancha_a"), Matrix.Identity, new Vector3(0, .15f, 0) + offset);
            // Hidden so that only the Entity versions of these meshes are drawn. They still take
            // part in the physics.
            canchaFisica.Visible = false;
            this.Components.Add(canchaFisica);

            TriangleMeshObject canastaFisica =
                    new TriangleMeshObject(this, content.Load<Model>(@"content/canasta_a"), Matrix.Identity, offset);
            canastaFisica.Visible = false;
            this.Components.Add(canastaFisica);

            TriangleMeshObject canastaRojaFisica =
                    new TriangleMeshObject(this, content.Load<Model>(@"content/canastaRed_a"), Matrix.Identity, offset);
            canastaRojaFisica.Visible = false;
            this.Components.Add(canastaRojaFisica);


            // Every stage starts faded out at the shared offset. LoadActualEscenario then shows
            // the selected one.
            for (int i = 0; i < listaEscenarios.Count; i++)
            {
                listaEscenarios[i].Fading = 0;
                listaEscenarios[i].Position = offset;
            }
            TriangleMeshObject escenarioFisica =
                    new TriangleMeshObject(this, content.Load<Model>(@"content/escenario_fisica"), Matrix.Identity, offset);
            escenarioFisica.Visible = false;
            this.Components.Add(escenarioFisica);

            this.LoadActualEscenario();

            entidadBalon = new Entity(this, scene, "balon", cTipoRender.normal, true);
            // Parked far below the scene until a throw. AutoLocalWorld is turned off and
            // UpdateAvatar sets LocalWorld from the physics body itself.
            entidadBalon.LocalWorld = Matrix.CreateTranslation(999999 * Vector3.Down);
            entidadBalon.AutoLocalWorld = false;
            modeloBalon = content.Load<Model>(@"content/balon");

            Model modeloBox = content.Load<Model>(@"content/box");
            sombraBalon = new Entity(this, scene, "plano", cTipoRender.normalAlpha, true, "sombra");
            sombraBalon.Fading = 0.5f;
            sombraBalon.AutoLocalWorld = false;

			// The checkpoints are fixed world points 2 apart vertically. The ball must reach the
			// upper point before the lower one to score.
			posicionDeteccionSuperior = new Vector3(-33.8f, 16.5f, 0);
			posicionDeteccionInferior = new Vector3(-33.8f, 14.5f, 0);
			Entity canastaSombra = new Entity(this, scene, "canastaRed_a", cTipoRender.normal, true);

			//poner los puntos de ayuda
			for (int i = 0; i < 22; i++)
                {
                    // 22 ball entities reused as aiming dots. UpdatePowerIncreaser spreads the arc
                    // over this count, so changing it changes the dot spacing.
                    listaPuntosAyudaDeTiro.Add(new Entity(this, scene, "balon", cTipoRender.normal, true));
                }
		}

		/// <summary>
		/// Creates the player avatar with its own Random, plus 19 spectators in rows on both sides
		/// of the court at Y 0.2. The spectators share this.random. The avatar must exist before
		/// any frame runs UpdateAllAssets, which loading guarantees by finishing this step first.
		/// </summary>
		private void LoadAvatars()
        {
            this.avatar = new cAvatar(this, new System.Random(), scene, soundManager);
			
            float initialY = .2f;
            this.listaAmigosAvatar.Add(new cAmigoAvatar(this, this.random, this.scene, new Vector3(1, initialY, 29), 4));
            this.listaAmigosAvatar.Add(new cAmigoAvatar(this, this.random, this.scene, new Vector3(6, initialY, 27), 4));
            this.listaAmigosAvatar.Add(new cAmigoAvatar(this, this.random, this.scene, new Vector3(-4, initialY, 32), 4));
            this.listaAmigosAvatar.Add(new cAmigoAvatar(this, this.random, this.scene, new Vector3(13, initialY, 28), 4));
            this.listaAmigosAvatar.Add(new cAmigoAvatar(this, this.random, this.scene, new Vector3(-14, initialY, 27), 4));
            this.listaAmigosAvatar.Add(new cAmigoAvatar(this, this.random, this.scene, new Vector3(-18, initialY, 29), 4));
            this.listaAmigosAvatar.Add(new cAmigoAvatar(this, this.random, this.scene, new Vector3(22, initialY, 28), 4));
            this.listaAmigosAvatar.Add(new cAmigoAvatar(this, this.random, this.scene, new Vector3(-28, initialY, 27), 4));
            this.listaAmigosAvatar.Add(new cAmigoAvatar(this, this.random, this.scene, new Vector3(0, initialY, -30), 4));
            this.listaAmigosAvatar.Add(new cAmigoAvatar(this, this.random, this.scene, new Vector3(7, initialY, -27), 4));
            this.listaAmigosAvatar.Add(new cAmigoAvatar(this, this.random, this.scene, new Vector3(-6, initialY, -27), 4));
            this.listaAmigosAvatar.Add(new cAmigoAvatar(this, this.random, this.scene, new Vector3(-11, initialY, -27), 4));
            this.listaAmigosAvatar.Add(new cAmigoAvatar(this, this.random, this.scene, new Vector3(17, initialY, -30), 4));
            this.listaAmigosAvatar.Add(new cAmigoAvatar(this, this.random, this.scene, new Vector3(-18, initialY, -27), 4));
            this.listaAmigosAvatar.Add(new cAmigoAvatar(this, this.random, this.scene, new Vector3(-22, initialY, -35), 4));
            this.listaAmigosAvatar.Add(new cAmigoAvatar(this, this.random, this.scene, new Vector3(-55, initialY, -12), 4));
            this.listaAmigosAvatar.Add(new cAmigoAvatar(this, this.random, this.scene, new Vector3(-54, initialY, -18), 4));
            this.listaAmigosAvatar.Add(new cAmigoAvatar(this, this.random, this.scene, new Vector3(-56, initialY, 14), 4));
            this.listaAmigosAvatar.Add(new cAmigoAvatar(this, this.random, this.scene, new Vector3(57, initialY, -12), 4));
        }

        /// <summary>
        /// Creates every 2D panel. Most start fully faded, and UpdateHUD fades them in or out by
        /// state. The difficulty textures are preloaded so the menu can swap fondoDificultad's
        /// texture without loading anything.
        /// </summary>
        private void LoadHUD()
        {
            fondoMenu = new cObject2D(this, "fondoMenu", new Vector2(512, -384),
                                                                new Vector2(1024, 768));

            // Five entries, the four modes plus exit, stacked 50 apart from Y -295 down to -495.
            // Their index matches the cTipoPartida value.
            for (int i = 0; i < NUM_MODOSDEJUEGO + 1; i++)
            {
                listaFondosOpcion.Add(new cObject2D(this,
                                                    "fondoOpcion_" + (i + 1),
                                                    new Vector2(512, -(295 + 50 * i)),
                                                    new Vector2(150, 50)));
            }

            // One stage thumbnail per stage, all at the same spot. The menu fades in only the one
            // for indiceEscenarioActual.
            for (int i = 0; i < listaEscenarios.Count; i++)
            {
                listaFondosEscenario.Add(new cObject2D(this, "fondoEscenario_" + (i + 1),
                                                    new Vector2(240, -450),
                                                    new Vector2(200, 200)));
                listaFondosEscenario[i].Fading = 0;
            }

            this.fondoStats = new cObject2D(this, "fondoStats", new Vector2(512, -384),
                                                                new Vector2(1024, 768));
            this.fondoAnguloDeTiro = new cObject2D(this, "indicadorAnguloTiro", new Vector2(840, -484),
                                                             new Vector2(80, 20));

            this.fondoPedirAyuda = new cObject2D(this, "fondoPedirAyuda", new Vector2(580, -660),
                                                 new Vector2(130, 50));

            this.fondoPedirRanking = new cObject2D(this, "fondoPedirRanking", new Vector2(440, -660),
                                                 new Vector2(130, 50));
            this.fondoVolverAMenu = new cObject2D(this, "fondoVolverAMenu", new Vector2(690, -660),
                                                new Vector2(130, 50));
            this.fondoVolverAMenu.Fading = 0;
            this.fondoDificultad = new cObject2D(this, "fondoDificultad_1", new Vector2(800, -380), new Vector2(150, 50));
            this.fondoDificultad.Fading = 0;
            this.fondoAyuda = new cObject2D(this, "fondoAyuda", new Vector2(512, -384),
                                                                new Vector2(700, 700));
            this.fondoAyuda.Fading = 0;
            this.fondoRanking = new cObject2D(this, "fondoRanking", new Vector2(512, -384),
                                                                new Vector2(700, 700));
            this.fondoRanking.Fading = 0;

            this.fondoPurchase = new cObject2D(this, "fondoPurchase", new Vector2(780, -540),
                                                                new Vector2(150, 150));
            this.fondoPurchase.Fading = 0;

            //Load texturas de dificultad
            for (int i = 0; i < NUM_DIFICULTADES; i++)
                listaTexturasDificultad.Add(base.Content.Load<Texture2D>("fondoDificultad_" + (i + 1)));

            this.fondoPause = new cObject2D(this, "fondoPause", new Vector2(512, -384),
                                                                new Vector2(600, 600));
            this.fondoPause.Fading = 0;

            this.fondoResumen = new cObject2D(this, "fondoResumen", new Vector2(512, -384),
                                                                new Vector2(600, 600));
            this.fondoResumen.Fading = 0;

            this.fondoTiempoExtra = new cObject2D(this, "fondoTiempoExtra", new Vector2(512, -384),
                                                                new Vector2(250, 250));
            this.fondoTiempoExtra.Fading = 0;

            this.fondoTirosExtra = new cObject2D(this, "fondoTirosExtra", new Vector2(512, -384),
                                                                           new Vector2(250, 250));
            this.fondoTirosExtra.Fading = 0;

            this.fondoMoverse = new cObject2D(this, "fondoMoverse", new Vector2(512, -384),
                                                                           new Vector2(250, 250));
            this.fondoMoverse.Fading = 0;

            this.fondoEspera = new cObject2D(this, "fondoEspera", new Vector2(512, -384),
                                                                           new Vector2(250, 250));
            this.fondoEspera.Fading = 0;
            
            this.fondoInsertGamepad = new cObject2D(this, "fondoInsertGamepad", new Vector2(512, -384),
                                                                new Vector2(1024, 768));
            this.fondoInsertGamepad.Fading = 0;

            this.fondoLockedInDemo = new cObject2D(this, "fondoLockedInDemo", new Vector2(512, -384),
                                                     new Vector2(512, 512));
            this.fondoLockedInDemo.Fading = 0;

            this.fondoEresUnGuest = new cObject2D(this, "fondoEresUnGuest", new Vector2(512, -384),
                                                 new Vector2(512, 512));
            this.fondoEresUnGuest.Fading = 0;
        }

        /// <summary>
        /// The loading text set in each step names the next step, which is shown while that step
        /// runs on the following frame. Only l_finalizado returns true.
        /// </summary>
        private bool LoadAssets()
        {
            switch (estadosDeCarga)
            {
                case cEstadosDeCarga.l_scene:
                    LoadScene();
                    estadosDeCarga = cEstadosDeCarga.l_music;
                    manejadorDeTextoEstadosCarga.Text = "LOADING... MUSIC";
                    return false;

                case cEstadosDeCarga.l_music:
                    LoadMusicAndSound();
                    estadosDeCarga = cEstadosDeCarga.l_hud;
                    manejadorDeTextoEstadosCarga.Text = "LOADING... HUD";
                    return false;

                case cEstadosDeCarga.l_hud:
                    LoadHUD();    
                    estadosDeCarga = cEstadosDeCarga.l_avatars;
                    manejadorDeTextoEstadosCarga.Text = "LOADING... AVATARS";
                    return false;

                case cEstadosDeCarga.l_avatars:
                    LoadAvatars();
                    estadosDeCarga = cEstadosDeCarga.l_finalizado;
                    manejadorDeTextoEstadosCarga.Text = "LOADING FINISHED";
                    base.LoadContent();
                    return false;

                case cEstadosDeCarga.l_finalizado:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Metodo sacar nueva bola
        /// </summary>
        /// <param name="position"></param>
        private PhysicObject NuevoTiro(Vector3 position, Matrix orientation)
        {
            // Records the spawn point for the basket distance, clears the previous ball and any
            // constraints through ResetScene, then returns a new sphere at that point. The caller
            // must add it to Components.
            this.posicionUltimoLanzamiento = position;
            ResetScene();
            return new SphereObject(this, modeloBalon, 0.6f, orientation, position);
        }

        /// <summary>
        /// Metodo que se encarga de restaurar la escena con lo que tenia en primer momento
        /// </summary>
        private void ResetScene()
        {
            // Resets the scoring flags for the new ball, then removes every PhysicObject component
            // other than heightmap, car, triangle-mesh and plane objects. The hidden court and
            // scenery meshes are TriangleMeshObjects, so they stay.
            this.canastaCuantificable = true;
            this.detectorSuperiorDetectado = false;
            this.detectorInferiorDetectado = false;

            // remove previous bullets.
            List<PhysicObject> removeList = new List<PhysicObject>();

            foreach (GameComponent component in this.Components)
            {
                if (component is PhysicObject
                    && !(component is HeightmapObject)
                    && !(component is CarObject)
                    && !(component is TriangleMeshObject)
                    && !(component is PlaneObject))
                {
                    PhysicObject obj = component as PhysicObject;

                    removeList.Add(obj);
                }
            }

            foreach (PhysicObject remove in removeList)
            {
                // The body is disabled before the component is removed, so it leaves the physics
                // world along with the component.
                remove.PhysicsBody.DisableBody();
                this.Components.Remove(remove);
            }

            int count = physicSystem.Controllers.Count;

            for (int i = 0; i < count; i++)
            {
                physicSystem.Controllers[0].DisableController();
            }

            // The count is read once and index 0 is removed each time, so all constraints present
            // at the start are removed as the list shrinks.
            count = physicSystem.Constraints.Count;

            for (int i = 0; i < count; ++i)
            {
                physicSystem.RemoveConstraint(physicSystem.Constraints[0]);
            }
        }

        /// <summary>
        /// Metodo autogenerado por C#
        /// </summary>
        /// <param name="gameTime"></param>
        protected override void Draw(GameTime gameTime)
        {
            // Drawing follows the global state. The splash and loading states show only the logo
            // and loading text. After that the full 3D scene and HUD are drawn, with the title
            // sprites still in the batch fading themselves out. eg_pasandoACargar has no case and
            // draws nothing.
            switch (estadosGlobales)
            {
                case cEstadosGlobales.eg_logoGarvovik:
                    spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.SaveState);
                    logoGarvovik.Draw(spriteBatch);
                    manejadorDeTextoEstadosCarga.Draw(spriteBatch);
                    spriteBatch.End();
                    break;

                case cEstadosGlobales.eg_cargando:
                    spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.SaveState);
                    logoGarvovik.Draw(spriteBatch);
                    manejadorDeTextoEstadosCarga.Draw(spriteBatch);
                    spriteBatch.End();
                    break;
                case cEstadosGlobales.eg_pidiendoPressStart:
                case cEstadosGlobales.eg_pasandoARefrescando:
                case cEstadosGlobales.eg_refrescando:
                    DrawAssets(gameTime);

                    // The 2D layer is drawn after DrawAssets has run post-processing, so the HUD
                    // is not blurred by the depth of field.
                    spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.SaveState);
                    Draw2DAssets();
                    this.fondoPressStartParpadeo.Draw(spriteBatch);
                    fondoPressStart.Draw(spriteBatch);

                    logoGarvovik.Draw(spriteBatch);
                    manejadorDeTextoEstadosCarga.Draw(spriteBatch);
                    spriteBatch.End();


                    break;

            }
        }

        /// <summary>
        /// First renders the scene's depth map, then restores the back buffer and draws the
        /// components, water, sky, avatars and every scene entity with the avatar camera.
        /// Post-processing then blends in the depth of field. The avatar must exist, so this runs
        /// only after loading.
        /// </summary>
        private void DrawAssets(GameTime gameTime)
        {
            graphics.GraphicsDevice.Clear(Color.CornflowerBlue);
            depthOfField.GetDepthMap(this.scene, this.avatar);
            // Setting render target 0 to null returns drawing to the back buffer after
            // GetDepthMap.
            graphics.GraphicsDevice.SetRenderTarget(0, null);
            base.Draw(gameTime);

            this.water.Draw(this.avatar);
            this.skyBox.Draw();
            
            this.avatar.Draw();

            for (int i = 0; i < listaAmigosAvatar.Count; i++)
                listaAmigosAvatar[i].Draw();

            foreach (Entity finalEntity in this.scene)
            {
                finalEntity.Draw(this.avatar.CameraView, this.avatar.CameraProjection);
            }

			depthOfField.PostProcessing(this.graphics.GraphicsDevice);
        }

        /// <summary>
        /// dibuja la ayuda
        /// </summary>
        private void Draw2DAssets()
        {
            // The SpriteBatch uses deferred sorting, so panels are drawn in call order and later
            // ones cover earlier ones. The menu goes over the stats, help and ranking go over the
            // menu, and the gamepad, trial and guest notices are drawn last on top.
            fondoStats.Draw(spriteBatch);
            fondoAnguloDeTiro.Draw(spriteBatch);
            manejadorDeTextoEstadisticasDeJuego.Draw(spriteBatch);
            fondoMenu.Draw(spriteBatch);
            fondoPurchase.Draw(spriteBatch);

            for (int i = 0; i < listaFondosOpcion.Count; i++)
                listaFondosOpcion[i].Draw(spriteBatch);
            for (int i = 0; i < listaFondosEscenario.Count; i++)
            {
                listaFondosEscenario[i].Draw(this.spriteBatch);
            }
            fondoPedirAyuda.Draw(spriteBatch);
            fondoPedirRanking.Draw(spriteBatch);
            fondoDificultad.Draw(spriteBatch);
            fondoVolverAMenu.Draw(spriteBatch);
            fondoTiempoExtra.Draw(spriteBatch);
            fondoTirosExtra.Draw(spriteBatch);
            fondoMoverse.Draw(spriteBatch);
            fondoEspera.Draw(spriteBatch);
            fondoPause.Draw(spriteBatch);
            fondoResumen.Draw(spriteBatch);
            manejadorDeTextoResumen.Draw(spriteBatch);
            fondoAyuda.Draw(spriteBatch);
            fondoRanking.Draw(spriteBatch);
            manejadorDeTextoHighscores.Draw(spriteBatch);
            manejadorDeTextoDebug.Draw(spriteBatch);
            
            //opciones del juego
            fondoInsertGamepad.Draw(spriteBatch);
            fondoLockedInDemo.Draw(spriteBatch);
            fondoEresUnGuest.Draw(spriteBatch);
        }

        /// <summary>
        /// Runs before UpdateAvatar each frame. Overlays come first: the missing-gamepad notice,
        /// the purchase panel, the guest and marketplace flow, help on Y and ranking on B. Any of
        /// these that swallows input skips the state switch below, so menu actions and match rules,
        /// including match timers, pause while they are held.
        /// </summary>
        private void UpdateHUD(GameTime gameTime)
        {
            // The missing-gamepad notice appears only in live play when the active controller is
            // disconnected.
            if (gamepadState.IsConnected || estadosGlobales != cEstadosGlobales.eg_refrescando)
            {
                fondoInsertGamepad.DecrementarFading(2 * gameTime.ElapsedGameTime.Milliseconds);
            }
            else
            {
                fondoInsertGamepad.IncrementarFading(2 * gameTime.ElapsedGameTime.Milliseconds);
            }

            bool pulsacionDeTecla = false;
            // The purchase panel shows only in trial mode on the menu.
            if (Guide.IsTrialMode && estadosJuego == cEstadosJuego.e_menu)
                this.fondoPurchase.IncrementarFading(2 * gameTime.ElapsedGameTime.Milliseconds);
            else
                this.fondoPurchase.DecrementarFading(2 * gameTime.ElapsedGameTime.Milliseconds);

            #region guest
            // In trial mode on the menu, X starts the guest timer. If the active player is signed
            // in with purchase rights, the marketplace opens, input is swallowed and the timer is
            // cleared. Otherwise the timer runs and the guest notice fades in. Repeat presses are
            // ignored until the timer runs out.
            if (temporizadorEresUnGuest.GetZero())
            {
                bool actualizarSiFaltaPocoParaFinTrial = false;
                if (Guide.IsTrialMode && estadosJuego == cEstadosJuego.e_menu)
                    if (gamepadState.Buttons.X == ButtonState.Pressed)
                    {
                        temporizadorEresUnGuest.ActualTime = 1;
                        actualizarSiFaltaPocoParaFinTrial = true;
                    }

                try
                {
                    if (Guide.IsTrialMode && !Guide.IsVisible)
                    {
                        if (actualizarSiFaltaPocoParaFinTrial)
                        {
                            bool flagParaSalir = false;
                            int indiceParaEntender = -1;
                            // Finds the signed-in gamer for the active controller. If more than
                            // one matches, the last one found is used.
                            for (int i = 0; i < Gamer.SignedInGamers.Count; i++)
                                if (Gamer.SignedInGamers[i].PlayerIndex == indiceJugadorActivo)
                                {
                                    indiceParaEntender = i;
                                    flagParaSalir = true;
                                }
                            if (indiceParaEntender != -1)
                            {
                                if (flagParaSalir && Gamer.SignedInGamers.Count > 0 && Gamer.SignedInGamers[indiceParaEntender].Privileges.AllowPurchaseContent)
                                {
                                    Guide.ShowMarketplace(indiceJugadorActivo);
                                    pulsacionDeTecla = true;
                                    keyState = keyNeutralState;
                                    gamepadState = gamepadNeutralState;
                                    temporizadorEresUnGuest.ActualTime = 0;
                                }
                            }
                        }
                    }
                }
                catch (GamerPrivilegeException)
                {
                    // A privilege error opens the sign-in screen with one pane, for online
                    // profiles only.
                    Guide.ShowSignIn(1, true);
                }
            }
            #endregion

            #region Ayuda
            // Help stays visible only while Y is held, and input is swallowed for that time.
            if (gamepadState.Buttons.Y == ButtonState.Pressed
                || keyState.IsKeyDown(Keys.Y))
            {
                keyState = keyNeutralState;
                gamepadState = gamepadNeutralState;
                pulsacionDeTecla = true;
                fondoAyuda.IncrementarFading(2 * gameTime.ElapsedGameTime.Milliseconds);
            }
            else
                fondoAyuda.DecrementarFading(2 * gameTime.ElapsedGameTime.Milliseconds);
            #endregion

            #region ranking
            // While B is held the ranking shows, and left or right pages through the modes with
            // the menu cooldown. For example, right from page 3 wraps to 0 and left from 0 wraps
            // to 3.
            if (gamepadState.Buttons.B == ButtonState.Pressed
                || keyState.IsKeyDown(Keys.B))
            {
                if (temporizadorEntreAccionesDeMenus.GetZero())
                {
                    //Apretando B y cambiando de pagina de resultados
                    if (gamepadState.ThumbSticks.Left.X > 0 || gamepadState.ThumbSticks.Right.X > 0
                        || gamepadState.DPad.Right == ButtonState.Pressed
                        || keyState.IsKeyDown(Keys.Right))
                    {
                        sonidoCambioSeleccion.RestartAndPlay();
                        temporizadorEntreAccionesDeMenus.ActualTime = tiempoEntreAccionesDeMenus;
                        indicePaginaEstadisticasEnBaseAModoDeJuego++;
                    }
                    else
                        if (gamepadState.ThumbSticks.Left.X < 0 || gamepadState.ThumbSticks.Right.X < 0
                            || gamepadState.DPad.Left == ButtonState.Pressed
                            || keyState.IsKeyDown(Keys.Left))
                        {
                            sonidoCambioSeleccion.RestartAndPlay();
                            temporizadorEntreAccionesDeMenus.ActualTime = tiempoEntreAccionesDeMenus;
                            indicePaginaEstadisticasEnBaseAModoDeJuego--;
                        }

                    if (this.indicePaginaEstadisticasEnBaseAModoDeJuego >= NUM_MODOSDEJUEGO)
                        this.indicePaginaEstadisticasEnBaseAModoDeJuego = 0;
                    if (this.indicePaginaEstadisticasEnBaseAModoDeJuego < 0)
                        this.indicePaginaEstadisticasEnBaseAModoDeJuego = NUM_MODOSDEJUEGO - 1;
                }
                keyState = keyNeutralState;
                gamepadState = gamepadNeutralState;
                pulsacionDeTecla = true;
                fondoRanking.IncrementarFading(2 * gameTime.ElapsedGameTime.Milliseconds);
            }
            else
                fondoRanking.DecrementarFading(2 * gameTime.ElapsedGameTime.Milliseconds);
            #endregion

            // The state switch runs only when no overlay consumed input this frame.
            if (!pulsacionDeTecla)
            {
                switch (estadosJuego)
                {
                    #region menu
                    // Fades the menu in and the play panels out. Controls act only once the menu
                    // is fully visible. Up and down pick the mode, shoulders or d-pad left/right
                    // change difficulty, and triggers, the left stick's X or keys 1 and 2 change
                    // the stage. All of them share the 0.25 cooldown.
                    case cEstadosJuego.e_menu:
                        this.fondoDificultad.IncrementarFading(gameTime.ElapsedGameTime.Milliseconds);
                        this.fondoVolverAMenu.DecrementarFading(gameTime.ElapsedGameTime.Milliseconds);
                        this.fondoPause.DecrementarFading(gameTime.ElapsedGameTime.Milliseconds);
                        this.fondoResumen.DecrementarFading(gameTime.ElapsedGameTime.Milliseconds);
                        this.fondoStats.DecrementarFading(gameTime.ElapsedGameTime.Milliseconds);
                        this.fondoAnguloDeTiro.DecrementarFading(gameTime.ElapsedGameTime.Milliseconds);
                        this.manejadorDeTextoEstadisticasDeJuego.DecrementarFading(gameTime.ElapsedGameTime.Milliseconds);

                        this.fondoMenu.IncrementarFading(gameTime.ElapsedGameTime.Milliseconds);

                        if (fondoMenu.Fading >= fondoMenu.MaxFading)
                        {
                            //Aprovechar que el menu esta en pantalla para resetearle su posicion al avatar
                            avatar.ResetAvatarPosition();

                            for (int i = 0; i < listaFondosOpcion.Count; i++)
                            {
                                // The selected entry is drawn at full opacity and the others at
                                // 0.4.
                                if ((int)this.tipoPartida == i)
                                    this.listaFondosOpcion[i].MaxFading = 1;
                                else
                                    this.listaFondosOpcion[i].MaxFading = 0.4f;

                                listaFondosOpcion[i].IncrementarFading(gameTime.ElapsedGameTime.Milliseconds);
                            }

                            for (int i = 0; i < listaFondosEscenario.Count; i++)
                            {
                                if (indiceEscenarioActual != i)
                                    listaFondosEscenario[i].DecrementarFading(gameTime.ElapsedGameTime.Milliseconds);
                                else
                                    listaFondosEscenario[i].IncrementarFading(gameTime.ElapsedGameTime.Milliseconds);
                            }

                            if (temporizadorEntreAccionesDeMenus.GetZero())
                            {
                                //MOVERSE POR LISTA DE ESTADISTICAS
				                if (gamepadState.ThumbSticks.Left.Y > 0 || gamepadState.ThumbSticks.Right.Y > 0
				                    || gamepadState.DPad.Up == ButtonState.Pressed
				                    || keyState.IsKeyDown(Keys.Up))
                                {
                                    sonidoCambioSeleccion.RestartAndPlay();
                                    temporizadorEntreAccionesDeMenus.ActualTime = tiempoEntreAccionesDeMenus;
                                    this.tipoPartida = tipoPartida - 1;
				                }
                                else
                                    if (gamepadState.ThumbSticks.Left.Y < 0 || gamepadState.ThumbSticks.Right.Y < 0
                                        || gamepadState.DPad.Down == ButtonState.Pressed
                                        || keyState.IsKeyDown(Keys.Down))
                                    {
                                        sonidoCambioSeleccion.RestartAndPlay();
                                        temporizadorEntreAccionesDeMenus.ActualTime = tiempoEntreAccionesDeMenus;
                                        this.tipoPartida = tipoPartida + 1;
				                    }

                                // The entries cover values 0 to 4, with 4 as exit. Going past 4
                                // wraps to free style and going below 0 wraps to exit.
                                if ((int)this.tipoPartida > NUM_MODOSDEJUEGO)
				                    this.tipoPartida = cTipoPartida.t_freeStyle;

                                if ((int)this.tipoPartida < 0)
                                    this.tipoPartida = cTipoPartida.t_exit;

                                
                                if (gamepadState.Buttons.RightShoulder == ButtonState.Pressed
                                    || gamepadState.DPad.Right == ButtonState.Pressed
                                    || keyState.IsKeyDown(Keys.Right))
                                {
                                    sonidoCambioSeleccion.RestartAndPlay();
                                    temporizadorEntreAccionesDeMenus.ActualTime = tiempoEntreAccionesDeMenus;
                                    this.dificultad = dificultad + 1;
                                }
                                else
				                    if (gamepadState.Buttons.LeftShoulder == ButtonState.Pressed
                                        || gamepadState.DPad.Left == ButtonState.Pressed
                                        || keyState.IsKeyDown(Keys.Left))
				                   {
                                        sonidoCambioSeleccion.RestartAndPlay();
                                       temporizadorEntreAccionesDeMenus.ActualTime = tiempoEntreAccionesDeMenus;
                                       this.dificultad = dificultad - 1;
                                   }

                                // Difficulty wraps within 0 to 4. For example, right from
                                // Impossible goes to Very Easy.
                                if ((int)this.dificultad >= NUM_DIFICULTADES)
                                    this.dificultad = cDificultad.dif_muyFacil;

                                if ((int)this.dificultad < 0)
                                    this.dificultad = cDificultad.dif_locura;

                                
                                // Swaps in the preloaded texture for the chosen difficulty.
                                this.fondoDificultad.Texture = listaTexturasDificultad[(int)dificultad];

                                //cambiar escenario
                                bool update = false;
                                if (gamepadState.Triggers.Right > 0 || gamepadState.ThumbSticks.Left.X > 0 || keyState.IsKeyDown(Keys.D1))
                                {
                                    sonidoCambioSeleccion.RestartAndPlay();
                                    update = true;
                                    temporizadorEntreAccionesDeMenus.ActualTime = tiempoEntreAccionesDeMenus;
                                    // In trial mode the stage only toggles between stage 0 and
                                    // stage 3, whichever direction is pressed.
                                    if (Guide.IsTrialMode)
                                    {
                                        if (indiceEscenarioActual == 0)
                                            indiceEscenarioActual = 3;
                                        else
                                            indiceEscenarioActual = 0;
                                    }
                                    else
                                        indiceEscenarioActual++;
                                }
                                else
                                    if (gamepadState.Triggers.Left > 0 || gamepadState.ThumbSticks.Left.X < 0 || keyState.IsKeyDown(Keys.D2))
                                    {
                                        sonidoCambioSeleccion.RestartAndPlay();
                                        update = true;
                                        temporizadorEntreAccionesDeMenus.ActualTime = tiempoEntreAccionesDeMenus;
                                        if (Guide.IsTrialMode)
                                        {
                                            if (indiceEscenarioActual == 0)
                                                indiceEscenarioActual = 3;
                                            else
                                                indiceEscenarioActual = 0;
                                        }
                                        else
                                            indiceEscenarioActual--;
                                    }

                                // The stage index wraps within the list, so the stage count comes
                                // from LoadScene rather than a constant.
                                if (indiceEscenarioActual >= listaEscenarios.Count)
                                    indiceEscenarioActual = 0;
                                if (indiceEscenarioActual < 0)
                                    indiceEscenarioActual = listaEscenarios.Count - 1;

                                if (update)
                                    LoadActualEscenario();
                            }
                        }

                        // Confirm with Enter, Start or A. In trial mode any mode other than free
                        // style (and other than exit) shows the locked notice instead. Otherwise
                        // ActivarPartidaActual resets the counters and sets the mode's limits
                        // (exit closes the game), and play begins.
                        if (fondoMenu.Fading >= fondoMenu.MaxFading && temporizadorEntreAccionesDeMenus.GetZero())
                            if (keyState.IsKeyDown(Keys.Enter)
                                || gamepadState.Buttons.Start == ButtonState.Pressed
                                || gamepadState.Buttons.A == ButtonState.Pressed
                                || keyState.IsKeyDown(Keys.Enter))
                            {
                                temporizadorEntreAccionesDeMenus.ActualTime = tiempoEntreAccionesDeMenus;

                                if (Guide.IsTrialMode && (int)this.tipoPartida != 0 && this.tipoPartida != cTipoPartida.t_exit)
                                {
                                    temporizadorActivarMensajeLockedInTrial.ActualTime = 1;
                                }
                                else
                                {
                                    ActivarPartidaActual();

                                    estadosJuego = cEstadosJuego.e_jugando;
                                }
                            }
                        break;
                    #endregion
                    #region jugando
                    // Shows the stats and angle meter. Back pauses the game, and GestionarPartidas
                    // applies the current mode's rules only on frames spent in this state.
                    case cEstadosJuego.e_jugando:
                        this.fondoDificultad.DecrementarFading(gameTime.ElapsedGameTime.Milliseconds);
                        this.fondoVolverAMenu.IncrementarFading(gameTime.ElapsedGameTime.Milliseconds);
                        this.fondoPause.DecrementarFading(gameTime.ElapsedGameTime.Milliseconds);
                        this.fondoResumen.DecrementarFading(gameTime.ElapsedGameTime.Milliseconds);
                        this.fondoStats.IncrementarFading(gameTime.ElapsedGameTime.Milliseconds);
                        this.fondoAnguloDeTiro.IncrementarFading(gameTime.ElapsedGameTime.Milliseconds);
                        this.manejadorDeTextoEstadisticasDeJuego.IncrementarFading(gameTime.ElapsedGameTime.Milliseconds);

                        this.fondoMenu.DecrementarFading(gameTime.ElapsedGameTime.Milliseconds);

                        for (int i = 0; i < listaFondosOpcion.Count; i++)
                            listaFondosOpcion[i].DecrementarFading(gameTime.ElapsedGameTime.Milliseconds);
                        for (int i = 0; i < listaFondosEscenario.Count; i++)
                            listaFondosEscenario[i].DecrementarFading(gameTime.ElapsedGameTime.Milliseconds);

                        if (temporizadorEntreAccionesDeMenus.GetZero())
                            if (gamepadState.Buttons.Back == ButtonState.Pressed || keyState.IsKeyDown(Keys.Back))
                            {
                                sonidoInicioDePartida.RestartAndPlay();
                                temporizadorEntreAccionesDeMenus.ActualTime = tiempoEntreAccionesDeMenus;
                                estadosJuego = cEstadosJuego.e_pausado;
                            }

                        GestionarPartidas(gameTime);
                        break;
                    #endregion
                    #region pausado
                    // A or Enter resumes. X or Back ends the match and opens the summary. The
                    // cooldown set when Back paused the game stops that same press from ending the
                    // match at once.
                    case cEstadosJuego.e_pausado:
                        this.fondoDificultad.DecrementarFading(gameTime.ElapsedGameTime.Milliseconds);
                        this.fondoVolverAMenu.DecrementarFading(gameTime.ElapsedGameTime.Milliseconds);
                        this.fondoPause.IncrementarFading(gameTime.ElapsedGameTime.Milliseconds);
                        this.fondoResumen.DecrementarFading(gameTime.ElapsedGameTime.Milliseconds);
                        this.fondoStats.DecrementarFading(gameTime.ElapsedGameTime.Milliseconds);
                        this.fondoAnguloDeTiro.DecrementarFading(gameTime.ElapsedGameTime.Milliseconds);
                        this.manejadorDeTextoEstadisticasDeJuego.DecrementarFading(gameTime.ElapsedGameTime.Milliseconds);

                        this.fondoMenu.DecrementarFading(gameTime.ElapsedGameTime.Milliseconds);
                        for (int i = 0; i < listaFondosOpcion.Count; i++)
                            listaFondosOpcion[i].DecrementarFading(gameTime.ElapsedGameTime.Milliseconds);

                        for (int i = 0; i < listaFondosEscenario.Count; i++)
                            listaFondosEscenario[i].DecrementarFading(gameTime.ElapsedGameTime.Milliseconds);

                        if (temporizadorEntreAccionesDeMenus.GetZero())
                            if (gamepadState.Buttons.A == ButtonState.Pressed || keyState.IsKeyDown(Keys.Enter))
                            {
                                sonidoInicioDePartida.RestartAndPlay();
                                temporizadorEntreAccionesDeMenus.ActualTime = tiempoEntreAccionesDeMenus;
                                estadosJuego = cEstadosJuego.e_jugando;
                                break;
                            }

                        if (temporizadorEntreAccionesDeMenus.GetZero() && estadosJuego == cEstadosJuego.e_pausado)
                            if (gamepadState.Buttons.X == ButtonState.Pressed || keyState.IsKeyDown(Keys.Back))
                            {
                                sonidoInicioDePartida.RestartAndPlay();
                                temporizadorEntreAccionesDeMenus.ActualTime = tiempoEntreAccionesDeMenus;
                                estadosJuego = cEstadosJuego.e_resumen;
                            }
                        break;
                    #endregion
                    #region resumen
                    // A or Enter returns to the menu, where the next confirm starts a fresh match.
                    case cEstadosJuego.e_resumen:
                        this.fondoDificultad.DecrementarFading(gameTime.ElapsedGameTime.Milliseconds);
                        this.fondoVolverAMenu.DecrementarFading(gameTime.ElapsedGameTime.Milliseconds);
                        this.fondoPause.DecrementarFading(gameTime.ElapsedGameTime.Milliseconds);
                        this.fondoResumen.IncrementarFading(gameTime.ElapsedGameTime.Milliseconds);
                        this.fondoStats.DecrementarFading(gameTime.ElapsedGameTime.Milliseconds);
                        this.fondoAnguloDeTiro.DecrementarFading(gameTime.ElapsedGameTime.Milliseconds);
                        this.manejadorDeTextoEstadisticasDeJuego.DecrementarFading(gameTime.ElapsedGameTime.Milliseconds);

                        this.fondoMenu.DecrementarFading(gameTime.ElapsedGameTime.Milliseconds);
                        for (int i = 0; i < listaFondosOpcion.Count; i++)
                            listaFondosOpcion[i].DecrementarFading(gameTime.ElapsedGameTime.Milliseconds);

                        for (int i = 0; i < listaFondosEscenario.Count; i++)
                            listaFondosEscenario[i].DecrementarFading(gameTime.ElapsedGameTime.Milliseconds);

                        if (temporizadorEntreAccionesDeMenus.GetZero())
                            if (gamepadState.Buttons.A == ButtonState.Pressed || keyState.IsKeyDown(Keys.Enter))
                            {
                                sonidoInicioDePartida.RestartAndPlay();
                                temporizadorEntreAccionesDeMenus.ActualTime = tiempoEntreAccionesDeMenus;
                                estadosJuego = cEstadosJuego.e_menu;
                                break;
                            }

                        break;
                    #endregion
                    default:
                        break;
                }
            }

            #region Timers
            // The trial notices fade with their own timers. The menu cooldown ticks every frame,
            // even on frames when an overlay swallowed input.
            if (Guide.IsTrialMode)
            {
                if(!temporizadorActivarMensajeLockedInTrial.GetZero())
                    fondoLockedInDemo.IncrementarFading(2 * gameTime.ElapsedGameTime.Milliseconds);
                else
                    fondoLockedInDemo.DecrementarFading(2 * gameTime.ElapsedGameTime.Milliseconds);

                temporizadorActivarMensajeLockedInTrial.Update(gameTime);

                if (!temporizadorEresUnGuest.GetZero())
                    fondoEresUnGuest.IncrementarFading(2 * gameTime.ElapsedGameTime.Milliseconds);
                else
                    fondoEresUnGuest.DecrementarFading(2 * gameTime.ElapsedGameTime.Milliseconds);

                temporizadorEresUnGuest.Update(gameTime);
            }
            temporizadorEntreAccionesDeMenus.Update(gameTime);
            #endregion
        }            
        /// <summary>
        /// Actualiza el avatar
        /// </summary>
        /// <param name="gameTime"></param>
        private void UpdateAvatar(GameTime gameTime)
        {
			// Outside play, input is replaced by neutral states, so the avatar, the angle controls
			// and the shot release below see nothing pressed.
			if (estadosJuego != cEstadosJuego.e_jugando)
			{
				this.keyState = this.keyNeutralState;
				this.gamepadState = this.gamepadNeutralState;
			}

			// Basket check. The lower point reached while the upper one is not yet set cancels
			// scoring for this ball. If both are reached on the same frame, the lower check runs
			// first, so that also cancels. Upper first and lower on a later frame leaves the ball
			// countable.
			if (this.balonActual != null)
			{
				if (!detectorInferiorDetectado
					&& Vector3.Distance(posicionDeteccionInferior, this.balonActual.PhysicsBody.Position) < 1.3f)
					this.detectorInferiorDetectado = true;

				if (this.detectorInferiorDetectado
					&& !this.detectorSuperiorDetectado)
				{
					this.canastaCuantificable = false;
				}

				if (!this.detectorSuperiorDetectado
						&& Vector3.Distance(this.posicionDeteccionSuperior, this.balonActual.PhysicsBody.Position) < 1.3f)
					this.detectorSuperiorDetectado = true;
			}

			if (canastaCuantificable
				&& detectorSuperiorDetectado
				&& detectorInferiorDetectado)
			{
				// The distance is halved and truncated. For example, a launch 21 units from the
				// upper point gives 10, the local score grows by 100 and replaces the global best
				// if higher. The flags are then cleared so the same ball cannot score again.
				this.distanciaUltimaCanasta = (int)(Vector3.Distance(this.posicionDeteccionSuperior, posicionUltimoLanzamiento) / 2);
				for (int i = 0; i < listaAmigosAvatar.Count; i++)
				{
					listaAmigosAvatar[i].ActivarCelebracion(true);
				}
				detectorSuperiorDetectado = false;
				detectorInferiorDetectado = false;

				highScoreLocal[(int)this.tipoPartida, (int)this.dificultad] += 10 * this.distanciaUltimaCanasta;
				
				if (highScoreLocal[(int)this.tipoPartida, (int)this.dificultad] > highScoreGlobal[(int)this.tipoPartida, (int)this.dificultad])
				{
					highScoreGlobal[(int)this.tipoPartida, (int)this.dificultad] = (int)highScoreLocal[(int)this.tipoPartida, (int)this.dificultad];
				}

				this.canastaCuantificable = false;

				this.numCanastas++;
				this.InformarAPartidaDeNuevaCanasta();
			}

            // The avatar is driven only after a player has been chosen on the title screen. It
            // receives the charge, the block state, the hoop point and both input snapshots.
            if (startApretadoEIndiceSeleccionado)
                avatar.Update(
                    gameTime,
                    indiceJugadorActivo,
                    this.estadosJuego == cEstadosJuego.e_jugando,
                    this.PowerAcumulation,
                    HayQueMoverseOEsperar(),
                    posicionDeteccionSuperior,
                    keyState,
                    keyLastState,
                    gamepadState,
                    gamepadLastState,
                    mouseState,
                    manejadorDeTextoDebug);

            // ajustes en el apuntador
            switch (dificultad)
            {
                // Angle control per difficulty. The right stick's Y adds 4·Y/100 per frame, so
                // full tilt adds 0.04. Hard adds random jitter in -0.03 to 0.03, and Impossible
                // adds -0.045 to 0.045 and turns auto-aim off. Normal has no stick control and
                // instead sweeps by ms/200 (about 0.08 per 16 ms) while X is up and a shot is
                // allowed.
                case cDificultad.dif_muyFacil:
                    avatar.AutoApuntadoPermitido = true;
                    float speedY = 4f * gamepadState.ThumbSticks.Right.Y;
                    this.lastPositionY = gamepadState.ThumbSticks.Right.Y;
                    this.valorAnguloTiro += speedY / 100;
                    break;

                case cDificultad.dif_facil:
					avatar.AutoApuntadoPermitido = true;
					float speedY2 = 4f * gamepadState.ThumbSticks.Right.Y;
                    this.lastPositionY = gamepadState.ThumbSticks.Right.Y;
					this.valorAnguloTiro += speedY2 / 100;
					break;

                case cDificultad.dif_normal:
                    if (!HayQueMoverseOEsperar())
                    {
                        if (gamepadState.Buttons.X == ButtonState.Released)
                            this.valorAnguloTiro += direccionAnguloTiro * (float)(gameTime.ElapsedGameTime.Milliseconds) / 200.0f;
                        
                    }
                    break;

                case cDificultad.dif_dificil:
					avatar.AutoApuntadoPermitido = true;
					float speedY3 = 4f * gamepadState.ThumbSticks.Right.Y;
                    this.lastPositionY = gamepadState.ThumbSticks.Right.Y;
					this.valorAnguloTiro += speedY3 / 100;
                    this.valorAnguloTiro += (-.005f + .01f * (float)(random.NextDouble())) * 6;
                    break;

                case cDificultad.dif_locura:
					avatar.AutoApuntadoPermitido = false;
					float speedY4 = 4f * gamepadState.ThumbSticks.Right.Y;
                    this.lastPositionY = gamepadState.ThumbSticks.Right.Y;
					this.valorAnguloTiro += speedY4 / 100;
                    this.valorAnguloTiro += (-.005f + .01f * (float)(random.NextDouble())) * 9;
                    break;
            }

            // Clamped to 0 to 2. At each end the Normal sweep direction reverses.
            if (this.valorAnguloTiro > 2)
            {
                this.valorAnguloTiro = 2;
                this.direccionAnguloTiro = -1;
            }
            if (this.valorAnguloTiro < 0)
            {
                this.valorAnguloTiro = 0;
                this.direccionAnguloTiro = 1;
            }
            // The meter's Y is -530 + 155·angle, so an angle of 0 puts it at -530 and 2 puts it at
            // -220.
            this.fondoAnguloDeTiro.Position = new Vector2(825, -(535 - 5) + this.valorAnguloTiro * 155);
            this.direccionConAnguloCalculadaEnTiempoReal = avatar.Direction + new Vector3(0, valorAnguloTiro, 0);
            // Example: with power 27 and aim (1, 1, 0), the launch velocity is (54, 54, 0).
            this.velocidadLanzamientoCalculadaEnTiempoReal = 2 * PowerAcumulation * this.direccionConAnguloCalculadaEnTiempoReal;

            // Release edge: X up now and down last frame, with some charge built. It saves the
            // position and velocity, resets the charge and starts the wait timer. The ball itself
            // spawns when the avatar reports BalonLanzado, using the velocity saved here.
            if (!HayQueMoverseOEsperar())
                if (gamepadState.Buttons.X == ButtonState.Released)
                    if (gamepadLastState.Buttons.X == ButtonState.Pressed)
                        if (PowerAcumulation > 1)
                        {
                            posicionCuandoLanzamiento = avatar.AvatarPosition;
                            velocidadCuandoLanzamiento = this.velocidadLanzamientoCalculadaEnTiempoReal;
                            PowerAcumulation = 1;
                            temporizadorEsperaParaNuevoTiro.ActualTime = tiempoEsperaParaNuevoTiro;
                        }

            // Each throw uses up a shot and counts toward the ratio, then replaces the previous
            // ball with a new one at the hand position.
            if (avatar.BalonLanzado)
            {
                this.numTirosMaximoEnPartida--;

                //para cuantificar proporcion de % de aciertos
                this.numeroVecesLanzadaLaPelotaEnPartidaActual++;
               
                balonActual = NuevoTiro(
					  avatar.GetPosicionBalonRespectoAMano(),
					  Matrix.Identity);

                balonActual.PhysicsBody.Velocity = velocidadCuandoLanzamiento;
                
                // The physics sphere is hidden and entidadBalon is drawn at its pose instead.
                // Registering it as a component lets base.Update run it.
                balonActual.Visible = false;
                this.direccionAnteriorBalon = 0;
                this.sonidoLanzamientoBola.RestartAndPlay();
                temporizadorEsperaParaNuevoTiro.ActualTime = tiempoEsperaParaNuevoTiro;
                Components.Add(balonActual);
            }

            if (balonActual != null)
            {
                // The drawn ball is scaled by 2 and follows the body's orientation and position.
                entidadBalon.LocalWorld =
                    Matrix.CreateScale(2) *
                      balonActual.PhysicsBody.Orientation *
                      Matrix.CreateTranslation(balonActual.PhysicsBody.Position);
                // The shadow takes the ball's X and Z, with Y fixed at 0.2 and a scale of 4.
                sombraBalon.LocalWorld =
                    Matrix.CreateScale(4) *
                          Matrix.CreateTranslation(balonActual.PhysicsBody.Position * new Vector3(1, 0, 1) + new Vector3(0, .2f, 0));
                // A bounce is an upward vertical speed above 1 right after a downward one. For
                // example, -5 then +3 plays the sound, while -5 then +0.5 does not.
                if (balonActual.PhysicsBody.Velocity.Y > 0 && this.direccionAnteriorBalon < 0 && Math.Abs(balonActual.PhysicsBody.Velocity.Y) > 1)
                    this.sonidoBalonRebotando.RestartAndPlay();
                this.direccionAnteriorBalon = balonActual.PhysicsBody.Velocity.Y;
            }
            
		}

        #region Gestion de Partidas para el modo de juego actualmente activo
        /// <summary>
        /// Defaults before the mode-specific limits: unlimited time, zero shots, cleared counters
        /// and a grace delay of 4. The local score table is not touched.
        /// </summary>
        private void ResetearPartidas()
        {
            this.estadosPartidaFreeStyle = cEstadosPartidaFreeStyle.mfe_enJuego;
            this.estadosPartida2Minutes = cEstadosPartida2Minutes.m2m_contadorAntesDeEmpezar;
            this.estadosPartidaSurvivor = cEstadosPartidaSurvivor.ms_contadorAntesDeEmpezar;
            this.estadosPartidaMaster = cEstadosPartidaMaster.mm_enJuego;
            this.temporizadorPartida.ActualTime = 999999;
            this.numTirosMaximoEnPartida = 0;
            this.numeroVecesLanzadaLaPelotaEnPartidaActual = 0;
            this.numCanastas = 0;
            this.distanciaUltimaCanasta = 0;
            temporizadorAntesDeAcabarPartidas.ActualTime = 4;
        }

        /// <summary>
        /// Called once per scored basket and plays one of the two basket sounds at random. Survivor
        /// adds 20 to the match timer and shows the extra-time panel. Master gives back a shot, so
        /// a made shot costs nothing overall, since the throw already took one.
        /// </summary>
        private void InformarAPartidaDeNuevaCanasta()
        {
            switch (tipoPartida)
            {
                #region freeStyle // partidaFreestyle
                case cTipoPartida.t_freeStyle:
                    if (random.Next(0, 100) < 50)
                        sonidoCanastaA.RestartAndPlay();
                    else
                        sonidoCanastaB.RestartAndPlay();
                    break;
                #endregion

                #region 2Minutes // partida2Minutes
                case cTipoPartida.t_2Minutes:
                    if (random.Next(0, 100) < 50)
                        sonidoCanastaA.RestartAndPlay();
                    else
                        sonidoCanastaB.RestartAndPlay();
                    break;
                #endregion

                #region survivor // partidaSurvivor
                case cTipoPartida.t_survivor:
                    if (random.Next(0, 100) < 50)
                        sonidoCanastaA.RestartAndPlay();
                    else
                        sonidoCanastaB.RestartAndPlay();
                    this.temporizadorPartida.ActualTime += 20;
                    this.temporizadorFondoTiempoExtra.ActualTime = 1;
                    break;
                #endregion

                #region master // partidaMaster
                case cTipoPartida.t_master:
                    if (random.Next(0, 100) < 50)
                        sonidoCanastaA.RestartAndPlay();
                    else
                        sonidoCanastaB.RestartAndPlay();

                    this.numTirosMaximoEnPartida++;
                    this.temporizadorFondoTirosExtra.ActualTime = 1;
                    break;
                #endregion
                #region exit
                case cTipoPartida.t_exit:
                    this.Exit();
                    break;
                #endregion
            }
        }

        /// <summary>
        /// Habilitar los parametros de la partida dependiendo del tipo de partida activo
        /// </summary>
        private void ActivarPartidaActual()
        {
            // Limits per mode: free style has unlimited time and shots (999999), the two-minute
            // mode 120, survivor 60 (extended by each basket), and master 5 shots. Exit closes the
            // game.
            ResetearPartidas();
            switch (tipoPartida)
            {
                #region freeStyle
                case cTipoPartida.t_freeStyle:
                    sonidoInicioDePartida.RestartAndPlay();
                    this.temporizadorPartida.ActualTime = 999999;
                    this.numTirosMaximoEnPartida = 999999;
                    break;
                #endregion

                #region 2Minutes
                case cTipoPartida.t_2Minutes:
                    sonidoInicioDePartida.RestartAndPlay();
                    this.temporizadorPartida.ActualTime = 120;
                    this.numTirosMaximoEnPartida = 999999;
                    break;
                #endregion

                #region survivor
                case cTipoPartida.t_survivor:
                    sonidoInicioDePartida.RestartAndPlay();
                    this.temporizadorPartida.ActualTime = 60;
                    this.numTirosMaximoEnPartida = 999999;
                    break;
                #endregion

                #region master
                case cTipoPartida.t_master:
                    sonidoInicioDePartida.RestartAndPlay();
                    this.temporizadorPartida.ActualTime = 999999;
                    this.numTirosMaximoEnPartida = 5;
                    break;
                #endregion
                #region exit
                case cTipoPartida.t_exit:
                    this.Exit();
                    break;
                #endregion
            }
        }

        // gestion de las partidas (dependiendo del modo de juego)
        private void GestionarPartidaFreeStyle(GameTime gameTime)
        {
            // Free style has no ending rule here. The match lasts until it is ended from the pause
            // screen.
            cEstadosPartidaFreeStyle estadoLocal = this.estadosPartidaFreeStyle;
        }

        /// <summary>
        /// The first call switches to in-play. After that, the warning sound plays once the
        /// remaining time drops below 9. When the timer reaches zero, the grace delay must also run
        /// out before the summary, so a ball already in the air can still score.
        /// </summary>
        private void GestionarPartida2Minutes(GameTime gameTime)
        {
            switch (this.estadosPartida2Minutes)
            {
                case cEstadosPartida2Minutes.m2m_contadorAntesDeEmpezar:
                    this.estadosPartida2Minutes = cEstadosPartida2Minutes.m2m_enJuego;
                    break;

                case cEstadosPartida2Minutes.m2m_enJuego:
                    if (this.temporizadorPartida.ActualTime < 9 && !this.sonidoTiempoAcabandose.IsPlaying())
                        this.sonidoTiempoAcabandose.RestartAndPlay();

                    if (this.temporizadorPartida.GetZero())
                    {
                        if (temporizadorAntesDeAcabarPartidas.GetZero())
                        {
                            this.sonidoFinDePartida.RestartAndPlay();
                            estadosJuego = cEstadosJuego.e_resumen;
                        }
                        temporizadorAntesDeAcabarPartidas.Update(gameTime);
                    }
                    else
                        temporizadorAntesDeAcabarPartidas.ActualTime = 4;
                    this.temporizadorPartida.Update(gameTime);
                    break;
            }
        }

        /// <summary>
        /// Same flow as the two-minute mode, except that each basket adds 20 to the timer. A basket
        /// during the grace delay raises the timer above zero again and puts the grace back to 4.
        /// </summary>
        private void GestionarPartidaSurvivor(GameTime gameTime)
        {
            switch (this.estadosPartidaSurvivor)
            {
                case cEstadosPartidaSurvivor.ms_contadorAntesDeEmpezar:
                    this.estadosPartidaSurvivor = cEstadosPartidaSurvivor.ms_enJuego;
                    break;

                case cEstadosPartidaSurvivor.ms_enJuego:
                    if (this.temporizadorPartida.ActualTime < 9 && !this.sonidoTiempoAcabandose.IsPlaying())
                        this.sonidoTiempoAcabandose.RestartAndPlay();

                    if (this.temporizadorPartida.GetZero())
                    {
                        if (temporizadorAntesDeAcabarPartidas.GetZero())
                        {
                            this.sonidoFinDePartida.RestartAndPlay();
                            estadosJuego = cEstadosJuego.e_resumen;
                        }
                        temporizadorAntesDeAcabarPartidas.Update(gameTime);
                    }
                    else
                        temporizadorAntesDeAcabarPartidas.ActualTime = 4;
						
                    this.temporizadorPartida.Update(gameTime);
                    break;
            }
        }

        /// <summary>
        /// The match ends when shots left reach 0 or fewer, after the grace delay. A basket during
        /// that delay raises the count above 0 again, which resets the grace and continues the
        /// match.
        /// </summary>
        private void GestionarPartidaMaster(GameTime gameTime)
        {
            switch (this.estadosPartidaMaster)
            {
                case cEstadosPartidaMaster.mm_enJuego:
                    if (this.numTirosMaximoEnPartida <= 0)
                    {
                        if (temporizadorAntesDeAcabarPartidas.GetZero())
                        {
                            this.sonidoFinDePartida.RestartAndPlay();
                            estadosJuego = cEstadosJuego.e_resumen;
                        }
                        temporizadorAntesDeAcabarPartidas.Update(gameTime);
                    }
                    else
                        temporizadorAntesDeAcabarPartidas.ActualTime = 4;
                    break;
            }
        }

        /// <summary>
        /// Calls the current mode's rules, then fades the extra-time and extra-shot panels with
        /// their own timers.
        /// </summary>
        private void GestionarPartidas(GameTime gameTime)
        {
            switch (tipoPartida)
            {
                case cTipoPartida.t_freeStyle:
                    GestionarPartidaFreeStyle(gameTime);
                    break;

                case cTipoPartida.t_2Minutes:
                    GestionarPartida2Minutes(gameTime);
                    break;

                case cTipoPartida.t_survivor:
                    GestionarPartidaSurvivor(gameTime);
                    break;

                case cTipoPartida.t_master:
                    GestionarPartidaMaster(gameTime);
                    break;
                
                case cTipoPartida.t_exit:
                    this.Exit();
                    break;
            }


            if (!temporizadorFondoTiempoExtra.GetZero())
                fondoTiempoExtra.IncrementarFading(2 * gameTime.ElapsedGameTime.Milliseconds);
            else
                fondoTiempoExtra.DecrementarFading(2 * gameTime.ElapsedGameTime.Milliseconds);

            if (!temporizadorFondoTirosExtra.GetZero())
                fondoTirosExtra.IncrementarFading(2 * gameTime.ElapsedGameTime.Milliseconds);
            else
                fondoTirosExtra.DecrementarFading(2 * gameTime.ElapsedGameTime.Milliseconds);

            temporizadorFondoTiempoExtra.Update(gameTime);
            temporizadorFondoTirosExtra.Update(gameTime);
        }
        #endregion

        #region Enumerados
        /// <summary>
        /// Its values index the second dimension of the score tables and listaTexturasDificultad,
        /// so they must stay contiguous from 0 to 4.
        /// </summary>
        private enum cDificultad
        {
            dif_muyFacil = 0,
            dif_facil = 1,
            dif_normal = 2,
            dif_dificil = 3,
            dif_locura = 4,
        }

        /// <summary>
        /// The loading steps in order. LoadAssets performs one per frame and returns true only at
        /// l_finalizado.
        /// </summary>
        private enum cEstadosDeCarga
        {
            l_scene = 0,
            l_music = 1,
            l_hud = 2,
            l_avatars = 3,
            l_finalizado = 4,
        }

        /// <summary>
        /// Global states in the order Update passes through them. Draw has cases only for some of
        /// them.
        /// </summary>
        private enum cEstadosGlobales
        {
            eg_logoGarvovik = 0,
            eg_pasandoACargar = 1,
            eg_cargando = 2,
            eg_pidiendoPressStart = 3,
            eg_pasandoARefrescando = 4,
            eg_refrescando = 5,
        }

        /// <summary>
        /// Screens of the running game, switched by UpdateHUD and ended by the mode rules.
        /// </summary>
        private enum cEstadosJuego
        {
            e_jugando = 0,
            e_menu = 1,
            e_pausado = 2,
            e_resumen = 3,
        }

        private enum cEstadosPartida2Minutes
        {
            m2m_contadorAntesDeEmpezar = 0,
            m2m_enJuego = 1,
        }

        private enum cEstadosPartidaFreeStyle
        {
            mfe_enJuego = 0,
        }

        private enum cEstadosPartidaMaster
        {
            mm_enJuego = 0,
        }

        private enum cEstadosPartidaSurvivor
        {
            ms_contadorAntesDeEmpezar = 0,
            ms_enJuego = 1,
        }

        /// <summary>
        /// Values 0 to 3 index the first dimension of the score tables. t_exit (4) is the menu
        /// entry that closes the game and has no row in the tables.
        /// </summary>
        private enum cTipoPartida
        {
            t_freeStyle = 0,
            t_2Minutes = 1,
            t_survivor = 2,
            t_master = 3,
            t_exit = 4,
        }
        #endregion
    }
}
