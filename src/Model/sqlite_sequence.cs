/*
 * Maps SQLite's AUTOINCREMENT rows: table name and last sequence, as text.
 */
using SQLite;

namespace ObriVan.Model
{
    public class sqlite_sequence
    {
        public sqlite_sequence()
        {
        }

        public string name { get; set; }
        public string seq { get; set; }
    }
}
