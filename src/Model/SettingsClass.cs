/*
 * SQLite row holding an auto-numbered key, a driver option and its name.
 */
using SQLite;

namespace ObriVan.Model
{
    public class SettingsClass
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public int Driver_Options { get; set; }
        public string Option_Name { get; set; }
    }
}
