/*
 * Reusable view that exposes a title string and a numeric progress value as bindable properties,
 * so a page can set or bind both from XAML; its content comes from compiled markup loaded in the
 * constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Cadastro.Tutorial.CustomRenderers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomTutorialTitulo : ContentView
    {
        /// <summary>
        /// Defaults to an empty string rather than null, so Titulo reads "" until set.
        /// </summary>
        public static readonly BindableProperty TituloProperty = BindableProperty.Create(nameof(Titulo), typeof(string), typeof(CustomTutorialTitulo), defaultValue: string.Empty);
        /// <summary>
        /// Defaults to 0; no range is enforced here.
        /// </summary>
        public static readonly BindableProperty ProgressoProperty = BindableProperty.Create(nameof(Progresso), typeof(double), typeof(CustomTutorialTitulo), defaultValue: default(double));
        
        public string Titulo
        {
            get => (string)GetValue(TituloProperty);
            set => SetValue(TituloProperty, value);
        }
        
        public double Progresso
        {
            get => (double)GetValue(ProgressoProperty);
            set => SetValue(ProgressoProperty, value);
        }
        
        public CustomTutorialTitulo()
        {
            // Builds the markup-defined children, so it must run before anything touches them.
            InitializeComponent();
        }
    }
}
