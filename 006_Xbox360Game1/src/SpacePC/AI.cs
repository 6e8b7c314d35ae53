/*
 * Drives the computer opponent one game update at a time. Each update it adds up the value of the
 * alive ships on both sides. It sends every loose enemy ship to one of three enemy fleets grouped
 * by ship size, and spends enemy money on ships that counter the player's mix. On a fixed timer it
 * fills a three-slot target queue from planet ownership and nearby threats, then hands those
 * targets to the fleets as attack or move orders. All state is static and shared, so Initialize
 * must bind the fleets before Update runs, and AImode selects which of five strategy routines
 * acts.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

namespace SpacePC
{
    /// <summary>
    /// This class is basically and AI. It is so simple.
    /// </summary>
    class AI
    {
        /// <summary>
        /// Gates all of Update. While it is false nothing changes, including inGameTime, so every
        /// start delay and late-game threshold measured against inGameTime is paused as well.
        /// </summary>
        public static Boolean AIon = true;
        /// <summary>
        /// Each strategy routine compares this against its own exact, case-sensitive string: "None"
        /// runs NormalAI, and "LevelThree", "LevelFive", "LevelSix" and "LevelSeven" run the
        /// matching routine. With any other value no routine acts, but Update still moves the
        /// attack boxes, counts time and recounts money.
        /// </summary>
        public static String AImode = "None";

        /// <summary>
        /// Counts updates since the last re-plan. A strategy routine adds one per update once its
        /// start delay has passed, and sets it back to zero when it reaches actionTimerInterval.
        /// </summary>
        public static int actionTimer;
        /// <summary>
        /// With 300, the target queue is rebuilt once every 300 updates after the start delay. Ship
        /// building and fleet joining are not tied to this interval; they run on every update past
        /// the delay.
        /// </summary>
        public static int actionTimerInterval = 300;

        /// <summary>
        /// Counts Update calls made while AIon is true, starting from zero in Initialize. The start
        /// delays (100, 300, 500 and 1000) and the late-game thresholds (5000 and 10000) in the
        /// strategy routines are counts of these calls, not seconds.
        /// </summary>
        public static int inGameTime;
        /// <summary>
        /// Side length of each fleet's square attack box. Update subtracts half of it, 375 with
        /// integer division, from the fleet position so that the box is centred on the fleet.
        /// </summary>
        public static int AttackBoxRange = 750;

        /// <summary>
        /// References into Items.enemyFleet slots 0, 1 and 2, bound in Initialize. The joining
        /// loops in the strategy routines send only small ships to the first, medium to the second
        /// and large to the third.
        /// </summary>
        public static Fleet smallFleet;
        public static Fleet mediumFleet;
        public static Fleet largeFleet;

        /// <summary>
        /// Enemy-side fleet value per ship type, plus their sum. MoneyUpdate rebuilds these from
        /// zero every update. The dispatch code compares them to decide which fleet takes which
        /// slot of the target queue.
        /// </summary>
        public static int smallMoney;
        public static int mediumMoney;
        public static int largeMoney;
        public static int totalMoney;

        /// <summary>
        /// Player-side totals counted the same way. WhatShouldBuild and the late-game checks
        /// compare them against the enemy totals.
        /// </summary>
        public static int playerSmallMoney;
        public static int playerMediumMoney;
        public static int playerLargeMoney;
        public static int playerTotalMoney;

        /// <summary>
        /// The three-slot target queue. priority1 goes to the fleet type with the highest value,
        /// and priority2 and priority3 to the other two in order of value. Prioritize fills the
        /// first empty slot, and the strategy routines null all three before each re-plan.
        /// </summary>
        public static Obj priority1;
        public static Obj priority2;
        public static Obj priority3;

        /// <summary>
        /// A 1000 by 1000 square that each strategy routine recentres on its home planet every
        /// update. At re-plan time, any alive player ship or player fleet overlapping it becomes
        /// all three targets at once.
        /// </summary>
        public static Rectangle emergencyAttack;
        /// <summary>
        /// One attack box per fleet. Update moves each box onto its fleet before the strategy
        /// routine runs, and InRange tests the boxes against player planets, ships and fleets.
        /// </summary>
        public static Rectangle smallAttackBox;
        public static Rectangle mediumAttackBox;
        public static Rectangle largeAttackBox;
        /// <summary>
        /// Index into Items.Planets where NextPlanet resumes its search. It starts at the int
        /// default of zero, moves to each planet found, and is set to 10 when no planet is found.
        /// </summary>
        public static int lastUsedPlanet;

        /// <summary>
        /// Resets both clocks, binds the three fleets and sizes the boxes. Items.enemyFleet must
        /// already hold at least three fleets, because Update reads smallFleet, mediumFleet and
        /// largeFleet with no null check. The X and Y given here are overwritten before any
        /// intersection test in a running mode, so only Width and Height carry forward.
        /// </summary>
        public static void Initialize()
        {
            inGameTime = 0;
            actionTimer = 0;
            // Slot order 0, 1, 2 is tied to small, medium and large. The joining loops and InRange
            // treat each field as the fleet of that size.
            smallFleet = Items.enemyFleet[0];
            mediumFleet = Items.enemyFleet[1];
            largeFleet = Items.enemyFleet[2];
            // The emergency square is larger than the fleet boxes: 1000 units per side against
            // AttackBoxRange (750).
            emergencyAttack = new Rectangle(-1000, -1000, 1000, 1000);
            smallAttackBox = new Rectangle(-1000, -1000, AttackBoxRange, AttackBoxRange);
            mediumAttackBox = new Rectangle(-1000, -1000, AttackBoxRange, AttackBoxRange);
            largeAttackBox = new Rectangle(-1000, -1000, AttackBoxRange, AttackBoxRange);
        }

        /// <summary>
        /// Runs one AI step. The boxes are moved first so that InRange, called inside the strategy
        /// routine, tests this update's fleet positions. MoneyUpdate runs before the routines so
        /// that every value comparison they make sees this update's ship counts.
        /// </summary>
        public static void Update(GameTime gameTime)
        {
            if (AIon)
            {
                // Centres the box on the fleet. For example, a fleet at (1000, 400) gives X = 1000
                // - 375 = 625 and Y = 400 - 375 = 25, so the box spans 625 to 1375 horizontally.
                // The int cast drops the fractional part of the position.
                smallAttackBox.X = (int)smallFleet.position.X - AttackBoxRange / 2;
                smallAttackBox.Y = (int)smallFleet.position.Y - AttackBoxRange / 2;

                mediumAttackBox.X = (int)mediumFleet.position.X - AttackBoxRange / 2;
                mediumAttackBox.Y = (int)mediumFleet.position.Y - AttackBoxRange / 2;

                largeAttackBox.X = (int)largeFleet.position.X - AttackBoxRange / 2;
                largeAttackBox.Y = (int)largeFleet.position.Y - AttackBoxRange / 2;
                // The clock advances before the routines run, so the first update after Initialize
                // already sees inGameTime equal to 1.
                inGameTime++;
                MoneyUpdate();
                // NormalAI and the four level routines are all called. Each first checks AImode
                // against its own string, so at most one of them does any work in a given update.
                NormalAI();

                LevelThree();
                LevelFive();
                LevelSix();
                LevelSeven();
            }
        }

        /// <summary>
        /// Starts building one enemy ship of the given type at planet p. It does nothing when p is
        /// null, which is what NextPlanet returns when it finds no planet. It also does nothing
        /// when the planet already has a ship in progress, is upgrading, or when Items.enemyMoney
        /// is below the planet's own cost for the type. Costs are read from the planet, so they can
        /// differ between planets.
        /// </summary>
        public static void CreateShip(Planet p, String type)
        {
            if (p != null && p.ShipCreating == null && !p.upgrading)
            {
                // Type strings are compared exactly and are case-sensitive. Example: with
                // enemyMoney at 450 and a planet whose mediumShipCost is 500, a "medium" request
                // stops here and no state changes.
                if (type == "small" && Items.enemyMoney >= p.smallShipCost ||
                    type == "medium" && Items.enemyMoney >= p.mediumShipCost ||
                    type == "large" && Items.enemyMoney >= p.largeShipCost)
                {
                    // The build timer is reset and its length copied from the planet's
                    // shipCreationTimer before any free slot is searched for. These two writes
                    // therefore happen even when the search below finds no slot.
                    p.creationTimer = 0;
                    p.creationTimerMax = p.shipCreationTimer;
                    // Scans the ship slots in order and claims the first one that is neither alive
                    // nor being created. Dead slots are reused, so the number of enemy ships in
                    // play is limited by the array size.
                    for (int i = 0; i < Items.myShips.Length; i++)
                    {
                        Ship s = Items.enemyShips[i];
                        // A slot that is creating is not yet alive. Testing both flags stops a
                        // ship that another planet is still building from being claimed twice.
                        if (!s.alive && !s.creating)
                        {
                            // Each type block subtracts the planet's cost for that type and writes
                            // the stats that define the type: frame size and row, health, damage,
                            // speeds and attack interval. The money is taken only once a slot has
                            // been found, so a failed search spends nothing.
                            if (type == "small")
                            {
                                Items.enemyMoney = Items.enemyMoney - p.smallShipCost;
                                s.type = type;
                                s.frameWidth = 25;
                                s.frameHeight = 15;
                                s.frameRow = 0;
                                s.maxHealth = 50;
                                s.damage = 3;
                                s.rotationSpeed = 2f;
                                s.defaultSpeed = 2f;
                                s.rotation = 3f;
                                s.attackTimerInterval = 25;
                            }
                            // Medium ships get 125 health and 7 damage at speed 1.5. Of the three
                            // basic types, only the small block sets rotation, so a reused slot
                            // keeps its previous rotation for medium and large ships.
                            if (type == "medium")
                            {
                                Items.enemyMoney = Items.enemyMoney - p.mediumShipCost;
                                s.type = type;
                                s.frameWidth = 75;
                                s.frameHeight = 25;
                                s.frameRow = 20;
                                s.maxHealth = 125;
                                s.damage = 7;
                                s.defaultSpeed = 1.5f;
                                s.rotationSpeed = 2f;
                                s.attackTimerInterval = 25;
                            }
                            // Large ships deal the most damage per shot (200) but use an attack
                            // interval of 250, against 25 for small and medium ships, and they
                            // move and turn at speed 1.
                            if (type == "large")
                            {
                                Items.enemyMoney = Items.enemyMoney - p.largeShipCost;
                                s.type = type;
                                s.frameWidth = 130;
                                s.frameHeight = 50;
                                s.frameRow = 50;
                                s.maxHealth = 250;
                                s.damage = 200;
                                s.defaultSpeed = 1f;
                                s.rotationSpeed = 1f;
                                s.attackTimerInterval = 250;
                            }
                            if (type == "alien1")
                            {
                                Items.enemyMoney = Items.enemyMoney - p.alien1ShipCost;
                                s.type = type;
                                s.frameWidth = 40;
                                s.frameHeight = 35;
                                s.frameRow = 110;
                                s.maxHealth = 75;
                                s.damage = 0;
                                s.defaultSpeed = 1f;
                                s.rotationSpeed = 1f;
                                s.attackTimerInterval = 250;
                            }
                            if (type == "alien2")
                            {
                                Items.enemyMoney = Items.enemyMoney - p.alien2ShipCost;
                                s.type = type;
                                s.frameWidth = 105;
                                s.frameHeight = 65;
                                s.frameRow = 150;
                                s.maxHealth = 250;
                                s.damage = 200;
                                s.defaultSpeed = 1f;
                                s.rotationSpeed = 1f;
                                s.attackTimerInterval = 250;
                            }
                            // The planet keeps both the Ship reference and its slot index i. The
                            // non-null ShipCreating is what the entry check tests, so it blocks a
                            // second build at this planet until it is cleared.
                            p.ShipCreating = s;
                            p.shipPacket = i;
                            // Setting creating keeps this slot from being picked by another
                            // CreateShip call before the ship becomes alive.
                            s.creating = true;
                            s.laser.alive = true;
                            // Setting i to the array length ends the loop after this pass, so one
                            // call claims at most one slot.
                            i = Items.enemyShips.Length;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Puts an enemy ship into fleet-joining mode. It clears attackOn, turns on moveToTargetOn
        /// and AddToFleetOn, passes fleet f to Ship.MoveToTarget, and raises sendMoveTarget after
        /// the target is set. Nothing in this class sets inFleetOn, so the strategy routines call
        /// this again on every update while that flag stays false.
        /// </summary>
        public static void AddToFleet(Ship s, Fleet f)
        {
            s.AddToFleetOn = true;
            s.moveToTargetOn = true;
            s.attackOn = false;
            s.MoveToTarget(f, s.moveToTargetOn);
            s.sendMoveTarget = true;
        }

        /// <summary>
        /// Rebuilds both sides' value totals from scratch every update, which is why all eight
        /// fields are zeroed first; without that the sums would grow every update. Each alive ship
        /// adds a fixed value by type: 200 for small, 500 for medium, 1000 for large. Other type
        /// strings add nothing. Example: a player with two small ships and one large ship alive
        /// gets playerSmallMoney 400, playerLargeMoney 1000 and playerTotalMoney 1400.
        /// </summary>
        public static void MoneyUpdate()
        {
            playerSmallMoney = 0;
            playerMediumMoney = 0;
            playerLargeMoney = 0;
            playerTotalMoney = 0;
            smallMoney = 0;
            mediumMoney = 0;
            largeMoney = 0;
            totalMoney = 0;
            // Only alive ships count, so a destroyed player ship drops out of the totals on the
            // next update.
            for (int i = 0; i < Items.myShips.Length; i++)
            {
                Ship s = Items.myShips[i];
                if (s.alive)
                {
                    if (s.type == "small")
                    {
                        playerSmallMoney += 200;
                    }
                    if (s.type == "medium")
                    {
                        playerMediumMoney += 500;
                    }
                    if (s.type == "large")
                    {
                        playerLargeMoney += 1000;
                    }
                }
            }
            playerTotalMoney = playerSmallMoney + playerMediumMoney + playerLargeMoney;
            // Same tally for enemy ships. A ship that CreateShip has only started is not alive
            // yet, so it adds nothing until it is finished.
            for (int i = 0; i < Items.enemyShips.Length; i++)
            {
                Ship s = Items.enemyShips[i];
                if (s.alive)
                {
                    if (s.type == "small")
                    {
                        smallMoney += 200;
                    }
                    if (s.type == "medium")
                    {
                        mediumMoney += 500;
                    }
                    if (s.type == "large")
                    {
                        largeMoney += 1000;
                    }
                }
            }
            totalMoney = smallMoney + mediumMoney + largeMoney;
        }

        /// <summary>
        /// Puts o into the first empty target slot. Once all three slots are filled, further calls
        /// are ignored, and the same object may fill more than one slot. Call order therefore sets
        /// rank: on a cleared queue, Prioritize(a) then Prioritize(b) leaves priority1 = a,
        /// priority2 = b and priority3 null.
        /// </summary>
        public static void Prioritize(Obj o)
        {
            if (priority1 == null)
            {
                priority1 = o;
            }
            else if (priority2 == null)
            {
                priority2 = o;
            }
            else if (priority3 == null)
            {
                priority3 = o;
            }
        }

        /// <summary>
        /// Passes the target to the fleet's own attack routine and ignores a null fleet. Unlike
        /// MoveCommand, it does not change f.attacking itself.
        /// </summary>
        public static void AttackCommand(Fleet f, Obj o)
        {
            if (f != null)
            {
                f.FleetAttackCommand(o);
            }
        }

        /// <summary>
        /// Clears f.attacking before issuing the move so the fleet is not flagged as attacking
        /// while it travels to destination. A null fleet is ignored.
        /// </summary>
        public static void MoveCommand(Fleet f, Vector2 destination)
        {
            if (f != null)
            {
                f.attacking = false;
                f.FleetMoveCommand(destination);
            }
        }

        /// <summary>
        /// Reactive targeting, called on every update by NormalAI and LevelThree. Any fleet whose
        /// attack box overlaps a player planet, an alive player ship or an alive player fleet is
        /// ordered to attack it. Orders go out in scan order (planets, then ships, then fleets), so
        /// when several objects overlap one box, that fleet receives the last order issued in that
        /// update from the object scanned last.
        /// </summary>
        public static void InRange()
        {
            for (int i = 0; i < Items.Planets.Length; i++)
            {
                // Only planets whose controller is Items.player are considered. Neutral and enemy
                // planets inside a box are ignored.
                if (Items.objList[Items.Planets[i]].controller == Items.player)
                {
                    if (smallAttackBox.Intersects(Items.objList[Items.Planets[i]].collisionBox))
                    {
                        AttackCommand(smallFleet, Items.objList[Items.Planets[i]]);
                    }
                    if (mediumAttackBox.Intersects(Items.objList[Items.Planets[i]].collisionBox))
                    {
                        AttackCommand(mediumFleet, Items.objList[Items.Planets[i]]);
                    }
                    if (largeAttackBox.Intersects(Items.objList[Items.Planets[i]].collisionBox))
                    {
                        AttackCommand(largeFleet, Items.objList[Items.Planets[i]]);
                    }
                }
            }
            // Player ships are tested only while alive, so dead slots in Items.myShips never draw
            // an attack.
            for (int i = 0; i < Items.myShips.Length; i++)
            {
                if (Items.myShips[i].alive)
                {
                    if (smallAttackBox.Intersects(Items.myShips[i].collisionBox))
                    {
                        AttackCommand(smallFleet, Items.myShips[i]);
                    }
                    if (mediumAttackBox.Intersects(Items.myShips[i].collisionBox))
                    {
                        AttackCommand(mediumFleet, Items.myShips[i]);
                    }
                    if (largeAttackBox.Intersects(Items.myShips[i].collisionBox))
                    {
                        AttackCommand(largeFleet, Items.myShips[i]);
                    }
                }
            }

            // Player fleets add a strength check. If the overlapped player fleet has more health
            // than the enemy fleet whose box found it, the other two enemy fleets are ordered onto
            // it as well.
            for (int i = 0; i < Items.playerFleet.Length; i++)
            {
                if (Items.playerFleet[i].alive)
                {
                    if (smallAttackBox.Intersects(Items.playerFleet[i].collisionBox))
                    {
                        AttackCommand(smallFleet, Items.playerFleet[i]);
                        // Example: a player fleet with health 300 inside smallAttackBox while
                        // smallFleet has health 120 draws all three enemy fleets. With the player
                        // fleet at health 100, only smallFleet is ordered to attack.
                        if (Items.playerFleet[i].health > smallFleet.health)
                        {
                            AttackCommand(mediumFleet, Items.playerFleet[i]);
                            AttackCommand(largeFleet, Items.playerFleet[i]);
                        }
                    }
                    if (mediumAttackBox.Intersects(Items.playerFleet[i].collisionBox))
                    {
                        AttackCommand(mediumFleet, Items.playerFleet[i]);
                        if (Items.playerFleet[i].health > mediumFleet.health)
                        {
                            AttackCommand(smallFleet, Items.playerFleet[i]);
                            AttackCommand(largeFleet, Items.playerFleet[i]);
                        }
                    }
                    if (largeAttackBox.Intersects(Items.playerFleet[i].collisionBox))
                    {
                        AttackCommand(largeFleet, Items.playerFleet[i]);
                        if (Items.playerFleet[i].health > largeFleet.health)
                        {
                            AttackCommand(smallFleet, Items.playerFleet[i]);
                            AttackCommand(mediumFleet, Items.playerFleet[i]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Searches Items.Planets for an enemy-controlled planet to build at, in round-robin order.
        /// It scans from last to the end of the array, then wraps from 0 up to last, and it always
        /// skips index last itself, so consecutive builds rotate between planets. When it finds
        /// one, lastUsedPlanet is moved to that index.
        /// </summary>
        public static Planet NextPlanet(int last)
        {
            // Example: the enemy owns planets at indices 1, 3 and 6, and last is 3. This loop
            // skips 3, passes over 4 and 5 and returns planet 6, setting lastUsedPlanet to 6. A
            // following call with 6 finds nothing from 6 onward, wraps, and returns planet 1.
            for (int i = last; i < Items.Planets.Length; i++)
            {
                if (Items.objList[Items.Planets[i]].controller == Items.enemy && i != last)
                {
                    lastUsedPlanet = i;
                    return (Planet)Items.objList[Items.Planets[i]];
                }
            }
            for (int i = 0; i < last; i++)
            {
                if (Items.objList[Items.Planets[i]].controller == Items.enemy && i != last)
                {
                    lastUsedPlanet = i;
                    return (Planet)Items.objList[Items.Planets[i]];
                }
            }
            // Reached when the enemy owns no planet, or owns only the planet at index last.
            // lastUsedPlanet becomes 10, and CreateShip returns without effect on the null result.
            lastUsedPlanet = 10;
            return null;
        }

        /// <summary>
        /// Chooses ships that counter the player's mix. The player's medium value is answered with
        /// large ships, large with small, and small with medium. Each answer is tried only when the
        /// enemy's own value in the answering type is lower and enemy money reaches that type's
        /// fixed threshold. The four checks are independent, so one call can start builds at up to
        /// four planets, each found through NextPlanet, which moves lastUsedPlanet on every call.
        /// </summary>
        public static void WhatShouldBuild()
        {
            // Example: playerMediumMoney is 1000 (two medium ships), largeMoney is 0 and
            // enemyMoney is 1200. A large ship is started at the next enemy planet, provided that
            // planet is idle and its largeShipCost fits within 1200. The thresholds 1000, 200 and
            // 500 here are fixed and are checked separately from the planet's own costs, which
            // CreateShip checks.
            if (Items.enemyMoney >= 1000 && playerMediumMoney > largeMoney)
            {
                CreateShip(NextPlanet(lastUsedPlanet), "large");
            }
            // Large player ships are answered with small ones whenever the enemy's small value is
            // lower. For example, playerLargeMoney 1000 against smallMoney 800 (four small ships)
            // still asks for a fifth small ship.
            if (Items.enemyMoney >= 200 && playerLargeMoney > smallMoney)
            {
                CreateShip(NextPlanet(lastUsedPlanet), "small");
            }
            if (Items.enemyMoney >= 500 && playerSmallMoney > mediumMoney)
            {
                CreateShip(NextPlanet(lastUsedPlanet), "medium");
            }
            // When the player has no alive ship at all, a medium ship is requested with no money
            // test at this point. CreateShip still refuses it if enemyMoney is below the planet's
            // mediumShipCost.
            if (playerTotalMoney == 0)
            {
                CreateShip(NextPlanet(lastUsedPlanet), "medium");
            }
        }

        /// <summary>
        /// Strategy for AImode "None", with planet 10 as home. Once 300 updates have passed, every
        /// update it tries a small-ship build at planet 10, routes loose ships into fleets and
        /// calls WhatShouldBuild. Every actionTimerInterval updates it rebuilds the target queue
        /// and hands the targets to the fleets.
        /// </summary>
        public static void NormalAI()
        {
            if (AImode == "None")
            {
                // The emergency square is recentred on planet 10 every update. For a planet at
                // (2000, 1500), the 1000-unit box gets X = 1500 and Y = 1000, reaching 500 units
                // past the planet on each side.
                emergencyAttack.X = (int)Items.objList[Items.Planets[10]].location.X - emergencyAttack.Width / 2;
                emergencyAttack.Y = (int)Items.objList[Items.Planets[10]].location.Y - emergencyAttack.Height / 2;

                // Nothing below runs for the first 300 updates, so during that time only InRange
                // acts.
                if (inGameTime >= 300)
                {
                    actionTimer += 1;
                    // Keeps the small fleet supplied from planet 10 while it has four ships or
                    // fewer. CreateShip refuses while that planet is already building, so only one
                    // ship is in progress there at a time.
                    if (actionTimer > 0 && smallFleet.shipsInFleet <= 4)
                    {
                        CreateShip((Planet)Items.objList[Items.Planets[10]], "small");
                    }
                    // Routes every alive enemy ship that is not yet in a fleet to the fleet of its
                    // own type. Ships whose type is not small, medium or large are left where they
                    // are.
                    for (int i = 0; i < Items.enemyShips.Length; i++)
                    {
                        Ship s = Items.enemyShips[i];
                        if (s.alive)
                        {
                            // inFleetOn decides whether a ship is routed. A ship keeps being sent
                            // to its fleet on each update until that flag becomes true.
                            if (!s.inFleetOn)
                            {
                                if (s.type == "small")
                                {
                                    // An empty fleet is first moved to the joining ship's
                                    // position, so the fleet forms where that ship is instead of
                                    // the joining ship travelling to the fleet's old position.
                                    if (smallFleet.shipsInFleet == 0)
                                    {
                                        smallFleet.position = s.position;
                                    }
                                    AddToFleet(s, smallFleet);
                                }
                                else if (s.type == "medium")
                                {
                                    if (mediumFleet.shipsInFleet == 0)
                                    {
                                        mediumFleet.position = s.position;
                                    }
                                    AddToFleet(s, mediumFleet);
                                }
                                else if (s.type == "large")
                                {
                                    if (largeFleet.shipsInFleet == 0)
                                    {
                                        largeFleet.position = s.position;
                                    }
                                    AddToFleet(s, largeFleet);
                                }
                            }
                        }
                    }
                    // Build choice runs on every update after the delay, not only at re-plan time,
                    // so money is spent as soon as a threshold is reached.
                    WhatShouldBuild();
                    // Re-plan step, reached once every actionTimerInterval updates (300 as
                    // initialised).
                    if (actionTimer >= actionTimerInterval)
                    {
                        // Clearing the slots is required because Prioritize fills only empty
                        // slots. Without this, the previous plan's targets would stay in place and
                        // no new target could enter the queue.
                        priority1 = null;
                        priority2 = null;
                        priority3 = null;
                        actionTimer = 0;

                        // Emergency check: an alive player ship inside the square around planet 10
                        // is placed in all three slots, which also makes every Prioritize call
                        // below do nothing. If several overlap, the last match in array order is
                        // kept.
                        for (int i = 0; i < Items.myShips.Length; i++)
                        {
                            if (emergencyAttack.Intersects(Items.myShips[i].collisionBox) && Items.myShips[i].alive)
                            {
                                priority1 = Items.myShips[i];
                                priority2 = Items.myShips[i];
                                priority3 = Items.myShips[i];
                            }
                        }
                        // Player fleets are checked after player ships, so an overlapping player
                        // fleet replaces any ship chosen above.
                        for (int i = 0; i < Items.playerFleet.Length; i++)
                        {
                            if (emergencyAttack.Intersects(Items.playerFleet[i].collisionBox) && Items.playerFleet[i].alive)
                            {
                                priority1 = Items.playerFleet[i];
                                priority2 = Items.playerFleet[i];
                                priority3 = Items.playerFleet[i];
                            }
                        }

                        // Late-game push: after 10000 updates, if the enemy's fleet value is at
                        // least the player's and no emergency has filled the queue, planet 0 takes
                        // all three slots. The planet checks below then add nothing, and every
                        // fleet is sent at planet 0.
                        if (inGameTime >= 10000 && totalMoney >= playerTotalMoney)
                        {
                            Prioritize(Items.objList[Items.Planets[0]]);
                            Prioritize(Items.objList[Items.Planets[0]]);
                            Prioritize(Items.objList[Items.Planets[0]]);
                        }
                        // Planets are offered in the order 7, 9, 3, 5, 8, 6, each only while the
                        // enemy does not own it. Only the first three that pass enter the queue.
                        // Example: if 7 is already enemy-owned and 9, 3 and 5 are not, the queue
                        // becomes 9, 3, 5, and planets 8 and 6 wait for a later re-plan.
                        if (Items.objList[Items.Planets[7]].controller != Items.enemy)
                        {
                            Prioritize(Items.objList[Items.Planets[7]]);
                        }
                        if (Items.objList[Items.Planets[9]].controller != Items.enemy)
                        {
                            Prioritize(Items.objList[Items.Planets[9]]);
                        }

                        if (Items.objList[Items.Planets[3]].controller != Items.enemy)
                        {
                            Prioritize(Items.objList[Items.Planets[3]]);
                        }
                        if (Items.objList[Items.Planets[5]].controller != Items.enemy)
                        {
                            Prioritize(Items.objList[Items.Planets[5]]);
                        }
                        if (Items.objList[Items.Planets[8]].controller != Items.enemy)
                        {
                            Prioritize(Items.objList[Items.Planets[8]]);
                        }
                        if (Items.objList[Items.Planets[6]].controller != Items.enemy)
                        {
                            Prioritize(Items.objList[Items.Planets[6]]);
                        }
                        // Planet 2 is offered only while it has no controller at all. Once any
                        // side holds it, this mode no longer targets it.
                        if (Items.objList[Items.Planets[2]].controller == null)
                        {
                            Prioritize(Items.objList[Items.Planets[2]]);
                        }
                        // When the top target is already enemy-owned (for example planet 0 pushed
                        // by the late-game rule while the enemy holds it), the leading fleet is
                        // moved beside it instead of attacking it.
                        if ((priority1 != null && priority1.controller == Items.enemy))
                        {
                            // Fleet roles follow value: the type with the highest value takes
                            // priority1, and of the other two, the higher-valued takes priority2.
                            // Example: smallMoney 600, mediumMoney 500 and largeMoney 0 give small
                            // to priority1, medium to priority2 and large to priority3.
                            if (smallMoney >= mediumMoney && smallMoney >= largeMoney)
                            {
                                // Move orders aim 100 units up and left of the target on both
                                // axes. A target at (800, 600) sends the fleet to (700, 500).
                                MoveCommand(smallFleet, new Vector2(priority1.position.X - 100, priority1.position.Y - 100));
                                // Second and third targets are each checked on their own: a target
                                // the enemy does not own is attacked, and one it owns is
                                // approached with a move.
                                if (mediumMoney >= largeMoney && priority2 != null)
                                {
                                    if (priority2.controller != Items.enemy)
                                    {
                                        AttackCommand(mediumFleet, priority2);
                                    }
                                    else if (priority2.controller == Items.enemy)
                                    {
                                        MoveCommand(mediumFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                    }
                                    if (priority3.controller != Items.enemy && priority3 != null)
                                    {
                                        AttackCommand(largeFleet, priority3);
                                    }
                                    else if (priority3.controller == Items.enemy && priority3 != null)
                                    {
                                        MoveCommand(largeFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                    }
                                }
                                else if (priority2 != null)
                                {
                                    if (priority2.controller != Items.enemy)
                                    {
                                        AttackCommand(largeFleet, priority2);
                                    }
                                    else if (priority2.controller == Items.enemy)
                                    {
                                        MoveCommand(largeFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                    }
                                    if (priority3.controller != Items.enemy && priority3 != null)
                                    {
                                        AttackCommand(mediumFleet, priority3);
                                    }
                                    else if (priority3.controller == Items.enemy && priority3 != null)
                                    {
                                        MoveCommand(mediumFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                    }
                                }
                            }
                            // The three leader blocks are separate ifs, not else-ifs, so on a tie
                            // more than one of them runs. With all three values at zero, every
                            // block runs in turn, each fleet receives several orders in one
                            // re-plan, and the large-led block issues the last ones.
                            if (mediumMoney >= smallMoney && mediumMoney >= largeMoney)
                            {
                                MoveCommand(mediumFleet, new Vector2(priority1.position.X - 100, priority1.position.Y - 100));
                                if (smallMoney >= largeMoney && priority2 != null)
                                {
                                    if (priority2.controller == Items.enemy)
                                    {
                                        MoveCommand(smallFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                    }
                                    else if (priority2.controller != Items.enemy)
                                    {
                                        AttackCommand(smallFleet, priority2);
                                    }
                                    if (priority3.controller == Items.enemy && priority3 != null)
                                    {
                                        MoveCommand(largeFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                    }
                                    else if (priority3.controller != Items.enemy && priority3 != null)
                                    {
                                        AttackCommand(largeFleet, priority3);
                                    }
                                }
                                else if (priority2 != null)
                                {
                                    if (priority2.controller == Items.enemy)
                                    {
                                        MoveCommand(largeFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                    }
                                    else if (priority2.controller != Items.enemy)
                                    {
                                        AttackCommand(largeFleet, priority2);
                                    }
                                    if (priority3.controller == Items.enemy && priority3 != null)
                                    {
                                        MoveCommand(smallFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                    }
                                    else if (priority3.controller != Items.enemy && priority3 != null)
                                    {
                                        AttackCommand(smallFleet, priority3);
                                    }
                                }
                            }
                            // Large-led block. It is chosen when largeMoney is at least both other
                            // totals; one large ship (1000) outweighs four small ships (800).
                            if (largeMoney >= smallMoney && largeMoney >= mediumMoney)
                            {
                                MoveCommand(largeFleet, new Vector2(priority1.position.X - 100, priority1.position.Y - 100));
                                if (mediumMoney >= smallMoney && priority2 != null)
                                {
                                    if (priority2.controller == Items.enemy)
                                    {
                                        MoveCommand(mediumFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                    }
                                    else if (priority2.controller != Items.enemy)
                                    {
                                        AttackCommand(mediumFleet, priority2);
                                    }
                                    if (priority3.controller != Items.enemy && priority3 != null)
                                    {
                                        AttackCommand(smallFleet, priority3);
                                    }
                                    else if (priority3.controller == Items.enemy && priority3 != null)
                                    {
                                        MoveCommand(smallFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                    }
                                }
                                else if (priority2 != null)
                                {
                                    if (priority2.controller == Items.enemy)
                                    {
                                        MoveCommand(smallFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                    }
                                    else if (priority2.controller != Items.enemy)
                                    {
                                        AttackCommand(smallFleet, priority2);
                                    }
                                    if (priority3.controller == Items.enemy)
                                    {
                                        MoveCommand(mediumFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                    }
                                    if (priority3.controller != Items.enemy)
                                    {
                                        AttackCommand(mediumFleet, priority3);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Here priority1 is null or not enemy-owned. When it is non-null, the
                            // leading fleet attacks it. When it is null, no fleet gets a planned
                            // order this time; that happens when there is no emergency, no
                            // late-game push, and the enemy already holds every planet offered
                            // above.
                            if (priority1 != null)
                            {
                                // Same ranking as in the move branch: small leads when smallMoney
                                // is at least both mediumMoney and largeMoney.
                                if (smallMoney >= mediumMoney && smallMoney >= largeMoney)
                                {
                                    AttackCommand(smallFleet, priority1);
                                    // If priority2 is null, as when only one planet was offered,
                                    // only the leading fleet gets an order and the other two keep
                                    // their previous ones.
                                    if (mediumMoney >= largeMoney && priority2 != null)
                                    {
                                        if (priority2.controller != Items.enemy)
                                        {
                                            AttackCommand(mediumFleet, priority2);
                                        }
                                        else
                                        {
                                            MoveCommand(mediumFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                        }
                                        // A null priority3 leaves the third fleet without a new
                                        // order in this re-plan.
                                        if (priority3 != null && priority3.controller != Items.enemy)
                                        {
                                            AttackCommand(largeFleet, priority3);
                                        }
                                        else if (priority3 != null)
                                        {
                                            MoveCommand(largeFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                        }
                                    }
                                    else if (priority2 != null)
                                    {
                                        if (priority2.controller != Items.enemy)
                                        {
                                            AttackCommand(largeFleet, priority2);
                                        }
                                        else
                                        {
                                            MoveCommand(largeFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                        }
                                        if (priority3 != null && priority3.controller != Items.enemy)
                                        {
                                            AttackCommand(mediumFleet, priority3);
                                        }
                                        else if (priority3 != null)
                                        {
                                            MoveCommand(mediumFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                        }
                                    }
                                }
                                // Medium-led attack block. After an emergency, all three slots
                                // hold the same player ship or fleet, so every fleet is sent at
                                // that one target.
                                if (mediumMoney >= smallMoney && mediumMoney >= largeMoney)
                                {
                                    AttackCommand(mediumFleet, priority1);
                                    if (smallMoney >= largeMoney && priority2 != null)
                                    {
                                        if (priority2.controller == Items.enemy)
                                        {
                                            MoveCommand(smallFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                        }
                                        else
                                        {
                                            AttackCommand(smallFleet, priority2);
                                        }
                                        if (priority3 != null && priority3.controller == Items.enemy)
                                        {
                                            MoveCommand(largeFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                        }
                                        else if (priority3 != null)
                                        {
                                            AttackCommand(largeFleet, priority3);
                                        }
                                    }
                                    else if (priority2 != null)
                                    {
                                        if (priority2.controller == Items.enemy)
                                        {
                                            MoveCommand(largeFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                        }
                                        else
                                        {
                                            AttackCommand(largeFleet, priority2);
                                        }
                                        if (priority3 != null && priority3.controller == Items.enemy)
                                        {
                                            MoveCommand(smallFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                        }
                                        else if (priority3 != null)
                                        {
                                            AttackCommand(smallFleet, priority3);
                                        }
                                    }
                                }
                                // Large-led attack block. Of the other two fleets, medium goes
                                // second only when mediumMoney is at least smallMoney.
                                if (largeMoney >= smallMoney && largeMoney >= mediumMoney)
                                {
                                    AttackCommand(largeFleet, priority1);
                                    if (mediumMoney >= smallMoney && priority2 != null)
                                    {
                                        if (priority2.controller == Items.enemy)
                                        {
                                            MoveCommand(mediumFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                        }
                                        else
                                        {
                                            AttackCommand(mediumFleet, priority2);
                                        }
                                        // In this large-led case, the third target is attacked
                                        // only when its controller is Items.player. A target held
                                        // by anyone else, or by no one, gets a move order instead.
                                        if (priority3 != null && priority3.controller == Items.player)
                                        {
                                            AttackCommand(smallFleet, priority3);
                                        }
                                        else if (priority3 != null)
                                        {
                                            MoveCommand(smallFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                        }
                                    }
                                    else if (priority2 != null)
                                    {
                                        if (priority2.controller == Items.enemy)
                                        {
                                            MoveCommand(smallFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                        }
                                        else
                                        {
                                            AttackCommand(smallFleet, priority2);
                                        }
                                        if (priority3 != null && priority3.controller == Items.enemy)
                                        {
                                            MoveCommand(mediumFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                        }
                                        else if (priority3 != null)
                                        {
                                            AttackCommand(mediumFleet, priority3);
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
                // InRange is called outside the start-delay check, so fleets respond to nearby
                // player objects on every update, including before inGameTime reaches 300.
                InRange();
            }
        }

        /// <summary>
        /// Strategy for AImode "LevelThree", with planet 8 as home. It begins after 100 updates and
        /// builds large ships at planet 8 while the large fleet has at most one ship. Its queue
        /// offers planets 5, 7 and 9, and the late-game push aims at planet 2 after 5000 updates
        /// instead of planet 0 after 10000.
        /// </summary>
        public static void LevelThree()
        {
            if (AImode == "LevelThree")
            {
                // The emergency square follows planet 8 in this mode, so player ships close to
                // that planet override the planned targets.
                emergencyAttack.X = (int)Items.objList[Items.Planets[8]].location.X - emergencyAttack.Width / 2;
                emergencyAttack.Y = (int)Items.objList[Items.Planets[8]].location.Y - emergencyAttack.Height / 2;

                // A start delay of 100 updates, against 300 for NormalAI, so this mode begins
                // building and joining fleets earlier.
                if (inGameTime >= 100)
                {
                    actionTimer += 1;
                    // Because the test is shipsInFleet <= 1, a fleet with one large ship still
                    // passes, so builds continue until the fleet holds two. CreateShip still
                    // refuses while planet 8 is busy or short of money.
                    if (actionTimer > 0 && largeFleet.shipsInFleet <= 1)
                    {
                        CreateShip((Planet)Items.objList[Items.Planets[8]], "large");
                    }
                    // Loose ships are routed by type on every update after the delay. This
                    // includes the small and medium ships that WhatShouldBuild starts at other
                    // enemy planets.
                    for (int i = 0; i < Items.enemyShips.Length; i++)
                    {
                        Ship s = Items.enemyShips[i];
                        if (s.alive)
                        {
                            if (!s.inFleetOn)
                            {
                                if (s.type == "small")
                                {
                                    if (smallFleet.shipsInFleet == 0)
                                    {
                                        smallFleet.position = s.position;
                                    }
                                    AddToFleet(s, smallFleet);
                                }
                                else if (s.type == "medium")
                                {
                                    if (mediumFleet.shipsInFleet == 0)
                                    {
                                        mediumFleet.position = s.position;
                                    }
                                    AddToFleet(s, mediumFleet);
                                }
                                else if (s.type == "large")
                                {
                                    if (largeFleet.shipsInFleet == 0)
                                    {
                                        largeFleet.position = s.position;
                                    }
                                    AddToFleet(s, largeFleet);
                                }
                            }
                        }
                    }
                    // WhatShouldBuild runs alongside the fixed large-ship build. Both may target
                    // planet 8 in the same update, but CreateShip lets only the first one through
                    // while that planet is building.
                    WhatShouldBuild();
                    if (actionTimer >= actionTimerInterval)
                    {
                        // The queue is emptied at each re-plan so that the planet checks below can
                        // reorder targets as ownership changes.
                        priority1 = null;
                        priority2 = null;
                        priority3 = null;
                        actionTimer = 0;

                        // Emergency scan around planet 8. A single alive player ship overlapping
                        // the square fills every slot, and the planet checks below then leave the
                        // queue unchanged.
                        for (int i = 0; i < Items.myShips.Length; i++)
                        {
                            if (emergencyAttack.Intersects(Items.myShips[i].collisionBox) && Items.myShips[i].alive)
                            {
                                priority1 = Items.myShips[i];
                                priority2 = Items.myShips[i];
                                priority3 = Items.myShips[i];
                            }
                        }
                        for (int i = 0; i < Items.playerFleet.Length; i++)
                        {
                            if (emergencyAttack.Intersects(Items.playerFleet[i].collisionBox) && Items.playerFleet[i].alive)
                            {
                                priority1 = Items.playerFleet[i];
                                priority2 = Items.playerFleet[i];
                                priority3 = Items.playerFleet[i];
                            }
                        }

                        // After 5000 updates with the enemy value at least the player's, planet 2
                        // fills all three slots, unless an emergency already did.
                        if (inGameTime >= 5000 && totalMoney >= playerTotalMoney)
                        {
                            Prioritize(Items.objList[Items.Planets[2]]);
                            Prioritize(Items.objList[Items.Planets[2]]);
                            Prioritize(Items.objList[Items.Planets[2]]);
                        }
                        // Planets 5, 7 and 9 are offered in that order while the enemy does not
                        // own them.
                        if (Items.objList[Items.Planets[5]].controller != Items.enemy)
                        {
                            Prioritize(Items.objList[Items.Planets[5]]);
                        }
                        if (Items.objList[Items.Planets[7]].controller != Items.enemy)
                        {
                            Prioritize(Items.objList[Items.Planets[7]]);
                        }
                        if (Items.objList[Items.Planets[9]].controller != Items.enemy)
                        {
                            Prioritize(Items.objList[Items.Planets[9]]);
                        }

                        else
                        {
                            // This else belongs only to the planet 9 test. When the enemy owns
                            // planet 9, planets 7, 9 and 7 are pushed into any free slots, so some
                            // fleets may be given enemy-owned planets and receive move orders.
                            // Example: 5 and 7 not enemy-owned, 9 enemy-owned: the queue becomes
                            // 5, 7, 7.
                            Prioritize(Items.objList[Items.Planets[7]]);
                            Prioritize(Items.objList[Items.Planets[9]]);
                            Prioritize(Items.objList[Items.Planets[7]]);
                        }

                        // Because the planet 9 test or its else always pushes at least one planet,
                        // the queue is never empty at this point in this mode. The top slot is
                        // enemy-owned when, for instance, 5, 7 and 9 are all held and the else
                        // pushes 7 first.
                        if ((priority1 != null && priority1.controller == Items.enemy))
                        {
                            // Example for the move case: the enemy holds 5, 7 and 9, so the queue
                            // is 7, 9, 7. If smallMoney is highest and mediumMoney is at least
                            // largeMoney, small moves beside planet 7, medium beside planet 9, and
                            // large toward the third entry.
                            if (smallMoney >= mediumMoney && smallMoney >= largeMoney)
                            {
                                MoveCommand(smallFleet, new Vector2(priority1.position.X - 100, priority1.position.Y - 100));
                                if (mediumMoney >= largeMoney && priority2 != null)
                                {
                                    if (priority2.controller != Items.enemy)
                                    {
                                        AttackCommand(mediumFleet, priority2);
                                    }
                                    else if (priority2.controller == Items.enemy)
                                    {
                                        MoveCommand(mediumFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                    }
                                    if (priority3.controller != Items.enemy && priority3 != null)
                                    {
                                        AttackCommand(largeFleet, priority3);
                                    }
                                    else if (priority3.controller == Items.enemy && priority3 != null)
                                    {
                                        MoveCommand(largeFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                    }
                                }
                                else if (priority2 != null)
                                {
                                    if (priority2.controller != Items.enemy)
                                    {
                                        AttackCommand(largeFleet, priority2);
                                    }
                                    else if (priority2.controller == Items.enemy)
                                    {
                                        MoveCommand(largeFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                    }
                                    if (priority3.controller != Items.enemy && priority3 != null)
                                    {
                                        AttackCommand(mediumFleet, priority3);
                                    }
                                    else if (priority3.controller == Items.enemy && priority3 != null)
                                    {
                                        MoveCommand(mediumFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                    }
                                }
                            }
                            // Medium-led move block: chosen when mediumMoney is at least both
                            // others. Between the other two fleets, small takes the second slot if
                            // smallMoney is at least largeMoney.
                            if (mediumMoney >= smallMoney && mediumMoney >= largeMoney)
                            {
                                MoveCommand(mediumFleet, new Vector2(priority1.position.X - 100, priority1.position.Y - 100));
                                if (smallMoney >= largeMoney && priority2 != null)
                                {
                                    if (priority2.controller == Items.enemy)
                                    {
                                        MoveCommand(smallFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                    }
                                    else if (priority2.controller != Items.enemy)
                                    {
                                        AttackCommand(smallFleet, priority2);
                                    }
                                    if (priority3.controller == Items.enemy && priority3 != null)
                                    {
                                        MoveCommand(largeFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                    }
                                    else if (priority3.controller != Items.enemy && priority3 != null)
                                    {
                                        AttackCommand(largeFleet, priority3);
                                    }
                                }
                                else if (priority2 != null)
                                {
                                    if (priority2.controller == Items.enemy)
                                    {
                                        MoveCommand(largeFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                    }
                                    else if (priority2.controller != Items.enemy)
                                    {
                                        AttackCommand(largeFleet, priority2);
                                    }
                                    if (priority3.controller == Items.enemy && priority3 != null)
                                    {
                                        MoveCommand(smallFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                    }
                                    else if (priority3.controller != Items.enemy && priority3 != null)
                                    {
                                        AttackCommand(smallFleet, priority3);
                                    }
                                }
                            }
                            // Ties run more than one block. Example: smallMoney 1000 (five small
                            // ships), largeMoney 1000 (one large ship), mediumMoney 0. The
                            // small-led block gives large the second slot and medium the third.
                            // The large-led block then sends large to the first slot, small to the
                            // second and medium to the third.
                            if (largeMoney >= smallMoney && largeMoney >= mediumMoney)
                            {
                                MoveCommand(largeFleet, new Vector2(priority1.position.X - 100, priority1.position.Y - 100));
                                if (mediumMoney >= smallMoney && priority2 != null)
                                {
                                    if (priority2.controller == Items.enemy)
                                    {
                                        MoveCommand(mediumFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                    }
                                    else if (priority2.controller != Items.enemy)
                                    {
                                        AttackCommand(mediumFleet, priority2);
                                    }
                                    if (priority3.controller != Items.enemy && priority3 != null)
                                    {
                                        AttackCommand(smallFleet, priority3);
                                    }
                                    else if (priority3.controller == Items.enemy && priority3 != null)
                                    {
                                        MoveCommand(smallFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                    }
                                }
                                else if (priority2 != null)
                                {
                                    if (priority2.controller == Items.enemy)
                                    {
                                        MoveCommand(smallFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                    }
                                    else if (priority2.controller != Items.enemy)
                                    {
                                        AttackCommand(smallFleet, priority2);
                                    }
                                    if (priority3.controller == Items.enemy)
                                    {
                                        MoveCommand(mediumFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                    }
                                    if (priority3.controller != Items.enemy)
                                    {
                                        AttackCommand(mediumFleet, priority3);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // In this mode priority1 is always non-null here, so one fleet always
                            // gets an attack order on the top target when it is not enemy-owned.
                            if (priority1 != null)
                            {
                                // Small-led attack block. After an emergency around planet 8, the
                                // same player ship or fleet sits in all three slots, so every
                                // fleet attacks it.
                                if (smallMoney >= mediumMoney && smallMoney >= largeMoney)
                                {
                                    AttackCommand(smallFleet, priority1);
                                    if (mediumMoney >= largeMoney && priority2 != null)
                                    {
                                        if (priority2.controller != Items.enemy)
                                        {
                                            AttackCommand(mediumFleet, priority2);
                                        }
                                        else
                                        {
                                            MoveCommand(mediumFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                        }
                                        if (priority3 != null && priority3.controller != Items.enemy)
                                        {
                                            AttackCommand(largeFleet, priority3);
                                        }
                                        else if (priority3 != null)
                                        {
                                            MoveCommand(largeFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                        }
                                    }
                                    else if (priority2 != null)
                                    {
                                        if (priority2.controller != Items.enemy)
                                        {
                                            AttackCommand(largeFleet, priority2);
                                        }
                                        else
                                        {
                                            MoveCommand(largeFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                        }
                                        if (priority3 != null && priority3.controller != Items.enemy)
                                        {
                                            AttackCommand(mediumFleet, priority3);
                                        }
                                        else if (priority3 != null)
                                        {
                                            MoveCommand(mediumFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                        }
                                    }
                                }
                                // Medium-led attack block. Example: mediumMoney 1000 (two medium
                                // ships), smallMoney 200 and largeMoney 0 give medium the first
                                // target, small the second and large the third.
                                if (mediumMoney >= smallMoney && mediumMoney >= largeMoney)
                                {
                                    AttackCommand(mediumFleet, priority1);
                                    if (smallMoney >= largeMoney && priority2 != null)
                                    {
                                        if (priority2.controller == Items.enemy)
                                        {
                                            MoveCommand(smallFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                        }
                                        else
                                        {
                                            AttackCommand(smallFleet, priority2);
                                        }
                                        if (priority3 != null && priority3.controller == Items.enemy)
                                        {
                                            MoveCommand(largeFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                        }
                                        else if (priority3 != null)
                                        {
                                            AttackCommand(largeFleet, priority3);
                                        }
                                    }
                                    else if (priority2 != null)
                                    {
                                        if (priority2.controller == Items.enemy)
                                        {
                                            MoveCommand(largeFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                        }
                                        else
                                        {
                                            AttackCommand(largeFleet, priority2);
                                        }
                                        if (priority3 != null && priority3.controller == Items.enemy)
                                        {
                                            MoveCommand(smallFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                        }
                                        else if (priority3 != null)
                                        {
                                            AttackCommand(smallFleet, priority3);
                                        }
                                    }
                                }
                                // Large-led attack block, chosen when largeMoney is at least both
                                // others; with a single large ship and nothing else alive, it is
                                // the only leader block that runs.
                                if (largeMoney >= smallMoney && largeMoney >= mediumMoney)
                                {
                                    AttackCommand(largeFleet, priority1);
                                    if (mediumMoney >= smallMoney && priority2 != null)
                                    {
                                        if (priority2.controller == Items.enemy)
                                        {
                                            MoveCommand(mediumFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                        }
                                        else
                                        {
                                            AttackCommand(mediumFleet, priority2);
                                        }
                                        // The third slot is attacked only when it belongs to
                                        // Items.player; an unowned or alien-held target gets a
                                        // move order instead.
                                        if (priority3 != null && priority3.controller == Items.player)
                                        {
                                            AttackCommand(smallFleet, priority3);
                                        }
                                        else if (priority3 != null)
                                        {
                                            MoveCommand(smallFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                        }
                                    }
                                    else if (priority2 != null)
                                    {
                                        if (priority2.controller == Items.enemy)
                                        {
                                            MoveCommand(smallFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                        }
                                        else
                                        {
                                            AttackCommand(smallFleet, priority2);
                                        }
                                        if (priority3 != null && priority3.controller == Items.enemy)
                                        {
                                            MoveCommand(mediumFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                        }
                                        else if (priority3 != null)
                                        {
                                            AttackCommand(mediumFleet, priority3);
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
                // As in NormalAI, InRange runs on every update in this mode, outside the
                // 100-update start delay.
                InRange();
            }
        }

        /// <summary>
        /// Strategy for AImode "LevelFive". Its home square is planet 10, it starts after 100
        /// updates, and it builds small ships at planet 6 while the small fleet has at most four.
        /// It offers planets 9, 1, 7, 5 and 3, with the planet 2 push after 5000 updates. It does
        /// not call InRange, so fleets in this mode act only on the orders given every
        /// actionTimerInterval updates.
        /// </summary>
        public static void LevelFive()
        {
            if (AImode == "LevelFive")
            {
                // The emergency square sits on planet 10 while ships are built at planet 6, so the
                // area watched for threats and the build site are different planets.
                emergencyAttack.X = (int)Items.objList[Items.Planets[10]].location.X - emergencyAttack.Width / 2;
                emergencyAttack.Y = (int)Items.objList[Items.Planets[10]].location.Y - emergencyAttack.Height / 2;

                // Counted from the same shared inGameTime, so switching AImode mid-game does not
                // restart the delay.
                if (inGameTime >= 100)
                {
                    actionTimer += 1;
                    // CreateShip does not check who controls planet 6, only that it is idle, not
                    // upgrading, and that enemy money covers its smallShipCost.
                    if (actionTimer > 0 && smallFleet.shipsInFleet <= 4)
                    {
                        CreateShip((Planet)Items.objList[Items.Planets[6]], "small");
                    }
                    // Ships finished by the planet 6 build are small, so they join smallFleet
                    // through this loop. If that fleet is empty, it is moved to the new ship's
                    // position first.
                    for (int i = 0; i < Items.enemyShips.Length; i++)
                    {
                        Ship s = Items.enemyShips[i];
                        if (s.alive)
                        {
                            if (!s.inFleetOn)
                            {
                                if (s.type == "small")
                                {
                                    if (smallFleet.shipsInFleet == 0)
                                    {
                                        smallFleet.position = s.position;
                                    }
                                    AddToFleet(s, smallFleet);
                                }
                                else if (s.type == "medium")
                                {
                                    if (mediumFleet.shipsInFleet == 0)
                                    {
                                        mediumFleet.position = s.position;
                                    }
                                    AddToFleet(s, mediumFleet);
                                }
                                else if (s.type == "large")
                                {
                                    if (largeFleet.shipsInFleet == 0)
                                    {
                                        largeFleet.position = s.position;
                                    }
                                    AddToFleet(s, largeFleet);
                                }
                            }
                        }
                    }
                    WhatShouldBuild();
                    // A re-plan happens at most once per actionTimerInterval updates; between
                    // re-plans, fleets keep their last orders.
                    if (actionTimer >= actionTimerInterval)
                    {
                        priority1 = null;
                        priority2 = null;
                        priority3 = null;
                        actionTimer = 0;

                        // Emergency scan around planet 10. The last overlapping player ship, then
                        // the last overlapping player fleet, is the one kept in all three slots.
                        for (int i = 0; i < Items.myShips.Length; i++)
                        {
                            if (emergencyAttack.Intersects(Items.myShips[i].collisionBox) && Items.myShips[i].alive)
                            {
                                priority1 = Items.myShips[i];
                                priority2 = Items.myShips[i];
                                priority3 = Items.myShips[i];
                            }
                        }
                        for (int i = 0; i < Items.playerFleet.Length; i++)
                        {
                            if (emergencyAttack.Intersects(Items.playerFleet[i].collisionBox) && Items.playerFleet[i].alive)
                            {
                                priority1 = Items.playerFleet[i];
                                priority2 = Items.playerFleet[i];
                                priority3 = Items.playerFleet[i];
                            }
                        }

                        // The late push to planet 2 needs both 5000 updates and totalMoney at
                        // least playerTotalMoney. With equal fleets, for example both at 1500, the
                        // push still happens.
                        if (inGameTime >= 5000 && totalMoney >= playerTotalMoney)
                        {
                            Prioritize(Items.objList[Items.Planets[2]]);
                            Prioritize(Items.objList[Items.Planets[2]]);
                            Prioritize(Items.objList[Items.Planets[2]]);
                        }
                        // Planets are offered in the order 9, 1, 7, 5, 3 while the enemy does not
                        // own them; the first three to pass fill the queue.
                        if (Items.objList[Items.Planets[9]].controller != Items.enemy)
                        {
                            Prioritize(Items.objList[Items.Planets[9]]);
                        }
                        if (Items.objList[Items.Planets[1]].controller != Items.enemy)
                        {
                            Prioritize(Items.objList[Items.Planets[1]]);
                        }
                        if (Items.objList[Items.Planets[7]].controller != Items.enemy)
                        {
                            Prioritize(Items.objList[Items.Planets[7]]);
                        }
                        if (Items.objList[Items.Planets[5]].controller != Items.enemy)
                        {
                            Prioritize(Items.objList[Items.Planets[5]]);
                        }
                        if (Items.objList[Items.Planets[3]].controller != Items.enemy)
                        {
                            Prioritize(Items.objList[Items.Planets[3]]);
                        }
                        else
                        {
                            // This else pairs with the planet 3 test. Once the enemy owns planet
                            // 3, planets 5, 3 and 7 are pushed into any free slots. Example: 9 and
                            // 1 not enemy-owned, while 7, 5 and 3 are enemy-owned: the queue
                            // becomes 9, 1, 5.
                            Prioritize(Items.objList[Items.Planets[5]]);
                            Prioritize(Items.objList[Items.Planets[3]]);
                            Prioritize(Items.objList[Items.Planets[7]]);
                        }

                        // Example for the move case: when all five offered planets are
                        // enemy-owned, the queue is 5, 3, 7. Every target is then held, so every
                        // fleet receives a move order beside one of them and none attacks.
                        if ((priority1 != null && priority1.controller == Items.enemy))
                        {
                            if (smallMoney >= mediumMoney && smallMoney >= largeMoney)
                            {
                                MoveCommand(smallFleet, new Vector2(priority1.position.X - 100, priority1.position.Y - 100));
                                if (mediumMoney >= largeMoney && priority2 != null)
                                {
                                    if (priority2.controller != Items.enemy)
                                    {
                                        AttackCommand(mediumFleet, priority2);
                                    }
                                    else if (priority2.controller == Items.enemy)
                                    {
                                        MoveCommand(mediumFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                    }
                                    if (priority3.controller != Items.enemy && priority3 != null)
                                    {
                                        AttackCommand(largeFleet, priority3);
                                    }
                                    else if (priority3.controller == Items.enemy && priority3 != null)
                                    {
                                        MoveCommand(largeFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                    }
                                }
                                else if (priority2 != null)
                                {
                                    if (priority2.controller != Items.enemy)
                                    {
                                        AttackCommand(largeFleet, priority2);
                                    }
                                    else if (priority2.controller == Items.enemy)
                                    {
                                        MoveCommand(largeFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                    }
                                    if (priority3.controller != Items.enemy && priority3 != null)
                                    {
                                        AttackCommand(mediumFleet, priority3);
                                    }
                                    else if (priority3.controller == Items.enemy && priority3 != null)
                                    {
                                        MoveCommand(mediumFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                    }
                                }
                            }
                            // Medium-led move block. When mediumMoney is highest but smallMoney is
                            // below largeMoney, the large fleet takes the second slot and small
                            // the third.
                            if (mediumMoney >= smallMoney && mediumMoney >= largeMoney)
                            {
                                MoveCommand(mediumFleet, new Vector2(priority1.position.X - 100, priority1.position.Y - 100));
                                if (smallMoney >= largeMoney && priority2 != null)
                                {
                                    if (priority2.controller == Items.enemy)
                                    {
                                        MoveCommand(smallFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                    }
                                    else if (priority2.controller != Items.enemy)
                                    {
                                        AttackCommand(smallFleet, priority2);
                                    }
                                    if (priority3.controller == Items.enemy && priority3 != null)
                                    {
                                        MoveCommand(largeFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                    }
                                    else if (priority3.controller != Items.enemy && priority3 != null)
                                    {
                                        AttackCommand(largeFleet, priority3);
                                    }
                                }
                                else if (priority2 != null)
                                {
                                    if (priority2.controller == Items.enemy)
                                    {
                                        MoveCommand(largeFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                    }
                                    else if (priority2.controller != Items.enemy)
                                    {
                                        AttackCommand(largeFleet, priority2);
                                    }
                                    if (priority3.controller == Items.enemy && priority3 != null)
                                    {
                                        MoveCommand(smallFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                    }
                                    else if (priority3.controller != Items.enemy && priority3 != null)
                                    {
                                        AttackCommand(smallFleet, priority3);
                                    }
                                }
                            }
                            // Large-led move block. When smallMoney and mediumMoney are both zero,
                            // mediumMoney >= smallMoney holds, so medium takes the second slot.
                            if (largeMoney >= smallMoney && largeMoney >= mediumMoney)
                            {
                                MoveCommand(largeFleet, new Vector2(priority1.position.X - 100, priority1.position.Y - 100));
                                if (mediumMoney >= smallMoney && priority2 != null)
                                {
                                    if (priority2.controller == Items.enemy)
                                    {
                                        MoveCommand(mediumFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                    }
                                    else if (priority2.controller != Items.enemy)
                                    {
                                        AttackCommand(mediumFleet, priority2);
                                    }
                                    if (priority3.controller != Items.enemy && priority3 != null)
                                    {
                                        AttackCommand(smallFleet, priority3);
                                    }
                                    else if (priority3.controller == Items.enemy && priority3 != null)
                                    {
                                        MoveCommand(smallFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                    }
                                }
                                else if (priority2 != null)
                                {
                                    if (priority2.controller == Items.enemy)
                                    {
                                        MoveCommand(smallFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                    }
                                    else if (priority2.controller != Items.enemy)
                                    {
                                        AttackCommand(smallFleet, priority2);
                                    }
                                    if (priority3.controller == Items.enemy)
                                    {
                                        MoveCommand(mediumFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                    }
                                    if (priority3.controller != Items.enemy)
                                    {
                                        AttackCommand(mediumFleet, priority3);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // In this mode the planet 3 test or its else always pushes a planet,
                            // so priority1 is never null when this runs.
                            if (priority1 != null)
                            {
                                if (smallMoney >= mediumMoney && smallMoney >= largeMoney)
                                {
                                    AttackCommand(smallFleet, priority1);
                                    if (mediumMoney >= largeMoney && priority2 != null)
                                    {
                                        if (priority2.controller != Items.enemy)
                                        {
                                            AttackCommand(mediumFleet, priority2);
                                        }
                                        else
                                        {
                                            MoveCommand(mediumFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                        }
                                        if (priority3 != null && priority3.controller != Items.enemy)
                                        {
                                            AttackCommand(largeFleet, priority3);
                                        }
                                        else if (priority3 != null)
                                        {
                                            MoveCommand(largeFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                        }
                                    }
                                    else if (priority2 != null)
                                    {
                                        if (priority2.controller != Items.enemy)
                                        {
                                            AttackCommand(largeFleet, priority2);
                                        }
                                        else
                                        {
                                            MoveCommand(largeFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                        }
                                        if (priority3 != null && priority3.controller != Items.enemy)
                                        {
                                            AttackCommand(mediumFleet, priority3);
                                        }
                                        else if (priority3 != null)
                                        {
                                            MoveCommand(mediumFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                        }
                                    }
                                }
                                // Medium-led attack block. Example: mediumMoney 500, smallMoney
                                // 400 and largeMoney 0 give medium priority1, and since 400 >= 0,
                                // small priority2 and large priority3.
                                if (mediumMoney >= smallMoney && mediumMoney >= largeMoney)
                                {
                                    AttackCommand(mediumFleet, priority1);
                                    if (smallMoney >= largeMoney && priority2 != null)
                                    {
                                        if (priority2.controller == Items.enemy)
                                        {
                                            MoveCommand(smallFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                        }
                                        else
                                        {
                                            AttackCommand(smallFleet, priority2);
                                        }
                                        if (priority3 != null && priority3.controller == Items.enemy)
                                        {
                                            MoveCommand(largeFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                        }
                                        else if (priority3 != null)
                                        {
                                            AttackCommand(largeFleet, priority3);
                                        }
                                    }
                                    else if (priority2 != null)
                                    {
                                        if (priority2.controller == Items.enemy)
                                        {
                                            MoveCommand(largeFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                        }
                                        else
                                        {
                                            AttackCommand(largeFleet, priority2);
                                        }
                                        if (priority3 != null && priority3.controller == Items.enemy)
                                        {
                                            MoveCommand(smallFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                        }
                                        else if (priority3 != null)
                                        {
                                            AttackCommand(smallFleet, priority3);
                                        }
                                    }
                                }
                                // Large-led attack block. Its second-slot choice goes to medium on
                                // a tie between medium and small.
                                if (largeMoney >= smallMoney && largeMoney >= mediumMoney)
                                {
                                    AttackCommand(largeFleet, priority1);
                                    if (mediumMoney >= smallMoney && priority2 != null)
                                    {
                                        if (priority2.controller == Items.enemy)
                                        {
                                            MoveCommand(mediumFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                        }
                                        else
                                        {
                                            AttackCommand(mediumFleet, priority2);
                                        }
                                        // The third target is attacked only if it belongs to
                                        // Items.player; anything else in that slot gets a move
                                        // order.
                                        if (priority3 != null && priority3.controller == Items.player)
                                        {
                                            AttackCommand(smallFleet, priority3);
                                        }
                                        else if (priority3 != null)
                                        {
                                            MoveCommand(smallFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                        }
                                    }
                                    else if (priority2 != null)
                                    {
                                        if (priority2.controller == Items.enemy)
                                        {
                                            MoveCommand(smallFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                        }
                                        else
                                        {
                                            AttackCommand(smallFleet, priority2);
                                        }
                                        if (priority3 != null && priority3.controller == Items.enemy)
                                        {
                                            MoveCommand(mediumFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                        }
                                        else if (priority3 != null)
                                        {
                                            AttackCommand(mediumFleet, priority3);
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Strategy for AImode "LevelSix", with planet 0 as home. It has the longest start delay
        /// (1000 updates), no fixed-planet build (ships come only from WhatShouldBuild), no
        /// late-game push and no InRange call. Its queue offers planets 5, 6, 0, 2 and 4.
        /// </summary>
        public static void LevelSix()
        {
            if (AImode == "LevelSix")
            {
                // The emergency square is centred on planet 0, which is also one of the planets
                // this mode tries to capture.
                emergencyAttack.X = (int)Items.objList[Items.Planets[0]].location.X - emergencyAttack.Width / 2;
                emergencyAttack.Y = (int)Items.objList[Items.Planets[0]].location.Y - emergencyAttack.Height / 2;

                // For the first 1000 updates nothing in this mode acts: no builds, no fleet
                // joining and no targeting.
                if (inGameTime >= 1000)
                {
                    actionTimer += 1;
                    // Routing of loose ships by type. With no fixed build, every ship routed here
                    // was started through WhatShouldBuild or is one already in play.
                    for (int i = 0; i < Items.enemyShips.Length; i++)
                    {
                        Ship s = Items.enemyShips[i];
                        if (s.alive)
                        {
                            if (!s.inFleetOn)
                            {
                                if (s.type == "small")
                                {
                                    if (smallFleet.shipsInFleet == 0)
                                    {
                                        smallFleet.position = s.position;
                                    }
                                    AddToFleet(s, smallFleet);
                                }
                                else if (s.type == "medium")
                                {
                                    if (mediumFleet.shipsInFleet == 0)
                                    {
                                        mediumFleet.position = s.position;
                                    }
                                    AddToFleet(s, mediumFleet);
                                }
                                else if (s.type == "large")
                                {
                                    if (largeFleet.shipsInFleet == 0)
                                    {
                                        largeFleet.position = s.position;
                                    }
                                    AddToFleet(s, largeFleet);
                                }
                            }
                        }
                    }
                    // The only build step in this mode, so the choice of ship type depends
                    // entirely on the counter rules against the player's mix.
                    WhatShouldBuild();
                    if (actionTimer >= actionTimerInterval)
                    {
                        priority1 = null;
                        priority2 = null;
                        priority3 = null;
                        actionTimer = 0;

                        // The player objects found here override the planet list, because they
                        // fill all three slots before any Prioritize call.
                        for (int i = 0; i < Items.myShips.Length; i++)
                        {
                            if (emergencyAttack.Intersects(Items.myShips[i].collisionBox) && Items.myShips[i].alive)
                            {
                                priority1 = Items.myShips[i];
                                priority2 = Items.myShips[i];
                                priority3 = Items.myShips[i];
                            }
                        }
                        for (int i = 0; i < Items.playerFleet.Length; i++)
                        {
                            if (emergencyAttack.Intersects(Items.playerFleet[i].collisionBox) && Items.playerFleet[i].alive)
                            {
                                priority1 = Items.playerFleet[i];
                                priority2 = Items.playerFleet[i];
                                priority3 = Items.playerFleet[i];
                            }
                        }


                        // Planets 5 and 6 come first, so while neither is enemy-owned they take
                        // the top two slots.
                        if (Items.objList[Items.Planets[5]].controller != Items.enemy)
                        {
                            Prioritize(Items.objList[Items.Planets[5]]);
                        }
                        if (Items.objList[Items.Planets[6]].controller != Items.enemy)
                        {
                            Prioritize(Items.objList[Items.Planets[6]]);
                        }
                        // Planet 0 is skipped while held by the enemy or by Items.alien. The other
                        // planets in this list are skipped only when enemy-owned, so alien-held
                        // ones among them are still offered.
                        if (Items.objList[Items.Planets[0]].controller != Items.enemy && Items.objList[Items.Planets[0]].controller != Items.alien)
                        {
                            Prioritize(Items.objList[Items.Planets[0]]);
                        }
                        if (Items.objList[Items.Planets[2]].controller != Items.enemy)
                        {
                            Prioritize(Items.objList[Items.Planets[2]]);
                        }
                        if (Items.objList[Items.Planets[4]].controller != Items.enemy)
                        {
                            Prioritize(Items.objList[Items.Planets[4]]);
                        }
                        else
                        {
                            // This else pairs with the planet 4 test. Once the enemy owns planet
                            // 4, planets 5, 3 and 7 fill any free slots; planets 3 and 7 are not
                            // offered anywhere else in this mode.
                            Prioritize(Items.objList[Items.Planets[5]]);
                            Prioritize(Items.objList[Items.Planets[3]]);
                            Prioritize(Items.objList[Items.Planets[7]]);
                        }

                        // Example for the move case: the enemy holds 5, 6, 0, 2 and 4, so the
                        // queue is 5, 3, 7 and the leading fleet is moved beside planet 5.
                        if ((priority1 != null && priority1.controller == Items.enemy))
                        {
                            if (smallMoney >= mediumMoney && smallMoney >= largeMoney)
                            {
                                MoveCommand(smallFleet, new Vector2(priority1.position.X - 100, priority1.position.Y - 100));
                                if (mediumMoney >= largeMoney && priority2 != null)
                                {
                                    if (priority2.controller != Items.enemy)
                                    {
                                        AttackCommand(mediumFleet, priority2);
                                    }
                                    else if (priority2.controller == Items.enemy)
                                    {
                                        MoveCommand(mediumFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                    }
                                    if (priority3.controller != Items.enemy && priority3 != null)
                                    {
                                        AttackCommand(largeFleet, priority3);
                                    }
                                    else if (priority3.controller == Items.enemy && priority3 != null)
                                    {
                                        MoveCommand(largeFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                    }
                                }
                                else if (priority2 != null)
                                {
                                    if (priority2.controller != Items.enemy)
                                    {
                                        AttackCommand(largeFleet, priority2);
                                    }
                                    else if (priority2.controller == Items.enemy)
                                    {
                                        MoveCommand(largeFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                    }
                                    if (priority3.controller != Items.enemy && priority3 != null)
                                    {
                                        AttackCommand(mediumFleet, priority3);
                                    }
                                    else if (priority3.controller == Items.enemy && priority3 != null)
                                    {
                                        MoveCommand(mediumFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                    }
                                }
                            }
                            // Medium-led move block. With no fixed build, a medium lead arises
                            // from WhatShouldBuild answering the player's small ships, or when
                            // playerTotalMoney is zero.
                            if (mediumMoney >= smallMoney && mediumMoney >= largeMoney)
                            {
                                MoveCommand(mediumFleet, new Vector2(priority1.position.X - 100, priority1.position.Y - 100));
                                if (smallMoney >= largeMoney && priority2 != null)
                                {
                                    if (priority2.controller == Items.enemy)
                                    {
                                        MoveCommand(smallFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                    }
                                    else if (priority2.controller != Items.enemy)
                                    {
                                        AttackCommand(smallFleet, priority2);
                                    }
                                    if (priority3.controller == Items.enemy && priority3 != null)
                                    {
                                        MoveCommand(largeFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                    }
                                    else if (priority3.controller != Items.enemy && priority3 != null)
                                    {
                                        AttackCommand(largeFleet, priority3);
                                    }
                                }
                                else if (priority2 != null)
                                {
                                    if (priority2.controller == Items.enemy)
                                    {
                                        MoveCommand(largeFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                    }
                                    else if (priority2.controller != Items.enemy)
                                    {
                                        AttackCommand(largeFleet, priority2);
                                    }
                                    if (priority3.controller == Items.enemy && priority3 != null)
                                    {
                                        MoveCommand(smallFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                    }
                                    else if (priority3.controller != Items.enemy && priority3 != null)
                                    {
                                        AttackCommand(smallFleet, priority3);
                                    }
                                }
                            }
                            // Large-led move block. Large ships are requested only when
                            // playerMediumMoney exceeds largeMoney, so a large lead here follows a
                            // player medium fleet.
                            if (largeMoney >= smallMoney && largeMoney >= mediumMoney)
                            {
                                MoveCommand(largeFleet, new Vector2(priority1.position.X - 100, priority1.position.Y - 100));
                                if (mediumMoney >= smallMoney && priority2 != null)
                                {
                                    if (priority2.controller == Items.enemy)
                                    {
                                        MoveCommand(mediumFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                    }
                                    else if (priority2.controller != Items.enemy)
                                    {
                                        AttackCommand(mediumFleet, priority2);
                                    }
                                    if (priority3.controller != Items.enemy && priority3 != null)
                                    {
                                        AttackCommand(smallFleet, priority3);
                                    }
                                    else if (priority3.controller == Items.enemy && priority3 != null)
                                    {
                                        MoveCommand(smallFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                    }
                                }
                                else if (priority2 != null)
                                {
                                    if (priority2.controller == Items.enemy)
                                    {
                                        MoveCommand(smallFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                    }
                                    else if (priority2.controller != Items.enemy)
                                    {
                                        AttackCommand(smallFleet, priority2);
                                    }
                                    if (priority3.controller == Items.enemy)
                                    {
                                        MoveCommand(mediumFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                    }
                                    if (priority3.controller != Items.enemy)
                                    {
                                        AttackCommand(mediumFleet, priority3);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // priority1 is never null in this mode, since the planet 4 test or its
                            // else always pushes something.
                            if (priority1 != null)
                            {
                                if (smallMoney >= mediumMoney && smallMoney >= largeMoney)
                                {
                                    AttackCommand(smallFleet, priority1);
                                    if (mediumMoney >= largeMoney && priority2 != null)
                                    {
                                        if (priority2.controller != Items.enemy)
                                        {
                                            AttackCommand(mediumFleet, priority2);
                                        }
                                        else
                                        {
                                            MoveCommand(mediumFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                        }
                                        if (priority3 != null && priority3.controller != Items.enemy)
                                        {
                                            AttackCommand(largeFleet, priority3);
                                        }
                                        else if (priority3 != null)
                                        {
                                            MoveCommand(largeFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                        }
                                    }
                                    else if (priority2 != null)
                                    {
                                        if (priority2.controller != Items.enemy)
                                        {
                                            AttackCommand(largeFleet, priority2);
                                        }
                                        else
                                        {
                                            MoveCommand(largeFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                        }
                                        if (priority3 != null && priority3.controller != Items.enemy)
                                        {
                                            AttackCommand(mediumFleet, priority3);
                                        }
                                        else if (priority3 != null)
                                        {
                                            MoveCommand(mediumFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                        }
                                    }
                                }
                                // Medium-led attack block. Example: mediumMoney 1000, smallMoney 0
                                // and largeMoney 1000 tie medium with large, so this block runs
                                // and the large-led block below runs after it.
                                if (mediumMoney >= smallMoney && mediumMoney >= largeMoney)
                                {
                                    AttackCommand(mediumFleet, priority1);
                                    if (smallMoney >= largeMoney && priority2 != null)
                                    {
                                        if (priority2.controller == Items.enemy)
                                        {
                                            MoveCommand(smallFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                        }
                                        else
                                        {
                                            AttackCommand(smallFleet, priority2);
                                        }
                                        if (priority3 != null && priority3.controller == Items.enemy)
                                        {
                                            MoveCommand(largeFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                        }
                                        else if (priority3 != null)
                                        {
                                            AttackCommand(largeFleet, priority3);
                                        }
                                    }
                                    else if (priority2 != null)
                                    {
                                        if (priority2.controller == Items.enemy)
                                        {
                                            MoveCommand(largeFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                        }
                                        else
                                        {
                                            AttackCommand(largeFleet, priority2);
                                        }
                                        if (priority3 != null && priority3.controller == Items.enemy)
                                        {
                                            MoveCommand(smallFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                        }
                                        else if (priority3 != null)
                                        {
                                            AttackCommand(smallFleet, priority3);
                                        }
                                    }
                                }
                                // Large-led attack block. It runs last among the three, so on any
                                // tie it involves, its orders are the last ones issued.
                                if (largeMoney >= smallMoney && largeMoney >= mediumMoney)
                                {
                                    AttackCommand(largeFleet, priority1);
                                    if (mediumMoney >= smallMoney && priority2 != null)
                                    {
                                        if (priority2.controller == Items.enemy)
                                        {
                                            MoveCommand(mediumFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                        }
                                        else
                                        {
                                            AttackCommand(mediumFleet, priority2);
                                        }
                                        if (priority3 != null && priority3.controller == Items.player)
                                        {
                                            AttackCommand(smallFleet, priority3);
                                        }
                                        else if (priority3 != null)
                                        {
                                            MoveCommand(smallFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                        }
                                    }
                                    else if (priority2 != null)
                                    {
                                        if (priority2.controller == Items.enemy)
                                        {
                                            MoveCommand(smallFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                        }
                                        else
                                        {
                                            AttackCommand(smallFleet, priority2);
                                        }
                                        if (priority3 != null && priority3.controller == Items.enemy)
                                        {
                                            MoveCommand(mediumFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                        }
                                        else if (priority3 != null)
                                        {
                                            AttackCommand(mediumFleet, priority3);
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Strategy for AImode "LevelSeven", with planet 10 as home. It starts after 500 updates,
        /// has no fixed-planet build, no late-game push and no InRange call, and offers planets in
        /// the order 7, 6, 9, 5, 10, 8.
        /// </summary>
        public static void LevelSeven()
        {
            if (AImode == "LevelSeven")
            {
                // The emergency square is on planet 10, which this mode also offers as a target
                // while the enemy does not hold it.
                emergencyAttack.X = (int)Items.objList[Items.Planets[10]].location.X - emergencyAttack.Width / 2;
                emergencyAttack.Y = (int)Items.objList[Items.Planets[10]].location.Y - emergencyAttack.Height / 2;

                // A start delay of 500 updates, between LevelFive's 100 and LevelSix's 1000.
                if (inGameTime >= 500)
                {
                    actionTimer += 1;
                    // Loose alive ships are sent to their type's fleet on every update. A ship
                    // with an unknown type string stays outside every fleet.
                    for (int i = 0; i < Items.enemyShips.Length; i++)
                    {
                        Ship s = Items.enemyShips[i];
                        if (s.alive)
                        {
                            if (!s.inFleetOn)
                            {
                                if (s.type == "small")
                                {
                                    if (smallFleet.shipsInFleet == 0)
                                    {
                                        smallFleet.position = s.position;
                                    }
                                    AddToFleet(s, smallFleet);
                                }
                                else if (s.type == "medium")
                                {
                                    if (mediumFleet.shipsInFleet == 0)
                                    {
                                        mediumFleet.position = s.position;
                                    }
                                    AddToFleet(s, mediumFleet);
                                }
                                else if (s.type == "large")
                                {
                                    if (largeFleet.shipsInFleet == 0)
                                    {
                                        largeFleet.position = s.position;
                                    }
                                    AddToFleet(s, largeFleet);
                                }
                            }
                        }
                    }
                    // Ships come only from WhatShouldBuild, which picks planets through
                    // NextPlanet, so builds rotate across every enemy-held planet.
                    WhatShouldBuild();
                    if (actionTimer >= actionTimerInterval)
                    {
                        priority1 = null;
                        priority2 = null;
                        priority3 = null;
                        actionTimer = 0;

                        // Emergency scan around planet 10. A player fleet overlapping the square
                        // replaces any player ship found first.
                        for (int i = 0; i < Items.myShips.Length; i++)
                        {
                            if (emergencyAttack.Intersects(Items.myShips[i].collisionBox) && Items.myShips[i].alive)
                            {
                                priority1 = Items.myShips[i];
                                priority2 = Items.myShips[i];
                                priority3 = Items.myShips[i];
                            }
                        }
                        for (int i = 0; i < Items.playerFleet.Length; i++)
                        {
                            if (emergencyAttack.Intersects(Items.playerFleet[i].collisionBox) && Items.playerFleet[i].alive)
                            {
                                priority1 = Items.playerFleet[i];
                                priority2 = Items.playerFleet[i];
                                priority3 = Items.playerFleet[i];
                            }
                        }
                        // Planets are offered in the order 7, 6, 9, 5, 10, 8. Example: if 7, 6 and
                        // 9 are all not enemy-owned, they fill the queue and planets 5, 10 and 8
                        // wait for a later re-plan.
                        if (Items.objList[Items.Planets[7]].controller != Items.enemy)
                        {
                            Prioritize(Items.objList[Items.Planets[7]]);
                        }
                        if (Items.objList[Items.Planets[6]].controller != Items.enemy)
                        {
                            Prioritize(Items.objList[Items.Planets[6]]);
                        }
                        if (Items.objList[Items.Planets[9]].controller != Items.enemy)
                        {
                            Prioritize(Items.objList[Items.Planets[9]]);
                        }
                        if (Items.objList[Items.Planets[5]].controller != Items.enemy)
                        {
                            Prioritize(Items.objList[Items.Planets[5]]);
                        }
                        // Planet 10 is skipped while held by the enemy or by Items.alien; the
                        // other planets here are skipped only when enemy-owned.
                        if (Items.objList[Items.Planets[10]].controller != Items.enemy && Items.objList[Items.Planets[10]].controller != Items.alien)
                        {
                            Prioritize(Items.objList[Items.Planets[10]]);
                        }
                        if (Items.objList[Items.Planets[8]].controller != Items.enemy)
                        {
                            Prioritize(Items.objList[Items.Planets[8]]);
                        }
                        else
                        {
                            // This else pairs with the planet 8 test. When the enemy holds planet
                            // 8, planets 7, 9 and 6 fill any free slots, even if some of them are
                            // already enemy-owned.
                            Prioritize(Items.objList[Items.Planets[7]]);
                            Prioritize(Items.objList[Items.Planets[9]]);
                            Prioritize(Items.objList[Items.Planets[6]]);
                        }

                        // Example for the move case: the enemy holds 7, 6, 9, 5 and 8, and planet
                        // 10 is alien-held, so the queue becomes 7, 9, 6, all enemy-owned, and
                        // every fleet receives a move order.
                        if ((priority1 != null && priority1.controller == Items.enemy))
                        {
                            if (smallMoney >= mediumMoney && smallMoney >= largeMoney)
                            {
                                MoveCommand(smallFleet, new Vector2(priority1.position.X - 100, priority1.position.Y - 100));
                                if (mediumMoney >= largeMoney && priority2 != null)
                                {
                                    if (priority2.controller != Items.enemy)
                                    {
                                        AttackCommand(mediumFleet, priority2);
                                    }
                                    else if (priority2.controller == Items.enemy)
                                    {
                                        MoveCommand(mediumFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                    }
                                    if (priority3.controller != Items.enemy && priority3 != null)
                                    {
                                        AttackCommand(largeFleet, priority3);
                                    }
                                    else if (priority3.controller == Items.enemy && priority3 != null)
                                    {
                                        MoveCommand(largeFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                    }
                                }
                                else if (priority2 != null)
                                {
                                    if (priority2.controller != Items.enemy)
                                    {
                                        AttackCommand(largeFleet, priority2);
                                    }
                                    else if (priority2.controller == Items.enemy)
                                    {
                                        MoveCommand(largeFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                    }
                                    if (priority3.controller != Items.enemy && priority3 != null)
                                    {
                                        AttackCommand(mediumFleet, priority3);
                                    }
                                    else if (priority3.controller == Items.enemy && priority3 != null)
                                    {
                                        MoveCommand(mediumFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                    }
                                }
                            }
                            // Medium-led move block. Orders for the second and third fleets depend
                            // on who owns each target, not on who owns priority1.
                            if (mediumMoney >= smallMoney && mediumMoney >= largeMoney)
                            {
                                MoveCommand(mediumFleet, new Vector2(priority1.position.X - 100, priority1.position.Y - 100));
                                if (smallMoney >= largeMoney && priority2 != null)
                                {
                                    if (priority2.controller == Items.enemy)
                                    {
                                        MoveCommand(smallFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                    }
                                    else if (priority2.controller != Items.enemy)
                                    {
                                        AttackCommand(smallFleet, priority2);
                                    }
                                    if (priority3.controller == Items.enemy && priority3 != null)
                                    {
                                        MoveCommand(largeFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                    }
                                    else if (priority3.controller != Items.enemy && priority3 != null)
                                    {
                                        AttackCommand(largeFleet, priority3);
                                    }
                                }
                                else if (priority2 != null)
                                {
                                    if (priority2.controller == Items.enemy)
                                    {
                                        MoveCommand(largeFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                    }
                                    else if (priority2.controller != Items.enemy)
                                    {
                                        AttackCommand(largeFleet, priority2);
                                    }
                                    if (priority3.controller == Items.enemy && priority3 != null)
                                    {
                                        MoveCommand(smallFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                    }
                                    else if (priority3.controller != Items.enemy && priority3 != null)
                                    {
                                        AttackCommand(smallFleet, priority3);
                                    }
                                }
                            }
                            // Large-led move block. Its second slot goes to medium when
                            // mediumMoney is at least smallMoney, for example 500 against 400.
                            if (largeMoney >= smallMoney && largeMoney >= mediumMoney)
                            {
                                MoveCommand(largeFleet, new Vector2(priority1.position.X - 100, priority1.position.Y - 100));
                                if (mediumMoney >= smallMoney && priority2 != null)
                                {
                                    if (priority2.controller == Items.enemy)
                                    {
                                        MoveCommand(mediumFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                    }
                                    else if (priority2.controller != Items.enemy)
                                    {
                                        AttackCommand(mediumFleet, priority2);
                                    }
                                    if (priority3.controller != Items.enemy && priority3 != null)
                                    {
                                        AttackCommand(smallFleet, priority3);
                                    }
                                    else if (priority3.controller == Items.enemy && priority3 != null)
                                    {
                                        MoveCommand(smallFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                    }
                                }
                                else if (priority2 != null)
                                {
                                    if (priority2.controller == Items.enemy)
                                    {
                                        MoveCommand(smallFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                    }
                                    else if (priority2.controller != Items.enemy)
                                    {
                                        AttackCommand(smallFleet, priority2);
                                    }
                                    if (priority3.controller == Items.enemy)
                                    {
                                        MoveCommand(mediumFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                    }
                                    if (priority3.controller != Items.enemy)
                                    {
                                        AttackCommand(mediumFleet, priority3);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // In this mode priority1 is always set, because the planet 8 test or
                            // its else pushes at least one planet.
                            if (priority1 != null)
                            {
                                if (smallMoney >= mediumMoney && smallMoney >= largeMoney)
                                {
                                    AttackCommand(smallFleet, priority1);
                                    if (mediumMoney >= largeMoney && priority2 != null)
                                    {
                                        if (priority2.controller != Items.enemy)
                                        {
                                            AttackCommand(mediumFleet, priority2);
                                        }
                                        else
                                        {
                                            MoveCommand(mediumFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                        }
                                        if (priority3 != null && priority3.controller != Items.enemy)
                                        {
                                            AttackCommand(largeFleet, priority3);
                                        }
                                        else if (priority3 != null)
                                        {
                                            MoveCommand(largeFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                        }
                                    }
                                    else if (priority2 != null)
                                    {
                                        if (priority2.controller != Items.enemy)
                                        {
                                            AttackCommand(largeFleet, priority2);
                                        }
                                        else
                                        {
                                            MoveCommand(largeFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                        }
                                        if (priority3 != null && priority3.controller != Items.enemy)
                                        {
                                            AttackCommand(mediumFleet, priority3);
                                        }
                                        else if (priority3 != null)
                                        {
                                            MoveCommand(mediumFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                        }
                                    }
                                }
                                // Medium-led attack block. Example: mediumMoney 500 with
                                // smallMoney and largeMoney at 0 sends medium to priority1, small
                                // to priority2 (0 >= 0) and large to priority3.
                                if (mediumMoney >= smallMoney && mediumMoney >= largeMoney)
                                {
                                    AttackCommand(mediumFleet, priority1);
                                    if (smallMoney >= largeMoney && priority2 != null)
                                    {
                                        if (priority2.controller == Items.enemy)
                                        {
                                            MoveCommand(smallFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                        }
                                        else
                                        {
                                            AttackCommand(smallFleet, priority2);
                                        }
                                        if (priority3 != null && priority3.controller == Items.enemy)
                                        {
                                            MoveCommand(largeFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                        }
                                        else if (priority3 != null)
                                        {
                                            AttackCommand(largeFleet, priority3);
                                        }
                                    }
                                    else if (priority2 != null)
                                    {
                                        if (priority2.controller == Items.enemy)
                                        {
                                            MoveCommand(largeFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                        }
                                        else
                                        {
                                            AttackCommand(largeFleet, priority2);
                                        }
                                        if (priority3 != null && priority3.controller == Items.enemy)
                                        {
                                            MoveCommand(smallFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                        }
                                        else if (priority3 != null)
                                        {
                                            AttackCommand(smallFleet, priority3);
                                        }
                                    }
                                }
                                // Large-led attack block, also reached on a tie with either other
                                // type, after that type's own block has run.
                                if (largeMoney >= smallMoney && largeMoney >= mediumMoney)
                                {
                                    AttackCommand(largeFleet, priority1);
                                    if (mediumMoney >= smallMoney && priority2 != null)
                                    {
                                        if (priority2.controller == Items.enemy)
                                        {
                                            MoveCommand(mediumFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                        }
                                        else
                                        {
                                            AttackCommand(mediumFleet, priority2);
                                        }
                                        // The third target is attacked only when it belongs to
                                        // Items.player; an alien-held or unowned target is
                                        // approached with a move order instead.
                                        if (priority3 != null && priority3.controller == Items.player)
                                        {
                                            AttackCommand(smallFleet, priority3);
                                        }
                                        else if (priority3 != null)
                                        {
                                            MoveCommand(smallFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                        }
                                    }
                                    else if (priority2 != null)
                                    {
                                        if (priority2.controller == Items.enemy)
                                        {
                                            MoveCommand(smallFleet, new Vector2(priority2.position.X - 100, priority2.position.Y - 100));
                                        }
                                        else
                                        {
                                            AttackCommand(smallFleet, priority2);
                                        }
                                        if (priority3 != null && priority3.controller == Items.enemy)
                                        {
                                            MoveCommand(mediumFleet, new Vector2(priority3.position.X - 100, priority2.position.Y - 100));
                                        }
                                        else if (priority3 != null)
                                        {
                                            AttackCommand(mediumFleet, priority3);
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
            }
        }
    }
}
