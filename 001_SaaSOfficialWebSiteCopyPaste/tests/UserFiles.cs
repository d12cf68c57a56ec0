using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SaaS.OfficialWebSite.CopyPaste.Tests
{
    /// <summary>
    /// Saves the files the program keeps in the user's folders, starts each test without them
    /// and puts them back afterwards.
    /// </summary>
    public abstract class UserFiles : IDisposable
    {
        private readonly Dictionary<string, byte[]> _saved = new Dictionary<string, byte[]>();

        protected UserFiles()
        {
            foreach (var path in new[] { AppSettings.FilePath, ClipboardHistoryService.FilePath }.Concat(LanguageFiles()))
            {
                _saved[path] = File.Exists(path) ? File.ReadAllBytes(path) : null;
                File.Delete(path);
            }
        }

        public virtual void Dispose()
        {
            // Mono keeps the language setting under the test assembly's name; one made here goes.
            foreach (var path in LanguageFiles().Where(p => !_saved.ContainsKey(p)))
            {
                Directory.Delete(Path.GetDirectoryName(path), true);
            }

            foreach (var pair in _saved)
            {
                if (pair.Value == null)
                {
                    File.Delete(pair.Key);
                }
                else
                {
                    File.WriteAllBytes(pair.Key, pair.Value);
                }
            }
        }

        private static IEnumerable<string> LanguageFiles()
        {
            var folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            var name = typeof(UserFiles).Assembly.GetName().Name + "_";
            return Directory.Exists(folder)
                ? Directory.GetFiles(folder, "user.config", SearchOption.AllDirectories).Where(p => p.Contains(name)).ToList()
                : new List<string>();
        }
    }
}
