// Stand-in for the phone's screen and touch: shows the page on top as text and carries out the
// user's commands (show, tab, type, tap, pick, scan, answer, back, wait) on the app's own elements.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Maps;

namespace Host
{
    public sealed class Phone
    {
        static Phone current;
        readonly Queue<string> answers = new Queue<string>();
        Page shown;

        public Application App { get; }

        /// <summary>Starts the app the way the platform does: services first, then the Application.</summary>
        public Phone(string servicesUrl = null)
        {
            Platform.Init();
            if (!string.IsNullOrEmpty(servicesUrl)) dorvira.App.UrlServicios = servicesUrl.TrimEnd('/');
            if (current == null)
                MessagingCenter.Subscribe<Page, AlertArguments>(typeof(Phone), "Xamarin.SendAlert", (page, args) => current.Alert(args));
            current = this;
            App = new dorvira.App();
            Application.Current = App;
            Settle();
        }

        void Alert(AlertArguments args)
        {
            Console.WriteLine($"ALERT {args.Title}: {args.Message}");
            // On a phone an alert waits for the user's tap. Here it is answered at once with the
            // next queued answer command, or with Accept when none is queued (Cancel for an alert
            // with no Accept), and the result is true only when that answer equals Accept,
            // ignoring case.
            var answer = answers.Count > 0 ? answers.Dequeue() : args.Accept ?? args.Cancel;
            args.SetResult(args.Accept != null && string.Equals(answer, args.Accept, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The page on top: a popup, else a modal page, else the navigation's current page.</summary>
        public Page Top
        {
            get
            {
                if (PopupNavigation.Instance.PopupStack.Count > 0) return PopupNavigation.Instance.PopupStack.Last();
                var modal = App.MainPage.Navigation.ModalStack;
                return Leaf(modal.Count > 0 ? modal.Last() : App.MainPage);
            }
        }

        static Page Leaf(Page page)
        {
            while (page is IPageContainer<Page> container && container.CurrentPage != null) page = container.CurrentPage;
            return page;
        }

        /// <summary>Lets the UI run until idle; a newly shown page gets its Appearing, as on a phone.</summary>
        void Settle()
        {
            Platform.RunUntilIdle();
            for (int i = 0; i < 10 && Top != shown; i++)
            {
                var old = shown;
                shown = Top;
                if (old != null && old.Parent != null && old != shown) old.SendDisappearing();
                for (Element page = shown; page is VisualElement visual; page = page.Parent) visual.IsPlatformEnabled = true;
                shown.SendAppearing();
                Platform.RunUntilIdle();
            }
        }

        /// <summary>Carries out one command line.</summary>
        public void Execute(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) return;
            var parts = line.Split(' ', 2);
            var arg = parts.Length > 1 ? parts[1].Trim() : "";
            try
            {
                switch (parts[0])
                {
                    case "show": Console.Write(Show()); break;
                    case "tab": Tab(arg); break;
                    case "type": Type(arg); break;
                    case "tap": Tap(arg); break;
                    case "pick": Pick(arg); break;
                    case "scan": Scan(arg); break;
                    case "answer": answers.Enqueue(arg); break;
                    case "back": Back(); break;
                    case "wait": Platform.Advance(TimeSpan.FromSeconds(double.Parse(arg, CultureInfo.InvariantCulture))); break;
                    default: Console.WriteLine($"ERROR unknown command: {parts[0]}"); break;
                }
            }
            catch (Exception e) { Platform.ReportError(e); }
            Settle();
        }

        // ----- finding elements -----

        /// <summary>Every element the page names, by its field (x:Name or code-built field).</summary>
        static Dictionary<string, object> Names(Page top)
        {
            var names = new Dictionary<string, object>();
            for (Element page = top; page is Page; page = page.Parent)
            for (var type = page.GetType(); type != null && type != typeof(Page); type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((typeof(Element).IsAssignableFrom(f.FieldType) || f.FieldType == typeof(Span)) && f.GetValue(page) is object value && !names.ContainsKey(f.Name))
                        names[f.Name] = value;
            return names;
        }

        static Dictionary<object, string> ReverseNames(Page page) => Names(page).GroupBy(n => n.Value).ToDictionary(g => g.Key, g => g.First().Key);

        object Find(string name)
        {
            if (Names(Top).TryGetValue(name, out var element)) return element;
            var byText = Descendants(Top).FirstOrDefault(e => e is VisualElement v && v.IsVisible && ((e as Button)?.Text == name || (e as Label)?.Text == name
                || (e as Image)?.Source?.ToString().Replace("Uri: ", "").Replace("File: ", "") == name));
            if (byText != null) return byText;
            throw new InvalidOperationException($"no element named {name} on {Top.GetType().Name}");
        }

        /// <summary>The cells a list shows for its items, built from its template with the item as context.</summary>
        static List<Cell> Rows(ListView list)
        {
            var rows = new List<Cell>();
            if (list.ItemsSource == null) return rows;
            foreach (var item in list.ItemsSource)
            {
                var template = list.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, list) : list.ItemTemplate;
                var cell = template?.CreateContent() as Cell ?? new TextCell { Text = item?.ToString() };
                cell.BindingContext = item;
                cell.Parent = list;
                rows.Add(cell);
            }
            return rows;
        }

        /// <summary>Names registered inside a template's row (x:Name within a DataTemplate).</summary>
        static Dictionary<string, object> RowNames(Cell cell)
        {
            var scope = NameScope.GetNameScope(cell) ?? ((cell as ViewCell)?.View is View view ? NameScope.GetNameScope(view) : null);
            var field = scope?.GetType().GetField("_names", BindingFlags.Instance | BindingFlags.NonPublic);
            return field?.GetValue(scope) is Dictionary<string, object> names ? names : new Dictionary<string, object>();
        }

        static IEnumerable<Element> Children(Element element)
        {
            switch (element)
            {
                case Layout<View> layout: return layout.Children;
                case ContentView view: return view.Content == null ? Enumerable.Empty<Element>() : new[] { view.Content };
                case ScrollView scroll: return scroll.Content == null ? Enumerable.Empty<Element>() : new[] { scroll.Content };
                case ContentPage page: return page.Content == null ? Enumerable.Empty<Element>() : new[] { page.Content };
                case ViewCell cell: return cell.View == null ? Enumerable.Empty<Element>() : new[] { cell.View };
                default: return Enumerable.Empty<Element>();
            }
        }

        static IEnumerable<Element> Descendants(Element element) => Children(element).SelectMany(c => new[] { c }.Concat(Descendants(c)));

        // ----- commands -----

        public string Show()
        {
            var page = Top;
            var names = ReverseNames(page);
            var text = new StringBuilder();
            text.AppendLine($"== {page.Title} ({page.GetType().Name})");
            foreach (var child in Children(page)) Describe(child, names, text, "  ");
            return text.ToString();
        }

        static void Describe(Element element, Dictionary<object, string> names, StringBuilder text, string indent)
        {
            if (element is VisualElement visual && !visual.IsVisible) return;
            names.TryGetValue(element, out var name);
            var label = name == null ? element.GetType().Name : $"{element.GetType().Name} {name}";
            string value = element switch
            {
                Entry entry => $"'{entry.Text}'" + (string.IsNullOrEmpty(entry.Placeholder) ? "" : $" ({entry.Placeholder})") + (entry.IsEnabled ? "" : " [disabled]"),
                Editor editor => $"'{editor.Text}'",
                Label l => l.FormattedText != null ? string.Concat(l.FormattedText.Spans.Select(s => s.Text)) : l.Text,
                Button button => $"[{button.Text}]" + (button.IsEnabled ? "" : " [disabled]"),
                Picker picker => $"{picker.Title}: " + string.Join(" | ", picker.Items) + (picker.SelectedIndex >= 0 ? $" -> {picker.Items[picker.SelectedIndex]}" : ""),
                Image image => image.Source?.ToString(),
                WebView web => (web.Source as UrlWebViewSource)?.Url,
                dorvira.Pantallas.HybridWebView hybrid => hybrid.Uri,
                Plugin.InputKit.Shared.Controls.RadioButton radio => (radio.IsChecked ? "(o) " : "( ) ") + radio.Text,
                XamForms.Controls.Calendar calendar => $"{calendar.MinDate:yyyy-MM-dd}..{calendar.MaxDate:yyyy-MM-dd}" + (calendar.SelectedDate is DateTime d ? $" -> {d:yyyy-MM-dd}" : ""),
                ProgressBar bar => bar.Progress.ToString("0%", CultureInfo.InvariantCulture),
                ActivityIndicator indicator => indicator.IsRunning ? "running" : "",
                _ => null
            };
            bool interesting = name != null || value != null;
            if (interesting) text.AppendLine($"{indent}{label}" + (string.IsNullOrEmpty(value) ? "" : $": {value}"));
            var inner = interesting ? indent + "  " : indent;
            if (element is ListView list)
            {
                var rows = Rows(list);
                for (int i = 0; i < rows.Count; i++)
                {
                    text.AppendLine($"{inner}row {i}:");
                    var rowNames = RowNames(rows[i]).ToDictionary(n => n.Value, n => n.Key);
                    if (rows[i] is TextCell cell) text.AppendLine($"{inner}  {cell.Text}");
                    foreach (var child in Children(rows[i])) Describe(child, rowNames, text, inner + "  ");
                }
            }
            if (element is Map map)
                foreach (var pin in map.Pins) text.AppendLine($"{inner}pin: {pin.Label} ({pin.Position.Latitude.ToString(CultureInfo.InvariantCulture)},{pin.Position.Longitude.ToString(CultureInfo.InvariantCulture)})");
            foreach (var child in Children(element)) Describe(child, names, text, inner);
        }

        void Tab(string title)
        {
            var page = App.MainPage.Navigation.ModalStack.LastOrDefault() ?? App.MainPage;
            var tabbed = (page as NavigationPage)?.CurrentPage as TabbedPage ?? page as TabbedPage ?? throw new InvalidOperationException("no tabs on screen");
            tabbed.CurrentPage = tabbed.Children.First(c => c.Title == title);
        }

        void Type(string arg)
        {
            var parts = arg.Split(' ', 2);
            var input = (InputView)Find(parts[0]);
            Focus(input, true);
            // A keyboard changes the text one character at a time. Here the whole text is set in
            // one step, so TextChanged fires once, between a Focused and an Unfocused.
            input.Text = parts.Length > 1 ? parts[1] : "";
            Focus(input, false);
        }

        static void Focus(VisualElement element, bool focused)
        {
            var key = (BindablePropertyKey)typeof(VisualElement).GetField("IsFocusedPropertyKey", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(null);
            ((IElementController)element).SetValueFromRenderer(key, focused);
        }

        void Tap(string arg)
        {
            var parts = arg.Split(' ');
            object target = null;
            if (parts.Length > 1 && int.TryParse(parts[^1], out var row))
            {
                var name = string.Join(" ", parts.Take(parts.Length - 1));
                var list = Names(Top).TryGetValue(name, out var named0) && named0 is ListView l0 ? l0
                    : Names(Top).Values.OfType<ListView>().First(l => Rows(l).Count > row && RowNames(Rows(l)[row]).ContainsKey(name));
                var cell = Rows(list)[row];
                target = RowNames(cell).TryGetValue(name, out var named) ? named
                    : Descendants(cell).FirstOrDefault(e => e is Button || (e is View v && v.GestureRecognizers.Count > 0));
                TapElement(target);
                return;
            }
            var pin = Names(Top).Values.OfType<Map>().SelectMany(m => m.Pins).FirstOrDefault(p => p.Label == arg);
            // A pin whose label matches gets a marker click, as if the user had tapped it on the
            // map, before any element lookup by name.
            if (pin != null) { pin.SendMarkerClick(); return; }
            TapElement(Find(arg));
        }

        static void TapElement(object target)
        {
            switch (target)
            {
                case Button button: ((IButtonController)button).SendClicked(); break;
                case ImageButton imageButton: ((IButtonController)imageButton).SendClicked(); break;
                case Plugin.InputKit.Shared.Controls.RadioButton radio: radio.SendClicked(); break;
                case InputView input: Focus(input, true); Focus(input, false); break;
                case Span span: SendTaps(span.GestureRecognizers, span.Parent?.Parent as View ?? span.Parent as View); break;
                case View view: SendTaps(view.GestureRecognizers, view); break;
                default: throw new InvalidOperationException("nothing to tap");
            }
        }

        static void SendTaps(IEnumerable<IGestureRecognizer> recognizers, View sender)
        {
            foreach (var tap in recognizers.OfType<TapGestureRecognizer>().ToList()) tap.SendTapped(sender);
        }

        void Pick(string arg)
        {
            var parts = arg.Split(' ', 2);
            var target = Find(parts[0]);
            var item = parts.Length > 1 ? parts[1] : "";
            switch (target)
            {
                case Picker picker:
                    var index = picker.Items.IndexOf(item);
                    // An item that is not in the list is read as an index, e.g. "pick estado 2"
                    // selects the third item.
                    picker.SelectedIndex = index >= 0 ? index : int.Parse(item);
                    break;
                case ListView list:
                    var rows = Rows(list);
                    int row = int.TryParse(item, out var n) ? n : rows.FindIndex(r => Descendants(r).OfType<Label>().Any(l => l.Text == item) || (r as TextCell)?.Text == item);
                    list.NotifyRowTapped(row, rows[row]);
                    break;
                case XamForms.Controls.Calendar calendar:
                    if (!calendar.Select(DateTime.ParseExact(item, "yyyy-MM-dd", CultureInfo.InvariantCulture)))
                        Console.WriteLine($"DISABLED {item}");
                    break;
                default: throw new InvalidOperationException("nothing to pick");
            }
        }

        void Scan(string text)
        {
            var scanner = Top as ZXing.Net.Mobile.Forms.ZXingScannerPage ?? throw new InvalidOperationException("no scanner open");
            scanner.SendScan(text);
        }

        void Back()
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                var popup = PopupNavigation.Instance.PopupStack.Last();
                if (!popup.SendBackButtonPressed()) PopupNavigation.Instance.PopAsync();
                return;
            }
            var modal = App.MainPage.Navigation.ModalStack.LastOrDefault();
            if (modal != null)
            {
                if (!modal.SendBackButtonPressed()) App.MainPage.Navigation.PopModalAsync();
                return;
            }
            if (!App.MainPage.SendBackButtonPressed())
            {
                Console.WriteLine("EXIT");
                // A back press that the root page does not handle ends the process, as leaving the
                // app would on a phone.
                Environment.Exit(0);
            }
        }
    }
}
