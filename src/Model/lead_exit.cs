/*
 * Lead exit row keyed by LeadExitID; both columns are declared NotNull.
 */
using SQLite;

namespace ObriVan.Model
{
    public class lead_exit
    {
        [PrimaryKey,NotNull]
        public int LeadExitID { get; set; }
        [NotNull]
        public int LeadExitDescription { get; set; }
    }
}
