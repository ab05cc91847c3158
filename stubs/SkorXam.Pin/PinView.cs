// Stand-in for the SkorXam.Pin package (not served here): a pin pad that collects digits and, once
// PinLength of them are in, runs PinSubmitCommand with the code.
using System.Windows.Input;
using Xamarin.Forms;

namespace SkorXam.Pin
{
    public class PinView : ContentView
    {
        public static readonly BindableProperty PinLengthProperty = BindableProperty.Create(nameof(PinLength), typeof(int), typeof(PinView), 4);
        public static readonly BindableProperty DotColorProperty = BindableProperty.Create(nameof(DotColor), typeof(Color), typeof(PinView), Color.Default);
        public static readonly BindableProperty DotBorderColorProperty = BindableProperty.Create(nameof(DotBorderColor), typeof(Color), typeof(PinView), Color.Default);
        public static readonly BindableProperty ButtonColorProperty = BindableProperty.Create(nameof(ButtonColor), typeof(Color), typeof(PinView), Color.Default);
        public static readonly BindableProperty PinSubmitCommandProperty = BindableProperty.Create(nameof(PinSubmitCommand), typeof(ICommand), typeof(PinView), null);

        private readonly Label dots = new Label { HorizontalTextAlignment = TextAlignment.Center };
        private string code = "";

        public PinView()
        {
            var pad = new Grid();
            for (int digit = 0; digit <= 9; digit++)
            {
                var button = new Button { Text = digit.ToString() };
                button.SetBinding(BackgroundColorProperty, new Binding(nameof(ButtonColor), source: this));
                button.Clicked += (s, e) => Enter(((Button)s).Text);
                int cell = digit == 0 ? 10 : digit - 1;
                Grid.SetRow(button, cell / 3);
                Grid.SetColumn(button, cell == 10 ? 1 : cell % 3);
                pad.Children.Add(button);
            }
            dots.SetBinding(Label.TextColorProperty, new Binding(nameof(DotColor), source: this));
            Content = new StackLayout { Children = { dots, pad } };
        }

        public int PinLength { get => (int)GetValue(PinLengthProperty); set => SetValue(PinLengthProperty, value); }
        public Color DotColor { get => (Color)GetValue(DotColorProperty); set => SetValue(DotColorProperty, value); }
        public Color DotBorderColor { get => (Color)GetValue(DotBorderColorProperty); set => SetValue(DotBorderColorProperty, value); }
        public Color ButtonColor { get => (Color)GetValue(ButtonColorProperty); set => SetValue(ButtonColorProperty, value); }
        public ICommand PinSubmitCommand { get => (ICommand)GetValue(PinSubmitCommandProperty); set => SetValue(PinSubmitCommandProperty, value); }

        private void Enter(string digit)
        {
            code += digit;
            dots.Text = new string('*', code.Length);
            if (code.Length < PinLength)
                return;
            var entered = code;
            code = "";
            dots.Text = "";
            PinSubmitCommand?.Execute(entered);
        }
    }
}
