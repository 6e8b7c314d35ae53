/*
 * Models a capturable planet. Each frame, Update reads the cursor to select the planet and to
 * start ship builds or one upgrade. It then advances whichever job is running, applies poison
 * damage, and hands the planet to the last damaging ship's controller once health reaches zero.
 * Ship builds and upgrades share one progress counter, creationTimer measured against
 * creationTimerMax, and each start method refuses to begin while the other kind of job is active.
 * Draw lays out the info panel and its buttons from the planet's location, so the click tests in
 * the next Update use the rectangles placed by the previous Draw. LoadContent must run before
 * either, since both read the textures and rectangles it creates.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace SpacePC
{
    /// <summary>
    /// A planet object that adds its own selection panel, ship production, a single upgrade slot
    /// and poison state to the shared Obj fields such as health, controller, location and texture.
    /// </summary>
    public class Planet:Obj
    {
        //Networking
        public int shipPacket = 0;
        /// <summary>
        /// Code sent with the ship network packet: 1, 2 or 3 for small, medium or large, while the
        /// alien types leave it unchanged.
        /// </summary>
        public int typePacket = 0;
        /// <summary>
        /// Raised by CreateShip when a build completes, with shipPacket and typePacket still
        /// describing that ship; nothing in this class lowers it.
        /// </summary>
        public bool sendShipPacket = false;

        //rectangles
        public Rectangle miniPlanetRectangle = new Rectangle();

        /// <summary>
        /// When false, Draw skips the planet's icon on the minimap.
        /// </summary>
        public bool minimapOn = true;

        public bool enemySelected = false;
        /// <summary>
        /// The controller of this ship receives the planet when health reaches zero in Update;
        /// poison damage also records poisonShip here.
        /// </summary>
        public Ship lastDamagingShip;

        //textures
        public Texture2D Buttons;

        //Upgrades
        public Rectangle CreationUpgradeRectangle;
        /// <summary>
        /// Each Rectangle field is a screen position that Draw moves every frame, and the matching
        /// Source field picks a 100x100 cell of the Buttons sheet loaded in LoadContent.
        /// </summary>
        public Rectangle CreationUpgradeSource;

        public Rectangle IncomeUpgradeRectangle;
        public Rectangle IncomeUpgradeSource;

        public Rectangle HealthUpgradeRectangle;
        public Rectangle HealthUpgradeSource;

        //buttons
        public Rectangle SmallShipButtonRectangle;
        public Rectangle SmallShipButtonSource;

        public Rectangle MediumShipButtonRectangle;
        public Rectangle MediumShipButtonSource;

        public Rectangle LargeShipButtonRectangle;
        public Rectangle LargeShipButtonSource;

        public Rectangle Alien1ShipButtonRectangle;
        public Rectangle Alien1ShipButtonSource;
        /// <summary>
        /// Both alien flags start false, so the alien buttons stay hidden and unclickable until set
        /// to true; while both are false, Draw also trims 100 pixels off the panel height.
        /// </summary>
        public bool alien1ShipAvailable = false;

        public Rectangle Alien2ShipButtonRectangle;
        public Rectangle Alien2ShipButtonSource;
        public bool alien2ShipAvailable = false;


        //planet ship creation things
        //costs
        public int smallShipCost = 200;
        /// <summary>
        /// StartCreatingShip checks these costs against the shared Items.money pool and takes them
        /// from it, while upgrades use a flat 300 instead of a field.
        /// </summary>
        public int mediumShipCost = 500;
        public int largeShipCost = 1000;
        public int alien1ShipCost = 1000;
        public int alien2ShipCost = 1000;
        //available to build
        public bool smallShipAvailable = true;
        public bool mediumShipAvailable = true;
        public bool largeShipAvailable = true;
        //creation
        public Rectangle creationRectangle = new Rectangle();
        /// <summary>
        /// Build time in frames, copied into creationTimerMax when a ship build starts; the
        /// creation upgrade lowers it by 240, so 250 becomes 10, and Destroy adds the 240 back.
        /// </summary>
        public int shipCreationTimer = 250;
        /// <summary>
        /// Frame counter shared by ship builds and upgrades: ShipCreationCheck or
        /// UpgradeFinishCheck advances it by one per Update, and Update turns it into the width of
        /// the white progress bar.
        /// </summary>
        public int creationTimer = 0;
        /// <summary>
        /// Target for creationTimer in the current job; a job finishes on the frame the counter
        /// exceeds it, so 250 means 251 frames. Update skips the bar width when it is 0, which is
        /// what it becomes if the planet dies during a build.
        /// </summary>
        public int creationTimerMax = 250;

        //healthbar
        public Texture2D bar;
        public Rectangle healthRectangle = new Rectangle();
        public Rectangle healthOutlineRectangle = new Rectangle();
        /// <summary>
        /// Height of each bar; the creation bar is placed this far below the top of the health bar,
        /// so it sits directly beneath it.
        /// </summary>
        public int healthOutlineHeight = 5;
        /// <summary>
        /// Base health: the health upgrade adds 400 and Destroy removes it again, and Update clamps
        /// health to this value every frame.
        /// </summary>
        public int maxHealth = 400;

        //the ring that appears around the planet when you select it
        public Texture2D ring;
        /// <summary>
        /// Sized in LoadContent to the planet texture plus 50 pixels, and centred on the planet in
        /// Draw.
        /// </summary>
        public Rectangle ringRectangle = new Rectangle();
        public Rectangle ringSource;
        public Color ringColor = Color.LightBlue;

       //selected
        public bool selected = false;

        //info
        public Texture2D info;
        /// <summary>
        /// Recomputed in every Draw; Update uses the previous frame's value to keep the planet
        /// selected while the panel is clicked.
        /// </summary>
        public Rectangle infoRectangle = new Rectangle();

       // creating ship
        public Ship ShipCreating = null;

        /// <summary>
        /// none means no upgrade has been started under the current owner; once another value is
        /// set, StartUpgrade refuses further upgrades until Destroy resets it to none.
        /// </summary>
        public enum PlanetUpgrade { none, creationTimer, income,health}
        public PlanetUpgrade upgrade = PlanetUpgrade.none;
        /// <summary>
        /// True from StartUpgrade until Upgrade applies the effect; while it is true no ship build
        /// can start, and Destroy does not reverse the upgrade.
        /// </summary>
        public bool upgrading = false;

        //text
        public SpriteFont text;
        public string name;
        public Vector2 namePosition;
        public Rectangle buttonOutline = new Rectangle();
        /// <summary>
        /// Hover description rows filled by Text and drawn by Draw 25 pixels apart; the fifth row
        /// is only ever cleared. Rows may be null, and Draw replaces null with an empty string.
        /// </summary>
        public string[] line = new string[5];
        /// <summary>
        /// Top-left of the first description row, placed 300 pixels into the info panel by Draw.
        /// </summary>
        public Vector2 lineStartPoint = new Vector2();

        /// <summary>
        /// Starts at full base health with a layer depth of 0.4; the name is shown at the top of
        /// the info panel.
        /// </summary>
        public Planet(Vector2 pos,string sprName,string newName):base(pos,sprName)
        {
            health = maxHealth;
            depth = .4f;
            name = newName;
        }

        //Poison for the Dark Matter upgrade
        public bool poisoned = false;
        /// <summary>
        /// Counts Update calls, not elapsed time: at an interval of 200, one dose of poisonDamage
        /// lands every 200 frames, so an untouched 400-health planet falls after 8 doses.
        /// </summary>
        public float poisonTimer = 0; //how often will the poison take off health
        public float poisonInterval = 200f;
        public int poisonDamage = 50;
        private Texture2D poison; //poison effect
        /// <summary>
        /// Source rectangle into the poison sheet; Update steps its X by 60 to animate the effect.
        /// </summary>
        private Rectangle poisonRectangle = new Rectangle();
        /// <summary>
        /// Counts frames between animation steps and is reset to 0 each time the poison frame
        /// advances.
        /// </summary>
        public int animationTimer = 0; //how quickly the animation will change
        public int animationInterval = 5; //below this timer value, the animation will not change
        /// <summary>
        /// Origin at the centre of the 150x150 poison frame, so the effect is drawn centred on
        /// location.
        /// </summary>
        public Vector2 poisonCenter = new Vector2();
        public Ship poisonShip; //if the ship with the upgrade dies, this is used to stop the poison

        // Sound
        Cue cue;
        bool soundOn = false; //if the planet is onscreen

        /// <summary>
        /// Income of this planet: the income upgrade adds 100 and Destroy subtracts it again.
        /// </summary>
        public int income = 100;
        //can the planet build this upgrade
        public bool CreationUpgradeAvailable = true;
        /// <summary>
        /// All three flags start true; finishing one upgrade clears the other two, and Destroy sets
        /// all three back to true.
        /// </summary>
        public bool IncomeUpgradeAvailable = true;
        public bool HealthUpgradeAvailable = true;

        /// <summary>
        /// Runs once per frame in a fixed order: screen check, capture on zero health, colour,
        /// clamping, bar layout, click handling, hover text, job progress, death cleanup and
        /// poison. Poison damage applied at the end is only acted on by the next frame's health
        /// check.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            //PLANET IS IN SCREEN OR NOT
            if (location.X > 0 && location.X < 1320 && location.Y > 0 && location.Y < 750)
            {
                // Within this class, only CreateShip and StartUpgrade check this flag before
                // playing a sound; the test compares location against a fixed 1320x750 area.
                soundOn = true;
            }
            else
                soundOn = false;

            if (health <= 0)
            {
                // Ownership passes to the controller of lastDamagingShip; Destroy also refills
                // health, so this branch does not fire again on the next frame.
                Destroy(lastDamagingShip.controller);
            }
            //SET COLORS ACCORDING TO PLAYER
            if (controller == Items.player)
            {
                // Tints the planet by owner: blue for the player, red for the enemy, green for
                // aliens, and white for any other controller, including none.
                color = Color.Blue;
            }
            else if (controller == Items.enemy)
            {
                color = Color.Red;
            }
            else if (controller == Items.alien)
            {
                color = Color.Green;
            }
            else
                color = Color.White;

            //IF PLANET HAS OVERHEALED
            if (health > maxHealth)
            {
                // Removes overheal before the bar width is derived, so the green fill never grows
                // past its red outline.
                health = maxHealth;
            }

            //POSITION THE HEALTH BARS ARE DRAWN
            healthRectangle.Width = health / healthDivider;
            // Both bars centre on the planet using the outline's width, so the fill shrinks from
            // the right. With a divider of 5, 400 health gives an 80-pixel bar and 200 health a
            // 40-pixel bar starting at the same left edge.
            healthRectangle.X = (int)location.X - healthOutlineRectangle.Width/2;
            healthRectangle.Y = (int)location.Y-75;

            healthOutlineRectangle.X = (int)location.X - healthOutlineRectangle.Width/2;
            healthOutlineRectangle.Y = (int)location.Y-75;

            creationRectangle.X = (int)location.X - healthOutlineRectangle.Width/2;
            // 75 minus healthOutlineHeight puts the creation bar one bar height lower, directly
            // under the health bar.
            creationRectangle.Y = (int)location.Y-(75 - healthOutlineHeight);

            //WIDTH OF CREATION TIMER
            if (creationTimerMax > 0)
                creationRectangle.Width = (healthOutlineRectangle.Width * creationTimer) / creationTimerMax;

            //IF THE PLAYER CLICKS ON THE PLANET, SELECT IT
            if (Cursor.leftClicked)
            {
                // Selection is decided before any button test, so a click that misses both planet
                // and panel deselects the planet and every button below ignores that click; a
                // click on the panel only keeps a selection that already exists.
                if (collisionBox.Contains((int)Cursor.cursorPosition.X, (int)Cursor.cursorPosition.Y) || 
                    ((infoRectangle.Contains((int)Cursor.cursorPosition.X, (int)Cursor.cursorPosition.Y)) && selected))
                {
                    selected = true;
                }
                else
                    selected = false;

                // Button rectangles hold the positions set by the previous Draw, and before the
                // first Draw they sit at the origin where LoadContent left them. Each button also
                // requires the planet to be selected, owned by the player, and marked available.
                if (SmallShipButtonRectangle.Contains((int)Cursor.cursorPosition.X, (int)Cursor.cursorPosition.Y)
                    && selected && controller == Items.player && smallShipAvailable)
                {
                   
                   StartCreatingShip("small");
                }

                if (MediumShipButtonRectangle.Contains((int)Cursor.cursorPosition.X, (int)Cursor.cursorPosition.Y)
                    && selected && controller == Items.player && mediumShipAvailable)
                {
                    StartCreatingShip("medium");
                }
                if (LargeShipButtonRectangle.Contains((int)Cursor.cursorPosition.X, (int)Cursor.cursorPosition.Y)
                    && selected && controller == Items.player && largeShipAvailable)
                {
                    StartCreatingShip("large");
                }
                if (Alien1ShipButtonRectangle.Contains((int)Cursor.cursorPosition.X, (int)Cursor.cursorPosition.Y)
                    && selected && controller == Items.player && alien1ShipAvailable)
                {
                    StartCreatingShip("alien1");
                }
                if (Alien2ShipButtonRectangle.Contains((int)Cursor.cursorPosition.X, (int)Cursor.cursorPosition.Y)
                    && selected && controller == Items.player && alien2ShipAvailable)
                {
                    StartCreatingShip("alien2");
                }

                // Each upgrade passes 1000 as its timer, so it completes after 1001 frames.
                if (CreationUpgradeRectangle.Contains((int)Cursor.cursorPosition.X, (int)Cursor.cursorPosition.Y)
                    && selected && controller == Items.player && CreationUpgradeAvailable)
                {
                    StartUpgrade(PlanetUpgrade.creationTimer, 1000);
                }
                if (IncomeUpgradeRectangle.Contains((int)Cursor.cursorPosition.X, (int)Cursor.cursorPosition.Y)
                    && selected && controller == Items.player && IncomeUpgradeAvailable)
                {
                    StartUpgrade(PlanetUpgrade.income, 1000);
                }
                if (HealthUpgradeRectangle.Contains((int)Cursor.cursorPosition.X, (int)Cursor.cursorPosition.Y)
                    && selected && controller == Items.player && HealthUpgradeAvailable)
                {
                    StartUpgrade(PlanetUpgrade.health, 1000);
                }
            }

            // Hover text is refreshed whether or not the planet is selected, but Draw only shows
            // it inside the open panel.
            Text(new Vector2(Cursor.cursorPosition.X, Cursor.cursorPosition.Y));
            // Only one of these two calls advances creationTimer in a frame, because the start
            // methods never let a build and an upgrade run together.
            ShipCreationCheck(ShipCreating);
            UpgradeFinishCheck();

            //IF THE PLANET CREATING THE SHIP, DIES, RESET THE SHIP
            if (!alive && ShipCreating != null)
            {
                // Drops the build without a refund; a zero creationTimerMax is why Update guards
                // its bar-width division.
                ShipCreating = null;
                creationTimer = 0;
                creationTimerMax = 0;
            }

            //ANIMATION / POISON FOR DARK MATTER UPGRADE
            if (poisoned)
            {
                // Every 5 frames, the source X moves 60 pixels and wraps once it reaches 900,
                // cycling through offsets 0 to 840.
                animationTimer++;
                poisonTimer++;
                if (animationTimer >= animationInterval)
                {
                    poisonRectangle.X += 60;
                    if (poisonRectangle.X >= 900)
                    {
                        poisonRectangle.X = 0;
                    }
                    animationTimer = 0;
                }
                if (poisonTimer >= poisonInterval)
                {
                    // Crediting the damage to poisonShip means a planet killed by poison goes to
                    // that ship's controller at the next health check.
                    health -= poisonDamage;
                    lastDamagingShip = poisonShip;
                    poisonTimer = 0;
                }
            }


            base.Update(gameTime);
        }
        /// <summary>
        /// Lays out every panel element from the current location before drawing, and these
        /// positions also serve as hit areas for the next Update's clicks and hover text.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            //MINIMAP PLANET, ALSO CHANGES WHENEVER THE PLANET CHANGES LOCATION
            miniPlanetRectangle.X = (int)((position.X*.1)+(Items.miniMap.location.X - (Items.miniMap.texture.Width / 2)) + ((texture.Width *.1) / 2f));
            // The position is scaled to a tenth and offset from the minimap's top-left corner,
            // plus half the scaled planet size. For position (1000, 500), a minimap at (100, 100)
            // with a 200x150 texture, and a 100x100 planet: X = 100 + 0 + 5 = 105, Y = 50 + 25 + 5
            // = 80.
            miniPlanetRectangle.Y = (int)((position.Y *.1)+(Items.miniMap.location.Y - (Items.miniMap.texture.Height / 2))+ ((texture.Height *.1) / 2f));

            //INFO PANEL
            if (alien2ShipAvailable || alien1ShipAvailable)
            {
                // The panel sits to the left of the planet by info.Height and is centred
                // vertically by half of info.Width; the full height is only used when an alien
                // ship button can appear.
                infoRectangle = new Rectangle((int)location.X - info.Height, (int)location.Y - (info.Width / 2), info.Width, info.Height);
            }
            else
            {
                // Without alien ships, both the drawn panel and its click area lose 100 pixels at
                // the bottom.
                infoRectangle = new Rectangle((int)location.X - info.Height, (int)location.Y - (info.Width / 2), info.Width, info.Height-100);
            }

            //PLACE UPGRADE / CREATION BUTTONS IN INFO PANE
            SmallShipButtonRectangle.X = infoRectangle.X + 20;
            // Buttons form a grid of 100-pixel cells 125 apart: ship buttons at row offset 50,
            // upgrades at 175, description text at 300 and alien ships at 425, in columns at
            // offsets 20, 145 and 270.
            SmallShipButtonRectangle.Y = infoRectangle.Y + 50;
            MediumShipButtonRectangle.X = infoRectangle.X + 145;
            MediumShipButtonRectangle.Y = infoRectangle.Y + 50;
            LargeShipButtonRectangle.X = infoRectangle.X + 270;
            LargeShipButtonRectangle.Y = infoRectangle.Y + 50;

            Alien1ShipButtonRectangle.X = infoRectangle.X + 20;
            Alien1ShipButtonRectangle.Y = infoRectangle.Y + 425;
            Alien2ShipButtonRectangle.X = infoRectangle.X + 145;
            Alien2ShipButtonRectangle.Y = infoRectangle.Y + 425;

            CreationUpgradeRectangle.X = infoRectangle.X + 20;
            CreationUpgradeRectangle.Y = infoRectangle.Y + 175;
            IncomeUpgradeRectangle.X = infoRectangle.X + 145;
            IncomeUpgradeRectangle.Y = infoRectangle.Y + 175;
            HealthUpgradeRectangle.X = infoRectangle.X +270;
            HealthUpgradeRectangle.Y = infoRectangle.Y + 175;

            namePosition.X = infoRectangle.X + 100;
            namePosition.Y = infoRectangle.Y + 5;

            lineStartPoint.X = infoRectangle.X + 20;
            lineStartPoint.Y = infoRectangle.Y + 300;
            // Centres the ring on the planet, using the size set in LoadContent.
            ringRectangle.X = (int)location.X - ringRectangle.Width /2;
            ringRectangle.Y= (int)location.Y-ringRectangle.Height/2;

            // The green fill, red outline and white build progress are drawn every frame, whether
            // the planet is selected or not.
            spriteBatch.Draw(bar, healthRectangle, null, Color.Green, 0, new Vector2(0), SpriteEffects.None, .2f);
            spriteBatch.Draw(bar, healthOutlineRectangle, null, Color.Red, 0, new Vector2(0), SpriteEffects.None, .1f);
            spriteBatch.Draw(bar, creationRectangle, null, Color.White, 0, new Vector2(0), SpriteEffects.None, .1f);

            if (selected)
            {
                spriteBatch.Draw(ring, ringRectangle, ringSource, ringColor, 0, Vector2.Zero, SpriteEffects.None, .1f);
                spriteBatch.Draw(info, infoRectangle, null, Color.White, 0, new Vector2(0), SpriteEffects.None, .8f);

                //DRAW SMALL SHIP BUTTON IF AVAILABLE
                if (smallShipAvailable)
                {
                    spriteBatch.Draw(Buttons, SmallShipButtonRectangle, SmallShipButtonSource, Color.White, 0, Vector2.Zero, SpriteEffects.None, .9f);
                }

                //DRAW MEDIUM SHIP BUTTON IF AVAILABLE
                if (mediumShipAvailable)
                {
                    spriteBatch.Draw(Buttons, MediumShipButtonRectangle, MediumShipButtonSource, Color.White, 0, Vector2.Zero, SpriteEffects.None, .9f);
                }

                //DRAW LARGE SHIP BUTTON IF AVAILABLE
                if (largeShipAvailable)
                {
                        spriteBatch.Draw(Buttons, LargeShipButtonRectangle, LargeShipButtonSource, Color.White, 0, Vector2.Zero, SpriteEffects.None, .9f);
                }
                if (alien1ShipAvailable)
                {
                    spriteBatch.Draw(Buttons, Alien1ShipButtonRectangle, Alien1ShipButtonSource, Color.White, 0, Vector2.Zero, SpriteEffects.None, .9f);
                }

                if (alien2ShipAvailable)
                {
                    spriteBatch.Draw(Buttons, Alien2ShipButtonRectangle, Alien2ShipButtonSource, Color.White, 0, Vector2.Zero, SpriteEffects.None, .9f);
                }

                //DRAW CREATION / INCOME / HEALTH UPGRADE BUTTONS IF AVAILABLE
                if (CreationUpgradeAvailable)
                {
                    // Upgrade buttons are tinted brown, yellow and green; after one upgrade
                    // finishes, the other two flags are false and only the chosen button is still
                    // drawn.
                    spriteBatch.Draw(Buttons, CreationUpgradeRectangle, CreationUpgradeSource, Color.Brown, 0, Vector2.Zero, SpriteEffects.None, .9f);
                }
                if (IncomeUpgradeAvailable)
                {
                    spriteBatch.Draw(Buttons, IncomeUpgradeRectangle, IncomeUpgradeSource, Color.Yellow, 0, Vector2.Zero, SpriteEffects.None, .9f);
                }
                if (HealthUpgradeAvailable)
                {
                    spriteBatch.Draw(Buttons, HealthUpgradeRectangle, HealthUpgradeSource, Color.Green, 0, Vector2.Zero, SpriteEffects.None, .9f);
                }

                // The name falls back to an empty string when it is unset.
                spriteBatch.DrawString(text, name ?? "", namePosition, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, .9f);

                // Row 0, the title, is red; row 1, the cost, is yellow; the remaining rows are
                // white. Null rows left by Text draw as empty strings.
                for (int i = 0; i < line.Length; i++)
                {
                    if (i == 0)
                    {
                        spriteBatch.DrawString(text, line[i] ?? "", new Vector2(lineStartPoint.X, lineStartPoint.Y + (i * 25)), Color.Red, 0, Vector2.Zero, 1, SpriteEffects.None, .9f);
                    }
                    else if (i == 1)
                    {
                        spriteBatch.DrawString(text, line[i] ?? "", new Vector2(lineStartPoint.X, lineStartPoint.Y + (i * 25)), Color.Yellow, 0, Vector2.Zero, 1, SpriteEffects.None, .9f);
                    }
                    else
                        spriteBatch.DrawString(text, line[i] ?? "", new Vector2(lineStartPoint.X, lineStartPoint.Y + (i * 25)), Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, .9f);

                }
            }


            if (minimapOn)
            {
                // Uses the texture centre, in texture pixels, as the origin, and the owner colour
                // set in Update.
                spriteBatch.Draw(texture, miniPlanetRectangle, new Rectangle(0, 0, texture.Width, texture.Height), color, 0, new Vector2(texture.Width / 2, texture.Height / 2), SpriteEffects.None, .7f); //PLANET
            }
            if (poisoned)
            {
                // Draws one 150x150 poison frame centred on the planet through poisonCenter.
                spriteBatch.Draw(poison, location, poisonRectangle, Color.DarkOrchid, 0, poisonCenter, 1, SpriteEffects.None, 1f);
            }
            base.Draw(spriteBatch);
        }
        /// <summary>
        /// Must follow base.LoadContent and the minimap's own loading, because the ring and minimap
        /// rectangle sizes come from texture and Items.miniMap.texture.
        /// </summary>
        public override void LoadContent(ContentManager content)
        {
            base.LoadContent(content); //planet texture

            //health bars
            bar = content.Load<Texture2D>("bar");
            // All three bars start at full width for maxHealth; the outline is rebuilt whenever
            // maxHealth changes, while the fill and progress widths are recomputed in Update.
            healthRectangle = new Rectangle(0, 0, maxHealth / healthDivider, healthOutlineHeight);
            healthOutlineRectangle = new Rectangle(0, 0, maxHealth / healthDivider, healthOutlineHeight);
            creationRectangle = new Rectangle(0, 0, maxHealth / healthDivider, healthOutlineHeight);

            //ring
            ring = content.Load<Texture2D>("select");
            ringRectangle = new Rectangle(0, 0, texture.Width + 50, texture.Height + 50);
            ringSource = new Rectangle(0, 0, ring.Width, ring.Height);

            //info pane
            info = content.Load<Texture2D>("InfoPane");


            //buttons
            SmallShipButtonRectangle = new Rectangle(0, 0, 100, 100);
            // Source cells are 100x100 on the Buttons sheet: ship buttons run along the top row
            // from x 100, upgrades fill the second row, and alien ships sit in the third row, with
            // the second alien to the left of the first.
            SmallShipButtonSource = new Rectangle(100, 0, 100, 100);
            MediumShipButtonRectangle = new Rectangle(0, 0, 100, 100);
            MediumShipButtonSource = new Rectangle(200, 0, 100, 100);
            LargeShipButtonRectangle = new Rectangle(0, 0, 100, 100);
            LargeShipButtonSource = new Rectangle(300, 0, 100, 100);
            Alien1ShipButtonRectangle = new Rectangle(0, 0, 100, 100);
            Alien1ShipButtonSource = new Rectangle(100, 200, 100, 100);
            Alien2ShipButtonRectangle = new Rectangle(0, 0, 100, 100);
            Alien2ShipButtonSource = new Rectangle(0, 200, 100, 100);

            buttonOutline = new Rectangle(0,0,100,100);

            Buttons = content.Load<Texture2D>("buttonsList");

            CreationUpgradeRectangle = new Rectangle(0, 0, 100, 100);
            CreationUpgradeSource = new Rectangle(0, 100, 100, 100);
            IncomeUpgradeRectangle = new Rectangle(0, 0, 100, 100);
            IncomeUpgradeSource = new Rectangle(100, 100, 100, 100);
            HealthUpgradeRectangle = new Rectangle(0, 0, 100, 100);
            HealthUpgradeSource = new Rectangle(200, 100, 100, 100);

            //planet on minimap
            miniPlanetRectangle = new Rectangle((int)((position.X * .1) + (Items.miniMap.position.X - (Items.miniMap.texture.Width / 2)) + ((texture.Width * .1) / 2f)),
                (int)((position.Y * .1) + (Items.miniMap.position.Y - (Items.miniMap.texture.Height / 2)) + ((texture.Height * .1) / 2f)),
                (int)(texture.Width * .1), (int)(texture.Height * .1));

            text = content.Load<SpriteFont>("PlanetText");

            //poison upgrade
            poison = content.Load<Texture2D>("planetPoison");
            poisonCenter = new Vector2(75, 75);
            poisonRectangle = new Rectangle(0, 0, 150, 150);

        }
        /// <summary>
        /// Accepts "small", "medium", "large", "alien1" or "alien2"; it does nothing for any other
        /// string, an unaffordable type, a planet the player doesn't own, or while a build or
        /// upgrade is running. It reserves the first free slot in Items.myShips, configures it,
        /// charges the cost, and then ShipCreationCheck counts frames until CreateShip launches it.
        /// </summary>
        public void StartCreatingShip(string type)
        {
            if (controller == Items.player) //if the player is the one creating
            {
                if (ShipCreating == null && upgrading == false)
                {
                    //CREATION COSTS
                    if ((type == "small" && Items.money >= smallShipCost)
                        || (type == "medium" && Items.money >= mediumShipCost)
                        || (type == "large" && Items.money >= largeShipCost)
                        || (type == "alien1" && Items.money >= alien1ShipCost)
                        || (type == "alien2" && Items.money >= alien2ShipCost))
                    {
                       // Sound
                        cue = Items.soundBank.GetCue("creating");
                        // This sound plays for any affordable request, even off screen and even if
                        // the search below finds no free slot.
                        cue.Play();

                        // The timer fields are reset before the slot search; if every slot is
                        // alive or already reserved, no money is taken and ShipCreating stays
                        // null, so no build runs.
                        creationTimer = 0;
                        creationTimerMax = shipCreationTimer;
                        for (int i = 0; i < Items.myShips.Length; i++) //FIND A NONLIVING SHIP IN THE ARRAY, AND SUBTRACT THE MONEY
                        {
                           Ship ship = Items.myShips[i];
                            // A slot is free only when its ship is dead and not reserved by
                            // another build; setting creating below reserves it.
                            if (!ship.alive && !ship.creating)
                            {
                                if (type == "small")
                                {
                                    Items.money -= smallShipCost;

                                    ship.type = "small";
                                    // Each type sets the sprite frame size, sheet row and combat
                                    // stats; CreateShip later fills health from this maxHealth.
                                    ship.frameWidth = 25;
                                    ship.frameHeight = 15;
                                    ship.frameRow = 0;
                                    ship.maxHealth = 50;
                                    ship.damage = 3;
                                    ship.rotationSpeed = 2;
                                    ship.defaultSpeed = 2;
                                    ship.rotation = 3;
                                    ship.attackTimerInterval = 25;
                                    typePacket = 1;
                                }
                                if (type == "medium")
                                {
                                    Items.money -= mediumShipCost;
                                    ship.type = "medium";
                                    ship.frameWidth = 75;
                                    ship.frameHeight = 25;
                                    ship.frameRow = 20;
                                    ship.maxHealth = 125;
                                    ship.damage = 7;
                                    ship.defaultSpeed = 1.5f;
                                    ship.rotationSpeed = 2;
                                    ship.attackTimerInterval = 25;
                                    typePacket = 2;
                                }
                                if (type == "large")
                                {
                                    Items.money -= largeShipCost;
                                    ship.type = "large";
                                    ship.frameWidth = 130;
                                    ship.frameHeight = 50;
                                    ship.frameRow = 50;
                                    ship.maxHealth = 250;
                                    ship.damage = 200;
                                    ship.defaultSpeed = 1;
                                    ship.rotationSpeed = 1;
                                    ship.attackTimerInterval = 250;
                                    typePacket = 3;

                                }
                                if (type == "alien1")
                                {
                                    Items.money -= alien1ShipCost;
                                    ship.type = "alien1";
                                    ship.frameWidth = 40;
                                    ship.frameHeight = 35;
                                    ship.frameRow = 110;
                                    ship.maxHealth = 75;
                                    ship.damage = 10;
                                    ship.defaultSpeed = 3;
                                    ship.rotationSpeed = 2;
                                    ship.attackTimerInterval = 75;

                                }
                                if (type == "alien2")
                                {
                                    Items.money -= alien2ShipCost;
                                    ship.type = "alien2";
                                    ship.frameWidth = 105;
                                    ship.frameHeight = 65;
                                    ship.frameRow = 150;
                                    ship.maxHealth = 150;
                                    ship.damage = 10;
                                    ship.defaultSpeed = 1;
                                    ship.rotationSpeed = 1;
                                    ship.attackTimerInterval = 200;
                                }

                                ShipCreating = ship;
                                // The slot index is kept for the network packet raised when the
                                // build completes.
                                shipPacket = i;
                                ship.creating = true;
                                ship.laser.alive = true;
                                // Forcing i to the array length ends the loop, so only the first
                                // free slot is used.
                                i = Items.myShips.Length;
                            }

                        }
                    }
                }
            }
        }
        /// <summary>
        /// Called by ShipCreationCheck when the counter passes its target. It heals the reserved
        /// ship to maxHealth, spawns it 100 units above the planet's position under the planet's
        /// current owner, and frees the planet for the next build.
        /// </summary>
        public void CreateShip()
        {
            cue = Items.soundBank.GetCue("create");
            if (soundOn)
            {
                cue.Play();
            }
            ShipCreating.health = ShipCreating.maxHealth;
            ShipCreating.alive = true;
            ShipCreating.position.X = position.X;
            ShipCreating.position.Y = position.Y - 100;
            ShipCreating.creating = false;
            ShipCreating.controller = controller;
            ShipCreating.creating = false;
            // creationTimerMax is left unchanged, because the next start sets it again.
            creationTimer = 0;
            sendShipPacket = true;
            ShipCreating = null;
        }
        /// <summary>
        /// Advances the shared counter only while ShipCreating holds a ship; with creationTimerMax
        /// at 250, the counter passes it on the 251st call and CreateShip runs.
        /// </summary>
        public void ShipCreationCheck(Ship ship)
        {
            if (ShipCreating != null)
            {
                creationTimer++;
                if (creationTimer > creationTimerMax)
                {
                    CreateShip();
                }

            }
        }
        /// <summary>
        /// Hands the planet to a new owner: alien captures go to the enemy, a finished upgrade is
        /// reversed, health refills to the resulting maxHealth, all upgrade options reopen, poison
        /// ends, and any build in progress is cancelled.
        /// </summary>
        public void Destroy(Player newController)
        {
            if (newController == Items.alien)
            {
                newController = Items.enemy;
            }

            // Only a completed upgrade has had its effect applied; an upgrade still counting is
            // dropped without any reversal.
            if (!upgrading)
            {
                switch (upgrade)
                {
                    case PlanetUpgrade.creationTimer:
                        // Undoes Upgrade's -240, returning 10 to 250.
                        shipCreationTimer += 240;
                        break;
                    case PlanetUpgrade.income:
                        income -= 100;
                        break;
                    case PlanetUpgrade.health:
                        // The reversal happens before the refill below, so a health-upgraded
                        // planet with a maximum of 800 is captured at 400 health.
                        maxHealth -= 400;
                        healthOutlineRectangle = new Rectangle(0, 0, maxHealth / healthDivider, healthOutlineHeight);
                        break;
                }
            }
            controller = newController;
            health = maxHealth;
            CreationUpgradeAvailable = true;
            IncomeUpgradeAvailable = true;
            HealthUpgradeAvailable = true;
            upgrade = PlanetUpgrade.none;
            upgrading = false;
           creationTimer = 0;

            poisoned = false;

            // Only small and medium costs are returned to Items.money, and other types are
            // cancelled without a return. Clearing creating and type frees the slot for the next
            // build.
            if (ShipCreating != null)
            {
                if (ShipCreating.type == "small")
                {
                    Items.money += smallShipCost;
                }
                if (ShipCreating.type == "medium")
                {
                    Items.money += mediumShipCost;
                }

                ShipCreating.creating = false;

                creationTimer = 0;

                ShipCreating.type = null;

                ShipCreating = null;
            }


        }
        /// <summary>
        /// Applies the chosen upgrade's effect once, ends the upgrading phase and hides the other
        /// two upgrade buttons; the chosen button stays available, but StartUpgrade rejects it
        /// because upgrade is no longer none.
        /// </summary>
        public void Upgrade(PlanetUpgrade u)
        {
            cue = Items.soundBank.GetCue("create");
            // Unlike CreateShip and StartUpgrade, this plays even when the planet is off screen.
            cue.Play();

            switch (u)
            {
                case PlanetUpgrade.creationTimer:
                    upgrade = PlanetUpgrade.creationTimer;
                    // 250 - 240 leaves a 10-frame build, so ships finish after 11 frames.
                    shipCreationTimer -= 240;
                    upgrading = false;
                    HealthUpgradeAvailable = false;
                    IncomeUpgradeAvailable = false;

                    break;
                case PlanetUpgrade.income:
                    upgrade = PlanetUpgrade.income;
                    // Raises the planet's income by 100, so 100 becomes 200.
                    income += 100;
                    upgrading = false;
                    HealthUpgradeAvailable = false;
                    CreationUpgradeAvailable = false;

                    break;
                case PlanetUpgrade.health:
                    upgrade = PlanetUpgrade.health;
                    // Both values rise by 400, so a full planet goes from 400/400 to 800/800, and
                    // the outline is rebuilt for the new maximum.
                    health += 400;
                    maxHealth += 400;
                    healthOutlineRectangle = new Rectangle(0, 0, maxHealth / healthDivider, healthOutlineHeight);


                    upgrading = false;
                    CreationUpgradeAvailable = false;
                    IncomeUpgradeAvailable = false;

                    break;
            }
        }
        /// <summary>
        /// Begins an upgrade when the planet has none, nothing is building or upgrading, and at
        /// least 300 is available; it takes 300 and uses timer as the target on the shared counter.
        /// The choice is stored in upgrade immediately, so Destroy sees it but skips the reversal
        /// while upgrading is true.
        /// </summary>
        public void StartUpgrade(PlanetUpgrade u, int timer)
        {

            if ((upgrading == false && ShipCreating == null && upgrade == PlanetUpgrade.none) && Items.money >= 300)
            {
                //Sound
                cue = Items.soundBank.GetCue("creating");
                // This sound plays only while the planet is on screen.
                if (soundOn)
                {
                    cue.Play();
                }

                Items.money -= 300;


                switch (u)
                {
                    case PlanetUpgrade.creationTimer:

                        creationTimer = 0;
                        // All three types share the same timer parameter, and Update passes 1000.
                        creationTimerMax = timer;
                        upgrading = true;
                        upgrade = PlanetUpgrade.creationTimer;
                        break;
                    case PlanetUpgrade.income:

                        creationTimer = 0;
                        creationTimerMax = timer;
                        upgrading = true;
                        upgrade = PlanetUpgrade.income;
                        break;
                    case PlanetUpgrade.health:
                        creationTimer = 0;
                        creationTimerMax = timer;
                        upgrading = true;
                        upgrade = PlanetUpgrade.health;
                        break;
                }
            }
        }
        /// <summary>
        /// Counts frames while an upgrade runs and applies it on the frame the counter passes
        /// creationTimerMax, which is the 1001st frame for a target of 1000; resetting the counter
        /// first leaves the progress bar empty once Upgrade clears upgrading.
        /// </summary>
        public void UpgradeFinishCheck()
        {
            if (upgrading == true)
            {
                creationTimer++;
                if (creationTimer > creationTimerMax)
                {
                    creationTimer = 0;
                    Upgrade(upgrade);
                }

            }
        }
        /// <summary>
        /// Fills the description rows for the available button under the cursor, or clears every
        /// row when no such button is hovered. Ownership and selection are not checked here, so the
        /// rows are computed for any planet but only shown while its panel is open.
        /// </summary>
        public void Text(Vector2 cursor)
        {
            if (SmallShipButtonRectangle.Contains((int)cursor.X, (int)cursor.Y) && smallShipAvailable)
            {

               
                    // Each branch writes rows 0 to 3: a title, a cost and a two-line description,
                    // and never touches row 4.
                    line[0] = "FRIGATE";
                    line[1] = "Z : " + smallShipCost.ToString();
                    line[2] = "A SMALL FAST SHIP WITH ";
                    line[3] = "WITH LOW DAMAGE";

            }
            else if (MediumShipButtonRectangle.Contains((int)cursor.X, (int)cursor.Y) && mediumShipAvailable)
            {
                line[0] = "DESTROYER";
                line[1] = "Z : " + mediumShipCost.ToString();
                line[2] = "GOOD MEDIUM SHIP FOR";
                line[3] = "FIGHTING FRIGATES";
            }
            else if (LargeShipButtonRectangle.Contains((int)cursor.X, (int)cursor.Y) && largeShipAvailable)
            {
                line[0] = "TITAN";
                line[1] = "Z : " + largeShipCost.ToString();
                line[2] = "SHOOTS SLOWLY BUT DOES";
                line[3] = "MASSIVE DAMAGE";
            }
            else if (CreationUpgradeRectangle.Contains((int)cursor.X, (int)cursor.Y) && CreationUpgradeAvailable)
            {
                line[0] = "INDUSTRIALIZE";
                // Upgrade costs are shown as a literal 300, the same amount StartUpgrade takes.
                line[1] = "Z : " + 300;
                line[2] = "ALLOWS PLANET TO";
                line[3] = "INSTANTLY CREATE SHIPS";
            }
            else if (IncomeUpgradeRectangle.Contains((int)cursor.X, (int)cursor.Y) && IncomeUpgradeAvailable)
            {
                line[0] = "ECONOMIZE";
                line[1] = "Z : " + 300;
                line[2] = "INCREASES THE INCOME";
                line[3] = "OF THIS PLANET";
            }
            else if (HealthUpgradeRectangle.Contains((int)cursor.X, (int)cursor.Y) && HealthUpgradeAvailable)
            {
                line[0] = "MILITARIZE";
                line[1] = "Z : " + 300;
                line[2] = "DOUBLES THE PLANETS";
                line[3] = "TOTAL HEALTH";
            }
            else if (Alien1ShipButtonRectangle.Contains((int)cursor.X, (int)cursor.Y) && alien1ShipAvailable)
            {
                line[0] = "SCYTHE";
                line[1] = "Z : " + alien1ShipCost;
                line[2] = "SENDS OUT NANOSHIPS TO";
                line[3] = "DESTROY ENEMY FLEETS";
            }
            else if (Alien2ShipButtonRectangle.Contains((int)cursor.X, (int)cursor.Y) && alien2ShipAvailable)
            {
                line[0] = "SICKLE";
                line[1] = "Z : " + alien2ShipCost;
                line[2] = "SENDS OUT NANOSHIPS TO";
                line[3] = "TAKE CONTROL OF PLANETS";
            }
            else
            {
                // Nulling the rows hides them, because Draw substitutes empty strings.
                for (int i = 0; i < line.Length; i++)
                {
                    line[i] = null;
                }
             
            }
        }
    }
}
