namespace Xbox360Game1 {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml.Serialization;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Storage;

    /// <summary>
    /// Keeps the list of awards and each gamertag's progress toward them. An award unlocks once
    /// its progress reaches ProgressNeeded, and AwardUnlocked is raised once for it. The progress
    /// is saved as Awards.sav in the same container as the other save files.
    /// </summary>
    public class AwardsComponent : GameComponent {

        List<AwardProgress> progress = new List<AwardProgress>();

        public List<Award> Awards { get; private set; }

        public event EventHandler<AwardUnlockedEventArgs> AwardUnlocked;

        public AwardsComponent(ScreenManager screenManager)
            : base(screenManager.Game) {
            Awards = new List<Award>();
        }

        /// <summary>
        /// Returns null when no award has that name.
        /// </summary>
        public Award GetAwardByName(string name) {
            return Awards.Find(a => a.Name == name);
        }

        /// <summary>
        /// Adds to a gamertag's progress toward an award. Progress stops counting once the award
        /// is unlocked, so each award unlocks only once per gamertag.
        /// </summary>
        public void AddAwardProgress(Award award, string gamertag, int amount) {
            AwardProgress p = progress.Find(a => a.Award == award && a.Gamertag == gamertag);
            if (p == null) {
                p = new AwardProgress { Award = award, Gamertag = gamertag, Progress = 0 };
                progress.Add(p);
            }

            if (p.IsUnlocked)
                return;

            p.Progress += amount;

            if (p.IsUnlocked && AwardUnlocked != null)
                AwardUnlocked(this, new AwardUnlockedEventArgs(award, gamertag));
        }

        /// <summary>
        /// Writes every gamertag's progress, while the save device is valid.
        /// </summary>
        public void SaveAwardProgress(Saving saver) {
            if (!saver.validDevice)
                return;

            using (StorageContainer container = saver.saveDevice.OpenContainer("Canno-Blast")) {
                string filename = Path.Combine(container.Path, "Awards.sav");

                using (FileStream stream = new FileStream(filename, FileMode.Create)) {
                    XmlSerializer serializer = new XmlSerializer(typeof(List<AwardProgress>));
                    serializer.Serialize(stream, progress);
                }
            }
        }

        /// <summary>
        /// Reads the progress back and ties each entry to the award of the same name. Without a
        /// valid device or a saved file the progress stays as it is.
        /// </summary>
        public void LoadAwardProgress(Saving saver) {
            if (!saver.validDevice)
                return;

            using (StorageContainer container = saver.saveDevice.OpenContainer("Canno-Blast")) {
                string filename = Path.Combine(container.Path, "Awards.sav");

                if (!File.Exists(filename))
                    return;

                using (FileStream stream = new FileStream(filename, FileMode.Open)) {
                    XmlSerializer serializer = new XmlSerializer(typeof(List<AwardProgress>));
                    progress = (List<AwardProgress>)serializer.Deserialize(stream);
                }
            }

            foreach (AwardProgress p in progress)
                p.Award = GetAwardByName(p.Award.Name);
        }
    }
}
