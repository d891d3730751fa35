// Stand-in for the parts of Xamarin.Forms.Platform.Android (and Xamarin.Forms.Maps.Android) the GARDEVIK head uses:
// Forms.Init, ExportRenderer, FormsMaps.Init, FormsAppCompatActivity, ViewRenderer and PickerRenderer.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Android.Content;
using Android.OS;
using Android.StandIn;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        static readonly MethodInfo Register = typeof(DependencyService).GetMethods().Single(m => m.Name == "Register" && m.GetGenericArguments().Length == 2);
        static Dictionary<Type, Type> _renderers = new Dictionary<Type, Type>();

        [Obsolete("Context is obsolete as of version 2.5. Please use a local context instead.")]
        public static Context Context { get; private set; }
        public static bool IsInitialized { get; private set; }

        [MethodImpl(MethodImplOptions.NoInlining)]   // GetCallingAssembly must see the head
        public static void Init(Context activity, Bundle bundle) => Init(activity, bundle, Assembly.GetCallingAssembly());

        /// <summary>Like Android's Forms.Init, every call (a new activity) sets the platform up again.</summary>
        public static void Init(Context activity, Bundle bundle, Assembly resourceAssembly)
        {
            Context = activity;
            Device.PlatformServices = new PlatformServices(activity.Launch);
            Device.Info = new Info(activity.Launch);
            Device.SetIdiom(activity.Resources.Configuration.SmallestScreenWidthDp >= 600 ? TargetIdiom.Tablet : TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();

            // DependencyService scans the loaded assemblies only once, at its first use, so the head may be missed: register
            // its [assembly: Dependency] types per interface (this also replaces a cached miss). Renderers are looked up here too.
            var head = new[] { resourceAssembly, activity.GetType().Assembly }.Distinct().SelectMany(a => a.GetCustomAttributesData()).ToList();
            foreach (var impl in head.Where(d => d.AttributeType == typeof(DependencyAttribute)).Select(d => (Type)d.ConstructorArguments[0].Value))
                foreach (var itf in impl.GetInterfaces())
                    Register.MakeGenericMethod(itf, impl).Invoke(null, null);
            _renderers = new Dictionary<Type, Type>();
            foreach (var d in head.Where(d => d.AttributeType == typeof(ExportRendererAttribute)))
                _renderers[(Type)d.ConstructorArguments[0].Value] = (Type)d.ConstructorArguments[1].Value;
            IsInitialized = true;
        }

        /// <summary>The renderer registered for an element type or its nearest registered base type, as the Registrar finds it.</summary>
        internal static Type RendererTypeFor(Type elementType)
        {
            for (var t = elementType; t != null; t = t.BaseType)
                if (_renderers.TryGetValue(t, out var renderer))
                    return renderer;
            return null;
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
    }
}

namespace Xamarin
{
    public static class FormsMaps
    {
        public static bool IsInitialized { get; private set; }
        public static void Init(Android.App.Activity activity, Bundle bundle) => IsInitialized = true;   // nothing draws maps here
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        /// <summary>
        /// TabLayoutResource and ToolbarResource are only stored in this stub; Xamarin.Forms
        /// inflates these layouts for the tab bar and toolbar.
        /// </summary>
        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }
        /// <summary>The Forms application (not Activity.Application, which is Android's).</summary>
        public Application FormsApplication { get; private set; }
        public PageHost Host { get; private set; }
        bool _created;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            _created = true;
            Application.ClearCurrent();
        }

        protected void LoadApplication(Application application)
        {
            if (!_created)
                throw new InvalidOperationException("Activity OnCreate was not called prior to loading the application. Did you forget a base.OnCreate call?");
            if (!Forms.IsInitialized)
                throw new InvalidOperationException("Call Forms.Init (Activity, Bundle) before this");
            FormsApplication = application ?? throw new ArgumentNullException(nameof(application));
            Application.SetCurrentApplication(application);
            Host?.Dispose();
            Host = new PageHost(application, Launch);
        }

        protected override void OnStart() => FormsApplication?.SendStart();
        protected override void OnResume() => Host?.Resume();
        protected override void OnPause() => Host?.Pause();
        protected override void OnStop() => FormsApplication?.SendSleep();
        protected override void OnDestroy() => Host?.Dispose();

        /// <summary>The page on top gets the back button first; if it does not handle it, Android finishes the activity.</summary>
        public override void OnBackPressed()
        {
            if (Host == null || !Host.SendBackButtonPressed())
                base.OnBackPressed();
        }
    }

    public interface IVisualElementRenderer
    {
        VisualElement Element { get; }
        void SetElement(VisualElement element);
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement) { OldElement = oldElement; NewElement = newElement; }
        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public abstract class ViewRenderer<TView, TNativeView> : global::Android.Views.View, IVisualElementRenderer
        where TView : View where TNativeView : global::Android.Views.View
    {
        protected ViewRenderer(Context context) : base(context) { }
        [Obsolete("This constructor is obsolete as of version 2.5. Please use ViewRenderer(Context) instead.")]
        protected ViewRenderer() : base(Forms.Context) { }

        public TView Element { get; private set; }
        VisualElement IVisualElementRenderer.Element => Element;
        public TNativeView Control { get; private set; }

        protected virtual TNativeView CreateNativeControl() => null;
        protected void SetNativeControl(TNativeView control) => Control = control;

        void IVisualElementRenderer.SetElement(VisualElement element) => SetElement((TView)element);
        /// <summary>
        /// Only stores the element and raises OnElementChanged; this stub has no
        /// OnElementPropertyChanged, so later property changes of the element never reach the
        /// renderer, unlike Xamarin.Forms.
        /// </summary>
        public void SetElement(TView element)
        {
            var old = Element;
            Element = element;
            OnElementChanged(new ElementChangedEventArgs<TView>(old, element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e) { }
    }

    public class PickerRenderer : ViewRenderer<Picker, global::Android.Widget.EditText>
    {
        public PickerRenderer(Context context) : base(context) { }
        [Obsolete("This constructor is obsolete as of version 2.5. Please use PickerRenderer(Context) instead.")]
        public PickerRenderer() { }

        protected override global::Android.Widget.EditText CreateNativeControl() => new global::Android.Widget.EditText(Context);

        /// <summary>
        /// Only creates an empty EditText: no picker text or title is shown and a tap opens no
        /// choice dialog, all of which Xamarin.Forms' PickerRenderer does.
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            if (e.NewElement != null && Control == null)
                SetNativeControl(CreateNativeControl());
        }
    }
}
