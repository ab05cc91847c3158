/*
 * Keyed explanation row holding a short and a long text; all three columns are declared NotNull.
 */
using SQLite;

namespace ObriVan.Model
{
    public class luminaire_min_dim_level_explanation
    {
        [PrimaryKey, NotNull]
        public int LuminaireMinDimLevelExplanationID { get; set; }
        [NotNull]
        public string LuminaireMinDimLevelShortExp { get; set; }
        [NotNull]
        public string LuminaireMinDimLevelLongExp { get; set; }

    }
}
