/*
 * Runs four-in-a-row on a 4x4x4 board. hantei holds the board cells, where 0 is empty, 1 black and
 * 2 white, plus the order of placement. StageCreate builds the board, cursor and stones in the
 * JigLibX world that Update steps each frame. HandleInput moves the cursor for the player to move,
 * and A drops a stone. PutStone records the stone and checks for a win or a full board; otherwise
 * it passes the turn. Once a result exists, no stone can be placed, and the result screen follows
 * three seconds later.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using JigLibX.Physics;
using _3D4moku;

namespace threeD4moku.Screens
{
    /// <summary>
    /// 対局画面。黒が先手で、手番のプレイヤーがカーソルを 4x4 の列の上で動かして石を落とす。
    /// 石はその列の一番下の空いた高さに積まれ、置くたびに hantei で四目がそろったか調べる。
    /// </summary>
    public class GameplayScreen : GameScreen
    {
        const int YOKO = 4;
        const int TATE = 4;
        const int TAKASA = 4;

        /// <summary>
        /// 勝負がついてから結果画面に移るまでの時間（そろった石の色を見せる）
        /// </summary>
        static readonly TimeSpan resultDelay = TimeSpan.FromSeconds(3);

        Game game;
        PlayerIndex kuroplayer;
        PlayerIndex siroplayer;

        PhysicsSystem physics;
        StageCreate stage;
        hantei hantei;
        Camera camera;

        //カーソルの位置（列）
        int yoko = 0;
        int tate = 0;
        //置いた石の数。石の番号（junban）にも使う
        int number = 0;
        //黒の番か
        bool kuroturn = true;
        //勝負がついたらその結果
        GameResult? result = null;
        TimeSpan resultTime = TimeSpan.Zero;
        /// <summary>
        /// HandleInput receives no GameTime, so the camera uses the value stored by the last
        /// Update.
        /// </summary>
        GameTime gameTime = new GameTime();

        public GameplayScreen(Game game, PlayerIndex black, PlayerIndex white)
        {
            this.game = game;
            kuroplayer = black;
            siroplayer = white;

            physics = new PhysicsSystem();
            // 止まった石は眠らせて、積んだ球が転がり落ちないようにする
            physics.EnableFreezing = true;
            stage = new StageCreate(game, physics);
            hantei = new hantei(YOKO, TATE, TAKASA);
            camera = new Camera(game);
        }

        /// <summary>
        /// 手番のプレイヤー（のパッド）
        /// </summary>
        public PlayerIndex NowPlayer
        {
            get { return kuroturn ? kuroplayer : siroplayer; }
        }

        public override void LoadContent()
        {
            // 石や盤はゲームのカメラで描かれる
            game.Services.AddService(typeof(Camera), camera);
            camera.Reset(ScreenManager.GraphicsDevice.Viewport.AspectRatio);

            //盤とカーソルを作る
            game.Components.Add(stage);
            // The Camera service is registered above before the stage objects are made, because
            // PhysicObject.Draw looks it up on every draw. UnloadContent removes it again.
            stage.creategoban();
            stage.createcursor();
            stage.movecursor(yoko, tate, Takasa(yoko, tate));

            base.LoadContent();
        }

        public override void UnloadContent()
        {
            stage.clear();
            game.Components.Remove(stage);
            stage.Dispose();
            game.Services.RemoveService(typeof(Camera));

            base.UnloadContent();
        }

        /// <summary>
        /// その列の次に石が入る高さ。満杯なら TAKASA
        /// </summary>
        int Takasa(int yoko, int tate)
        {
            // Counts up from the bottom while cells are filled. With two stones in the column it
            // returns 2, and with four it returns 4, which PutStone treats as full.
            int takasa = 0;
            while (takasa < TAKASA && hantei.goban[yoko, tate, takasa] != 0)
                takasa++;
            return takasa;
        }

        public override void HandleInput(InputState input)
        {
            // カメラは手番のプレイヤーが回す
            camera.cameraUpdate(gameTime, input, NowPlayer);

            //勝負がついたら石は置けない
            if (result != null)
                return;

            //カーソル移動
            if (input.IsPlayRight(NowPlayer) && yoko < YOKO - 1)
                yoko++;
            // Each direction is tested separately and clamped to 0..3. Pressing right at column 3
            // leaves the cursor where it is.
            if (input.IsPlayLeft(NowPlayer) && yoko > 0)
                yoko--;
            if (input.IsPlayUp(NowPlayer) && tate < TATE - 1)
                tate++;
            if (input.IsPlayDown(NowPlayer) && tate > 0)
                tate--;

            //石を置く
            if (input.IsNewButtonPress(Buttons.A, NowPlayer))
                PutStone();

            // This runs after PutStone, so the cursor rises above the stone just placed. After a
            // result the method returns early and the cursor stays put.
            stage.movecursor(yoko, tate, Takasa(yoko, tate));
        }

        /// <summary>
        /// カーソルの列に手番の石を落とし、勝ち負けを調べる
        /// </summary>
        void PutStone()
        {
            int takasa = Takasa(yoko, tate);
            //満杯の列には置けない
            if (takasa >= TAKASA)
                return;

            // 盤には色で入れる（黒は PlayerIndex.One、白は Two として）。一つのパッドで両方を打つこともあるため
            PlayerIndex iro = kuroturn ? PlayerIndex.One : PlayerIndex.Two;
            // iro + 1 gives 1 for black and 2 for white, the same value the win check is compared
            // against below.
            hantei.goban[yoko, tate, takasa] = (int)iro + 1;
            hantei.junban[yoko, tate, takasa] = number;

            if (kuroturn)
                stage.createkurogoishi(yoko, tate, takasa, number);
            else
                stage.createshirogoishi(yoko, tate, takasa, number);
            // number counts stones placed. After the 64th stone with no line, the board is full
            // and the game is a draw.
            number++;

            // check receives the colour, and its return is compared with that colour's board
            // value. The four win fields are then passed on to recolour the stones of the line.
            if (hantei.check(iro) == (int)iro + 1)
            {
                //そろった四つの石の色を変える
                if (kuroturn)
                {
                    stage.irokae_kuro(hantei.win1);
                    stage.irokae_kuro(hantei.win2);
                    stage.irokae_kuro(hantei.win3);
                    stage.irokae_kuro(hantei.win4);
                    result = GameResult.blackWon;
                }
                else
                {
                    stage.irokae_shiro(hantei.win1);
                    stage.irokae_shiro(hantei.win2);
                    stage.irokae_shiro(hantei.win3);
                    stage.irokae_shiro(hantei.win4);
                    result = GameResult.whiteWon;
                }
            }
            else if (number == YOKO * TATE * TAKASA)
            {
                //全部埋まったら引き分け
                result = GameResult.Drawngame;
            }
            else
            {
                //手番交代
                kuroturn = !kuroturn;
            }
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            this.gameTime = gameTime;

            // Physics keeps stepping after the game is decided, so the world still moves while the
            // result is shown.
            physics.Integrate((float)gameTime.ElapsedGameTime.TotalSeconds);

            //勝負がついたら少し待って結果画面へ
            if (result != null)
            {
                // Each frame's elapsed time is added. At 60 frames per second the result screen
                // comes about 180 frames after the deciding stone.
                resultTime += gameTime.ElapsedGameTime;
                if (resultTime >= resultDelay)
                {
                    ExitScreen();
                    ScreenManager.AddScreen(new ResultScreen(result.Value));
                }
            }
        }
    }
}
