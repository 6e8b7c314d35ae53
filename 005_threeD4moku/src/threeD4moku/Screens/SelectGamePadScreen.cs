/*
 * Lets up to four controllers pick sides before a match: left and right input moves each pad's
 * entry between centre, right and left, and a GameplayScreen starts once one player stands on each
 * side. HandleInput marks which pads are active and moves their entries. Update counts the active
 * pads, adds a duplicate entry when exactly one pad is active so a lone player can take both
 * sides, and works out kuroplayer, siroplayer and next_flag. Draw stacks the entries vertically
 * and blinks the start prompt while next_flag holds. The flags and the active-pad count are
 * rebuilt on every Update.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
namespace threeD4moku.Screens
{
   internal class SelectGamePadScreen : threeD4moku.GameScreen
    {


        /// <summary>
        /// Entry i belongs to PlayerIndex i; the same objects are also the first four items of
        /// padEntries.
        /// </summary>
        PadEntry[] playerpad = new PadEntry[4];
        int padnumber = 4;
        /// <summary>
        /// Number of active pads seen in the current Update; it is reset to zero at the end of
        /// Update.
        /// </summary>
        int padcount = 0;
        /// <summary>
        /// Set once the duplicate entry has been created, which keeps Update from building a second
        /// one.
        /// </summary>
        bool once = false;
        bool kuro_f = false;
        bool siro_f = false;
        bool next_flag = false;
        Texture2D pushstart;
        /// <summary>
        /// Duplicate of the single active pad's entry, moved to the side opposite it; null whenever
        /// padcount is not 1.
        /// </summary>
        PadEntry copypad = null;
        /// <summary>
        /// PlayerIndex of the pad that copypad mirrors, used when the copy ends up on a side.
        /// </summary>
        int copyindex = 0;
        PlayerIndex kuroplayer;
        PlayerIndex siroplayer;
        Texture2D backgroundTexture;
     
        List<PadEntry> padEntries = new List<PadEntry>();
       
        Texture2D selectpadTexture;
        protected Texture2D SelectpadTexture
        {
            get { return selectpadTexture; }
            set { selectpadTexture = value; }
        }

       public SelectGamePadScreen()
        {
            for (int i = 0; i < padnumber; i++)
            {
                playerpad[i] = new PadEntry();
                padEntries.Add(playerpad[i]);
            }

        }


        public override void LoadContent()
        {
         
            ContentManager content = ScreenManager.Game.Content;
            SelectpadTexture = content.Load<Texture2D>("selectpad_screen");
            backgroundTexture = content.Load<Texture2D>("selectpadbackground");
            playerpad[0].Texture = content.Load<Texture2D>("1player");
            playerpad[1].Texture = content.Load<Texture2D>("2player");
            playerpad[2].Texture = content.Load<Texture2D>("3player");
            playerpad[3].Texture = content.Load<Texture2D>("4player");
            pushstart = content.Load<Texture2D>("pushstart");
            base.LoadContent();
        }


        /// <summary>
        /// positioning codes: 0 centre, 1 right, 2 left; each helper sets the code and the X
        /// coordinate together.
        /// </summary>
        private void movecenter(PadEntry pad)
        {
            pad.positioning = 0;
            pad.position.X = ScreenManager.GraphicsDevice.Viewport.Width / 2f;
        }

        private void moveright(PadEntry pad)
        {
            pad.positioning = 1;
            // With a viewport at X 0 and width 1280 this gives about 1032, and moveleft gives
            // about 173.
            pad.position.X = (ScreenManager.GraphicsDevice.Viewport.X + ScreenManager.GraphicsDevice.Viewport.Width) / 1.24f;
        }
        private void moveleft(PadEntry pad)
        {
            pad.positioning = 2;
            pad.position.X = (ScreenManager.GraphicsDevice.Viewport.X + ScreenManager.GraphicsDevice.Viewport.Width) / 7.39f;
        }




        /// <summary>
        /// メニューに対する入力の反応
        /// </summary>
        /// <param name="input"></param>
        public override void HandleInput(InputState input)
        {
         

            // A pad's entry is active only on frames where ActiveState reports it; the menu cue
            // plays on every left or right press, even when the entry is already at that edge.
            for (int i = 0; i < padnumber; i++)
            {

             


                if (input.ActiveState((PlayerIndex)i))
                    playerpad[i].activeEntry = true;
                else
                    playerpad[i].activeEntry = false;

                if (input.IsPlayRight((PlayerIndex)i))//右を入力されたら
                {

                    AudioManager.PlayCue("menu");
                    //真ん中だったら右
                    if (playerpad[i].positioning == 0)
                    {

                        // The copy goes to the opposite side, so a lone player going right also
                        // fills the left.
                        moveright(playerpad[i]);


                        if (copypad != null)
                        {
                            moveleft(copypad);
                        }

                    }
                    //左だったら真ん中
                    if (playerpad[i].positioning == 2)
                    {
                        // Checked after the centre case; since moveright sets positioning to 1, a
                        // right press from the centre does not also run this branch.
                        movecenter(playerpad[i]);
                        if (copypad != null)
                        {
                            movecenter(copypad);
                        }
                    }
                }
                //同じく左
                if (input.IsPlayLeft((PlayerIndex)i))
                {
                    AudioManager.PlayCue("menu");
                    //真ん中だったら左
                    if (playerpad[i].positioning == 0)
                    {
                        moveleft(playerpad[i]);
                        if (copypad != null)
                        {
                            moveright(copypad);
                        }

                    }
                    //右だったら真ん中
                    if (playerpad[i].positioning == 1)
                    {
                        movecenter(playerpad[i]);
                        if (copypad != null)
                        {
                            movecenter(copypad);
                        }
                    }

                }
            }

            //オッケー
            if (next_flag && input.MenuSelect)
                PlayMenuEntrySelected();
            else if (input.MenuCancel)
                OnCancel();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            // Refreshes screenState first so that IsActive below reflects this frame's covering.
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            for (int i = 0; i < padnumber; i++)
            {
                if (playerpad[i].activeEntry)
                {
                   
                    padcount++;
                }

                if (playerpad[i].positioning == 0)
                {
                    // Centred entries are reset every frame to half the width and the height
                    // divided by 2.2; side entries keep the X set in HandleInput.
                    playerpad[i].position = new Vector2(this.ScreenManager.GraphicsDevice.Viewport.Width / 2, ScreenManager.GraphicsDevice.Viewport.Height / 2.2f);
                }

                // An entry updates as active only when the screen itself has focus and is not
                // hidden.
                bool isactive = IsActive && (playerpad[i].activeEntry);
                //データを入れ込む
                padEntries[i].Update(this, isactive, gameTime);

            }


            // padEntries may hold a fifth item, the copy, so this loop runs over its current Count
            // rather than padnumber.
            for (int i = 0; i < padEntries.Count; i++)
            {
                //UIDの複製のやりかた　左右支持で有利不利を無くす
                if (padcount == 1)
                {

                    if (!once)
                    {
                        if (playerpad[i].activeEntry)
                        {

                            // The copy starts centred, shares the texture of pad i and is appended
                            // at index 4.
                            copypad = new PadEntry();
                            copyindex = i;
                            copypad.Texture = playerpad[i].Texture;
                            copypad.position = new Vector2(this.ScreenManager.GraphicsDevice.Viewport.Width / 2, ScreenManager.GraphicsDevice.Viewport.Height / 2.2f);
                            copypad.activeEntry = true;
                            padEntries.Add(copypad);


                            once = true;
                        }
                    }
                }
                else
                {

                    // With zero or several active pads the copy is dropped, so its side no longer
                    // counts.
                    if (copypad != null)
                    {
                        padEntries.Remove(copypad);
                      
                        copypad = null;
                    }
                }

                //右に行ったかどうか
                if (padEntries[i].positioning == 1)
                {
                    siro_f = true;
                    // A copy maps back to the pad it mirrors, so one controller can end up as both
                    // kuroplayer and siroplayer.
                    siroplayer = (PlayerIndex)(padEntries[i] == copypad ? copyindex : i);
                }

                for (int j = 0; j < padEntries.Count; j++)
                {
                    // Two entries on the right clear kuro_f, not siro_f; the left-side check below
                    // does the reverse.
                    if (i != j && padEntries[i].positioning == 1 && padEntries[j].positioning == 1)
                        kuro_f = false;

                }
                //左に行ったかどうか
                if (padEntries[i].positioning == 2)
                {
                    kuro_f = true;
                    kuroplayer = (PlayerIndex)(padEntries[i] == copypad ? copyindex : i);
                }




                for (int j = 0; j < padEntries.Count; j++)
                {
                    if (i != j && padEntries[i].positioning == 2 && padEntries[j].positioning == 2)
                        siro_f = false;

                }
                //フラグ
                if (siro_f && kuro_f)
                {

                    // next_flag is rewritten for every entry, so its value after the loop comes
                    // from the last entry, using the flags gathered up to that entry.
                    next_flag = true;

                }
                else
                    next_flag = false;
            }



            // The side flags and the pad count are cleared so the next Update rebuilds them from
            // scratch.
            kuro_f = false;
            siro_f = false;
            padcount = 0;
        }

        private void PlayMenuEntrySelected()
        {
            // The screen removes itself, then the match starts with the pads chosen for the left
            // (kuroplayer) and right (siroplayer) sides.
            ExitScreen();
             GameplayScreen gameplay = new GameplayScreen(ScreenManager.Game,kuroplayer,siroplayer);
        
            this.ScreenManager.AddScreen(gameplay);
        }

        private void OnCancel()
        {
            // Cancel returns to the title screen.
            ExitScreen();
            MenuScreen title = new TitleScreen();
            this.ScreenManager.AddScreen(title);
        }



        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = this.ScreenManager.SpriteBatch;
            // Entries are stacked downward from this height, for example 720 / 2.2 ≈ 327 on a
            // 720-pixel viewport.
            float padheight = ScreenManager.GraphicsDevice.Viewport.Height / 2.2f;

            spriteBatch.Begin();

            if (backgroundTexture != null)
            {
                // The background fills the whole viewport, and the title image below is stretched
                // over the title safe area.
                spriteBatch.Draw(backgroundTexture, new Rectangle(
                  this.ScreenManager.GraphicsDevice.Viewport.X,
              this.ScreenManager.GraphicsDevice.Viewport.Y,
              this.ScreenManager.GraphicsDevice.Viewport.Width,
              this.ScreenManager.GraphicsDevice.Viewport.Height),
              Color.White);

            }
            //タイトル表示
            if (selectpadTexture != null)
            {
                spriteBatch.Draw(selectpadTexture, new Rectangle(
                   this.ScreenManager.GraphicsDevice.Viewport.TitleSafeArea.X,
               this.ScreenManager.GraphicsDevice.Viewport.TitleSafeArea.Y,
               this.ScreenManager.GraphicsDevice.Viewport.TitleSafeArea.Width,
               this.ScreenManager.GraphicsDevice.Viewport.TitleSafeArea.Height),
                  Color.White);
            }




            for (int i = 0; i < padEntries.Count; i++)
            {
                PadEntry padEntry = padEntries[i];

                bool isSelected = (padEntry.activeEntry);

                // X comes from the entry and Y from the running stack height.
                padEntry.Draw(this, new Vector2(padEntry.position.X, padheight),
                           isSelected, gameTime);

                if (copypad != null)
                {
                    // While a copy exists, entries using its texture add no height, so the
                    // original and the copy draw on one row; every other active entry moves the
                    // next one down by its height.
                    if ((padEntries[i].Texture) != copypad.Texture)
                    {
                        if (padEntry.activeEntry)
                        {

                            padheight += padEntry.GetHeight(this);


                        }

                    }
                }
                else
                {
                    if (padEntry.activeEntry)
                    {

                        padheight += padEntry.GetHeight(this);


                    }
                }
            }

            if (next_flag)
            {
                // TotalGameTime.Seconds runs from 0 to 59, so the prompt shows during even seconds
                // and hides during odd ones, blinking once per second.
                if (gameTime.TotalGameTime.Seconds % 2 == 0)
                {
                    spriteBatch.Draw(pushstart, new Rectangle(
               this.ScreenManager.GraphicsDevice.Viewport.TitleSafeArea.X,
           this.ScreenManager.GraphicsDevice.Viewport.TitleSafeArea.Y,
           this.ScreenManager.GraphicsDevice.Viewport.TitleSafeArea.Width,
           this.ScreenManager.GraphicsDevice.Viewport.TitleSafeArea.Height),
              Color.White);
                }
            }

            spriteBatch.End();

        }

    }
}
