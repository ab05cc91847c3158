// The phone stand-in: sets up the headless platform, starts App as a phone would, shows its pages
// (platform-enabled, told when they appear and disappear), answers alerts and hands tags over.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ObriVan.Constants;
using ObriVan.Custom_Controls;
using ObriVan.Interfaces;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ObriVan.Host
{
    public class Phone
    {
        public MainThread Main { get; } = new MainThread();
        public App App { get; private set; }

        /// <summary>What the phone showed and said: alerts, toasts, sounds.</summary>
        public List<string> Log { get; } = new List<string>();

        /// <summary>How the next alerts are answered; an empty queue accepts.</summary>
        public Queue<bool> Answers { get; } = new Queue<bool>();

        private static LogWriter writer;
        private NavigationPage watched;

        /// <summary>
        /// Starts App on a data folder, which holds the catalog database and the app's properties.
        /// </summary>
        public static Phone Start(string dataFolder)
        {
            Directory.CreateDirectory(dataFolder);
            var phone = new Phone();
            if (writer == null)
                Console.SetOut(writer = new LogWriter(Console.Out));
            writer.Phone = phone;

            if (Application.Current is App previous)
                MessagingCenter.Unsubscribe<object, INFCTag>(previous, ProjectConstants.NFC_TAG);
            PopupNavigation.Instance.PopAllAsync(false);
            Ticker.SetDefault(null);
            Device.PlatformServices = new HostPlatformServices(phone.Main);
            Device.Info = new HostDeviceInfo();
            DependencyService.Register<ISystemResourcesProvider, HostSystemResources>();
            DependencyService.RegisterSingleton<IDeserializer>(new HostProperties(dataFolder));
            DependencyService.RegisterSingleton<IDBInterface>(new HostDatabase(dataFolder));
            DependencyService.RegisterSingleton<IToastMessage>(new HostToast());
            MessagingCenter.Unsubscribe<Page, AlertArguments>(typeof(Phone), Page.AlertSignalName);
            MessagingCenter.Subscribe<Page, AlertArguments>(typeof(Phone), Page.AlertSignalName, (page, alert) => writer.Phone.Answer(alert));

            phone.Main.Run(() =>
            {
                phone.App = new App();
                phone.ShowMainPage();
                phone.App.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(Application.MainPage)) phone.ShowMainPage(); };
                phone.App.SendStart();
            });
            return phone;
        }

        private void Answer(AlertArguments alert)
        {
            bool answer = Answers.Count == 0 || Answers.Dequeue();
            Console.WriteLine("[alert] " + alert.Title + ": " + alert.Message + " [" + string.Join("/", new[] { alert.Accept, alert.Cancel }.Where(x => x != null)) + "]"
                + (alert.Accept != null ? " -> " + (answer ? alert.Accept : alert.Cancel) : ""));
            alert.SetResult(answer);
        }

        private void ShowMainPage()
        {
            if (watched != null)
            {
                watched.Pushed -= OnPushed;
                watched.Popped -= OnPopped;
                watched.SendDisappearing();
            }
            watched = App.MainPage as NavigationPage;
            watched.Pushed += OnPushed;
            watched.Popped += OnPopped;
            watched.IsPlatformEnabled = true;
            watched.CurrentPage.IsPlatformEnabled = true;
            watched.SendAppearing();
        }

        private void OnPushed(object sender, NavigationEventArgs e)
        {
            var stack = watched.Navigation.NavigationStack;
            if (stack.Count > 1)
                stack[stack.Count - 2].SendDisappearing();
            e.Page.IsPlatformEnabled = true;
            e.Page.SendAppearing();
        }

        private void OnPopped(object sender, NavigationEventArgs e)
        {
            e.Page.SendDisappearing();
            watched.CurrentPage.SendAppearing();
        }

        /// <summary>The page on top: the last popup, else the navigation page's current page.</summary>
        public Page Top => PopupNavigation.Instance.PopupStack.LastOrDefault() ?? (Page)watched.CurrentPage;

        /// <summary>Runs an action on the main thread as a user's touch would, and what follows it.</summary>
        public void Do(Action action) => Main.Run(action);

        /// <summary>Holds a tag to the phone.</summary>
        public void Hold(INFCTag tag) => Do(() => MessagingCenter.Send<object, INFCTag>(this, ProjectConstants.NFC_TAG, tag));

        /// <summary>Taps an element: a button is clicked, else its nearest tap gesture fires.</summary>
        public void Tap(Element element) => Do(() =>
        {
            if (element is Button button)
            {
                ((IButtonController)button).SendClicked();
                return;
            }
            for (var e = element; e != null; e = e.Parent)
            {
                var tap = (e as Xamarin.Forms.View)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                if (tap != null)
                {
                    tap.SendTapped((Xamarin.Forms.View)e);
                    return;
                }
            }
            throw new InvalidOperationException("nothing to tap on " + element);
        });

        /// <summary>Taps the visible element of the top page that shows this text.</summary>
        public void Tap(string text) => Tap(Find<Element>(x => TextOf(x) == text).FirstOrDefault() ?? throw new InvalidOperationException("no '" + text + "' on " + Top.GetType().Name));

        /// <summary>Types into an entry and leaves it.</summary>
        public void Type(Entry entry, string text) => Do(() =>
        {
            ((IVisualElementController)entry).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
            entry.Text = text;
            ((IVisualElementController)entry).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
        });

        /// <summary>Types into the page's n-th entry, counted from 1, and leaves it.</summary>
        public void Type(int n, string text)
        {
            var entry = Find<Entry>().ElementAtOrDefault(n - 1) ?? throw new InvalidOperationException("no entry " + n + " on " + Top.GetType().Name);
            if (!entry.IsEnabled || entry.IsReadOnly)
                Console.WriteLine("[type] entry " + n + " can't be edited");
            else
                Type(entry, text);
        }

        /// <summary>The page's dropdowns: the app's pickers and InputKit dropdowns, in order.</summary>
        private static bool IsDropdown(Element element) => element is Dropdown || element is InputKitDropDown;

        /// <summary>Chooses an item that the page's n-th dropdown offers, as a user would.</summary>
        public void Pick(int n, string item)
        {
            var dropdown = Find<VisualElement>(IsDropdown).ElementAtOrDefault(n - 1) ?? throw new InvalidOperationException("no dropdown " + n + " on " + Top.GetType().Name);
            var offered = ((dropdown as Picker)?.ItemsSource ?? (dropdown as InputKitDropDown)?.ItemsSource)?.Cast<object>().ToList() ?? new List<object>();
            var chosen = offered.FirstOrDefault(x => x?.ToString() == item);
            if (!dropdown.IsEnabled)
                Console.WriteLine("[pick] dropdown " + n + " can't be changed");
            else if (chosen == null)
                Console.WriteLine("[pick] dropdown " + n + " offers no '" + item + "', only: " + string.Join(", ", offered));
            else if (dropdown is Picker picker)
                Do(() => picker.SelectedItem = chosen);
            else
                Do(() => ((InputKitDropDown)dropdown).SelectedItem = chosen);
        }

        /// <summary>Flips the switch in the list row that shows this text.</summary>
        public void Toggle(string text)
        {
            var row = Find<ViewCell>(x => Walk(x).Any(e => TextOf(e) == text) && Walk(x).OfType<Switch>().Any()).FirstOrDefault() ?? throw new InvalidOperationException("no row with a switch shows '" + text + "' on " + Top.GetType().Name);
            var toggle = Walk(row).OfType<Switch>().First();
            Do(() => toggle.IsToggled = !toggle.IsToggled);
        }

        /// <summary>
        /// The phone's back button: the popup on top gets it and is closed unless it keeps it,
        /// else the main page, whose navigation page asks its current page, then goes back.
        /// </summary>
        public void Back() => Do(() =>
        {
            var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
            if (popup == null)
                App.MainPage.SendBackButtonPressed();
            else if (!popup.SendBackButtonPressed())
                PopupNavigation.Instance.PopAsync();
        });

        /// <summary>The visible elements of the top page, list rows included, in order.</summary>
        public IEnumerable<T> Find<T>(Func<T, bool> match = null) where T : Element
        {
            return Walk(Top).OfType<T>().Where(x => match == null || match(x));
        }

        private static IEnumerable<Element> Walk(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                yield break;
            yield return element;
            var children = ((IElementController)element).LogicalChildren.ToList();
            if (element is ListView list && list.ItemsSource != null)
            {
                var items = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
                children.AddRange(Enumerable.Range(0, items.Count).Select(i => (Element)items[i]));
            }
            if (element is ViewCell cell)
                children.Add(cell.View);
            if (element is ListView footed)
                children.Add(((IListViewController)footed).FooterElement);
            foreach (var child in children.Where(x => x != null).Distinct())
                foreach (var e in Walk(child))
                    yield return e;
        }

        private static string TextOf(Element element)
        {
            switch (element)
            {
                case Label label: return label.FormattedText?.ToString() ?? label.Text;
                case Button button: return button.Text;
                case Entry entry: return entry.Text;
                case Picker picker: return picker.SelectedItem?.ToString();
                case InputKitDropDown dropdown: return dropdown.SelectedItem?.ToString();
                case Plugin.InputKit.Shared.Controls.RadioButton radio: return radio.Text;
                default: return null;
            }
        }

        /// <summary>The top page as a user sees it: its name and the texts it shows.</summary>
        public string Describe()
        {
            var page = new StringBuilder("== " + Top.GetType().Name);
            int entries = 0, dropdowns = 0;
            foreach (var element in Find<Element>())
            {
                string text = TextOf(element);
                if (element is Entry)
                    text = "[entry " + ++entries + "] " + text;
                else if (IsDropdown(element))
                    text = "[dropdown " + ++dropdowns + "] " + text;
                else if (element is Switch toggle)
                    text = toggle.IsToggled ? "[switch on]" : "[switch off]";
                // An InputKit dropdown's own label shows its item, which its line above shows.
                else if (element is Plugin.InputKit.Shared.Controls.RadioButton || string.IsNullOrWhiteSpace(text)
                    || element.Parent?.Parent?.Parent is InputKitDropDown shown && text != shown.UnitLabel)
                    continue;
                else if (element.Parent is Plugin.InputKit.Shared.Controls.RadioButton radio)
                    text = (radio.IsChecked ? "(x) " : "( ) ") + text;
                page.Append("\n  ").Append(text.Replace("\n", " "));
            }
            return page.ToString();
        }

        /// <summary>Console output goes to the phone's log as well.</summary>
        private class LogWriter : TextWriter
        {
            private readonly TextWriter inner;
            private readonly StringBuilder line = new StringBuilder();
            public Phone Phone;

            public LogWriter(TextWriter inner) => this.inner = inner;
            public override Encoding Encoding => inner.Encoding;

            public override void Write(char value)
            {
                inner.Write(value);
                if (value == '\n')
                {
                    Phone?.Log.Add(line.ToString().TrimEnd('\r'));
                    line.Clear();
                }
                else
                    line.Append(value);
            }
        }
    }
}
