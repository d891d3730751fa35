// Stand-in for Xamarin.Forms.Platform.Android's AppCompat Platform and its renderers: hosts the root page and modals, marks
// elements as rendered and creates their [ExportRenderer] renderers, lays pages out at the screen size, sends
// Appearing/Disappearing, shows DisplayAlert/DisplayActionSheet until they are answered, and routes the back button.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Android.StandIn
{
    /// <summary>An alert or action sheet a page shows; it stays open until someone presses one of its buttons.</summary>
    public sealed class Alert
    {
        internal Alert(Page page, string title, string message, string cancel, IEnumerable<string> buttons, Action<string> press)
        {
            Page = page; Title = title; Message = message; Cancel = cancel; Press = press;
            Buttons = buttons.Where(b => b != null).ToList();
        }

        public Page Page { get; }
        public string Title { get; }
        public string Message { get; }
        public IReadOnlyList<string> Buttons { get; }
        internal string Cancel { get; }
        internal Action<string> Press { get; }
        public override string ToString() => $"{Title}: {Message} [{string.Join("] [", Buttons)}]";
    }

    public sealed class PageHost : INavigation, IDisposable
    {
        readonly Application _app;
        readonly Launch _launch;
        readonly List<Page> _modals = new List<Page>();
        readonly List<Alert> _alerts = new List<Alert>();
        readonly HashSet<Element> _containers = new HashSet<Element>();
        readonly ConcurrentDictionary<Element, IVisualElementRenderer> _renderers = new ConcurrentDictionary<Element, IVisualElementRenderer>();

        public PageHost(Application app, Launch launch)
        {
            _app = app;
            _launch = launch;
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (p, a) =>
                Open(p, new Alert(p, a.Title, a.Message, a.Cancel, new[] { a.Accept, a.Cancel }, b => a.SetResult(b != null && b == a.Accept))));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (p, a) =>
                Open(p, new Alert(p, a.Title, null, a.Cancel, new[] { a.Destruction }.Concat(a.Buttons).Append(a.Cancel), a.SetResult)));
            launch.Ui.WaitingOnUser = () => Alerts.Count;
            app.DescendantAdded += (s, e) => Enable(e.Element, deep: false);   // raised for every element added below the app
            app.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(Application.MainPage)) SetRoot(app.MainPage); };
            SetRoot(app.MainPage);
        }

        public void Dispose()
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
        }

        public Page Root { get; private set; }
        public bool Resumed { get; private set; }

        /// <summary>The page on top: the last modal, else MainPage.</summary>
        public Page CurrentPage { get { lock (_modals) return _modals.Count > 0 ? _modals[_modals.Count - 1] : Root; } }

        /// <summary>The alerts open now, oldest first.</summary>
        public IReadOnlyList<Alert> Alerts { get { lock (_alerts) return _alerts.ToList(); } }

        /// <summary>The renderer created for an element shown, if an [ExportRenderer] registration covers its type.</summary>
        public IVisualElementRenderer RendererOf(Element element) => _renderers.TryGetValue(element, out var r) ? r : null;

        bool Owns(Element e) { while (e != null && !(e is Application)) e = e.Parent; return e == _app; }   // as Android's PageIsInThisContext

        void Open(Page page, Alert alert)
        {
            if (Owns(page))
                lock (_alerts) _alerts.Add(alert);
        }

        /// <summary>Presses a button of an open alert; the code awaiting the alert continues on the UI context.</summary>
        public void Answer(Alert alert, string button)
        {
            lock (_alerts)
                if (!_alerts.Remove(alert))
                    throw new InvalidOperationException("The alert is not open: " + alert);
            _launch.Ui.Run(() => alert.Press(button));
        }

        public void Resume() { Resumed = true; Appear(CurrentPage); }
        public void Pause() => Resumed = false;
        void Appear(Page p) => _launch.Ui.Run(() => p?.SendAppearing());
        void Disappear(Page p) => _launch.Ui.Run(() => p?.SendDisappearing());

        /// <summary>
        /// The hardware back button: an open alert is cancelled; else the top page handles it (a modal page pops itself, a
        /// NavigationPage pops). Returns false when nothing handled it, and the activity then finishes.
        /// </summary>
        public bool SendBackButtonPressed()
        {
            var alert = Alerts.LastOrDefault();
            if (alert != null)
            {
                Answer(alert, alert.Cancel);
                return true;
            }
            return _launch.Ui.Run(() => CurrentPage?.SendBackButtonPressed() ?? false);
        }

        /// <summary>Lays every shown page out again at the screen size (after a rotation).</summary>
        public void Relayout()
        {
            foreach (var page in new[] { Root }.Concat(ModalStack))
                _launch.Ui.Run(() => page.Layout(new Rectangle(Point.Zero, _launch.ScreenSize)));
        }

        void SetRoot(Page page)
        {
            if (page == null || page == Root)
                return;
            var old = CurrentPage;
            lock (_modals) _modals.Clear();
            Root = page;
            Show(page, old);
            _app.NavigationProxy.Inner = this;   // from now on Navigation.* of every page ends here (queued pushes are replayed)
        }

        void Show(Page page, Page old)
        {
            Enable(page);
            _launch.Ui.Run(() => page.Layout(new Rectangle(Point.Zero, _launch.ScreenSize)));
            Disappear(old);
            if (Resumed)
                Appear(page);
        }

        // what renderers do: mark each element as rendered (else layout and DisplayAlert wait for it), create the registered
        // renderer (on the UI context, as Android does while laying out), and follow page switches of page containers
        void Enable(Element e, bool deep = true)
        {
            if (e is VisualElement ve)
            {
                ve.IsPlatformEnabled = true;
                if (Forms.RendererTypeFor(ve.GetType()) is Type type && !_renderers.ContainsKey(ve))
                    _launch.Ui.Post(_ => _renderers.GetOrAdd(ve, v => CreateRenderer(type, (VisualElement)v)), null);
            }
            if (e is IPageContainer<Page> && _containers.Add(e))   // NavigationPage, TabbedPage, CarouselPage
            {
                e.PropertyChanging += (s, a) => { if (a.PropertyName == "CurrentPage") Disappear(((IPageContainer<Page>)s).CurrentPage); };
                e.PropertyChanged += (s, a) => { if (a.PropertyName == "CurrentPage") { ((Page)s).ForceLayout(); if (Resumed) Appear(((IPageContainer<Page>)s).CurrentPage); } };
            }
            if (deep)
                foreach (var child in e.LogicalChildren)
                    Enable(child);
        }

        // as Android's Platform.CreateRenderer: the constructor taking a Context if there is one, else the parameterless one
        IVisualElementRenderer CreateRenderer(Type type, VisualElement element)
        {
            var withContext = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(Android.Content.Context) }, null);
            var renderer = (IVisualElementRenderer)(withContext != null ? withContext.Invoke(new object[] { _launch.Activity }) : Activator.CreateInstance(type, true));
            renderer.SetElement(element);
            return renderer;
        }

        // INavigation as Android's platform implements it: only modals are global, the rest needs a NavigationPage
        public IReadOnlyList<Page> ModalStack { get { lock (_modals) return _modals.ToList(); } }
        public IReadOnlyList<Page> NavigationStack => new List<Page>();
        public Task PushModalAsync(Page modal) => PushModalAsync(modal, true);
        public Task PushModalAsync(Page modal, bool animated)
        {
            var old = CurrentPage;
            lock (_modals) _modals.Add(modal);
            Show(modal, old);
            return Task.CompletedTask;
        }
        public Task<Page> PopModalAsync() => PopModalAsync(true);
        public Task<Page> PopModalAsync(bool animated)
        {
            Page modal;
            lock (_modals)
            {
                modal = _modals[_modals.Count - 1];
                _modals.RemoveAt(_modals.Count - 1);
            }
            Disappear(modal);
            if (Resumed)
                Appear(CurrentPage);
            return Task.FromResult(modal);
        }
        static Exception NotGlobal(string what) => new InvalidOperationException(what + " is not supported globally on Android, please use a NavigationPage.");
        public Task PushAsync(Page page) => throw NotGlobal("PushAsync");
        public Task PushAsync(Page page, bool animated) => throw NotGlobal("PushAsync");
        public Task<Page> PopAsync() => throw NotGlobal("PopAsync");
        public Task<Page> PopAsync(bool animated) => throw NotGlobal("PopAsync");
        public Task PopToRootAsync() => throw NotGlobal("PopToRootAsync");
        public Task PopToRootAsync(bool animated) => throw NotGlobal("PopToRootAsync");
        public void InsertPageBefore(Page page, Page before) => throw NotGlobal("InsertPageBefore");
        public void RemovePage(Page page) => throw NotGlobal("RemovePage");
    }
}
