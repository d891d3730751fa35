// Stand-in for the device's screen and the user's finger, used by the launcher and the tests: reads what the page shown
// displays (texts, tappable things, open alerts) and taps, presses back, answers alerts, picks, scans and rotates.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using ZXing.Net.Mobile.Forms;

namespace Android.StandIn
{
    public sealed class Screen
    {
        public Screen(Launch launch) { Launch = launch; }

        public Launch Launch { get; }
        public PageHost Host => Launch.Activity.Host;
        public bool Finished => Launch.Ended;
        /// <summary>Exceptions that escaped UI work; on Android each would have crashed the app.</summary>
        public IReadOnlyCollection<Exception> Errors => Launch.Ui.Errors;
        public IReadOnlyList<Alert> Alerts => Host?.Alerts ?? new List<Alert>();

        /// <summary>The page shown: the top modal or MainPage, and inside a NavigationPage or TabbedPage its current page.</summary>
        public Page Page
        {
            get
            {
                var page = Host?.CurrentPage;
                while (page is IPageContainer<Page> container && container.CurrentPage != null)
                    page = container.CurrentPage;
                return page;
            }
        }

        /// <summary>Waits until the UI has nothing left to do (or only waits for an open alert to be answered).</summary>
        public Task WhenIdle(TimeSpan? timeout = null) => Launch.Ui.WhenIdle(timeout);

        /// <summary>Every element of type T on the page shown, visible or not (e.g. the map or the scanner view).</summary>
        public IReadOnlyList<T> FindAll<T>() => Launch.Ui.Run(() => Tree(Page, visibleOnly: false).OfType<T>().ToList());

        /// <summary>The texts the page shows, in tree order (labels, buttons, entries, pickers).</summary>
        public IReadOnlyList<string> Texts => Launch.Ui.Run(() => TextsIn(Page));

        /// <summary>
        /// What can be tapped on the page shown, in tree order: enabled visible buttons, pickers and views with a tap gesture.
        /// What lies inside a tappable view is part of it (the app repeats the same command on the views inside a tile).
        /// </summary>
        public IReadOnlyList<VisualElement> Tappables => Launch.Ui.Run(() =>
        {
            var found = new List<VisualElement>();
            void Walk(Element e)
            {
                if (e == null || e is VisualElement v && !v.IsVisible)
                    return;
                if (e is Button || e is Picker || e is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                {
                    if (((VisualElement)e).IsEnabled)
                        found.Add((VisualElement)e);
                    return;
                }
                foreach (var child in e.LogicalChildren.ToList())
                    Walk(child);
            }
            Walk(Page);
            return found;
        });

        /// <summary>How a tappable thing reads: its type and the texts inside it (or its image file or ClassId).</summary>
        public string Caption(VisualElement element) => Launch.Ui.Run(() =>
        {
            var texts = TextsIn(element);
            var images = Tree(element, true).OfType<Image>().Select(i => ImageName(i.Source)).Where(f => f != null).ToList();
            var caption = texts.Count > 0 ? string.Join(" / ", texts) : images.Count > 0 ? string.Join(" / ", images) : element.ClassId ?? element.AutomationId ?? "";
            return element is Picker p ? $"Picker '{caption}' (pick 1-{p.Items.Count}: {string.Join(", ", p.Items)})" : $"{element.GetType().Name} '{caption}'";
        });

        /// <summary>The page type, its texts, the numbered tappable things and the open alerts, as the launcher prints them.</summary>
        public string Describe()
        {
            var text = new StringBuilder($"=== {Page?.GetType().FullName ?? "(no page)"}  [{Launch.ScreenSize.Width}x{Launch.ScreenSize.Height} {Launch.Orientation}]\n");
            text.Append("texts: ").AppendLine(string.Join(" | ", Texts.Select(t => $"'{t}'")));
            var tappables = Tappables;
            for (var i = 0; i < tappables.Count; i++)
                text.AppendLine($"  {i + 1}. {Caption(tappables[i])}");
            foreach (var alert in Alerts)
                text.AppendLine($"ALERT '{alert.Title}': {alert.Message}  buttons: {string.Join(" ", alert.Buttons.Select(b => $"[{b}]"))}");
            return text.ToString();
        }

        /// <summary>Runs an action on the UI context, as the user's finger would, and waits until the UI is idle.</summary>
        public Task Run(Action action)
        {
            Launch.Ui.Run(action);
            return WhenIdle();
        }

        /// <summary>Taps the tappable thing with this number (1-based, as Describe lists them).</summary>
        public Task Tap(int number)
        {
            var tappables = Tappables;
            if (number < 1 || number > tappables.Count)
                throw new ArgumentOutOfRangeException(nameof(number), $"There are {tappables.Count} tappable things");
            return Tap(tappables[number - 1]);
        }

        /// <summary>Taps the first tappable thing showing this text (exactly, else as a part), ignoring case.</summary>
        public Task Tap(string text)
        {
            var captions = Tappables.Select(e => (e, texts: Launch.Ui.Run(() => TextsIn(e)))).ToList();
            var target = captions.FirstOrDefault(c => c.texts.Any(t => t.Equals(text, StringComparison.OrdinalIgnoreCase))).e
                ?? captions.FirstOrDefault(c => c.texts.Any(t => t.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)).e
                ?? throw new ArgumentException($"Nothing tappable shows '{text}'");
            return Tap(target);
        }

        /// <summary>Taps an element: a button is clicked, a view's tap gestures run their command and Tapped handlers.</summary>
        public Task Tap(VisualElement element)
        {
            CheckNoAlert();
            if (element is Picker picker)
                throw new InvalidOperationException($"A picker opens its list of items: pick one of 1-{picker.Items.Count}");
            return Run(() =>
            {
                if (element is Button button)
                    button.SendClicked();
                else if (element is View view)
                    foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                        tap.SendTapped(view);
            });
        }

        /// <summary>Chooses item number <paramref name="item"/> (1-based) in the first picker on the page.</summary>
        public Task Pick(int item) => Pick(Tappables.OfType<Picker>().FirstOrDefault() ?? throw new InvalidOperationException("No picker on the page"), item);

        public Task Pick(Picker picker, int item)
        {
            if (item < 1 || item > picker.Items.Count)
                throw new ArgumentOutOfRangeException(nameof(item), $"The picker has {picker.Items.Count} items");
            CheckNoAlert();
            return Run(() => picker.SelectedIndex = item - 1);
        }

        // an open alert covers the page: touches do not reach it
        void CheckNoAlert()
        {
            if (Alerts.Count > 0)
                throw new InvalidOperationException("An alert is open: answer it first");
        }

        /// <summary>The hardware back button.</summary>
        public Task Back() => Run(Launch.Activity.OnBackPressed);

        /// <summary>Presses the button with this text (ignoring case) in the newest open alert that has it.</summary>
        public Task Answer(string button)
        {
            foreach (var alert in Alerts.Reverse())
                if (alert.Buttons.FirstOrDefault(b => b.Equals(button, StringComparison.OrdinalIgnoreCase)) is string pressed)
                {
                    Host.Answer(alert, pressed);
                    return WhenIdle();
                }
            throw new ArgumentException($"No open alert has a button '{button}'");
        }

        /// <summary>The camera reads a code: it is delivered to the scanner view on the page.</summary>
        public Task Scan(string code)
        {
            var scanner = FindAll<ZXingScannerView>().FirstOrDefault() ?? throw new InvalidOperationException("No scanner view on the page");
            if (!scanner.IsScanning || !scanner.IsAnalyzing)
                throw new InvalidOperationException("The scanner view is not scanning");
            return Run(() => scanner.Deliver(code));
        }

        /// <summary>Turns the device a quarter turn (see Launch.Rotate).</summary>
        public Task Rotate()
        {
            Launch.Rotate();
            return WhenIdle();
        }

        static IEnumerable<Element> Tree(Element element, bool visibleOnly)
        {
            if (element == null || visibleOnly && element is VisualElement v && !v.IsVisible)
                yield break;
            yield return element;
            foreach (var child in element.LogicalChildren.ToList())
                foreach (var e in Tree(child, visibleOnly))
                    yield return e;
        }

        // the picture's file name, as its renderer would load it (an asset stream is a file of the Assets folder)
        static string ImageName(ImageSource source) => source switch
        {
            FileImageSource file => Path.GetFileName(file.File),
            UriImageSource uri => Path.GetFileName(uri.Uri.AbsolutePath),
            StreamImageSource stream when stream.Stream?.Invoke(CancellationToken.None).Result is FileStream asset => AssetName(asset),
            _ => null
        };

        // each load opens its own stream, so the one opened for the name is closed again
        static string AssetName(FileStream asset)
        {
            using (asset)
                return Path.GetFileName(asset.Name);
        }

        static List<string> TextsIn(Element element) => Tree(element, true).Select(e => e switch
        {
            Label l => l.FormattedText?.ToString() ?? l.Text,
            Button b => b.Text,
            Entry en => string.IsNullOrEmpty(en.Text) ? en.Placeholder : en.Text,
            Editor ed => ed.Text,
            Picker p => p.SelectedIndex >= 0 ? p.Items[p.SelectedIndex] : p.Title,
            _ => null
        }).Where(t => !string.IsNullOrWhiteSpace(t)).ToList();
    }
}
