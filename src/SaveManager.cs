/*
 * Keeps the game's settings, per-level scores and unlock flags in one shared SaveGame held by a
 * static property, and moves it to and from a fixed-layout binary file under the user's profile.
 * Init must run first: it creates the folder and, through SetDefaultDatas, builds a SaveGame whose
 * score and unlock arrays are 31 long. Load then overwrites those values from the file, falls back
 * to defaults for an empty, wrong-version or short file, and ends by calling Save so the file
 * holds a complete record. SetScore changes only the in-memory data, so Save must be called for it
 * to reach disk.
 */
using System;
using System.IO;

namespace Ninja_Desktop
{
    public static class SaveManager
    {
        /// <summary>
        /// Full save path; it must lie inside the folder named by folderName, since only Init
        /// creates that folder and opening a file in a missing folder throws.
        /// </summary>
        private static readonly string saveName = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + "/My Games/ShinobiNoDokutsu/" + "Savegame.bin";
        private const string folderName = "/My Games/ShinobiNoDokutsu";

        #region Properties
        public static SaveGame Data { get; set; }
        #endregion

        /// <summary>
        /// Must run before Load, which reads into the arrays on Data and takes its loop counts from
        /// their lengths.
        /// </summary>
        public static void Init()
        {
            if (!Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + folderName))
            {
                Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + folderName);
            }

            Data = new SaveGame();

            Data.Brightness = 3;

            SetDefaultDatas();
        }

        public static void Load()
        {
            // OpenOrCreate makes a missing file appear with length 0, which takes the default
            // branch below.
            using (FileStream file = new FileStream(saveName, FileMode.OpenOrCreate))
            {
                if (file.Length == 0)
                {
                    SetDefaultDatas();
                }
                else
                {
                    using (BinaryReader reader = new BinaryReader(file))
                    {
                        try
                        {
                            // The version is read first; only 11, the value SetDefaultDatas
                            // writes, selects the layout below, and any other value drops the
                            // whole file for defaults. The fields must be read in exactly the
                            // order Save writes them, since the format holds no names or offsets.
                            Data.Version = reader.ReadInt32();

                            if (Data.Version == 11)
                            {
                                // With BinaryWriter's sizes of 4 bytes per int and 1 per bool, the
                                // version and the eleven fields from here take 36 bytes before the
                                // score tables start.
                                Data.ArcadeDifficulty = reader.ReadInt32();

                                Data.FullScreen = reader.ReadBoolean();
                                Data.BorderLess = reader.ReadBoolean();
                                Data.Resolution = reader.ReadInt32();
                                Data.Filter = reader.ReadInt32();
                                Data.Scanlines = reader.ReadBoolean();
                                Data.Brightness = reader.ReadInt32();
                                Data.Rotation = reader.ReadInt32();
                                Data.ShowFPS = reader.ReadBoolean();
                                Data.VolumeMusic = reader.ReadInt32();
                                Data.VolumeSFX = reader.ReadInt32();

                                // The loop counts come from the current array lengths, 31 each, so
                                // the file must hold exactly that many entries; a truncated file
                                // throws EndOfStreamException, and the catch resets to defaults.
                                for (int i = 0; i < Data.ScoresCurrent.Length; i++)
                                {
                                    Data.ScoresCurrent[i].Time = reader.ReadDouble();
                                    Data.ScoresCurrent[i].Percent = reader.ReadInt32();
                                    Data.ScoresCurrent[i].Life = reader.ReadInt32();
                                }
                                for (int i = 0; i < Data.ScoresBest.Length; i++)
                                {
                                    Data.ScoresBest[i].Time = reader.ReadDouble();
                                    Data.ScoresBest[i].Percent = reader.ReadInt32();
                                    Data.ScoresBest[i].Life = reader.ReadInt32();
                                }
                                for (int i = 0; i < Data.ScoresTraining.Length; i++)
                                {
                                    Data.ScoresTraining[i].Time = reader.ReadDouble();
                                    Data.ScoresTraining[i].Percent = reader.ReadInt32();
                                    Data.ScoresTraining[i].Life = reader.ReadInt32();
                                }

                                for (int i = 0; i < Data.Unlocked.Length; i++)
                                {
                                    Data.Unlocked[i] = reader.ReadBoolean();
                                }

                                Data.CurrentLevel = reader.ReadInt32();
                            }
                            else
                            {
                                SetDefaultDatas();
                            }
                        }
                        catch
                        {
                            // A file too short for its version or its fields, as a write cut off
                            // leaves it, resets to defaults.
                            SetDefaultDatas();
                        }
                    }
                }
            }

            // Writes straight back, so a file that was empty, of another version or cut short ends
            // up holding a full version 11 record of the current data.
            Save();
        }

        /// <summary>
        /// Writes the fields in the order Load reads them; DemoModeSound is never written, so it
        /// keeps its value only while the process runs.
        /// </summary>
        public static void Save()
        {
            using (FileStream file = new FileStream(saveName, FileMode.OpenOrCreate))
            {
                using (BinaryWriter writer = new BinaryWriter(file))
                {
                    writer.Write(Data.Version);

                    writer.Write(Data.ArcadeDifficulty);              

                    writer.Write(Data.FullScreen);
                    writer.Write(Data.BorderLess);
                    writer.Write(Data.Resolution);
                    writer.Write(Data.Filter);
                    writer.Write(Data.Scanlines);
                    writer.Write(Data.Brightness);
                    writer.Write(Data.Rotation);
                    writer.Write(Data.ShowFPS);
                    writer.Write(Data.VolumeMusic);
                    writer.Write(Data.VolumeSFX);

                    for (int i = 0; i < Data.ScoresCurrent.Length; i++)
                    {
                        writer.Write(Data.ScoresCurrent[i].Time);
                        writer.Write(Data.ScoresCurrent[i].Percent);
                        writer.Write(Data.ScoresCurrent[i].Life);
                    }
                    for (int i = 0; i < Data.ScoresBest.Length; i++)
                    {
                        writer.Write(Data.ScoresBest[i].Time);
                        writer.Write(Data.ScoresBest[i].Percent);
                        writer.Write(Data.ScoresBest[i].Life);
                    }
                    for (int i = 0; i < Data.ScoresTraining.Length; i++)
                    {
                        writer.Write(Data.ScoresTraining[i].Time);
                        writer.Write(Data.ScoresTraining[i].Percent);
                        writer.Write(Data.ScoresTraining[i].Life);
                    }

                    for (int i = 0; i < Data.Unlocked.Length; i++)
                    {
                        writer.Write(Data.Unlocked[i]);
                    }

                    writer.Write(Data.CurrentLevel);
                }
            }
        }

        /// <summary>
        /// Builds a fresh SaveGame instead of clearing the old one, so values half-read by a failed
        /// Load are all discarded.
        /// </summary>
        private static void SetDefaultDatas()
        {
            Data = new SaveGame();
            Data.Version = 11;

            Data.ArcadeDifficulty = 0;

            Data.FullScreen = false;
            Data.BorderLess = false;
            Data.Resolution = 0;
            Data.Filter = 2;
            Data.Scanlines = true;
            Data.Brightness = 3;
            Data.Rotation = 0;
            Data.ShowFPS = false;
            Data.VolumeMusic = 5;
            Data.VolumeSFX = 5;
            Data.DemoModeSound = false;

            Data.CurrentLevel = 0;

            SetDefaultScores();
        }

        /// <summary>
        /// Resets only scores and progress: three tables of 31 entries, every level locked but the
        /// first, and CurrentLevel 0. Every entry starts at Percent 0 and Time 3540, so under
        /// SetScore's rule a run with any Percent above 0 beats it, and a run at Percent 0 beats it
        /// with any Time below 3540.
        /// </summary>
        public static void SetDefaultScores()
        {
            Data.ScoresCurrent = new ScoreEntry[31];
            Data.ScoresBest = new ScoreEntry[31];
            Data.ScoresTraining = new ScoreEntry[31];
            Data.Unlocked = new bool[31];
            Data.Unlocked[0] = true;
            Data.CurrentLevel = 0;

            for (int i = 0; i < Data.ScoresCurrent.Length; i++)
            {
                Data.ScoresCurrent[i] = new ScoreEntry() { Time = 3540, Percent = 0, Life = 0 };
                Data.ScoresBest[i] = new ScoreEntry() { Time = 3540, Percent = 0, Life = 0 };
                Data.ScoresTraining[i] = new ScoreEntry() { Time = 3540, Percent = 0, Life = 0 };
            }
        }

        /// <summary>
        /// _room indexes all three tables and Unlocked, so it must be in 0 to 30; _scoreType 0
        /// records into all three tables, any other value only into ScoresTraining.
        /// </summary>
        public static void SetScore(int _scoreType, int _room, ScoreEntry _entry)
        {
            if (_scoreType == 0)
            {
                // CurrentLevel becomes the next room, e.g. a score for room 4 sets it to 5, while
                // Unlocked is set for room 4 itself; the current score is replaced whatever its
                // value.
                Data.CurrentLevel = _room + 1;
                Data.ScoresCurrent[_room] = _entry;
                Data.Unlocked[_room] = true;
                // An entry replaces the best only with a higher Percent, or the same Percent and a
                // strictly lower Time; e.g. against a best of Percent 80, Time 120, an entry of 80
                // and 95 wins, 80 and 120 does not, and 75 and 60 does not.
                if (_entry.Percent > Data.ScoresBest[_room].Percent || (_entry.Percent == Data.ScoresBest[_room].Percent && _entry.Time < Data.ScoresBest[_room].Time))
                {
                    Data.ScoresBest[_room] = _entry;
                }

                // The same rule keeps ScoresTraining at least as good as any run recorded through
                // either branch.
                if (_entry.Percent > Data.ScoresTraining[_room].Percent || (_entry.Percent == Data.ScoresTraining[_room].Percent && _entry.Time < Data.ScoresTraining[_room].Time))
                {
                    Data.ScoresTraining[_room] = _entry;
                }
            }
            else
            {
                if (_entry.Percent > Data.ScoresTraining[_room].Percent || (_entry.Percent == Data.ScoresTraining[_room].Percent && _entry.Time < Data.ScoresTraining[_room].Time))
                {
                    Data.ScoresTraining[_room] = _entry;
                }
            }
        }
    }

    /// <summary>
    /// The field order here does not decide the file format; Load and Save do, so a new field is
    /// stored only if both read and write it at the same position.
    /// </summary>
    [Serializable]
    public class SaveGame
    {
        #region Savegames
        public int Version;

        #region Arcade
        public int ArcadeDifficulty;
        #endregion

        #region Configurations
        public bool FullScreen, BorderLess;
        public int Resolution;
        public int Filter;
        public bool Scanlines;
        public int Brightness;
        public int Rotation;
        public bool ShowFPS;
        public int VolumeMusic, VolumeSFX;
        public bool DemoModeSound;
        #endregion

        #region Scores
        public ScoreEntry[] ScoresCurrent;
        public ScoreEntry[] ScoresBest;
        public ScoreEntry[] ScoresTraining;
        #endregion

        #region Unlockable
        public bool[] Unlocked;
        public int CurrentLevel;
        #endregion

        #endregion
    }
}
