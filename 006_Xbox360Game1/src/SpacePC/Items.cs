/*
 * Holds the game's shared static state: audio handles, money, the camera offset, the cursor and
 * players, and preallocated pools of 11 planets, 75 ships per side and 75 fleets per side.
 * Initialize builds a skirmish map with placed planets and owned home worlds, while
 * CampaignInitialize builds the same objects parked at (-1000, -1000) with no owners. Both rebuild
 * objList in one fixed order and record where planets and ships landed in the Planets and Ships
 * index arrays. ResetItems returns every object to a dead, unowned state and relies on those
 * indices, so it must follow one of the initializers. WhatIsIt and WhichOneIsIt map an object back
 * to its pool and index, and moveCamera scrolls the view from the right thumbstick.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;

namespace SpacePC
{
    class Items
    {
        /// <summary>
        /// Single shared generator used by Roll.
        /// </summary>
        public static Random random = new Random();

        public static Cue music;
        public static AudioEngine audioEngine;
        public static WaveBank waveBank;
        public static SoundBank soundBank;
        public static AudioCategory Music;
        public static AudioCategory Effects;
        public static float musicVolume = 0.7f;
        public static float effectsVolume = 0.7f;

        /// <summary>
        /// Gamepad read by moveCamera.
        /// </summary>
        public static PlayerIndex controller;
        public static int incomeInterval = 1000;

        public static Planet playersPlanet;
        public static Planet enemysPlanet;
        /// <summary>
        /// objList positions of the 11 planets in map order; in Initialize entry 0 is the player's
        /// home planet and entry 10 the enemy's.
        /// </summary>
        public static int[] Planets = new int[11];
        /// <summary>
        /// objList positions of every pooled ship: the first 75 entries are player ships, the next
        /// 75 enemy ships.
        /// </summary>
        public static int[] Ships;
        /// <summary>
        /// Preallocated ships, reused rather than created during play; 75 matches the number of
        /// slots in a Fleet.
        /// </summary>
        public static Ship[] myShips = new Ship[75];
        public static Ship[] enemyShips = new Ship[75];
        /// <summary>
        /// Fleets live in fleetList, not objList, so they do not shift the stored objList indices.
        /// </summary>
        public static Fleet[] playerFleet = new Fleet[75];
        public static Fleet[] enemyFleet = new Fleet[75];
        /// <summary>
        /// The minimap objects are kept only in these fields and are never added to objList by the
        /// initializers.
        /// </summary>
        public static Obj miniMap, miniMapCamera;
        public static Player player, enemy, alien;
        public static int NextFleet;
        /// <summary>
        /// Main object list. Its order is fixed by the initializers, and the Planets and Ships
        /// arrays hold positions in it.
        /// </summary>
        public static List<Obj> objList = new List<Obj>();
        public static List<Fleet> fleetList = new List<Fleet>();
        public static int money, incomeTimer, enemyMoney;
        /// <summary>
        /// Offset between world and screen: Fleet subtracts it from the cursor to get a world point
        /// and adds it back when testing arrival.
        /// </summary>
        public static Vector2 Camera = new Vector2(0, 0);
        public static Cursor cursor;
        public static int enemyBonus = 0;
        public static int updating;
        public static void Initialize()
        {
            enemyBonus = 0;
            Obj addGUI;

            // Clearing both lists makes the recorded indices start from zero again on every
            // rebuild.
            objList.Clear();
            fleetList.Clear();

            money = 2000;
            enemyMoney = money;

            // 150 entries, one for each pooled ship on either side.
            Ships = new int[myShips.Length + enemyShips.Length];

            addGUI = new Obj(new Vector2(170, 600), "minMap");
            addGUI.depth = 0.6f;
            addGUI.alive = true;
            miniMap = addGUI;
            addGUI = new Obj(new Vector2(0, 0), "mCamera");
            addGUI.depth = 0.7f;
            addGUI.alive = true;
            miniMapCamera = addGUI;

            // The three players take objList positions 0 to 2 and the cursor takes 3, so
            // Planets[0] becomes 4 and Planets[10] becomes 14.
            addGUI = new Player(new Vector2(-200, -200), "bar");
            player = (Player)addGUI;
            objList.Add(addGUI);
            addGUI = new Player(new Vector2(-200, -200), "bar");
            enemy = (Player)addGUI;
            objList.Add(addGUI);
            addGUI = new Player(new Vector2(-200, -200), "bar");
            alien = (Player)addGUI;
            objList.Add(addGUI);


            // Stored in Items.cursor because ResetItems moves it and would fail if this were null.
            addGUI = new Cursor(new Vector2(640, 360), "cursor");
            addGUI.alive = true;
            objList.Add(addGUI);
            cursor = (Cursor)addGUI;

            // The player's home planet; Planets[0] records where it landed.
            addGUI = new Planet(new Vector2(300, 300), "Planet", "RYTHMAR");
            addGUI.alive = true;
            addGUI.controller = player;
            objList.Add(addGUI);
            Planets[0] = objList.Count - 1;

            addGUI = new Planet(new Vector2(200, 700), "planet6", "ACOLYTE");
            addGUI.alive = true;
            objList.Add(addGUI);
            Planets[1] = objList.Count - 1;
            addGUI = new Planet(new Vector2(1700, 400), "planet2", "DRACUS");
            addGUI.alive = true;
            objList.Add(addGUI);
            Planets[2] = objList.Count - 1;
            addGUI = new Planet(new Vector2(2400, 650), "planet3", "CRUSADE");
            addGUI.alive = true;
            objList.Add(addGUI);
            Planets[3] = objList.Count - 1;
            addGUI = new Planet(new Vector2(700, 500), "planet4", "SILO");
            addGUI.alive = true;
            addGUI.rotation = 340;
            objList.Add(addGUI);
            Planets[4] = objList.Count - 1;

            addGUI = new Planet(new Vector2(1500, 1000), "planet5", "BALLISTA");
            addGUI.alive = true;
            objList.Add(addGUI);
            Planets[5] = objList.Count - 1;
            addGUI = new Planet(new Vector2(600, 1350), "planet3", "GYRO");
            addGUI.alive = true;
            objList.Add(addGUI);
            Planets[6] = objList.Count - 1;
            addGUI = new Planet(new Vector2(2300, 1500), "planet4", "DRAKE");
            addGUI.alive = true;
            addGUI.rotation = 20;
            objList.Add(addGUI);
            Planets[7] = objList.Count - 1;
            addGUI = new Planet(new Vector2(1300, 1600), "planet2", "VALKRIE");
            addGUI.alive = true;
            objList.Add(addGUI);
            Planets[8] = objList.Count - 1;
            addGUI = new Planet(new Vector2(2800, 1300), "planet6", "SHROUD");
            addGUI.alive = true;
            objList.Add(addGUI);
            Planets[9] = objList.Count - 1;

            // The enemy's home planet, the only other planet given an owner.
            addGUI = new Planet(new Vector2(2700, 1700), "Planet", "MONDUKIA");
            addGUI.alive = true;
            addGUI.controller = enemy;
            objList.Add(addGUI);
            Planets[10] = objList.Count - 1;

            for (int I = 0; I < myShips.Length; I++)
            {
                addGUI = new Ship(new Vector2(0, 0), "ship");
                myShips[I] = (Ship)addGUI;
                objList.Add(addGUI);
                Ships[I] = objList.Count - 1;
            }
            for (int I = 0; I < enemyShips.Length; I++)
            {
                addGUI = new Ship(new Vector2(0, 0), "ship");
                enemyShips[I] = (Ship)addGUI;
                objList.Add(addGUI);
                Ships[I + myShips.Length] = objList.Count - 1;
            }

            Fleet fleetAdd;
            // Fleets are parked at (-1000, -1000) and start empty, so they die on their first
            // Update until ships are added.
            for (int I = 0; I < playerFleet.Length; I++)
            {
                fleetAdd = new Fleet(new Vector2(-1000, -1000), "select");
                fleetAdd.depth = 0.1f;
                fleetList.Add(fleetAdd);
                playerFleet[I] = fleetAdd;
            }
            for (int I = 0; I < enemyFleet.Length; I++)
            {
                fleetAdd = new Fleet(new Vector2(-1000, -1000), "select");
                fleetAdd.depth = 0.1f;
                fleetList.Add(fleetAdd);
                enemyFleet[I] = fleetAdd;
            }
        }
        /// <summary>
        /// Builds the same objList order as Initialize, so every recorded index matches; it differs
        /// in starting money of 1000, a cursor at (0, 0), planets parked at (-1000, -1000) and an
        /// enemyBonus left unchanged.
        /// </summary>
        public static void CampaignInitialize()
        {
            Obj addGUI;

            objList.Clear();
            fleetList.Clear();

            money = 1000;
            enemyMoney = money;

            Ships = new int[myShips.Length + enemyShips.Length];

            addGUI = new Obj(new Vector2(170, 600), "minMap");
            addGUI.depth = 0.6f;
            addGUI.alive = true;
            miniMap = addGUI;
            addGUI = new Obj(new Vector2(0, 0), "mCamera");
            addGUI.depth = 0.7f;
            addGUI.alive = true;
            miniMapCamera = addGUI;

            addGUI = new Player(new Vector2(-200, -200), "bar");
            player = (Player)addGUI;
            objList.Add(addGUI);
            addGUI = new Player(new Vector2(-200, -200), "bar");
            enemy = (Player)addGUI;
            objList.Add(addGUI);
            addGUI = new Player(new Vector2(-200, -200), "bar");
            alien = (Player)addGUI;
            objList.Add(addGUI);

            addGUI = new Cursor(new Vector2(0, 0), "cursor");
            addGUI.alive = true;
            objList.Add(addGUI);
            cursor = (Cursor)addGUI;

            // Campaign planets are not set alive here and get no controller.
            addGUI = new Planet(new Vector2(-1000, -1000), "Planet", "RYTHMAR");
            objList.Add(addGUI);
            Planets[0] = objList.Count - 1;

            addGUI = new Planet(new Vector2(-1000, -1000), "planet6", "ACOLYTE");
            objList.Add(addGUI);
            Planets[1] = objList.Count - 1;
            addGUI = new Planet(new Vector2(-1000, -1000), "planet2", "DRACUS");
            objList.Add(addGUI);
            Planets[2] = objList.Count - 1;
            addGUI = new Planet(new Vector2(-1000, -1000), "planet3", "CRUSADE");
            objList.Add(addGUI);
            Planets[3] = objList.Count - 1;
            addGUI = new Planet(new Vector2(-1000, -1000), "planet4", "SILO");
            addGUI.rotation = 340;
            objList.Add(addGUI);
            Planets[4] = objList.Count - 1;

            addGUI = new Planet(new Vector2(-1000, -1000), "planet5", "BALLISTA");
            objList.Add(addGUI);
            Planets[5] = objList.Count - 1;
            addGUI = new Planet(new Vector2(-1000, -1000), "planet3", "GYRO");
            objList.Add(addGUI);
            Planets[6] = objList.Count - 1;
            addGUI = new Planet(new Vector2(-1000, -1000), "planet4", "DRAKE");
            addGUI.rotation = 20;
            objList.Add(addGUI);
            Planets[7] = objList.Count - 1;
            addGUI = new Planet(new Vector2(-1000, -1000), "planet2", "VALKRIE");
            objList.Add(addGUI);
            Planets[8] = objList.Count - 1;
            addGUI = new Planet(new Vector2(-1000, -1000), "planet6", "SHROUD");
            objList.Add(addGUI);
            Planets[9] = objList.Count - 1;

            addGUI = new Planet(new Vector2(-1000, -1000), "Planet", "MONDUKIA");
            objList.Add(addGUI);
            Planets[10] = objList.Count - 1;

            for (int I = 0; I < myShips.Length; I++)
            {
                addGUI = new Ship(new Vector2(0, 0), "ship");
                myShips[I] = (Ship)addGUI;
                objList.Add(addGUI);
                Ships[I] = objList.Count - 1;
            }
            for (int I = 0; I < enemyShips.Length; I++)
            {
                addGUI = new Ship(new Vector2(0, 0), "ship");
                enemyShips[I] = (Ship)addGUI;
                objList.Add(addGUI);
                Ships[I + myShips.Length] = objList.Count - 1;
            }

            Fleet fleetAdd;
            for (int I = 0; I < playerFleet.Length; I++)
            {
                fleetAdd = new Fleet(new Vector2(-1000, -1000), "select");
                fleetAdd.depth = 0.1f;
                // Repeats the zero the Fleet constructor already leaves in shipsInFleet.
                fleetAdd.shipsInFleet = 0;
                fleetList.Add(fleetAdd);
                playerFleet[I] = fleetAdd;
            }
            for (int I = 0; I < enemyFleet.Length; I++)
            {
                fleetAdd = new Fleet(new Vector2(-1000, -1000), "select");
                fleetAdd.depth = 0.1f;
                fleetAdd.shipsInFleet = 0;
                fleetList.Add(fleetAdd);
                enemyFleet[I] = fleetAdd;
            }
        }
        /// <summary>
        /// Puts every object back into its dead, unowned state while keeping the objects
        /// themselves, so the index arrays stay valid.
        /// </summary>
        public static void ResetItems()
        {
            enemyBonus = 0;
            Items.Camera = new Vector2(0, 0);

            foreach (Obj item in Items.objList)
            {
                // All other objects are killed, moved to (-1000, -1000) and left without an owner.
                if (item != Items.miniMap && item != Items.miniMapCamera)
                {
                    item.alive = false;
                    item.position = new Vector2(-1000, -1000);
                    item.controller = null;
                }
            }
            // Fleet.Death also empties each fleet's slots and resets its speed cap.
            foreach (Fleet item in Items.fleetList)
            {
                item.Death();
            }

            // Revived after the sweep, which also switched off the cursor.
            Items.miniMap.alive = true;
            Items.miniMapCamera.alive = true;
            cursor.alive = true;
            cursor.position = new Vector2(640, 360);

            // Each pooled ship runs its own Death on top of the generic sweep above.
            for (int I = 0; I < myShips.Length; I++)
            {
                myShips[I].Death();
            }
            for (int I = 0; I < enemyShips.Length; I++)
            {
                enemyShips[I].Death();
            }

            //reset planets
            for (int I = 0; I < Items.Planets.Length; I++)
            {
                // The cast relies on Planets pointing at Planet objects, which holds only after
                // one of the initializers has built objList.
                Planet planetCheck = (Planet)objList[Planets[I]];
                // Planets come back at 400 health and 100 income; alive and owner stay as the
                // sweep left them.
                planetCheck.maxHealth = 400;
                planetCheck.health = planetCheck.maxHealth;
                planetCheck.income = 100;
                planetCheck.shipCreationTimer = 250;
                // The outline width is recomputed from the restored 400 maximum.
                planetCheck.healthOutlineRectangle = new Rectangle(0, 0, planetCheck.maxHealth / planetCheck.healthDivider, planetCheck.healthOutlineHeight);
                planetCheck.upgrade = Planet.PlanetUpgrade.none;
                planetCheck.poisoned = false;

                planetCheck.alien2ShipAvailable = false;
                planetCheck.alien1ShipAvailable = false;
                planetCheck.largeShipAvailable = false;
                planetCheck.mediumShipAvailable = false;
                planetCheck.smallShipAvailable = false;

                planetCheck.minimapOn = true;
                planetCheck.upgrading = false;
                planetCheck.creationTimer = 0;
                // Cancels any ship the planet was still building.
                if (planetCheck.ShipCreating != null)
                {
                    planetCheck.ShipCreating.creating = false;
                    planetCheck.creationTimer = 0;
                    planetCheck.ShipCreating.type = null;
                    planetCheck.ShipCreating = null;
                }
               
            }
        }
        /// <summary>
        /// Random.Next excludes the upper bound: Roll(-40, 40) gives -40 to 39, Roll(0, 0) returns
        /// 0 (as an empty fleet asks for), and low greater than high throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static int Roll(int low, int high)
        {
            return random.Next(low, high);
        }
        /// <summary>
        /// Matches by reference, searching player ships, enemy ships, player fleets, enemy fleets
        /// and then planets; returns "nothing" when no pool holds the object.
        /// </summary>
        public static string WhatIsIt(Obj target)
        {
            for (int I = 0; I < myShips.Length; I++)
            {
                if(myShips[I] == target){return "myShips";}
            }
            for (int I = 0; I < enemyShips.Length; I++)
            {
                if (enemyShips[I] == target) { return "enemyShips"; }
            }
            for (int I = 0; I < playerFleet.Length; I++)
            {
                if (playerFleet[I] == target) { return "playerFleet"; }
            }
            for (int I = 0; I < enemyFleet.Length; I++)
            {
                if (enemyFleet[I] == target) { return "enemyFleet"; }
            }
            for (int I = 0; I < Planets.Length; I++)
            {
                if(objList[Planets[I]] == target){return "Planets";}
            }
            return "nothing";
        }
        /// <summary>
        /// Returns the object's position inside the named pool. An unknown type or a missing object
        /// also yields 0, the same as the first element. For "Planets" it returns the planet number
        /// 0 to 10, not the objList position.
        /// </summary>
        public static int WhichOneIsIt(string type, Obj target)
        {
            if (type == "myShips")
            {
                for (int I = 0; I < myShips.Length; I++)
                {
                    if (target == myShips[I])
                    {
                        return I;
                    }
                }
            }
            if (type == "enemyShips")
            {
                for (int I = 0; I < enemyShips.Length; I++)
                {
                    if (target == enemyShips[I])
                    {
                        return I;
                    }
                }
            }
            if (type == "playerFleet")
            {
                for (int I = 0; I < playerFleet.Length; I++)
                {
                    if (target == playerFleet[I])
                    {
                        return I;
                    }
                }
            }
            if (type == "enemyFleet")
            {
                for (int I = 0; I < enemyFleet.Length; I++)
                {
                    if (target == enemyFleet[I])
                    {
                        return I;
                    }
                }
            }
            if (type == "Planets")
            {
                for (int I = 0; I < Planets.Length; I++)
                {
                    if (target == objList[Planets[I]])
                    {
                        return I;
                    }
                }
            }
            return 0;
        }
        /// <summary>
        /// Stick values within 0.01 of zero are ignored, and each call moves the camera by 20 times
        /// the stick value.
        /// </summary>
        public static void moveCamera()
        {
            GamePadState controllerState = GamePad.GetState(Items.controller);
            if (controllerState.ThumbSticks.Right.Y > 0.01f || controllerState.ThumbSticks.Right.Y < -0.01f)
            {
                // A step that would leave the bounds is dropped rather than clamped: with Camera.Y
                // at 240 and the stick at 1.0, 260 is not below 250, so the camera stays at 240.
                if (Camera.Y + (20 * controllerState.ThumbSticks.Right.Y) < 250 && Camera.Y + (20 * controllerState.ThumbSticks.Right.Y) > -1550)
                {
                    Camera.Y += (20 * controllerState.ThumbSticks.Right.Y);
                   }
            }

            if (controllerState.ThumbSticks.Right.X > 0.01f || controllerState.ThumbSticks.Right.X < -0.01f)
            {
                // The X step is negated, so pushing right lowers Camera.X; it must stay strictly
                // between -2300 and 500.
                if (Camera.X + (-20 * controllerState.ThumbSticks.Right.X) < 500 && Camera.X + (-20 * controllerState.ThumbSticks.Right.X) > -2300)
                {
                    Camera.X += (-20 * controllerState.ThumbSticks.Right.X);
                }
            }
        }

    }
}
