/*
 * Defines the record shapes read from and written to a SQLite database, using SQLite attributes
 * for keys, NOT NULL columns and unmapped members. bllst_catalog_list is the only class that also
 * acts as a bindable view model. Its stored columns are plain properties, while the display
 * strings and toggles it adds raise OnPropertyChanged on every set. The other classes are plain
 * data whose only links are same-named ID members such as CatalogID, DimmerID and
 * ConfigurationConditionsID, and nothing here enforces those links.
 */
using SQLite;
using ObriVan.ViewModel;

namespace ObriVan.Model
{
    /// <summary>
    /// Row for one catalog entry identified by CatalogID; its numeric columns are auto-properties,
    /// so changing one after binding does not refresh a bound view.
    /// </summary>
    public class bllst_catalog_list : BaseViewModel
    {
        public int CatalogID { get; set; }
        public string CatalogNum { get; set; }
        public double MaxI_Out_mA { get; set; }
        public int MinDimLevel_Percentage { get; set; }
        public int MaxW_Out { get; set; }
        public int MinV_Out { get; set; }
        public int MaxV_Out { get; set; }
        public int Min_Tune_Percentage { get; set; }
        public int DriverFloor { get; set; }
        public string Description { get; set; }
        public int V_MaxGridline { get; set; }
        public int I_MaxGridline { get; set; }
        public int ProductDisplayStatusID { get; set; }
        public int MDC_Revision { get; set; }
        public int DriverOutputClassificationID { get; set; }
        public int DimmerID { get; set; }
        public int DriverCanID { get; set; }
        public int InputVoltageID { get; set; }
        public string DataSheetURL { get; set; }
        public int AUX_Voltage { get; set; }
        /// <summary>
        /// Notifying property: the setter stores into the public field and raises a change event
        /// without comparing against the old value; every string and bool property below follows
        /// this pattern.
        /// </summary>
        public string OutPutCurrent
        {
            get => _OutPutCurrent;
            set
            {
                _OutPutCurrent = value;
                OnPropertyChanged(nameof(OutPutCurrent));
            }
        }
        public string MinMaxVolatage
        {
            get => _MinMaxVolatage;
            set
            {
                _MinMaxVolatage = value;
                OnPropertyChanged(nameof(MinMaxVolatage));
            }
        }
        public string DimmingDesc
        {
            get => _DimmingDesc;
            set
            {
                _DimmingDesc = value;
                OnPropertyChanged(nameof(DimmingDesc));
            }
        }
        /// <summary>
        /// These backing fields are public, so writing one directly skips OnPropertyChanged and a
        /// bound view keeps the old text; set the properties instead.
        /// </summary>
        public string _OutPutCurrent, _MinMaxVolatage, _DimmingDesc
            ,_DriverLength,_DriverWidth,_DriverHeight,_ImgDriver,_GroupMaxI_Out;
        public string DriverLength
        {
            get => _DriverLength;
            set
            {
                _DriverLength = value;
                OnPropertyChanged(nameof(DriverLength));
            }
        }
        public string DriverWidth
        {
            get => _DriverWidth;
            set
            {
                _DriverWidth = value;
                OnPropertyChanged(nameof(DriverWidth));
            }
        }
        public string DriverHeight
        {
            get => _DriverHeight;
            set
            {
                _DriverHeight = value;
                OnPropertyChanged(nameof(DriverHeight));
            }
        }
        public string ImgDriver
        {
            get => _ImgDriver;
            set
            {
                _ImgDriver = value;
                OnPropertyChanged(nameof(ImgDriver));
            }
        }
        public string GroupMaxI_Out
        {
            get => _GroupMaxI_Out;
            set
            {
                _GroupMaxI_Out = value;
                OnPropertyChanged(nameof(GroupMaxI_Out));
            }
        }

        public bool _isVisibleHeader;
        /// <summary>
        /// Starts true, so a new instance reports isToggledOn as on until something sets it false.
        /// </summary>
        public bool _isToggledOn = true;
        public bool isVisibleHeader
        {
            get => _isVisibleHeader;
            set
            {
                _isVisibleHeader = value;
                OnPropertyChanged(nameof(isVisibleHeader));
            }
        }
        public bool isToggledOn
        {
            get => _isToggledOn;
            set
            {
                _isToggledOn = value;
                OnPropertyChanged(nameof(isToggledOn));
            }
        }

        /// <summary>
        /// Ignore keeps this flag out of the SQLite column mapping, so it lives only in memory and
        /// is false on every row loaded from the database.
        /// </summary>
        [Ignore]
        public bool IsFromQuickcross { get; set; }

    }
    /// <summary>
    /// Points at its group through ConfigurableItemsGroupingsID, the same name
    /// configurable_items_groupings uses for its key.
    /// </summary>
    public class configurable_items
    {
        public int ConfigurableItemID { get; set; }
        public string ConfigurableItemDescription { get; set; }
        public int ConfigurableItemsGroupingsID { get; set; }
    }
    public class configurable_items_groupings
    {
        public int ConfigurableItemsGroupingsID { get; set; }
        public string ConfigurableItemsGrouping { get; set; }
        public int ConfigurableItemGroupingPriority { get; set; }
    }
    /// <summary>
    /// Pairs a CatalogID with a ConfigurableItemID and stores the item's default plus a min/max
    /// integer range; PrimaryKey makes ConfigurableItemPerDriverID unique in a table built from
    /// this class.
    /// </summary>
    public class configurable_item_per_driver
    {
        [PrimaryKey]
        public int ConfigurableItemPerDriverID { get; set; }
        public int CatalogID { get; set; }
        public int ConfigurableItemID { get; set; }
        public int ConfigurationConditionsID { get; set; }
        public int ConfigurationDataSize_Bytes { get; set; }
        public int ConfigurationExtremesValuesID { get; set; }
        public int DefaultValue { get; set; }
        public int MinBinaryValue { get; set; }
        public int MaxBinaryValue { get; set; }
    }
    public class configuration_conditions
    {
        public int ConfigurationConditionsID { get; set; }
        public string ConfigurationConditions { get; set; }
    }
    public class configuration_extremes_values
    {
        public int ConfigurationExtremesValuesID { get; set; }
        public string ConfigurationExtremesValueDescription { get; set; }
    }
    /// <summary>
    /// PrimaryKey on CatalogID allows at most one row per CatalogID, so a second plain insert with
    /// the same ID fails on SQLite's key constraint.
    /// </summary>
    public class CustomDriverListTable
    {
        [PrimaryKey]
        public int CatalogID { get; set; }
        public string CatalogNum { get; set; }
        public bool CustomDriver_selected { get; set; }
        public int ProductDisplayStatusID { get; set; }
    }
    public class dimmer
    {
        /// <summary>
        /// DimmerID is the key, and other classes refer to it through their own DimmerID member.
        /// </summary>
        [PrimaryKey,NotNull]
        public int DimmerID { get; set; }
        public string DimmerDesc { get; set; }
    }
    /// <summary>
    /// A flat shape declared with public fields rather than properties. Its members repeat columns
    /// of bllst_catalog_list, dimmer, input_voltage, driver_can and driver_output_classification,
    /// so one object can carry a combined row.
    /// </summary>
    public class drivers_with_physical_interfaces
    {
        public int CatalogID, MinV_Out
             , MaxV_Out, MaxW_Out,
             Min_Tune_Percentage, MinDimLevel_Percentage,
             I_MaxGridline, V_MaxGridline, DriverFloor, MDC_Revision,
             ProductDisplayStatusID, DimmerID, DriverOutputClassificationID, AUX_Voltage, AuxiliaryVoltage,
             LowLine, HighLine, DriverCanID;
        public string CatalogNum, DimmerDesc, BuiltDescription, ProductDisplayDesc, InputVoltage, LeadExitDescription,
             GroupedPhysicalInterfaceIDs, GroupedPhysicalInterfaceDescriptions,
     DriverOutputClassificationDesc,
     DataSheetURL, DriverCanDesc, DriverCanImageFileName,
     DriverCanMountingLength;
        public double MaxI_Out_mA, DriverCanLength, DriverCanWidth,
             DriverCanHeight;
    }
    public class driver_can
    {
        public int DriverCanID { get; set; }
        public string DriverCanDesc { get; set; }
        public string DriverCanCode { get; set; }
        public string DriverCanImageFileName { get; set; }
        public double DriverCanLength { get; set; }
        public double DriverCanWidth { get; set; }
        public double DriverCanHeight { get; set; }
        public string DriverCanMountingLength { get; set; }
        public int LeadExitID { get; set; }
    }
    public class driver_output_classification
    {
        public int DriverOutputClassificationID { get; set; }
        public string DriverOutputClassificationDesc { get; set; }

    }
    public class driver_profile_items
    {
        public int DriverProfileItemID { get; set; }
        public string DriverProfileItem { get; set; }
        public int NumBits { get; set; }
        public int ConfigurationConditionsID { get; set; }
        public int BitPosition { get; set; }

    }
    /// <summary>
    /// Pairs a CatalogID with a DriverProfileItemID and stores a default plus a min/max integer
    /// range.
    /// </summary>
    public class driver_profile_items_per_driver
    {
        [PrimaryKey]
        public int DriverProfileItemPerDriverID { get; set; }
        public int CatalogID { get; set; }
        public int DriverProfileItemID { get; set; }
        public int ConfigurationConditionsID { get; set; }
        public int DefaultValue { get; set; }
        public int MinBinaryValue { get; set; }
        public int MaxBinaryValue { get; set; }

    }
}
