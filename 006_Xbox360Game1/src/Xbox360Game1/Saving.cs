using System.Collections.Generic;
using System.Linq;
using System.IO;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.GamerServices;

namespace Xbox360Game1
{
    /// <summary>
    /// Used to load and save a player's progress and unlocks
    /// </summary>
    public class PlayerSave
    {
        /// <summary>
        /// Gamertag
        /// </summary>
        public string GamerTag { get; set; }
        /// <summary>
        /// Number of games played locally
        /// </summary>
        public int LocalGamesPlayed { get; set; }
        /// <summary>
        /// Number of games won locally
        /// </summary>
        public int LocalWins { get; set; }
        /// <summary>
        /// Number of perfect wins locally
        /// </summary>
        public int LocalPerfectWins { get; set; }
        /// <summary>
        /// Number of online games played
        /// </summary>
        public int OnlineGamesPlayed { get; set; }
        /// <summary>
        /// Number of online games won
        /// </summary>
        public int OnlineWins { get; set; }
        /// <summary>
        /// Number of perfect online games won
        /// </summary>
        public int OnlinePerfectWins { get; set; }


        /// <summary>
        /// Level medals for square mode.
        /// </summary>
        public string SquareMedals { get; set; }
        /// <summary>
        /// Level medals for octo mode.
        /// </summary>
        public string OctoMedals { get; set; }
        /// <summary>
        /// Level medals for classic mode.
        /// </summary>
        public string CircleMedals { get; set; }
        /// <summary>
        /// The most cannons to have spawned.
        /// </summary>
        public int MaxCannon { get; set; }
        /// <summary>
        /// PLayer's score in blasting.
        /// </summary>
        public int BlastPoints { get; set; }
        /// <summary>
        /// Player's first Fire button.
        /// </summary>
        public int FireButton { get; set; }
        /// <summary>
        /// Player's max number of color options on highest mode.
        /// </summary>
        public int MaxColors { get; set; }

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor. A file without a MaxColors
        /// element leaves it at 0, which GetSave replaces with 8.
        /// </summary>
        public PlayerSave()
        {
            GamerTag = null;
            LocalGamesPlayed = 0;
            LocalWins = 0;
            LocalPerfectWins = 0;
            OnlineGamesPlayed = 0;
            OnlineWins = 0;
            OnlinePerfectWins = 0;
            SquareMedals = "555";
            OctoMedals = "555";
            CircleMedals = "555";
            MaxCannon = 0;
            BlastPoints = 0;
            FireButton = 0;
        }
        /// <summary>
        /// Arguments are positional and must follow this order. AddPlayer relies on it for new
        /// players.
        /// </summary>
        public PlayerSave(string name, int lplayed, int lwon, int lperfect, int oplayed, int owon, int operfect,
            string square, string octo, string circle, int cannon, int blasts, int fire, int color)
        {
            GamerTag = name;
            LocalGamesPlayed = lplayed;
            LocalWins = lwon;
            LocalPerfectWins = lperfect;
            OnlineGamesPlayed = oplayed;
            OnlineWins = owon;
            OnlinePerfectWins = operfect;
            SquareMedals = square;
            OctoMedals = octo;
            CircleMedals = circle;
            MaxCannon = cannon;
            BlastPoints = blasts;
            FireButton = fire;
            MaxColors = color;
        }

        /// <summary>
        /// Increases wins and games played for local games
        /// </summary>
        public void IncreaseWins(int played, bool won, bool perfect)
        {
            // played is added as given. Wins and perfect wins rise by at most one per call, and a
            // perfect game only counts when won is true.
            LocalGamesPlayed += played;
            if (won)
            {
                LocalWins += 1;
                if (perfect == true)
                {
                    LocalPerfectWins += 1;
                }
            }
        }

        /// <summary>
        /// Increases wins and games played for online games
        /// </summary>
        public void IncreaseOnlineWins(int played, bool won, bool perfect)
        {
            // Same rules as IncreaseWins, applied to the online counters.
            OnlineGamesPlayed += played;
            if (won)
            {
                OnlineWins += 1;
                if (perfect == true)
                {
                    OnlinePerfectWins += 1;
                }
            }
        }

    }

    /// <summary>
    /// Used to save a player's total progress. Also handles awards.
    /// </summary>
    public class GameSave
    {
        /// <summary>
        /// These defaults stand until Load replaces the whole object from Unlocks.sav.
        /// </summary>
        private int maxtex;
        private int maxitem;

        /// <summary>
        /// Constructor for Unlockables
        /// </summary>
        public GameSave()
        {
            maxtex = 4;
            maxitem = 2;

        }
        /// <summary>
        /// The max texture level reached.
        /// </summary>
        public int MaxTexture
        {
            get { return maxtex; }
            set { maxtex = value; }
        }
        /// <summary>
        /// the max item level reached.
        /// </summary>
        public int MaxItem
        {
            get { return maxitem; }
            set { maxitem = value; }
        }

    }

    /// <summary>
    /// Used to control save data
    /// </summary>
    public class Saving
    {
        List<PlayerSave> playersaves;
        public GameSave gamesave;
        public StorageDevice saveDevice;
        public bool validDevice;

        public Saving()
        {
            validDevice = false;
            gamesave = new GameSave();
            playersaves = new List<PlayerSave>();
        }

        /// <summary>
        /// Called every frame. A removed device is only reported while the Guide is hidden. After
        /// that, saveDevice is null, so saving stays off until a new device is assigned.
        /// </summary>
        public void Update()
        {
            if (validDevice)
            {
                // see if this device was removed
                if ((saveDevice != null) && (!saveDevice.IsConnected) && (!Guide.IsVisible))
                {
                    DeviceRemovedMessage();
                }
            }
            if (!validDevice)
            {
                if ((saveDevice != null) && (saveDevice.IsConnected))
                    validDevice = true;
            }
        }

        /// <summary>
        /// Called when a storage device has been removed.
        /// </summary>
        private void DeviceRemovedMessage()
        {
            // The Guide shows one dialog at a time, so this returns with state unchanged and
            // Update retries on a later frame.
            if (Guide.IsVisible)
            {
                return;
            }
            validDevice = false;
            // Clearing the device stops Update from marking it valid again.
            saveDevice = null;
            Guide.BeginShowMessageBox("Warning",
                                      "Save device was removed. Saving is now disabled.",
                                      new string[] { "OK" },
                                      0,
                                      MessageBoxIcon.Warning,
                                      null,
                                      null);
        }

        /// <summary>
        /// Saves the player data and the unlocks into XML files.
        /// </summary>
        public void Save()
        {
            if (!validDevice)
            {
                return;
            }
            try
            {
                // Both files live in the same container, which Load opens under the same name.
                using (StorageContainer container = saveDevice.OpenContainer("Canno-Blast"))
                {
                    string filename = Path.Combine(container.Path, "PlayerStats.sav");
                    string filename2 = Path.Combine(container.Path, "Unlocks.sav");

                    //Handles player save data. the XmlSerializer converts all the data from the PlayerSave class into an XML format.
                    using (FileStream stream = new FileStream(filename, FileMode.Create))
                    {
                        using (BinaryWriter writer = new BinaryWriter(stream))
                        {
                            XmlSerializer serializer = new XmlSerializer(typeof(List<PlayerSave>));

                            serializer.Serialize(stream, playersaves);

                            //save is now complete!
                            stream.Close();
                        }
                    }

                    using (FileStream stream = new FileStream(filename2, FileMode.Create))
                    {
                        using (BinaryWriter writer = new BinaryWriter(stream))
                        {
                            XmlSerializer serializer = new XmlSerializer(typeof(GameSave));

                            serializer.Serialize(stream, gamesave);

                            //save is now complete!
                            stream.Close();
                            container.Dispose();
                        }
                    }
                }
            }
            catch
            {
                if (!Guide.IsVisible)
                {
                    DeviceRemovedMessage();
                }
            }
        }

        /// <summary>
        /// Loads a player's data into the game, including their unlocked settings.
        /// </summary>
        public void Load()
        {
            if (!validDevice)
            {
                return;
            }
            try
            {
                using (StorageContainer container = saveDevice.OpenContainer("Canno-Blast"))
                {

                    string filename = Path.Combine(container.Path, "PlayerStats.sav");
                    string filename2 = Path.Combine(container.Path, "Unlocks.sav");

                    // Without a player file nothing is read, so the in-memory players and the
                    // GameSave defaults are kept and Unlocks.sav is not opened.
                    if (!File.Exists(filename))
                    {
                        return;
                    }

                    //Reads the player save data back from its XML format.
                    using (FileStream stream = new FileStream(filename, FileMode.Open))
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(List<PlayerSave>));
                        // This replaces the whole list, dropping any players added before Load
                        // ran.
                        playersaves = (List<PlayerSave>)serializer.Deserialize(stream);

                        stream.Close();
                    }

                    if (!File.Exists(filename2))
                    {
                        container.Dispose();
                        return;
                    }

                    using (FileStream stream = new FileStream(filename2, FileMode.Open))
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(GameSave));
                        // Unlocks.sav is read only when PlayerStats.sav exists.
                        gamesave = (GameSave)serializer.Deserialize(stream);

                        stream.Close();
                        container.Dispose();
                    }
                }
            }
            catch
            {
                if (!Guide.IsVisible)
                {
                    DeviceRemovedMessage();
                }
            }
        }

        /// <summary>
        /// Adds a player to the save device.
        /// </summary>
        public void AddPlayer(string gamertag)
        {
            // Duplicate gamertags are ignored, so each tag has at most one save.
            for (int i = 0; i < playersaves.Count; i++)
            {
                if (playersaves[i].GamerTag == gamertag)
                {
                    return;
                }
            }

            // New players start from these values, not from the parameterless constructor's
            // defaults.
            PlayerSave newsave = new PlayerSave(gamertag, 0, 0, 0, 0, 0, 0, "555", "555", "555", 1, 0, 4096, 8);
            playersaves.Add(newsave);
        }

        /// <summary>
        /// Gets the saved game of a player, of the given gamertag.
        /// </summary>
        /// <param name="gamertag">The gamertag to search for</param>
        public PlayerSave GetSave(string gamertag)
        {
            // Because the player is always added first, this returns a save even for an unknown
            // tag, and that entry is written on the next Save.
            AddPlayer(gamertag);
            for (int i = 0; i < playersaves.Count; i++)
            {
                if (playersaves[i].GamerTag == gamertag)
                {
                    // 0 stands for a value missing from the file.
                    if (playersaves[i].MaxColors == 0) //old save
                    {
                        playersaves[i].MaxColors = 8;
                    }
                    return playersaves[i];
                }
            }

            return null;
        }

    }
}
