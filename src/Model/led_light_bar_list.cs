/*
 * Light bar name row keyed by LED_LightBarID, with a NotNull name column.
 */
using SQLite;

namespace ObriVan.Model
{
    public class led_light_bar_list
    {
        [PrimaryKey,NotNull]
        public int LED_LightBarID { get; set; }
        [NotNull]
        public string LED_LightBar { get; set; }
    }
}
