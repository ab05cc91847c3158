/*
 * Input voltage row keyed by InputVoltageID, carrying integer HighLine and LowLine values.
 */
using SQLite;

namespace ObriVan.Model
{
    public class input_voltage
    {
        [PrimaryKey]
        public int InputVoltageID { get; set; }
        public string InputVoltage { get; set; }
        public int HighLine { get; set; }
        public int LowLine { get; set; }
    }
}
