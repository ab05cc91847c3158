/*
 * Drives a screen where a luminaire catalog number is picked and the driver's output current and
 * dimming level are worked out and stored in the app's shared WriteData record. Picking a catalog
 * entry reads the driver and lumen range from DbHelper, computes the output current from a cubic
 * in the lumen value, builds the dimming current list (mA) and the dimming percentage list, and
 * fills the lumen list that the slider snaps to. The lumen, percentage and current dropdown
 * handlers then recompute one another. The flags IsPopulatingFromDimmingCurrentDropDown and
 * IsPopulatingDriverDataFromDb keep one handler's property changes from redoing another's work.
 * Values that fall outside the lists go through SetDimmingLevelToDefault, and each handler
 * swallows its exceptions, so a failed parse or lookup leaves properties as they were at that
 * point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ObriVan.Constants;
using ObriVan.Interfaces;
using ObriVan.Resources;
using ObriVan.Services;
using Xamarin.Forms;

namespace ObriVan.ViewModel
{
    internal class FieldAdjustableLuminairesViewModel : BaseViewModel
    {
        #region Declaration Part
        /// <summary>
        /// Set by DimmingCurrentDropdown_SelectedItemChanged to true when the chosen current has no
        /// whole-number percentage in DimmingLevelPercentageItemSource, and to false when it has
        /// one.
        /// </summary>
        bool IsDimmingAFractionValue;
        public bool _isSliderEnable;
        public bool isSliderEnable
        {
            get
            {
                return _isSliderEnable;
            }
            set
            {
                _isSliderEnable = value;
                OnPropertyChanged("isSliderEnable");
            }
        }
        public bool _isEnableDimmeingCurrent;
        public bool isEnableDimmeingCurrent
        {
            get
            {
                return _isEnableDimmeingCurrent;
            }
            set
            {
                _isEnableDimmeingCurrent = value;
                OnPropertyChanged("isEnableDimmeingCurrent");
            }
        }
        public bool _isEnableDimmingPercentage;
        public bool isEnableDimmingPercentage
        {
            get
            {
                return _isEnableDimmingPercentage;
            }
            set
            {
                _isEnableDimmingPercentage = value;
                OnPropertyChanged("isEnableDimmingPercentage");
            }
        }

        public bool _isEnableLumenOutPut;
        public bool isEnableLumenOutPut
        {
            get
            {
                return _isEnableLumenOutPut;
            }
            set
            {
                _isEnableLumenOutPut = value;
                OnPropertyChanged("isEnableLumenOutPut");
            }
        }
        public Color _BtnProgrambgColor = Color.LightGray;
        public Color BtnProgrambgColor
        {
            get
            {
                return _BtnProgrambgColor;
            }
            set
            {
                _BtnProgrambgColor = value;
                OnPropertyChanged("BtnProgrambgColor");
            }
        }
        public Color _BtnSearchTxtColor = Color.Black;
        public Color BtnSearchTxtColor
        {
            get
            {
                return _BtnSearchTxtColor;
            }
            set
            {
                _BtnSearchTxtColor = value;
                OnPropertyChanged("BtnSearchTxtColor");
            }
        }
        public string _txtDriverCatalogNumber;
        public string txtDriverCatalogNumber
        {
            get
            {
                return _txtDriverCatalogNumber;
            }
            set
            {
                _txtDriverCatalogNumber = value;
                OnPropertyChanged("txtDriverCatalogNumber");
            }
        }
        /// <summary>
        /// Output current in mA as a rounded whole-number string; several handlers parse it, so an
        /// empty or non-numeric value sends them into their catch blocks.
        /// </summary>
        public string _txtDriverOutputCurrent;
        public string txtDriverOutputCurrent
        {
            get
            {
                return _txtDriverOutputCurrent;
            }
            set
            {
                _txtDriverOutputCurrent = value;
                OnPropertyChanged("txtDriverOutputCurrent");
            }
        }

        public double _MinLumenOutput;
        public double MinLumenOutput
        {
            get
            {
                return _MinLumenOutput;
            }
            set
            {
                _MinLumenOutput = value;
                OnPropertyChanged("MinLumenOutput");
            }
        }

        /// <summary>
        /// Starts at 1 rather than 0, so before any catalog pick the lumen bounds are 0 to 1.
        /// </summary>
        public double _MaxLumenOutput = 1;
        public double MaxLumenOutput
        {
            get
            {
                return _MaxLumenOutput;
            }
            set
            {
                _MaxLumenOutput = value;
                OnPropertyChanged("MaxLumenOutput");
            }
        }

        /// <summary>
        /// Holds the selected lumen value, not a current; FnCalculationOfOutputCurrent feeds it
        /// into the polynomial to get the current.
        /// </summary>
        public double _OutputCurrentValue;
        public double OutputCurrentValue
        {
            get
            {
                return _OutputCurrentValue;
            }
            set
            {
                _OutputCurrentValue = value;
                OnPropertyChanged("OutputCurrentValue");
            }
        }

        /// <summary>
        /// Percentage strings "1" up to at most "99", rebuilt in place by
        /// CalculatePercentageRangeForDimmingLevel.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<string> _DimmingLevelPercentageItemSource;
        public System.Collections.ObjectModel.ObservableCollection<string> DimmingLevelPercentageItemSource
        {
            get
            {
                return _DimmingLevelPercentageItemSource;
            }
            set
            {
                _DimmingLevelPercentageItemSource = value;
                OnPropertyChanged("DimmingLevelPercentageItemSource");
            }
        }
        /// <summary>
        /// Whole mA values as strings; CalculateDimmingLevelRange replaces the whole collection,
        /// and lookups compare entries with ToString of rounded doubles, so only integral values
        /// can match.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<string> _DimLevelItemSource;
        public System.Collections.ObjectModel.ObservableCollection<string> DimLevelItemSource
        {
            get
            {
                return _DimLevelItemSource;
            }
            set
            {
                _DimLevelItemSource = value;
                OnPropertyChanged("DimLevelItemSource");
            }
        }

        public string _DimmingLevelPercentage;
        public string DimmingLevelPercentage
        {
            get
            {
                return _DimmingLevelPercentage;
            }
            set
            {
                _DimmingLevelPercentage = value;
                OnPropertyChanged("DimmingLevelPercentage");
            }
        }
        public string _DimmingLevelValue;
        public string DimmingLevelValue
        {
            get
            {
                return _DimmingLevelValue;
            }
            set
            {
                _DimmingLevelValue = value;
                OnPropertyChanged("DimmingLevelValue");
            }
        }

        /// <summary>
        /// Lumen values in descending order from MaxLumenOutput, filled by FnSliderCalculation and
        /// used by the slider to snap to the nearest entry.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<double> _OutputCurrentItemSource;
        public System.Collections.ObjectModel.ObservableCollection<double> OutputCurrentItemSource
        {
            get
            {
                return _OutputCurrentItemSource;
            }
            set
            {
                _OutputCurrentItemSource = value;
                OnPropertyChanged("OutputCurrentItemSource");
            }
        }
        /// <summary>
        /// Despite its name this holds the selected lumen value as text, not an index.
        /// </summary>
        public string _OutputCurrentListSelectedIndex;
        public string OutputCurrentListSelectedIndex
        {
            get
            {
                return _OutputCurrentListSelectedIndex;
            }
            set
            {
                _OutputCurrentListSelectedIndex = value;
                OnPropertyChanged("OutputCurrentListSelectedIndex");
            }
        }

        /// <summary>
        /// Entry 0 is the placeholder added by FnDataBinding, so real catalog numbers start at
        /// index 1.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<string> _ULTCatalogNumber;
        public System.Collections.ObjectModel.ObservableCollection<string> ULTCatalogNumber
        {
            get
            {
                return _ULTCatalogNumber;
            }
            set
            {
                _ULTCatalogNumber = value;
                OnPropertyChanged("ULTCatalogNumber");
            }
        }

        public ICommand btnBack { get; private set; }
        public ICommand btnProgramClicked { get; private set; }
        private readonly IPageNavigationService PageService;
        private readonly IDbHelper DbHelper;
        internal string LuminaireCatalogNo;
        /// <summary>
        /// While true, DimmingPercentageDropdown_SelectedItemChanged keeps the current
        /// DimmingLevelValue instead of deriving it from the chosen percentage.
        /// </summary>
        private bool IsPopulatingFromDimmingCurrentDropDown;
        /// <summary>
        /// Cached by FnDimmingLevel from the driver's trim floor item and reused when the lumen
        /// output changes.
        /// </summary>
        private int MaxBinaryValue;
        private double MaxI_Out_mA;
        public ICommand LumenOutputDropDownSelectionChangeCommand { get; private set; }
        public ICommand DimmingPercentageDropdownSelectionChangeCommand { get; private set; }
        public ICommand DimmingCurrentDropdownSelectionChangeCommand { get; private set; }       
        public ICommand LumenOutPutSliderValueChangedCommand { get; private set; }
        /// <summary>
        /// Starts true, so lumen changes before a catalog pick do not try to recalculate the
        /// dimming current.
        /// </summary>
        private bool IsPopulatingDriverDataFromDb = true;
        #endregion

        #region Constructor
        /// <summary>
        /// The constructor sets App.CurrentStatus and replaces App.WriteData with a new
        /// WriteNFCModel, so every value the handlers write lands in a fresh record; FnDataBinding
        /// then fills the catalog list.
        /// </summary>
        public FieldAdjustableLuminairesViewModel(IDbHelper dbHelper, PageService _PageService)
        {
            try
            {
                PageService = _PageService;
                DbHelper = dbHelper;
                IsDimmingAFractionValue = false;
                ULTCatalogNumber = new System.Collections.ObjectModel.ObservableCollection<string>();
                OutputCurrentItemSource = new System.Collections.ObjectModel.ObservableCollection<double>();
                DimmingLevelPercentageItemSource = new System.Collections.ObjectModel.ObservableCollection<string>();
                btnBack = new Command(FnBackClicked);
                btnProgramClicked = new Command(FnProgramClicked);
                LumenOutputDropDownSelectionChangeCommand = new Command<string>((x) => FnLumenOutputDropDownValueChanged(x));
                DimmingCurrentDropdownSelectionChangeCommand = new Command<string>((x) => DimmingCurrentDropdown_SelectedItemChanged(x));
                DimmingPercentageDropdownSelectionChangeCommand = new Command<string>((x) => DimmingPercentageDropdown_SelectedItemChanged(x));
                LumenOutPutSliderValueChangedCommand = new Command<double>((x) => FnLumenOutPutSliderValueChanged(x));
                (Application.Current as App).CurrentStatus = StaticClass.ReadWriteStatus.FIELDLUMINAIRES;
                (Application.Current as App).WriteData = new Model.WriteNFCModel();

                FnDataBinding();
            }
            catch (Exception)
            { }
        }
        #endregion

        #region Method

        #region Internal Method
        /// <summary>
        /// Pops the page before messaging; any strSettingFlag other than "Home" sends "Quick
        /// Cross".
        /// </summary>
        internal async void FnBackClicked()
        {
            try
            {
                await PageService.PopPageAsync();
                if (StaticClass.strSettingFlag == "Home")
                {
                    MessagingCenter.Send(this, "Home");
                }
                else
                {
                    MessagingCenter.Send(this, "Quick Cross");
                }
            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// Only recolors the program button, using the "DarkBlue" application resource; no data is
        /// written here.
        /// </summary>
        internal void FnProgramClicked()
        {
            try
            {
                BtnSearchTxtColor = Color.White;
                BtnProgrambgColor = (Color)Application.Current.Resources["DarkBlue"];
            }
            catch (Exception)
            { }
        }
        internal void FnDataBinding()
        {
            try
            {
                // The placeholder goes in first so that index 0 means no luminaire; if the catalog
                // list is null, only the placeholder remains.
                ULTCatalogNumber.Add("[Select Luminaires...]");
                List<string> lstLightCat = DbHelper.FnLuminairesCatalogNo();
                if (lstLightCat != null)
                {

                    foreach (string items in lstLightCat)
                    {
                        ULTCatalogNumber.Add(items);
                    }

                }
            }
            catch (Exception)
            { }
        }

        #endregion

        #region Public Method
        /// <summary>
        /// Index 0 clears the fields and disables the controls. Any other index loads the driver,
        /// the lumen range, the output current, the dimming lists and the slider steps for that
        /// catalog number.
        /// </summary>
        public void FnLuminairesCatalogNoSelected(int selectedIndex)
        {
            try
            {
                int deltaProgrammableLumens = 0;
                if (selectedIndex != 0)
                {
                    if (ULTCatalogNumber.Count > 0)
                    {
                        isSliderEnable = true;
                        isEnableDimmeingCurrent = true;
                        isEnableDimmingPercentage = true;
                        isEnableLumenOutPut = true;
                        IsPopulatingDriverDataFromDb = true;
                        LuminaireCatalogNo = ULTCatalogNumber[selectedIndex];
                        List<string> lstDriverCat = DbHelper.FnDriverCatalogNo(LuminaireCatalogNo);
                        // The loop overwrites txtDriverCatalogNumber on each item, so when several
                        // drivers are returned the last one is kept.
                        if (lstDriverCat.Count > 0)
                        {
                            foreach (string items in lstDriverCat)
                            {
                                txtDriverCatalogNumber = items.ToString();
                            }
                        }
                        List<Model.luminaire_catalog_number_list> lstLumenOutput = DbHelper.FnLumenOutput(LuminaireCatalogNo);
                        if (lstLumenOutput.Count > 0)
                        {
                            // Only the first row is used because of the break below; with no rows,
                            // deltaProgrammableLumens stays 0 and the slider gets just
                            // MaxLumenOutput.
                            foreach (Model.luminaire_catalog_number_list row in lstLumenOutput)
                            {
                                double maxProgrammable = Convert.ToDouble(row.MaxProgrammableLumens);
                                double minProgrammable = Convert.ToDouble(row.MinProgrammableLumens);
                                // Both branches assign the same pair and differ only in order:
                                // lowering the minimum first when the new range lies below it, and
                                // raising the maximum first otherwise, keeps Min at or below Max
                                // after each single assignment.
                                if (maxProgrammable <= MinLumenOutput)
                                {
                                    MinLumenOutput = minProgrammable;
                                    MaxLumenOutput = maxProgrammable;
                                }
                                else
                                {
                                    MaxLumenOutput = maxProgrammable;
                                    MinLumenOutput = minProgrammable;
                                }
                                deltaProgrammableLumens = row.DeltaProgrammableLumens;
                                // The lumen value starts at the top of the range, and the output
                                // current computed next is for full output.
                                OutputCurrentValue = MaxLumenOutput;
                                OutputCurrentListSelectedIndex = MaxLumenOutput.ToString();
                                // The output current has to be set before FnDimmingLevel, because
                                // both the explanation ID 2 case and the percentage range divide
                                // by txtDriverOutputCurrent.
                                FnCalculationOfOutputCurrent(row.I_LED_OfLumens_A, row.I_LED_OfLumens_B, row.I_LED_OfLumens_C, row.I_LED_OfLumens_D);
                                FnDimmingLevel(row.LuminaireMinDimLevel, row.LuminaireMinDimLevelExplanationID);
                                break;
                            }
                        }
                        FnSliderCalculation(deltaProgrammableLumens);
                    }
                }
                else
                {
                    // Clearing IsPopulatingDriverDataFromDb here lets later lumen changes run the
                    // dimming recalculation.
                    txtDriverCatalogNumber = "";
                    txtDriverOutputCurrent = "";                   
                    DimmingLevelPercentage = "";
                    DimmingLevelValue = "";
                    OutputCurrentListSelectedIndex = "";
                    isSliderEnable = false;
                    isEnableDimmeingCurrent = false;
                    isEnableDimmingPercentage = false;
                    isEnableLumenOutPut = false;
                    IsPopulatingDriverDataFromDb = false;
                }
            }
            catch (Exception)
            { }

        }

        /// <summary>
        /// Recomputes the output current for the new lumen value, rebuilds the percentage list from
        /// the cached MaxI_Out_mA and MaxBinaryValue, and then fits the dimming selection to the
        /// new current.
        /// </summary>
        internal async void FnLumenOutputDropDownValueChanged(string value)
        {
            try
            {
                if (!string.IsNullOrEmpty(value))
                {
                    OutputCurrentValue = Convert.ToDouble(value);
                    List<Model.luminaire_catalog_number_list> lstLumenOutput = DbHelper.FnLumenOutput(LuminaireCatalogNo);
                    if (lstLumenOutput.Count > 0)
                    {
                        Model.luminaire_catalog_number_list firstRow = lstLumenOutput.FirstOrDefault();
                        FnCalculationOfOutputCurrent(firstRow.I_LED_OfLumens_A, firstRow.I_LED_OfLumens_B, firstRow.I_LED_OfLumens_C, firstRow.I_LED_OfLumens_D);

                        // Relies on FnDimmingLevel having cached MaxI_Out_mA and MaxBinaryValue;
                        // before that both are 0, giving a computed 0 that is clamped to a list of
                        // just "1".
                        CalculatePercentageRangeForDimmingLevel(MaxI_Out_mA, MaxBinaryValue);

                        // Skipped while driver data is being loaded from the database, so catalog
                        // selection is not overridden by a recalculation.
                        if (!IsPopulatingDriverDataFromDb)
                        {
                            await RecalculateDimmingCurrentValue(txtDriverOutputCurrent.Trim());
                        }
                    }
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Turns a percentage into a dimming current in mA, checks it against the current list and
        /// writes it to WriteData. Example: an output of 700 mA at 35 gives round(245.0) = 245.
        /// </summary>
        internal async void DimmingPercentageDropdown_SelectedItemChanged(string value)
        {
            try
            {
                double txtOutputCurr = 0;
                if (!string.IsNullOrWhiteSpace(value))
                {
                    double _dimmingCurrent = 0;
                    if (!string.IsNullOrEmpty(txtDriverOutputCurrent.Trim()))
                    {
                        txtOutputCurr = Convert.ToDouble(txtDriverOutputCurrent.Trim());
                    }
                    // When the change came from the current dropdown, the current is already
                    // chosen and the percentage only mirrors it, so DimmingLevelValue is reused.
                    if (!IsPopulatingFromDimmingCurrentDropDown)
                    {
                        double _percentage = Convert.ToDouble(value);
                        _dimmingCurrent = Math.Round((txtOutputCurr * _percentage) / 100);
                    }
                    else
                    {
                        _dimmingCurrent = Math.Round(Convert.ToDouble(DimmingLevelValue));
                    }

                    // The last list entry is the highest allowed dimming current, because
                    // CalculateDimmingLevelRange builds the list in ascending order.
                    double maxDimLevelInList = Convert.ToDouble(DimLevelItemSource.LastOrDefault());

                    // A dimming current at or above the output current is rejected and replaced by
                    // the default.
                    if (_dimmingCurrent >= txtOutputCurr)
                    {
                        await SetDimmingLevelToDefault();
                        return;
                    }
                    else
                    {
                        // A value just above the list's top is pulled down to it. For example, 352
                        // against a list ending at 350 becomes 350 when the gap of 2 is within
                        // DIM_CURRENT_TOLLERANCE.
                        if (_dimmingCurrent > maxDimLevelInList && (_dimmingCurrent - maxDimLevelInList) <= ProjectConstants.DIM_CURRENT_TOLLERANCE)
                        {
                            _dimmingCurrent = maxDimLevelInList;
                        }

                        // Rounding above keeps ToString integral, so it can match the whole-number
                        // strings; a null result means the value is outside the list.
                        DimmingLevelValue = (DimLevelItemSource.Where(x => x.Equals(_dimmingCurrent.ToString())).FirstOrDefault());

                        // After the default is applied, the line below writes the default
                        // DimmingLevelValue, not the rejected one.
                        if (string.IsNullOrWhiteSpace(DimmingLevelValue))
                        {
                            await SetDimmingLevelToDefault();
                        }
                        (Application.Current as App).WriteData.DimmingCurrent = Convert.ToDouble(DimmingLevelValue);
                    }
                }
            }
            catch (Exception)
            { }
        }
        
        /// <summary>
        /// Sets the dimming current directly and finds its whole percentage of the output current.
        /// Example: 245 mA of 700 mA gives 35; 3 mA gives round(0.43) = 0, which is not in the
        /// list, so the first entry "1" is shown instead.
        /// </summary>
        internal async void DimmingCurrentDropdown_SelectedItemChanged(string value)
        {
            try
            {
                double txtOutputCurr = 0;
                if (!string.IsNullOrEmpty(value))
                {
                    // Raised before DimmingLevelPercentage is assigned, so the percentage handler
                    // keeps this current rather than recomputing it.
                    IsPopulatingFromDimmingCurrentDropDown = true;
                    if (!string.IsNullOrEmpty(txtDriverOutputCurrent.Trim()))
                    {
                        txtOutputCurr = Convert.ToDouble(txtDriverOutputCurrent.Trim());
                    }
                    DimmingLevelValue = value;
                    double curValue = Convert.ToDouble(value);
                    // A current at or above the output current cannot be expressed as a percentage
                    // below 100 and is replaced by the default.
                    if (curValue < txtOutputCurr)
                    {
                        double _percentage = Math.Round((curValue / txtOutputCurr) * 100);
                        DimmingLevelPercentage = DimmingLevelPercentageItemSource.Where(x=> x.Equals(_percentage.ToString())).FirstOrDefault();                        
                        if (string.IsNullOrWhiteSpace(DimmingLevelPercentage))
                        {
                            IsDimmingAFractionValue = true;
                            DimmingLevelPercentage = (DimmingLevelPercentageItemSource.FirstOrDefault());
                            (Application.Current as App).WriteData.DimmingCurrent = Convert.ToDouble(DimmingLevelValue);
                        }
                        else
                        {
                            IsDimmingAFractionValue = false;
                            (Application.Current as App).WriteData.DimmingCurrent = Convert.ToDouble(DimmingLevelValue);
                        }
                    }
                    else
                    {
                        await SetDimmingLevelToDefault();
                    }

                }
                // Reset outside the value check so an empty value also clears the flag; an
                // exception before this line leaves it set.
                IsPopulatingFromDimmingCurrentDropDown = false;
            }
            catch (Exception)
            { }
        }
        
        /// <summary>
        /// Output current in mA = 1000 × (D·L³ + C·L² + B·L + A), where L is OutputCurrentValue.
        /// Example: A = 0.1, B = 0.0001, C = D = 0 and L = 4000 give 1000 × 0.5 = 500, stored as
        /// "500".
        /// </summary>
        internal void FnCalculationOfOutputCurrent(double LEDofLumensA, double LEDofLumensB, double LEDofLumensC, double LEDofLumensD)
        {
            try
            {
                double OutputCurrent = 1000 * ((LEDofLumensD * (OutputCurrentValue * OutputCurrentValue * OutputCurrentValue)) + (LEDofLumensC * (OutputCurrentValue * OutputCurrentValue)) + (LEDofLumensB * OutputCurrentValue) + LEDofLumensA);
                txtDriverOutputCurrent = Math.Round(OutputCurrent).ToString();
                (Application.Current as App).WriteData.OutputCurrentValue = Convert.ToDouble(txtDriverOutputCurrent);                
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Snaps the slider to the nearest lumen entry. Example: with 5000, 4750 and 4500 in the
        /// list, 4630 picks 4750 (120 away, against 130). On an exact tie the comparison is strict,
        /// so the later, lower entry wins.
        /// </summary>
        public void FnLumenOutPutSliderValueChanged(double value)
        {
            try
            {
                if (OutputCurrentItemSource != null && OutputCurrentItemSource.Count > 0)
                {
                    var target = Math.Round(value);
                    var closest = OutputCurrentItemSource.Aggregate((x, y) => Math.Abs(x - target) < Math.Abs(y - target) ? x : y);
                    OutputCurrentListSelectedIndex = closest.ToString();
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Loads the driver that matches txtDriverCatalogNumber, writes its ID, maximum current and
        /// MDC revision to WriteData, and builds both dimming lists. It then sets the minimum
        /// dimming current from the luminaire's level.
        /// </summary>
        internal void FnDimmingLevel(double LuminaireMinDimLevel, int LuminaireMinDimLevelExplanationID)
        {
            try
            {
                // Holds the flag on while the lists are rebuilt and clears it at the end; an
                // exception in between leaves it true.
                IsPopulatingDriverDataFromDb = true;                
                Model.bllst_catalog_list driver = DbHelper.GetDriverList().Where(x => x.CatalogNum.Equals(txtDriverCatalogNumber.Trim())).FirstOrDefault();
                (Application.Current as App).WriteData.DriverCatId = driver.CatalogID;
                (Application.Current as App).WriteData.Imax = driver.MaxI_Out_mA;
                (Application.Current as App).WriteData.MDCProtocol = driver.MDC_Revision;
                // The driver trim floor item supplies MaxBinaryValue, which is cached here for later
                // lumen output changes.
                Model.configurable_item_per_driver trimFloorItem = DbHelper.GetItemsConfigurableForDriver(driver.CatalogID).Where(x => x.ConfigurableItemID == ProjectConstants.DRIVER_TRIM_FLOOR_CONFIGURABLE_ITEM_ID).FirstOrDefault();
                MaxBinaryValue = trimFloorItem.MaxBinaryValue;
                MaxI_Out_mA = driver.MaxI_Out_mA;
                // ID 1 treats LuminaireMinDimLevel as a percent of the driver's maximum current
                // (1050 mA at 10 gives 105); ID 2 treats it as a percent of the computed output
                // current (700 mA at 10 gives 70). Any other ID leaves the lists and
                // DimmingLevelValue unchanged.
                if (LuminaireMinDimLevelExplanationID == 1)
                {
                    double finalValue = Math.Round((DbHelper.GetDriverList().Where(x => x.CatalogNum.Equals(txtDriverCatalogNumber.Trim())).FirstOrDefault().MaxI_Out_mA * LuminaireMinDimLevel) / 100);
                    
                    CalculateDimmingLevelRange(driver.DriverFloor, trimFloorItem.MaxBinaryValue, driver.MaxI_Out_mA);
                    CalculatePercentageRangeForDimmingLevel(driver.MaxI_Out_mA, trimFloorItem.MaxBinaryValue);
                    DimmingLevelValue = finalValue.ToString();
                }
                else if (LuminaireMinDimLevelExplanationID == 2)
                {
                    double finalValue = Math.Round((Convert.ToDouble(txtDriverOutputCurrent) * LuminaireMinDimLevel) / 100);
                
                    CalculateDimmingLevelRange(driver.DriverFloor, trimFloorItem.MaxBinaryValue, driver.MaxI_Out_mA);
                    CalculatePercentageRangeForDimmingLevel(driver.MaxI_Out_mA, trimFloorItem.MaxBinaryValue);
                    DimmingLevelValue = finalValue.ToString();
                }
                IsPopulatingDriverDataFromDb = false;
            }
            catch (Exception)
            { }
        }        

        /// <summary>
        /// Builds every whole mA value from the driver floor to the trim floor maximum, treating
        /// 65535 as full scale. Example: Imax 1050, floor 6554 and maxBinaryValue 65535 give 105
        /// through 1050.
        /// </summary>
        private void CalculateDimmingLevelRange(int driverFloor, int maxBinaryValue, double Imax)
        {
            try
            {
                double MinCurrentValue = Math.Round(Imax * ((double)driverFloor / 65535));
                double MaxCurrentValue = Math.Round(Imax * ((double)maxBinaryValue / 65535));
                // If the maximum is below the minimum, the count is negative, Enumerable.Range
                // throws, and the old DimLevelItemSource is kept.
                List<int> dimmingLevelValues = Enumerable.Range(Convert.ToInt32(MinCurrentValue), (Convert.ToInt32(MaxCurrentValue - MinCurrentValue + 1))).OrderBy(x => x).ToList();
                DimLevelItemSource = new System.Collections.ObjectModel.ObservableCollection<string>(dimmingLevelValues.ConvertAll<string>(x => x.ToString()));

            }
            catch (Exception)
            { }
        }
      
        /// <summary>
        /// Lists the whole percentages of the output current that the highest dimming current
        /// allows. Example: a top current of 1050 mA against 2100 mA gives 50, so the list runs "1"
        /// to "50".
        /// </summary>
        private void CalculatePercentageRangeForDimmingLevel(double Imax, int maxBinaryValue)
        {
            try
            {
                if (DimmingLevelPercentageItemSource != null)
                {
                    // Cleared in place so the bound collection instance stays the same; if parsing
                    // the output current then fails, the list stays empty.
                    DimmingLevelPercentageItemSource.Clear();
                }
                double _outputCurrent = Convert.ToDouble(txtDriverOutputCurrent.Trim());
                double maxPercentage = Math.Round(Math.Round(Imax * ((double)maxBinaryValue / 65535)) / _outputCurrent * 100);
                // The cap of 99 keeps every percentage below the output current, which the
                // handlers require, and the floor of 1 guarantees at least one entry.
                if(maxPercentage > 99)
                {
                    maxPercentage = 99;
                }
                if(maxPercentage <= 0)
                {
                    maxPercentage = 1;
                }
                for (int i = 1; i <= maxPercentage; i++)
                {
                    DimmingLevelPercentageItemSource.Add((i).ToString());
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Shows a toast and falls back to the lowest dimming current and its percentage. Example:
        /// a minimum of 105 mA at 700 mA output gives 15; if the minimum rounds to 0 percent, 1
        /// percent is used instead, e.g. 7 mA at 700 mA.
        /// </summary>
        private async Task SetDimmingLevelToDefault()
        {
            try
            {
                // wait a moment since onChange event gets called multiple times when changed from percentage field. Otherwise toast msg would appear twice.
                await Task.Delay(200);
                DependencyService.Get<IToastMessage>(DependencyFetchTarget.GlobalInstance).ShortAlert(AppResources.INVALID_RANGE_SETTING_TO_DEFAULT);
                // Throws into the catch if the list or the output current is empty, leaving the
                // previous selection in place.
                double MinDimLevel = double.Parse(DimLevelItemSource.FirstOrDefault());
                double _txtOutputCurr = double.Parse(txtDriverOutputCurrent.Trim());
                double _percentage = Math.Round((MinDimLevel / _txtOutputCurr) * 100);
                
                if (_percentage >= 1)
                {
                    DimmingLevelValue = (DimLevelItemSource.FirstOrDefault());
                    // Returns null when the percentage is outside the list, for example above the
                    // cap of 99.
                    DimmingLevelPercentage = (DimmingLevelPercentageItemSource.Where(x => x.Equals(_percentage.ToString())).FirstOrDefault());
                }
                else
                {
                    DimmingLevelPercentage = (DimmingLevelPercentageItemSource.FirstOrDefault());
                    double _minDimAtOne = Math.Round((_txtOutputCurr * 1) / 100);
                    DimmingLevelValue = (DimLevelItemSource.Where(x => x.Equals(_minDimAtOne.ToString())).FirstOrDefault());
                }
                (Application.Current as App).WriteData.DimmingCurrent = Convert.ToDouble(DimmingLevelValue);
            }
            catch (Exception)
            { }
        }
        private void FnSliderCalculation(int stepSize)
        {
            try
            {
                // Cleared first so that the list holds only the steps for the current range; if
                // MinLumenOutput exceeds MaxLumenOutput, it stays empty.
                OutputCurrentItemSource.Clear();
                // The step works out to stepSize, since the -1 and the ++ cancel. Example: 5000
                // down to 4000 in steps of 250 gives 5000, 4750, ..., 4000. A step of 0 gives
                // only the maximum.
                for (double calLumenOutput = MaxLumenOutput; calLumenOutput >= MinLumenOutput; calLumenOutput = ((calLumenOutput - stepSize) - 1), calLumenOutput++)
                {
                    OutputCurrentItemSource.Add(calLumenOutput);
                    if (stepSize <= 0)
                        break;
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// On Lumen output changed, will try to retain same percentage value. If percentage is not valid for new output value, minimum percentage will be shown.
        /// </summary>
        /// <param name="currentValue">New Output current value</param>
        private async Task RecalculateDimmingCurrentValue(string currentValue)
        {
            try
            {
                // if a valid value was already selected, try to recalculate dimming current.
                if (!string.IsNullOrWhiteSpace(DimmingLevelPercentage))
                {
                    // The mA value is kept, and only its percentage is recomputed for the new
                    // output. Example: 350 mA at a new output of 1000 mA gives 35.
                    double _dimmingLevel = Convert.ToDouble(DimmingLevelValue);
                    double _newOutPut = Convert.ToDouble(currentValue);
                    double _newPercentage = Math.Round((_dimmingLevel / _newOutPut) * 100);
                    string _newDimPerc = DimmingLevelPercentageItemSource.Where(x => x.Equals(_newPercentage.ToString())).FirstOrDefault();
                    // A positive ratio that has no list entry falls back to the first percentage;
                    // a ratio of 0 or less is left empty and goes to the default below.
                    if ((_dimmingLevel / _newOutPut) > 0 && string.IsNullOrWhiteSpace(_newDimPerc))
                    {
                        _newDimPerc = DimmingLevelPercentageItemSource.FirstOrDefault();
                    }
                    if (!string.IsNullOrWhiteSpace(_newDimPerc))
                    {
                        // set flag to true so that dimming percentage value won't get recalculated based on new current value. Percentage value needs to stay same.
                        IsPopulatingFromDimmingCurrentDropDown = true;
                        DimmingLevelPercentage = _newDimPerc;
                        IsPopulatingFromDimmingCurrentDropDown = false;
                    }
                    else
                    {
                        // New value was not valid for existing % value. Set dimmimng current Value % to default.
                        await SetDimmingLevelToDefault();
                    }

                }
                else
                {
                    await SetDimmingLevelToDefault();
                }
                
            }
            catch (Exception)
            { }
        }

        #endregion
        #endregion
    }
}
