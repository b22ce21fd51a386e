/*
 * Saves the board and its counters as XML in the application's isolated storage and reads them
 * back. SaveData copies the live collection into a flat model with Backup and serializes it.
 * LoadData deserializes the file, if there is one, and copies it back with Restore. The
 * two-dimensional grid is stored as one array in row order, so cell (i, j) sits at i + j * COLUMN:
 * with a COLUMN of 8, column 2 of row 1 is index 10. Fields are public because XmlSerializer
 * writes public members.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Xml.Serialization;

namespace Bubbles
{
    /// <summary>
    /// Plain copy of one bubble's saved state, with no texture or text, so it serializes as simple
    /// elements.
    /// </summary>
    public class BubbleData
    {
        public BubbleType Type { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
        public bool Selected { get; set; }
        public bool Removed { get; set; }
        public bool Double { get; set; }
    }

    public class BubbleCollectionData
    {
        private const string FILENAME = "data.xml";
        /// <summary>
        /// Each counter is stored as its integer Record value, not as the object that displays it.
        /// </summary>
        public int Score, Time, TotalScore, ScoreRecord, TimeRecord;
        public bool PlaySound;
        public BubbleData[] array;
        /// <summary>
        /// The elapsed time is kept as five parts and rebuilt in Restore; anything below a
        /// millisecond is lost.
        /// </summary>
        public int Days, Hours, Minutes, Seconds, Milliseconds;

        public BubbleCollectionData()
        {
            // Every slot is filled so Backup can assign into it directly; on load, the
            // deserialized array takes its place.
            array = new BubbleData[BubbleCollection.COLUMN * BubbleCollection.ROW];
            for (int i = 0; i < BubbleCollection.COLUMN * BubbleCollection.ROW; i++) array[i] = new BubbleData();
        }

        public static void SaveData(BubbleCollection bubbles)
        {
            BubbleCollectionData model = Backup(bubbles);
            IsolatedStorageFile isolated = IsolatedStorageFile.GetUserStoreForApplication();
            // CreateFile replaces any earlier save, so only the latest state is kept.
            IsolatedStorageFileStream stream = isolated.CreateFile(FILENAME);
            StreamWriter writer = new StreamWriter(stream);
            XmlSerializer serializer = new XmlSerializer(typeof(BubbleCollectionData));
            serializer.Serialize(writer, model);
            // Closing the writer flushes the XML and closes the file stream before the store is
            // released.
            writer.Close();
            isolated.Dispose();
        }

        public static void LoadData(BubbleCollection bubbles)
        {
            using (IsolatedStorageFile isolated = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (isolated.FileExists(FILENAME))
                {
                    using (IsolatedStorageFileStream stream = isolated.OpenFile(FILENAME, FileMode.Open))
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(BubbleCollectionData));
                        try
                        {
                            // A file with a different root element throws InvalidOperationException as
                            // well, so it is never restored.
                            BubbleCollectionData model = serializer.Deserialize(reader) as BubbleCollectionData;
                            Restore(bubbles, model);
                        }
                        catch (InvalidOperationException)
                        {
                            // A damaged or partly written file is not restored either: the collection
                            // keeps what it has, and the next save replaces the file.
                        }
                    }
                }
            }
        }

        static BubbleCollectionData Backup(BubbleCollection bubbles)
        {
            BubbleCollectionData model = new BubbleCollectionData()
            {
                Score = bubbles.Score.Record,
                Time = bubbles.Time.Record,
                TotalScore = bubbles.TotalScore.Record,
                ScoreRecord = bubbles.ScoreRecord.Record,
                TimeRecord = bubbles.TimeRecord.Record,
                PlaySound = bubbles.PlaySound
            };

            for (int i = 0; i < BubbleCollection.COLUMN; i++)
                for (int j = 0; j < BubbleCollection.ROW; j++)
                {
                    // X and Y are copied as well as placed by index, because Bubble.Update
                    // positions each bubble from its own X and Y, not from its slot.
                    model.array[i + j * BubbleCollection.COLUMN].Type = bubbles.Array[i, j].Type;
                    model.array[i + j * BubbleCollection.COLUMN].X = bubbles.Array[i, j].X;
                    model.array[i + j * BubbleCollection.COLUMN].Y = bubbles.Array[i, j].Y;
                    model.array[i + j * BubbleCollection.COLUMN].Selected = bubbles.Array[i, j].Selected;
                    model.array[i + j * BubbleCollection.COLUMN].Removed = bubbles.Array[i, j].Removed;
                    model.array[i + j * BubbleCollection.COLUMN].Double = bubbles.Array[i, j].Double;
                }

            model.Days = bubbles.TimeSpan.Days;
            model.Hours = bubbles.TimeSpan.Hours;
            model.Minutes = bubbles.TimeSpan.Minutes;
            model.Seconds = bubbles.TimeSpan.Seconds;
            model.Milliseconds = bubbles.TimeSpan.Milliseconds;

            return model;
        }

        /// <summary>
        /// Restore writes into the existing collection and its bubbles and creates no new objects,
        /// so anything already holding them sees the loaded state.
        /// </summary>
        static void Restore(BubbleCollection bubbles, BubbleCollectionData model)
        {
            bubbles.Score.Record = model.Score;
            bubbles.Time.Record = model.Time;
            bubbles.TotalScore.Record = model.TotalScore;
            bubbles.ScoreRecord.Record = model.ScoreRecord;
            bubbles.TimeRecord.Record = model.TimeRecord;

            bubbles.PlaySound = model.PlaySound;

            for (int i = 0; i < BubbleCollection.COLUMN; i++)
                for (int j = 0; j < BubbleCollection.ROW; j++)
                {
                    bubbles.Array[i, j].Type = model.array[i + j * BubbleCollection.COLUMN].Type;
                    bubbles.Array[i, j].X = model.array[i + j * BubbleCollection.COLUMN].X;
                    bubbles.Array[i, j].Y = model.array[i + j * BubbleCollection.COLUMN].Y;
                    bubbles.Array[i, j].Selected = model.array[i + j * BubbleCollection.COLUMN].Selected;
                    bubbles.Array[i, j].Removed = model.array[i + j * BubbleCollection.COLUMN].Removed;
                    bubbles.Array[i, j].Double = model.array[i + j * BubbleCollection.COLUMN].Double;
                }

            // Rebuilds the elapsed time: 0 days, 0 hours, 2 minutes, 5 seconds and 300
            // milliseconds give 125.3 seconds.
            bubbles.TimeSpan = new TimeSpan(model.Days, model.Hours, model.Minutes, model.Seconds, model.Milliseconds);
        }
    }
}
