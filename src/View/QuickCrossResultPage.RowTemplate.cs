/*
 * Builds in code the cell for one quick-cross result row and returns a new ViewCell, with fresh
 * controls, on every call. The cell stacks three parts from top to bottom: a dark header showing
 * the part number, a body grid, and a Select button. In the body grid, a driver image sits on the
 * left and a column of caption and value rows sits on the right. Captions come from AppResources
 * and values come from bindings with no explicit Source, so they resolve against whatever
 * BindingContext the cell holds. Colours are set through dynamic resource keys and follow later
 * changes to those keys, and every Select button routes its clicks to the page's
 * SelectButton_Clicked.
 */
using ObriVan.Resources;
using Xamarin.Forms;

namespace ObriVan.View {
    public partial class QuickCrossResultPage : ContentPage {

        /// <summary>
        /// Nothing is cached between calls, so each cell owns its own labels and bindings and no
        /// control is shared between rows.
        /// </summary>
        private ViewCell LoadDataTemplate() {
            ViewCell cell = new ViewCell();
            StackLayout cellLayout = new StackLayout();
            cellLayout.Orientation = StackOrientation.Vertical;

            StackLayout headerFrame = new StackLayout();
            // SetDynamicResource ties the colour to the "DarkBlue" key rather than copying its
            // current value, so replacing that resource later recolours existing cells.
            headerFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "DarkBlue");
            headerFrame.Margin = new Thickness(5d);

            StackLayout header = new StackLayout();
            header.Margin = new Thickness(0d, 5d, 0d, 5d);
            header.Orientation = StackOrientation.Horizontal;
            // The inner header uses the same colour as its frame, so its 5-unit top and bottom
            // margins read as padding inside one dark band. CenterAndExpand centres the caption
            // and the part number as a pair.
            header.SetDynamicResource(VisualElement.BackgroundColorProperty, "DarkBlue");
            header.HorizontalOptions = LayoutOptions.CenterAndExpand;
            header.VerticalOptions = LayoutOptions.Center;

            Label partNumberCaption = new Label();
            partNumberCaption.Text = AppResources.PART_NUMBER;
            partNumberCaption.FontSize = 16d;
            partNumberCaption.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
            partNumberCaption.HorizontalTextAlignment = TextAlignment.Center;
            header.Children.Add(partNumberCaption);

            Label partNumberValue = new Label();
            // The text is read from the CatalogNum property of the binding context and refreshes
            // when that property raises a change notification.
            partNumberValue.SetBinding(Label.TextProperty, new Binding("CatalogNum", BindingMode.TwoWay));
            partNumberValue.FontSize = 16d;
            partNumberValue.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
            partNumberValue.HorizontalTextAlignment = TextAlignment.Center;
            header.Children.Add(partNumberValue);

            headerFrame.Children.Add(header);
            cellLayout.Children.Add(headerFrame);

            Grid body = new Grid();
            // Column 0 is star-sized and takes whatever width the Auto column 1 leaves. For
            // example, if the details need 220 units of a 400-unit cell, the image column gets
            // about 180.
            body.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1d, GridUnitType.Star) });
            body.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            body.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            body.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            Image driverImage = new Image();
            Grid.SetColumn(driverImage, 0);
            Grid.SetRow(driverImage, 0);
            // ImgDriver is bound straight to Image.Source, so it must yield something the Source
            // property accepts, or something convertible to it.
            driverImage.SetBinding(Image.SourceProperty, new Binding("ImgDriver"));
            driverImage.Margin = new Thickness(5d, 3d, 3d, 3d);
            driverImage.HorizontalOptions = LayoutOptions.Center;
            // Start keeps the image at the top of its row when the details column is taller than
            // the image.
            driverImage.VerticalOptions = LayoutOptions.Start;
            body.Children.Add(driverImage);

            StackLayout details = new StackLayout();
            Grid.SetColumn(details, 1);
            Grid.SetRow(details, 0);
            // The 10-unit right margin keeps the value text off the cell's right edge.
            details.Margin = new Thickness(0d, 0d, 10d, 0d);

            StackLayout outputCurrentRow = new StackLayout();
            outputCurrentRow.Orientation = StackOrientation.Horizontal;
            Grid.SetRow(outputCurrentRow, 0);
            outputCurrentRow.Margin = new Thickness(0d, 5d, 0d, 0d);

            Label outputCurrentCaption = new Label();
            Grid.SetColumn(outputCurrentCaption, 0);
            outputCurrentCaption.Text = AppResources.OUTPUT_CURRENT_;
            outputCurrentCaption.FontSize = 15d;
            outputCurrentCaption.SetDynamicResource(Label.TextColorProperty, "TealBlue");
            outputCurrentRow.Children.Add(outputCurrentCaption);

            Label outputCurrentValue = new Label();
            outputCurrentValue.Margin = new Thickness(2d, 0d, 5d, 0d);
            // The 50-unit width request is only a starting size, because FillAndExpand lets the
            // value take the rest of the row beside its caption.
            outputCurrentValue.WidthRequest = 50d;
            outputCurrentValue.SetBinding(Label.TextProperty, new Binding("OutPutCurrent", BindingMode.TwoWay));
            outputCurrentValue.FontSize = 14d;
            outputCurrentValue.HorizontalOptions = LayoutOptions.FillAndExpand;
            outputCurrentValue.SetDynamicResource(Label.TextColorProperty, "Black");
            outputCurrentRow.Children.Add(outputCurrentValue);
            details.Children.Add(outputCurrentRow);

            StackLayout voltageRow = new StackLayout();
            voltageRow.Orientation = StackOrientation.Horizontal;
            voltageRow.Margin = new Thickness(0d, 5d, 0d, 0d);

            Label voltageCaption = new Label();
            Grid.SetColumn(voltageCaption, 0);
            Grid.SetRow(voltageCaption, 0);
            voltageCaption.Text = AppResources.VOLTAGE_MINMAX_;
            voltageCaption.FontSize = 14d;
            voltageCaption.SetDynamicResource(Label.TextColorProperty, "TealBlue");
            voltageRow.Children.Add(voltageCaption);

            Label voltageValue = new Label();
            voltageValue.WidthRequest = 50d;
            // Binding paths are matched by exact name, so this one must keep the spelling of the
            // context's property. A mismatch leaves the label blank instead of throwing.
            voltageValue.SetBinding(Label.TextProperty, new Binding("MinMaxVolatage", BindingMode.TwoWay));
            voltageValue.FontSize = 14d;
            voltageValue.SetDynamicResource(Label.TextColorProperty, "Black");
            voltageValue.HorizontalOptions = LayoutOptions.FillAndExpand;
            voltageRow.Children.Add(voltageValue);
            details.Children.Add(voltageRow);

            StackLayout powerRow = new StackLayout();
            powerRow.Orientation = StackOrientation.Horizontal;
            powerRow.Margin = new Thickness(0d, 5d, 0d, 0d);

            Label powerCaption = new Label();
            Grid.SetColumn(powerCaption, 0);
            powerCaption.Text = AppResources.MAX_OUTPUT_POWER_;
            powerCaption.FontSize = 14d;
            powerCaption.SetDynamicResource(Label.TextColorProperty, "TealBlue");
            powerRow.Children.Add(powerCaption);

            Label powerValue = new Label();
            // This value label has no WidthRequest, so its width comes only from its text and the
            // FillAndExpand option.
            powerValue.SetBinding(Label.TextProperty, new Binding("MaxW_Out", BindingMode.TwoWay));
            powerValue.Margin = new Thickness(0d, 0d, 5d, 0d);
            powerValue.FontSize = 14d;
            powerValue.HorizontalOptions = LayoutOptions.FillAndExpand;
            powerValue.SetDynamicResource(Label.TextColorProperty, "Black");
            powerRow.Children.Add(powerValue);
            details.Children.Add(powerRow);

            StackLayout dimmingRow = new StackLayout();
            dimmingRow.Orientation = StackOrientation.Horizontal;
            dimmingRow.Margin = new Thickness(0d, 5d, 0d, 0d);

            Label dimmingCaption = new Label();
            Grid.SetColumn(dimmingCaption, 0);
            dimmingCaption.Text = AppResources.DIMMING_CONTROL_;
            dimmingCaption.FontSize = 14d;
            dimmingCaption.SetDynamicResource(Label.TextColorProperty, "TealBlue");
            dimmingRow.Children.Add(dimmingCaption);

            Label dimmingValue = new Label();
            dimmingValue.SetBinding(Label.TextProperty, new Binding("DimmingDesc", BindingMode.TwoWay));
            // The 4-unit left margin sets the dimming value slightly further from its caption than
            // the output-current value, which uses 2.
            dimmingValue.Margin = new Thickness(4d, 0d, 5d, 0d);
            dimmingValue.FontSize = 14d;
            dimmingValue.HorizontalOptions = LayoutOptions.FillAndExpand;
            dimmingValue.SetDynamicResource(Label.TextColorProperty, "Black");
            dimmingRow.Children.Add(dimmingValue);
            details.Children.Add(dimmingRow);

            StackLayout dimensionsRow = new StackLayout();
            dimensionsRow.Orientation = StackOrientation.Horizontal;
            dimensionsRow.Margin = new Thickness(0d, 5d, 0d, 0d);

            Label dimensionsCaption = new Label();
            dimensionsCaption.Text = AppResources.DIMENSIONS_;
            dimensionsCaption.FontSize = 14d;
            dimensionsCaption.SetDynamicResource(Label.TextColorProperty, "TealBlue");
            dimensionsRow.Children.Add(dimensionsCaption);

            // Each of the three equal star rows pairs a measurement in column 0 with its letter
            // tag in column 1: length in row 0, width in row 1 and height in row 2. Both columns
            // are Auto, so the grid is only as wide as its widest number plus its widest tag.
            Grid dimensionsGrid = new Grid();
            dimensionsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1d, GridUnitType.Star) });
            dimensionsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1d, GridUnitType.Star) });
            dimensionsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1d, GridUnitType.Star) });
            dimensionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            dimensionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            Label lengthValue = new Label();
            Grid.SetColumn(lengthValue, 0);
            Grid.SetRow(lengthValue, 0);
            // The dimension bindings use the default mode, unlike the TwoWay bindings on the other
            // values.
            lengthValue.SetBinding(Label.TextProperty, new Binding("DriverLength"));
            lengthValue.FontSize = 14d;
            lengthValue.SetDynamicResource(Label.TextColorProperty, "Black");
            lengthValue.HorizontalOptions = LayoutOptions.FillAndExpand;
            // End alignment lines the three numbers up on their right edge, next to their tags.
            lengthValue.HorizontalTextAlignment = TextAlignment.End;
            dimensionsGrid.Children.Add(lengthValue);

            Label widthValue = new Label();
            Grid.SetColumn(widthValue, 0);
            Grid.SetRow(widthValue, 1);
            widthValue.SetBinding(Label.TextProperty, new Binding("DriverWidth"));
            widthValue.FontSize = 14d;
            widthValue.SetDynamicResource(Label.TextColorProperty, "Black");
            widthValue.HorizontalOptions = LayoutOptions.FillAndExpand;
            widthValue.HorizontalTextAlignment = TextAlignment.End;
            dimensionsGrid.Children.Add(widthValue);

            Label heightValue = new Label();
            Grid.SetColumn(heightValue, 0);
            Grid.SetRow(heightValue, 2);
            heightValue.SetBinding(Label.TextProperty, new Binding("DriverHeight"));
            heightValue.FontSize = 14d;
            heightValue.SetDynamicResource(Label.TextColorProperty, "Black");
            heightValue.HorizontalOptions = LayoutOptions.FillAndExpand;
            heightValue.HorizontalTextAlignment = TextAlignment.End;
            dimensionsGrid.Children.Add(heightValue);

            Label lengthUnit = new Label();
            Grid.SetColumn(lengthUnit, 1);
            Grid.SetRow(lengthUnit, 0);
            lengthUnit.Text = "(L)";
            lengthUnit.FontSize = 10d;
            lengthUnit.SetDynamicResource(Label.TextColorProperty, "Black");
            // The tags use a 10-point font against the 14-point values, so centring them
            // vertically keeps each tag level with its number.
            lengthUnit.HorizontalTextAlignment = TextAlignment.End;
            lengthUnit.VerticalTextAlignment = TextAlignment.Center;
            dimensionsGrid.Children.Add(lengthUnit);

            Label widthUnit = new Label();
            Grid.SetColumn(widthUnit, 1);
            Grid.SetRow(widthUnit, 1);
            widthUnit.Text = "(W)";
            widthUnit.FontSize = 10d;
            widthUnit.SetDynamicResource(Label.TextColorProperty, "Black");
            widthUnit.HorizontalTextAlignment = TextAlignment.End;
            widthUnit.VerticalTextAlignment = TextAlignment.Center;
            dimensionsGrid.Children.Add(widthUnit);

            Label heightUnit = new Label();
            Grid.SetColumn(heightUnit, 1);
            Grid.SetRow(heightUnit, 2);
            heightUnit.Text = "(H)";
            heightUnit.FontSize = 10d;
            heightUnit.SetDynamicResource(Label.TextColorProperty, "Black");
            heightUnit.HorizontalTextAlignment = TextAlignment.End;
            heightUnit.VerticalTextAlignment = TextAlignment.Center;
            dimensionsGrid.Children.Add(heightUnit);

            // A StackLayout lays out its children in the order they are added, so this sequence
            // sets the visual order: header first, then body, then button.
            dimensionsRow.Children.Add(dimensionsGrid);
            details.Children.Add(dimensionsRow);
            body.Children.Add(details);
            cellLayout.Children.Add(body);

            Button selectButton = new Button();
            selectButton.StyleId = "Select";
            // Every cell subscribes the same page handler and gives its button the same StyleId,
            // so neither tells rows apart. The sender button does carry the BindingContext it
            // inherits from the cell.
            selectButton.Clicked += SelectButton_Clicked;
            selectButton.Text = AppResources.SELECT;
            selectButton.CornerRadius = 8;
            selectButton.SetDynamicResource(Button.TextColorProperty, "TealBlue");
            // The -185 top margin pulls the button up by 185 units, so it overlaps the lower part
            // of the body instead of sitting below it. The 180-unit right margin narrows it: in a
            // 400-unit-wide cell the button is 400 − 5 − 180 = 215 units wide. Changing the body's
            // height or fonts moves where the button lands.
            selectButton.Margin = new Thickness(5d, -185d, 180d, 8d);
            selectButton.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");
            selectButton.SetDynamicResource(Button.BorderColorProperty, "TealBlue");
            selectButton.BorderWidth = 2d;
            // The button is added last, so it is also drawn after the body and appears on top
            // where the two overlap.
            cellLayout.Children.Add(selectButton);

            // The cell holds no binding context of its own yet, so its labels show their values
            // only once a context is assigned or inherited.
            cell.View = cellLayout;
            return cell;
        }
    }
}
