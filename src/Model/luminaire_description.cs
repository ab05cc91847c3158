/*
 * Description text row keyed by LuminaireDescriptionID; both columns are NotNull.
 */
using SQLite;

namespace ObriVan.Model
{
    public class luminaire_description
    {
        [PrimaryKey, NotNull]
        public int LuminaireDescriptionID { get; set; }
        [NotNull]
        public string LuminaireDescription { get; set; }
    }
}
