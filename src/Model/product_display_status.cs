/*
 * Display status row with two integer columns and no key attribute.
 */
namespace ObriVan.Model
{
    public class product_display_status
    {
        public int ProductDisplayStatusID { get; set; }
        public int ProductDisplayDesc { get; set; }
    }
}
