/*
 * Row for one base luminaire catalog number, keyed by LuminaireCatalogNumberID. It refers by ID to
 * a light bar, a driver catalog entry, a luminaire description and a min dim level explanation. It
 * also stores four lumen and current pairs labelled A to D, along with programmable current and
 * lumen limits.
 */
using SQLite;

namespace ObriVan.Model
{
    public class luminaire_catalog_number_list
    {
        [PrimaryKey, NotNull]
        public int LuminaireCatalogNumberID { get; set; }
        [NotNull]
        public string BaseLuminaireCatalogNumber { get; set; }
        public int QtyLED_LightBar { get; set; }
        public int LED_LightBarID { get; set; }
        public double LumensOfI_LED_D { get; set; }
        public double LumensOfI_LED_C { get; set; }
        public double LumensOfI_LED_B { get; set; }
        public double LumensOfI_LED_A { get; set; }
        public double I_LED_OfLumens_D { get; set; }
        public double I_LED_OfLumens_C { get; set; }
        public double I_LED_OfLumens_B { get; set; }
        public double I_LED_OfLumens_A { get; set; }
        public int CatalogID { get; set; }
        public int LuminaireDescriptionID { get; set; }
        public int DriverProgOutputCurrentMax_mA { get; set; }
        public int DriverProgOutputCurrentMin_mA { get; set; }
        public double LuminaireMinDimLevel { get; set; }
        public int LuminaireMinDimLevelExplanationID { get; set; }
        public int MaxProgrammableLumens { get; set; }
        public int MinProgrammableLumens { get; set; }
        /// <summary>
        /// Stored as its own column beside the max and min values, not computed from them here.
        /// </summary>
        public int DeltaProgrammableLumens { get; set; } 

    }
}
