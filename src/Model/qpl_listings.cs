/*
 * SQLite row mapping a required integer primary key to required listing text.
 */
using SQLite;

namespace ObriVan.Model
{
    public class qpl_listings
    {
        public qpl_listings()
        {
        }
        [PrimaryKey, NotNull]
        public int DLC_QPL_ListingID { get; set; }
        [NotNull]
        public string DLC_QPL_Listing { get; set; }
    }
}
