using System;
using System.Collections.Generic;
using System.IO;

namespace SaaS.OfficialWebSite.CopyPaste
{
    /// <summary>
    /// The copied texts, newest first, kept in history.dat beside the settings.
    /// </summary>
    internal sealed class ClipboardHistoryService
    {
        private readonly List<string> _items = new List<string>();
        private int _maxItems = 200;

        public event EventHandler HistoryChanged;

        internal static string FilePath => Path.Combine(AppSettings.DataFolder, "history.dat");

        public int Count => _items.Count;

        public IReadOnlyList<string> Items => _items;

        public void LoadPersisted()
        {
            _items.Clear();
            try
            {
                using (var reader = new BinaryReader(File.OpenRead(FilePath)))
                {
                    var count = reader.ReadInt32();
                    for (var i = 0; i < count; i++)
                    {
                        _items.Add(reader.ReadString());
                    }
                }
            }
            catch (Exception)
            {
                // A missing or damaged file starts an empty history; what was read so far is kept.
            }
        }

        public void Configure(int maxItems)
        {
            _maxItems = maxItems;
            if (Trim())
            {
                OnChanged();
            }
        }

        /// <summary>
        /// Adds text as the newest entry; a text already held moves to the top. Returns whether
        /// the history changed.
        /// </summary>
        /// <param name="fromPopup">Captured text passes false. The popup does not call this: its
        /// clipboard write comes back through the monitor, which moves the entry up.</param>
        public bool TryAdd(string text, bool fromPopup)
        {
            if (string.IsNullOrWhiteSpace(text) || (_items.Count > 0 && _items[0] == text))
            {
                return false;
            }

            _items.Remove(text);
            _items.Insert(0, text);
            Trim();
            OnChanged();
            return true;
        }

        public void Clear()
        {
            _items.Clear();
            OnChanged();
        }

        private bool Trim()
        {
            if (_items.Count <= _maxItems)
            {
                return false;
            }

            _items.RemoveRange(_maxItems, _items.Count - _maxItems);
            return true;
        }

        private void OnChanged()
        {
            Save();
            HistoryChanged?.Invoke(this, EventArgs.Empty);
        }

        private void Save()
        {
            Directory.CreateDirectory(AppSettings.DataFolder);
            using (var writer = new BinaryWriter(File.Create(FilePath)))
            {
                writer.Write(_items.Count);
                foreach (var item in _items)
                {
                    writer.Write(item);
                }
            }
        }
    }
}
