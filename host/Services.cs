// The platform services ObriVan asks DependencyService for, as a phone's platform code would give
// them, and the NFC reader: a tag kept in a text file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ObriVan.Constants;
using ObriVan.Interfaces;

namespace ObriVan.Host
{
    /// <summary>
    /// Creates the catalog database in the data folder from the SQL that ships in ObriVan.dll,
    /// on first start.
    /// </summary>
    public class HostDatabase : IDBInterface
    {
        private readonly string dataFolder;

        public HostDatabase(string dataFolder) => this.dataFolder = dataFolder;

        public string CreateConnection()
        {
            string path = Path.Combine(dataFolder, ProjectConstants.DBFileName);
            if (!File.Exists(path))
            {
                using (var stream = typeof(App).Assembly.GetManifestResourceStream("ObriVan.Data.catalog.sql"))
                using (var reader = new StreamReader(stream))
                using (var connection = new SQLite.SQLiteConnection(path))
                {
                    SQLitePCL.raw.sqlite3_exec(connection.Handle, reader.ReadToEnd());
                }
            }
            return path;
        }
    }

    public class HostToast : IToastMessage
    {
        public void LongAlert(string message) => Console.WriteLine("[toast] " + message);
        public void ShortAlert(string message) => Console.WriteLine("[toast] " + message);
        public void HideToast() { }
    }

    /// <summary>
    /// An NFC tag kept in a text file, one 4-byte page a line: "page: b0 b1 b2 b3" in hex. Pages
    /// not in the file read as zeros; a missing or garbled file fails to read.
    /// </summary>
    public class TagFile : INFCTag
    {
        public string Path { get; }

        public TagFile(string path) => Path = path;

        public byte[] ReadPages(int pageNo)
        {
            var pages = Load();
            return Enumerable.Range(pageNo, 4).SelectMany(x => pages.TryGetValue(x, out var page) ? page : new byte[4]).ToArray();
        }

        public void WritePage(int pageNo, byte[] data)
        {
            var pages = Load();
            pages[pageNo] = data.Take(4).ToArray();
            File.WriteAllLines(Path, pages.OrderBy(x => x.Key).Select(x => x.Key + ": " + string.Join(" ", x.Value.Select(b => b.ToString("X2")))));
        }

        private SortedDictionary<int, byte[]> Load()
        {
            var pages = new SortedDictionary<int, byte[]>();
            foreach (var line in File.ReadAllLines(Path).Where(x => x.Trim().Length > 0))
            {
                var parts = line.Split(':');
                var bytes = parts[1].Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(x => Convert.ToByte(x, 16)).ToArray();
                if (bytes.Length != 4)
                    throw new FormatException("a page holds 4 bytes: " + line);
                pages[int.Parse(parts[0])] = bytes;
            }
            return pages;
        }
    }
}
