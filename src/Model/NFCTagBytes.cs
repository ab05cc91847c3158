/*
 * Groups three byte lists; each stays null until a caller assigns one.
 */
using System.Collections.Generic;

namespace ObriVan.Model
{
    public class NFCTagBytes
    {
        public List<byte> StaticConfigData { get; set; }
        public List<byte> TuneData { get; set; }
        public List<byte> MdcBuff0 { get; set; }
    }
}
