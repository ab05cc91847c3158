/*
 * Row for one luminaire ordering code, keyed by LuminaireOrderingCodeID, with lumen figures, P_In,
 * CRI and CCT (the only string among them). It refers to other tables only through
 * LuminaireDescriptionID, InputVoltageID, DLC_QPL_ListingID and LuminaireCatalogNumberID.
 */
using SQLite;

namespace ObriVan.Model
{
    public class luminaire_table
    {
        [PrimaryKey,NotNull]
        public int LuminaireOrderingCodeID { get; set; }
        public string LuminaireCatalogNumber { get; set; }
        public string OrderingCode { get; set; }
        public int LuminaireDescriptionID { get; set; }
        public int NominalLumens { get; set; }
        public int P_In { get; set; }
        public int LumensPerWatt { get; set; }
        public int CRI { get; set; }
        public string CCT { get; set; }
        public int InputVoltageID { get; set; }
        public int DriverSetCurrent_mA { get; set; }
        public int DLC_QPL_ListingID { get; set; }
        public int LuminaireCatalogNumberID { get; set; }
    }
}
