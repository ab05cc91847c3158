/*
 * Builds the results screen in code: a header, a back button, a framed title, and a bound list or
 * a no-drivers message.
 */
namespace ObriVan.View {
    using System.Linq;
    using Plugin.InputKit.Shared.Controls;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using Plugin.SimpleAudioPlayer;
    using ObriVan.ViewModel;
    using ObriVan.Model;
    using ObriVan.Services;
    using ObriVan.Resources;

    public partial class QuickCrossResultPage : ContentPage {
        
        /// <summary>
        /// Under the proportional flags, the header box fills the top 12 percent of the height and
        /// the results grid fills the bottom 82 percent.
        /// </summary>
        private void InitializeComponent() {
            SetDynamicResource(VisualElement.BackgroundColorProperty, "LightGrayColor");
            NavigationPage.SetHasNavigationBar(this, false);

            var rootLayout = new AbsoluteLayout();

            var headerBox = new BoxView();
            headerBox.SetDynamicResource(BoxView.ColorProperty, "DarkBlue");
            AbsoluteLayout.SetLayoutBounds(headerBox, new Rectangle(0d, 0d, 1d, 0.12));
            AbsoluteLayout.SetLayoutFlags(headerBox, AbsoluteLayoutFlags.SizeProportional);
            rootLayout.Children.Add(headerBox);

            var backImage = new Image();
            AbsoluteLayout.SetLayoutBounds(backImage, new Rectangle(0d, 0.03, 50d, 50d));
            AbsoluteLayout.SetLayoutFlags(backImage, AbsoluteLayoutFlags.PositionProportional);
            backImage.SetDynamicResource(Image.SourceProperty, "BackButtonIcon");
            var backGesture = new TapGestureRecognizer();
            backGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("btnBack"));
            backImage.GestureRecognizers.Add(backGesture);
            rootLayout.Children.Add(backImage);

            var logoImage = new Image();
            logoImage.SetDynamicResource(Image.SourceProperty, "ObriVanWhite");
            AbsoluteLayout.SetLayoutBounds(logoImage, new Rectangle(0.5, 0d, 200d, 150d));
            AbsoluteLayout.SetLayoutFlags(logoImage, AbsoluteLayoutFlags.PositionProportional);
            logoImage.Margin = new Thickness(0d, -70d, 0d, 0d);
            rootLayout.Children.Add(logoImage);

            var titleFrame = new Frame();
            titleFrame.BackgroundColor = Color.White;
            titleFrame.SetDynamicResource(Frame.BorderColorProperty, "DarkBlue");
            titleFrame.CornerRadius = 10f;
            AbsoluteLayout.SetLayoutBounds(titleFrame, new Rectangle(0.5, 0.1, 0.4, 0.09));
            AbsoluteLayout.SetLayoutFlags(titleFrame, AbsoluteLayoutFlags.All);
            rootLayout.Children.Add(titleFrame);

            var titleStack = new StackLayout();
            titleStack.Spacing = 0d;
            titleStack.BackgroundColor = Color.Transparent;
            titleStack.HorizontalOptions = LayoutOptions.FillAndExpand;
            titleStack.VerticalOptions = LayoutOptions.Fill;
            AbsoluteLayout.SetLayoutBounds(titleStack, new Rectangle(0.5, 0.1, 0.4, 0.09));
            AbsoluteLayout.SetLayoutFlags(titleStack, AbsoluteLayoutFlags.All);
            titleStack.Margin = new Thickness(5d);

            var titleRow = new StackLayout();
            titleRow.Orientation = StackOrientation.Horizontal;
            titleRow.HorizontalOptions = LayoutOptions.FillAndExpand;
            titleRow.VerticalOptions = LayoutOptions.FillAndExpand;

            var titleLabel = new Label();
            titleLabel.Text = AppResources.QUICK_CROSS_RESULTS;
            titleLabel.SetDynamicResource(Label.TextColorProperty, "DarkBlue");
            titleLabel.FontSize = 10d;
            Grid.SetColumn(titleLabel, 0);
            titleLabel.HorizontalTextAlignment = TextAlignment.Center;
            titleLabel.VerticalTextAlignment = TextAlignment.Center;
            titleLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            titleLabel.VerticalOptions = LayoutOptions.Center;
            titleLabel.Margin = new Thickness(5d);
            titleRow.Children.Add(titleLabel);

            var titleIcon = new Image();
            Grid.SetColumn(titleIcon, 1);
            titleIcon.HeightRequest = 20d;
            titleIcon.WidthRequest = 20d;
            titleIcon.SetDynamicResource(Image.SourceProperty, "QuickCrossBlue");
            titleRow.Children.Add(titleIcon);

            titleStack.Children.Add(titleRow);

            var titleUnderline = new BoxView();
            titleUnderline.HorizontalOptions = LayoutOptions.Fill;
            titleUnderline.VerticalOptions = LayoutOptions.End;
            titleUnderline.HeightRequest = 2d;
            Grid.SetRow(titleUnderline, 1);
            titleUnderline.SetDynamicResource(BoxView.ColorProperty, "DarkBlue");
            titleUnderline.Margin = new Thickness(5d, 0d, 5d, 0d);
            titleStack.Children.Add(titleUnderline);

            rootLayout.Children.Add(titleStack);

            var resultsGrid = new Grid();
            resultsGrid.BackgroundColor = Color.Transparent;
            AbsoluteLayout.SetLayoutBounds(resultsGrid, new Rectangle(0.5, 1d, 1d, 0.82));
            AbsoluteLayout.SetLayoutFlags(resultsGrid, AbsoluteLayoutFlags.All);

            var resultsStack = new StackLayout();
            resultsStack.BackgroundColor = Color.Transparent;
            resultsStack.Spacing = 0d;
            resultsStack.HorizontalOptions = LayoutOptions.CenterAndExpand;
            resultsStack.VerticalOptions = LayoutOptions.FillAndExpand;

            var listview = new ListView(ListViewCachingStrategy.RecycleElementAndDataTemplate);
            listview.StyleId = "listview";
            listview.SetBinding(VisualElement.IsVisibleProperty, new Binding("isListViewVisible", BindingMode.TwoWay));
            listview.Margin = new Thickness(5d, 20d, 5d, 20d);
            listview.SetBinding(ListView.ItemsSourceProperty, new Binding("QuickCrossResultList", BindingMode.TwoWay));
            listview.HasUnevenRows = true;
            listview.SeparatorColor = Color.LightGray;
            listview.ItemTemplate = new DataTemplate(LoadDataTemplate);
            resultsStack.Children.Add(listview);

            var noDriversStack = new StackLayout();
            noDriversStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("isNoDrivers", BindingMode.TwoWay));
            noDriversStack.VerticalOptions = LayoutOptions.CenterAndExpand;
            noDriversStack.Margin = new Thickness(0d, -20d, 0d, 0d);

            var noDriversLabel = new Label();
            noDriversLabel.Text = AppResources.NODRIVER_ERRORMSG;
            noDriversLabel.LineBreakMode = LineBreakMode.WordWrap;
            noDriversLabel.Padding = new Thickness(5d);
            noDriversLabel.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
            noDriversLabel.FontAttributes = FontAttributes.Bold;
            noDriversLabel.SetDynamicResource(Label.TextColorProperty, "Black");
            noDriversLabel.HorizontalTextAlignment = TextAlignment.Center;
            noDriversLabel.VerticalTextAlignment = TextAlignment.Center;
            noDriversLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            noDriversLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            noDriversStack.Children.Add(noDriversLabel);

            resultsStack.Children.Add(noDriversStack);
            resultsGrid.Children.Add(resultsStack);
            rootLayout.Children.Add(resultsGrid);

            Content = rootLayout;
        }
    }
}
