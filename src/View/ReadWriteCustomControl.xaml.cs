/*
 * Builds a scrollable form in code rather than XAML: a driver dropdown, an output current entry
 * with a min/max hint, two dimming level dropdowns, and a dimming curve section with three slider
 * and dropdown pairs. Every control binds by property-name path to the inherited BindingContext,
 * so values arrive from the view model through bindings. User changes go back through handlers
 * that cast BindingContext to HomePageViewModel and run a matching command. Shared factory helpers
 * give the controls a common style, and a few color and text properties let a host restyle or
 * relabel headers and captions after construction.
 */
using System;
using Plugin.InputKit.Shared.Utils;
using ObriVan.Custom_Controls;
using ObriVan.Effects;
using ObriVan.Model;
using ObriVan.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ObriVan.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReadWriteCustomControl : ContentView
    {

        Boolean TitleVisible = true;
        Boolean SubTitleVisible = true;
        Boolean IsDriverListVisible = true;
        Boolean InputDimmingVisible = true;

        /// <summary>
        /// These header and caption fields are assigned only inside InitializeComponent, so they
        /// are null until the constructor has built the tree.
        /// </summary>
        SectionHeaderView HeaderLabel, SubTitle2;
        Label InputdimmingSubTitle, SubTitle1;
        /// <summary>
        /// Kept as a field so the unfocus handler can read the typed text directly.
        /// </summary>
        CustomEntry OutputCurrentEntry;

        public ReadWriteCustomControl()
        {
            // Builds the whole visual tree. It must run before any property wrapper below touches
            // the header or caption fields.
            InitializeComponent();
        }

        #region "Static Resources"

        /// <summary>
        /// The default is white and the binding is one-way. The change callback forwards each new
        /// value to the driver section header.
        /// </summary>
        private static BindableProperty LabelTextColorProperty = BindableProperty.Create(propertyName: nameof(LabelTextColor), returnType: typeof(Color), declaringType: typeof(ReadWriteCustomControl), defaultValue: Color.White, defaultBindingMode: BindingMode.OneWay, propertyChanged: LabelTextColorChanged);

        private static void LabelTextColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ReadWriteCustomControl control = (ReadWriteCustomControl)bindable;
            // The callback can fire before InitializeComponent has created HeaderLabel, so the
            // header is only updated once it exists.
            if (control.HeaderLabel != null)
            {
                control.HeaderLabel.LabelTextColor = (Color)newValue;
            }
          
        }

        /// <summary>
        /// These two colors are only stored in the bindable store; the getters and setters below
        /// just read and write them.
        /// </summary>
        public static readonly BindableProperty SubHeaderColorProperty = BindableProperty.Create(propertyName: nameof(SubTitleColor), returnType: typeof(Color), declaringType: typeof(ReadWriteCustomControl), defaultValue: Color.AliceBlue);
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(propertyName: nameof(BorderColor), returnType: typeof(Color), declaringType: typeof(ReadWriteCustomControl), defaultValue: Color.LightGray);

        /// <summary>
        /// The defaults are taken from localized resources when the type is first initialized.
        /// </summary>
        private static readonly BindableProperty label1TextProperty = BindableProperty.Create(propertyName: nameof(SubTitle1), returnType: typeof(string), declaringType: typeof(ReadWriteCustomControl), defaultValue: AppResources.OUTPUT_CURRENT);
        private static readonly BindableProperty label2TextProperty = BindableProperty.Create(propertyName: nameof(SubTitle2), returnType: typeof(string), declaringType: typeof(ReadWriteCustomControl), defaultValue: AppResources.DIMMING);

        #endregion


        #region "Dynamic Resources"
        /// <summary>
        /// Plain wrapper with no bindable backing: it reads and writes the dimming caption label
        /// created in InitializeComponent.
        /// </summary>
        public string DimmingLabelText
        {
            get { return this.InputdimmingSubTitle.Text; }
            set { this.InputdimmingSubTitle.Text = value; }
        }
        /// <summary>
        /// Same pattern as DimmingLabelText, but for the caption above the output current entry.
        /// </summary>
        public string OutputCurrentLabelText
        {
            get { return this.SubTitle1.Text; }
            set { this.SubTitle1.Text = value; }
        }


        public Color LabelTextColor
        {
            set
            {
                SetValue(LabelTextColorProperty, value);
                // The change callback runs only when the stored value actually differs. Reapplying
                // here also pushes a value equal to the current one onto the header.
                HeaderLabel.LabelTextColor= (Color)this.GetValue(LabelTextColorProperty);
            }

            get
            {
                return (Color)GetValue(LabelTextColorProperty);
            }
        }

        public Color SubTitleColor
        {
            set
            {
                SetValue(SubHeaderColorProperty, value);
            }

            get
            {
                return (Color)GetValue(SubHeaderColorProperty);
            }
        }

        public Color BorderColor
        {
            set
            {
                SetValue(BorderColorProperty, value);
            }

            get
            {
                return (Color)GetValue(BorderColorProperty);
            }
        }
        #endregion


        #region "Layout"

        /// <summary>
        /// Builds the sections from the inside out: driver, output, then the dimming curve section,
        /// whose visibility is bound to IsDimmingCurveVisible. Each section header is created right
        /// before its frame in mainLayout, which fixes the top-to-bottom order. The header and
        /// caption fields are assigned inline while children are added.
        /// </summary>
        private void InitializeComponent()
        {
            var driverDropDown = CreateDropDown("DriverList", "DriverName", "IsDropdownEnable", BindingMode.TwoWay);
            SetRequiredFieldStyle(driverDropDown);
            driverDropDown.SetValue(InputKitDropDown.IsEditableProperty, false);
            driverDropDown.Margin = new Thickness(0, 10, 0, 10);
            driverDropDown.SelectedItemChanged += DriverSelectionChanged;

            var driverLayout = new StackLayout();
            driverLayout.Children.Add(CreateCaptionLabel(AppResources.CATALOG_NUMBER, new Thickness(0)));
            driverLayout.Children.Add(driverDropDown);

            OutputCurrentEntry = new CustomEntry
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 15,
                HeightRequest = 40,
                Keyboard = Keyboard.Numeric
            };
            Grid.SetColumn(OutputCurrentEntry, 1);
            OutputCurrentEntry.SetBinding(Entry.TextProperty, "OutputCurrentListSelectedItem");
            OutputCurrentEntry.SetBinding(InputView.IsReadOnlyProperty, "IsOutputCurrentReadOnly");
            OutputCurrentEntry.SetBinding(Entry.TextColorProperty, "TextColor");
            OutputCurrentEntry.Unfocused += OutputCurrentEntry_Unfocused;

            var minOutputCurrentSpan = new Span { TextColor = Color.Black };
            minOutputCurrentSpan.SetBinding(Span.TextProperty, "MinOutputCurrent");
            var maxOutputCurrentSpan = new Span { TextColor = Color.Black };
            maxOutputCurrentSpan.SetBinding(Span.TextProperty, "MaxOutputCurrent");

            var outputCurrentRange = new FormattedString();
            outputCurrentRange.Spans.Add(new Span { Text = AppResources.ENTER_VALUE_BETWEEN, TextColor = Color.Gray });
            outputCurrentRange.Spans.Add(minOutputCurrentSpan);
            outputCurrentRange.Spans.Add(new Span { Text = AppResources.AND, TextColor = Color.Gray });
            outputCurrentRange.Spans.Add(maxOutputCurrentSpan);

            var outputCurrentErrorLabel = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 15,
                FormattedText = outputCurrentRange
            };
            outputCurrentErrorLabel.SetBinding(VisualElement.IsVisibleProperty, "OutputCurrentErrorVisibility");

            var dimmingPercentageDropDown = CreateDropDown("DimmingPercentageList", "DimmingPercentage", "IsEnable", BindingMode.Default);
            dimmingPercentageDropDown.SetDynamicResource(InputKitDropDown.BorderColorProperty, "Black");
            dimmingPercentageDropDown.SetValue(InputKitDropDown.UnitLabelProperty, "%");
            dimmingPercentageDropDown.SelectedItemChanged += DimmingPercentageDropDownSelectionChanged;

            var dimmingLevelDropDown = CreateDropDown("DimLevelItemSource", "DimmingLevelValue", "IsEnable", BindingMode.Default);
            dimmingLevelDropDown.SetDynamicResource(InputKitDropDown.BorderColorProperty, "Black");
            dimmingLevelDropDown.SetValue(InputKitDropDown.UnitLabelProperty, "mA");
            dimmingLevelDropDown.Margin = new Thickness(0, 0, 1, 0);
            dimmingLevelDropDown.SelectedItemChanged += DimmingLevelCurrentDropDownSelectionChanged;
            Grid.SetColumn(dimmingLevelDropDown, 1);

            var dimmingLevelGrid = new Grid { Margin = new Thickness(0, 0, 0, 10) };
            dimmingLevelGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            dimmingLevelGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            dimmingLevelGrid.Children.Add(dimmingPercentageDropDown);
            dimmingLevelGrid.Children.Add(dimmingLevelDropDown);

            var outputLayout = new StackLayout();
            outputLayout.Children.Add(SubTitle1 = CreateCaptionLabel(AppResources.OUTPUT_CURRENT, new Thickness(0)));
            outputLayout.Children.Add(OutputCurrentEntry);
            outputLayout.Children.Add(outputCurrentErrorLabel);
            outputLayout.Children.Add(InputdimmingSubTitle = CreateCaptionLabel(AppResources.DIMMING_LEVEL, new Thickness(0, 20, 0, 5)));
            outputLayout.Children.Add(dimmingLevelGrid);

            var dimmingCurveDropDown = CreateDropDown("DimmingCurveList", "DimmingCurveSelectedItem", "IsEnable", BindingMode.Default);
            SetRequiredFieldStyle(dimmingCurveDropDown);
            dimmingCurveDropDown.SelectedItemChanged += DimmingCurveDropDownSelectionChanged;

            var dimmingLayout = new StackLayout { Spacing = 20 };
            dimmingLayout.Children.Add(CreateCaptionLabel(AppResources.DIMMING_CURVE, new Thickness(0)));
            dimmingLayout.Children.Add(dimmingCurveDropDown);
            dimmingLayout.Children.Add(CreateCaptionLabel(AppResources.FULL_BRIGHT_CONTROL_VOLTAGE, new Thickness(0, 20, 0, 0)));
            dimmingLayout.Children.Add(CreateVoltageGrid(
                CreateVoltageSlider("MinFullBrightVoltage", "MaxFullBrightVoltage", "FullBrightVoltageValue", FullBrightVoltageValueChanged),
                CreateVoltageDropDown("FullBrightVoltageItemSource", "SelectedFullBrightVoltage", FullBrightVoltageDropdownSelectionChanged, new Thickness(0, 0, 1, 0))));
            dimmingLayout.Children.Add(CreateCaptionLabel(AppResources.MINIMUM_DIM_CONTROL_VOLTAGE, new Thickness(0, 20, 0, 0)));
            dimmingLayout.Children.Add(CreateVoltageGrid(
                CreateVoltageSlider("MinValueOfMinDimControlVoltage", "MaxValueOfMinDimControlVoltage", "MinDimControlVoltageValue", MinDimControlVoltageValueChanged),
                CreateVoltageDropDown("MinDimControlVoltageItemSource", "SelectedMinDimVoltage", MinDimControlVoltageDropdownSelectionChanged, new Thickness(0, 0, 1, 0))));
            dimmingLayout.Children.Add(CreateCaptionLabel(AppResources.DIM_TO_OFF_CONTROL_VOLTAGE, new Thickness(0, 20, 0, 0)));
            dimmingLayout.Children.Add(CreateVoltageGrid(
                CreateVoltageSlider("MinDimOffControlVoltage", "MaxDimOffControlVoltage", "DimToOffVoltageValue", DimToOffControlVoltageValueChanged),
                CreateVoltageDropDown("DimToOffControlVoltageItemSource", "SelectedDimToOffControlVoltage", DimToOffControlVoltageDropdownSelectionChanged, new Thickness(0, 0, 1, 5))));

            var dimmingCurveSection = new StackLayout();
            dimmingCurveSection.SetBinding(VisualElement.IsVisibleProperty, "IsDimmingCurveVisible");
            dimmingCurveSection.Children.Add(SubTitle2 = CreateSectionHeader(AppResources.DIMMING));
            dimmingCurveSection.Children.Add(CreateSectionFrame(dimmingLayout));

            var mainLayout = new StackLayout { Margin = new Thickness(5) };
            mainLayout.Children.Add(HeaderLabel = CreateSectionHeader(AppResources.DRIVER));
            mainLayout.Children.Add(CreateSectionFrame(driverLayout));
            mainLayout.Children.Add(CreateSectionHeader(AppResources.OUTPUT));
            mainLayout.Children.Add(CreateSectionFrame(outputLayout));
            mainLayout.Children.Add(dimmingCurveSection);

            Content = new ScrollView
            {
                VerticalScrollBarVisibility = ScrollBarVisibility.Always,
                Content = mainLayout
            };
        }

        /// <summary>
        /// Creates a header indented 15 units from the left. Its text and line colors follow the
        /// "Black" dynamic resource, so a theme change restyles every header at once.
        /// </summary>
        private static SectionHeaderView CreateSectionHeader(string text)
        {
            var header = new SectionHeaderView { Margin = new Thickness(15, 0, 0, 0) };
            header.SetValue(SectionHeaderView.LabelTextProperty, text);
            header.SetDynamicResource(SectionHeaderView.LabelTextColorProperty, "Black");
            header.SetDynamicResource(SectionHeaderView.LineColorProperty, "Black");
            return header;
        }

        /// <summary>
        /// Wraps a section in a rounded frame whose border follows the "TealBlue" dynamic resource.
        /// </summary>
        private static Frame CreateSectionFrame(Xamarin.Forms.View content)
        {
            var frame = new Frame
            {
                Margin = new Thickness(5),
                CornerRadius = 10,
                Content = content
            };
            frame.SetDynamicResource(Frame.BorderColorProperty, "TealBlue");
            return frame;
        }

        /// <summary>
        /// The font size comes from the platform's Subtitle named size, so captions scale per
        /// device.
        /// </summary>
        private static Label CreateCaptionLabel(string text, Thickness margin)
        {
            var label = new Label
            {
                Text = text,
                Margin = margin,
                FontSize = Device.GetNamedSize(NamedSize.Subtitle, typeof(Label))
            };
            label.SetDynamicResource(Label.TextColorProperty, "TealBlue");
            return label;
        }

        /// <summary>
        /// Every dropdown binds items, selection and enabled state to the given paths. Its text
        /// color is always bound to "TextColor", using the mode the caller passes, so the driver
        /// dropdown can use TwoWay while the others keep the default.
        /// </summary>
        private static InputKitDropDown CreateDropDown(string itemsSourcePath, string selectedItemPath, string isEnabledPath, BindingMode textColorMode)
        {
            var dropDown = new InputKitDropDown
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 40,
                CornerRadius = 10
            };
            dropDown.SetBinding(InputKitDropDown.ItemsSourceProperty, itemsSourcePath);
            dropDown.SetBinding(InputKitDropDown.SelectedItemProperty, selectedItemPath);
            dropDown.SetBinding(VisualElement.IsEnabledProperty, isEnabledPath);
            dropDown.SetBinding(InputKitDropDown.TextColorProperty, "TextColor", textColorMode);
            return dropDown;
        }

        /// <summary>
        /// Marks a dropdown as required with a black border, gray annotation and a fixed validation
        /// message. Callers such as the dimming dropdowns may later override the border through a
        /// dynamic resource.
        /// </summary>
        private static void SetRequiredFieldStyle(InputKitDropDown dropDown)
        {
            dropDown.SetValue(InputKitDropDown.BorderColorProperty, Color.Black);
            dropDown.SetValue(InputKitDropDown.AnnotationColorProperty, Color.Gray);
            dropDown.SetValue(InputKitDropDown.ValidationMessageProperty, "This field is required");
        }

        /// <summary>
        /// Builds the right-hand dropdown of a voltage row: required styling, non-editable, a "V"
        /// unit label, and placed in grid column 1. All three voltage rows share the "IsEnable"
        /// path for enabled state.
        /// </summary>
        private static InputKitDropDown CreateVoltageDropDown(string itemsSourcePath, string selectedItemPath, EventHandler<SelectedItemChangedArgs> selectionChanged, Thickness margin)
        {
            var dropDown = CreateDropDown(itemsSourcePath, selectedItemPath, "IsEnable", BindingMode.Default);
            SetRequiredFieldStyle(dropDown);
            dropDown.SetValue(InputKitDropDown.IsEditableProperty, false);
            dropDown.SetValue(InputKitDropDown.UnitLabelProperty, "V");
            dropDown.Margin = margin;
            dropDown.SelectedItemChanged += selectionChanged;
            Grid.SetColumn(dropDown, 1);
            return dropDown;
        }

        /// <summary>
        /// Minimum and maximum are bound two-way and value one-way by default. ValueChanged fires
        /// for any change to Value, including changes pushed in through the binding, so the command
        /// also sees updates driven by the view model.
        /// </summary>
        private static Slider CreateVoltageSlider(string minimumPath, string maximumPath, string valuePath, EventHandler<ValueChangedEventArgs> valueChanged)
        {
            var slider = new Slider { Margin = new Thickness(-10, 15, 0, 10) };
            Grid.SetColumn(slider, 0);
            slider.SetDynamicResource(Slider.ThumbColorProperty, "TealBlue");
            slider.SetDynamicResource(Slider.MinimumTrackColorProperty, "TealBlue");
            slider.SetBinding(Slider.MinimumProperty, minimumPath, BindingMode.TwoWay);
            slider.SetBinding(Slider.MaximumProperty, maximumPath, BindingMode.TwoWay);
            slider.SetBinding(Slider.ValueProperty, valuePath);
            slider.SetDynamicResource(Slider.MaximumTrackColorProperty, "GarkGrayColor");
            slider.SetBinding(VisualElement.IsEnabledProperty, "IsEnable");
            slider.ValueChanged += valueChanged;
            slider.Effects.Add(new SliderValueChangeEffect());
            return slider;
        }

        /// <summary>
        /// The star widths 1.5 and 1 split the row 60/40. For example, on a 250-unit wide row the
        /// slider gets 150 and the dropdown 100.
        /// </summary>
        private static Grid CreateVoltageGrid(Slider slider, InputKitDropDown dropDown)
        {
            var grid = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.5, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.Children.Add(slider);
            grid.Children.Add(dropDown);
            return grid;
        }

        #endregion


        #region "Handlers"

        /// <summary>
        /// Each handler hands the change to the Home page's view model, the BindingContext this
        /// control inherits.
        /// </summary>
        private void DriverSelectionChanged(object sender, SelectedItemChangedArgs e)
        {
            // If BindingContext is not a HomePageViewModel, the as-cast yields null and the
            // resulting exception is caught and ignored, so the selection is not forwarded. The
            // handlers below follow the same pattern.
            try
            {
                (BindingContext as ViewModel.HomePageViewModel).DriverSelectionChangeCommand.Execute(e.NewItem);
            }
            catch (Exception)
            {
            }
        }

        private void DimmingPercentageDropDownSelectionChanged(object sender, SelectedItemChangedArgs e)
        {
            // Forwards the newly selected dimming percentage item.
            try
            {
                (BindingContext as ViewModel.HomePageViewModel).DimmingPercentageDropdownSelectionChangeCommand.Execute(e.NewItem);
            }
            catch (Exception)
            {
            }
        }

        private void DimmingLevelCurrentDropDownSelectionChanged(object sender, SelectedItemChangedArgs e)
        {
            // Forwards the new dimming current selection, shown with an "mA" unit label.
            try
            {
                (BindingContext as ViewModel.HomePageViewModel).DimmingCurrentDropdownSelectionChangeCommand.Execute(e.NewItem);
            }
            catch (Exception)
            {
            }
        }

        private void DimmingCurveDropDownSelectionChanged(object sender, SelectedItemChangedArgs e)
        {
            // Forwards the new dimming curve selection.
            try
            {
                (BindingContext as ViewModel.HomePageViewModel).DimmingCurveSelectionChangeCommand.Execute(e.NewItem);
            }
            catch (Exception)
            {
            }
        }

        private void FullBrightVoltageDropdownSelectionChanged(object sender, SelectedItemChangedArgs e)
        {
            // The dropdown half of the full bright voltage row; the slider half goes through
            // FullBrightVoltageValueChanged.
            try
            {
                (BindingContext as ViewModel.HomePageViewModel).FullBrightVoltageDropdownSelectionChangeCommand.Execute(e.NewItem);
            }
            catch (Exception)
            {
            }
        }

        private void MinDimControlVoltageDropdownSelectionChanged(object sender, SelectedItemChangedArgs e)
        {
            // The dropdown half of the minimum dim voltage row.
            try
            {
                (BindingContext as ViewModel.HomePageViewModel).MinDimControlVoltageDropdownSelectionChangeCommand.Execute(e.NewItem);
            }
            catch (Exception)
            {
            }
        }

        private void DimToOffControlVoltageDropdownSelectionChanged(object sender, SelectedItemChangedArgs e)
        {
            // The dropdown half of the dim-to-off voltage row.
            try
            {
                (BindingContext as ViewModel.HomePageViewModel).DimToOffControlVoltageDropdownSelectionChangeCommand.Execute(e.NewItem);
            }
            catch (Exception)
            {
            }
        }

        private void FullBrightVoltageValueChanged(object sender, ValueChangedEventArgs e)
        {
            // Passes the slider's new double value, not the event args, to the command.
            try
            {
                (BindingContext as ViewModel.HomePageViewModel).FullBrightVoltageSliderValueChangedCommand.Execute(e.NewValue);
            }
            catch (Exception)
            {
            }
        }

        private void MinDimControlVoltageValueChanged(object sender, ValueChangedEventArgs e)
        {
            // Same as the full bright slider, for the minimum dim voltage row.
            try
            {
                (BindingContext as ViewModel.HomePageViewModel).MinDimControlVoltageSliderValueChangedCommand.Execute(e.NewValue);
            }
            catch (Exception)
            {
            }
        }

        private void DimToOffControlVoltageValueChanged(object sender, ValueChangedEventArgs e)
        {
            // Same as the other sliders, for the dim-to-off voltage row.
            try
            {
                (BindingContext as ViewModel.HomePageViewModel).DimToOffControlVoltageSliderValueChangedCommand.Execute(e.NewValue);
            }
            catch (Exception)
            {
            }
        }

        private void OutputCurrentEntry_Unfocused(object sender, FocusEventArgs e)
        {
            // The typed text is sent only when focus leaves the entry, so the command sees the
            // finished value once rather than every keystroke, even though Text is also bound to
            // OutputCurrentListSelectedItem.
            try
            {
                (BindingContext as ViewModel.HomePageViewModel).OutputCurrentUnfocusedCommand.Execute(OutputCurrentEntry.Text);
            }
            catch (Exception)
            {
            }
        }

        #endregion
    }
}
