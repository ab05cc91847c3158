/*
 * Holds a named interface keyed by PhysicalInterfaceID, plus a link row that pairs a CatalogID
 * with an interface, so one catalog entry can have several.
 */
namespace ObriVan.Model
{
    public class physical_interfaces
    {
        public int PhysicalInterfaceID { get; set; }
        public string PhysicalInterface { get; set; }
    }
    public class physical_interface_per_driver
    {
        [SQLite.PrimaryKey]
        public int PhysicalInterfacePerDriverID { get; set; }
        public int CatalogID { get; set; }
        public int PhysicalInterfaceID { get; set; }
    }
}
