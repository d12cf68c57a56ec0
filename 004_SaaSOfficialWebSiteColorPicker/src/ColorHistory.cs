using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;

namespace SaaS.OfficialWebSite.ColorPicker
{
    /// <summary>
    /// The picks, newest first, kept one a line (time, X, Y, RRGGBB) in the user's
    /// application-data folder so they survive a restart.
    /// </summary>
    internal sealed class ColorHistory
    {
        private readonly List<ColorPickRecord> _records = new List<ColorPickRecord>();

        public ColorHistory()
        {
            Load();
        }

        internal static string FilePath => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
            "SaaS.OfficialWebSite.ColorPicker",
            "history.txt");

        public IReadOnlyList<ColorPickRecord> Records => _records;

        public int Count => _records.Count;

        public void Add(ColorPickRecord record)
        {
            _records.Insert(0, record);
            Save();
        }

        private void Load()
        {
            if (!File.Exists(FilePath))
            {
                return;
            }

            try
            {
                foreach (string line in File.ReadAllLines(FilePath).Where(l => l.Length > 0))
                {
                    string[] parts = line.Split('\t');
                    _records.Add(new ColorPickRecord
                    {
                        PickedAt = DateTime.ParseExact(parts[0], "o", CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind),
                        ScreenPoint = new Point(int.Parse(parts[1], CultureInfo.InvariantCulture), int.Parse(parts[2], CultureInfo.InvariantCulture)),
                        Color = Color.FromArgb(255, Color.FromArgb(int.Parse(parts[3], NumberStyles.HexNumber, CultureInfo.InvariantCulture)))
                    });
                }
            }
            catch (Exception ex) when (ex is FormatException || ex is IndexOutOfRangeException || ex is OverflowException || ex is IOException)
            {
                // A damaged file starts an empty history rather than a partial one; the next pick
                // overwrites it.
                _records.Clear();
            }
        }

        private void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllLines(FilePath, _records.Select(r => string.Join("\t",
                r.PickedAt.ToString("o", CultureInfo.InvariantCulture),
                r.ScreenPoint.X.ToString(CultureInfo.InvariantCulture),
                r.ScreenPoint.Y.ToString(CultureInfo.InvariantCulture),
                (r.Color.ToArgb() & 0xFFFFFF).ToString("X6", CultureInfo.InvariantCulture))));
        }
    }
}
