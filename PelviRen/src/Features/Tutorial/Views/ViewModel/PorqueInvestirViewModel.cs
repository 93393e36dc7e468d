/*
 * Feeds a carousel whose items are themselves DataTemplates. Each of the five templates builds one
 * CarouselPqInv slide view. The nested selector returns each item as its own template, so the
 * control renders the slides in collection order.
 */
using Prism.Navigation;
using Prism.Services;
using System.Collections.ObjectModel;
using PelviRen.DadosLocais;
using PelviRen.Features.Tutorial.Views.CarouselPorqueInvestir;
using PelviRen.Servicos;
using Xamarin.Forms;

namespace PelviRen.Features.Tutorial.Views.ViewModel
{
    public class PorqueInvestirViewModel : TDBaseViewModel
    {
        #region PROPRIEDADES

        public ObservableCollection<DataTemplate> CarouselItems { get; set; }
        public DataTemplate CarouselTemplateSeletor { get; set; }

        #endregion

        #region CONSTRUTORES

        public PorqueInvestirViewModel(INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDadosSettings dadosSettings,
            ITelemetria telemetria) : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
            // List order is slide order. Each factory lambda creates a new view whenever the
            // carousel instantiates that template.
            CarouselItems = new ObservableCollection<DataTemplate>() {
                    new DataTemplate(() => new CarouselPqInvSeguranca()),
                    new DataTemplate(() => new CarouselPqInvRentabilidade()),
                    new DataTemplate(() => new CarouselPqInvAcessivel()),
                    new DataTemplate(() => new CarouselPqInvFlexibilidade()),
                    new DataTemplate(() => new CarouselPqInvComodidade()),
        };
            // Pairs with CarouselItems: since the items are templates rather than data, this
            // selector is what turns each item into its rendered view.
            CarouselTemplateSeletor = new ItemTemplateSeletor();
        }
        #endregion

        private class ItemTemplateSeletor : DataTemplateSelector
        {
            protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
            {
                // The item is used directly as the template. An item that is not a DataTemplate
                // yields null.
                return item as DataTemplate;
            }
        }
    }
}
