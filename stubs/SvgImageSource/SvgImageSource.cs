// Stand-in for Xamarin.Forms.Svg (assembly SvgImageSource, class Xamarin.Forms.Svg.SvgImageSource),
// written from the app's callers: App.xaml.cs calls RegisterAssembly(); XAML and code-behind set
// Source (an .svg file embedded in the app, matched by the end of its resource name), Width, Height
// and Color. The source keeps these values; nothing is rendered.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Xamarin.Forms.Svg
{
    public class SvgImageSource : ImageSource
    {
        private static readonly List<Assembly> assemblies = new List<Assembly>();

        /// <summary>
        /// Assemblies whose embedded .svg resources may be named by Source.
        /// </summary>
        public static IReadOnlyList<Assembly> Assemblies => assemblies;

        /// <summary>
        /// Records the assembly holding the .svg resources; without an argument, the calling one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RegisterAssembly(Assembly assembly = null)
        {
            assembly = assembly ?? Assembly.GetCallingAssembly();
            lock (assemblies)
            {
                if (!assemblies.Contains(assembly))
                {
                    assemblies.Add(assembly);
                }
            }
        }

        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(string), typeof(SvgImageSource), null,
                propertyChanged: (b, o, n) => ((SvgImageSource)b).OnSourceChanged());

        public static readonly BindableProperty WidthProperty =
            BindableProperty.Create(nameof(Width), typeof(double), typeof(SvgImageSource), 0d);

        public static readonly BindableProperty HeightProperty =
            BindableProperty.Create(nameof(Height), typeof(double), typeof(SvgImageSource), 0d);

        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(SvgImageSource), Color.Default);

        /// <summary>
        /// File name of the .svg, e.g. "iconHelp.svg".
        /// </summary>
        public string Source
        {
            get => (string)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public double Width
        {
            get => (double)GetValue(WidthProperty);
            set => SetValue(WidthProperty, value);
        }

        public double Height
        {
            get => (double)GetValue(HeightProperty);
            set => SetValue(HeightProperty, value);
        }

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public override bool IsEmpty => string.IsNullOrEmpty(Source);

        public override string ToString() => Source ?? string.Empty;
    }
}
