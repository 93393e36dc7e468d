/*
 * View model for a page where the user picks a year and a month. The constructor fills the month
 * list and a newest-first list of the last twenty years. Choosing a year should run
 * AtualizaListaMesesCommand, which rebuilds the months and drops months after the current one in
 * the current year. Applying the filter joins year and month into one string and sends it back as
 * the "anoMesSelecionado" navigation parameter.
 */
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Models;
using PelviRen.Servicos;

namespace PelviRen.Features.Extrato.Views.ViewModel
{
    public class SelecaoAnoMesViewModel : TDBaseViewModel, INavigatedAware
    {
        public ItemSelecaoAnoMes ItemSelecaoAnoMes { get; set; }

        public class AnoModel
        {
            public AnoModel(int ano)
            {
                this.Ano = ano;
            }

            public int Ano { get; private set; }
        }

        public class MesModel
        {
            public MesModel(string mesId, string mesDescricao)
            {
                this.MesId = mesId;
                this.MesDescricao = mesDescricao;
            }

            public String MesId { get; set; }

            public String MesDescricao { get; set; }
        }

        AnoModel _ano;
        public AnoModel Ano
        {
            get
            {
                return _ano;
            }
            set
            {
                SetProperty(ref _ano, value);
            }
        }

        MesModel _mes;
        public MesModel Mes
        {
            get
            {
                return _mes;
            }
            set
            {
                SetProperty(ref _mes, value);
            }
        }

        ObservableCollection<AnoModel> _anos;

        public ObservableCollection<AnoModel> Anos
        {
            get
            {
                return _anos;
            }
            set
            {
                SetProperty(ref _anos, value);
            }
        }

        ObservableCollection<MesModel> _meses;

        public ObservableCollection<MesModel> Meses
        {
            get
            {
                return _meses;
            }
            set
            {
                SetProperty(ref _meses, value);
            }
        }

        /// <summary>
        /// These expression-bodied properties build a new TDCommand each time they are read, so a
        /// binding gets a fresh instance on every read.
        /// </summary>
        public TDCommand AplicarFiltroCommand => new TDCommand(async () => await ExecuteAplicarFiltro());

        public TDCommand LimparFiltroCommand => new TDCommand(() => ExecuteLimparFiltro());

        public TDCommand AtualizaListaMesesCommand => new TDCommand(() => MontaListaMeses());

        public SelecaoAnoMesViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDadosSettings dadosSettings, ITelemetria telemetria) : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
            Meses = new ObservableCollection<MesModel>();
            // Ano is still null here, so all twelve months are kept.
            MontaListaMeses();

            Anos = new ObservableCollection<AnoModel>();
            int AnoAtual = DateTime.Today.Year;

            //Na lista de anos, retorna os ultimos 20 anos para o usuario selecionar
            while (AnoAtual > DateTime.Today.Year - 20)
            {
                // Adding through the field is enough because the ObservableCollection raises its
                // own change events.
                _anos.Add(new AnoModel(AnoAtual));
                AnoAtual--;
            }
        }

        /// <summary>
        /// Se for o ano atual, retira da lista os meses posteriores ao mes atual
        /// </summary>
        public void MontaListaMeses()
        {
            // The list is cleared and rebuilt on every call, so trimming for one year never
            // carries over to another year.
            Meses.Clear();

            ObservableCollection<MesModel> ListaMeses = new ObservableCollection<MesModel>();

            Meses.Add(new MesModel("01", "Janeiro"));
            Meses.Add(new MesModel("02", "Fevereiro"));
            Meses.Add(new MesModel("03", "Março"));
            Meses.Add(new MesModel("04", "Abril"));
            Meses.Add(new MesModel("05", "Maio"));
            Meses.Add(new MesModel("06", "Junho"));
            Meses.Add(new MesModel("07", "Julho"));
            Meses.Add(new MesModel("08", "Agosto"));
            Meses.Add(new MesModel("09", "Setembro"));
            Meses.Add(new MesModel("10", "Outubro"));
            Meses.Add(new MesModel("11", "Novembro"));
            Meses.Add(new MesModel("12", "Dezembro"));

            if (Ano != null)
            {
                if (DateTime.Now.Year == Ano.Ano)
                {
                    int MesAtual = DateTime.Now.Month;

                    // The loop runs 12 - MesAtual times and always removes index MesAtual, because
                    // each removal shifts the later months down. For example, MesAtual = 3 gives
                    // nine removals at index 3, which leaves January to March. In December the
                    // loop does not run.
                    for (int i = MesAtual; i < 12;  i++)
                    {
                        Meses.RemoveAt(MesAtual);
                    }
                }
            }
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            // This flag is added only when the page is left by going back, so the page being
            // returned to can read it.
            if (parameters.GetNavigationMode() == NavigationMode.Back)
            {
                parameters.Add("naoRecarregarInstituicoesFinanceiras", true);
            }
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
        }

        private async Task ExecuteAplicarFiltro()
        {
            if (CamposPreenchidos())
            {
                // MesId is always two digits, so year Y with MesId "03" gives "Y03".
                ItemSelecaoAnoMes = new ItemSelecaoAnoMes { Valor = Ano.Ano.ToString() + Mes.MesId };

                // If the value is not accepted as year-month, the method ends silently, without
                // navigating or showing an alert.
                if (ItemSelecaoAnoMes.IsAnoMes)
                {
                    var parameters = new NavigationParameters();
                    parameters.Add("anoMesSelecionado", ItemSelecaoAnoMes.Valor);

                    // Going back returns the chosen value to the previous page instead of opening
                    // a new page.
                    await _navigationService.GoBackAsync(parameters);
                }
            }
            else {
                // This alert appears only when the year or the month is still unset.
                await _pageDialogService.DisplayAlertAsync("DrataDex", "Verifique se o filtro foi preenchido corretamente.", "OK");
            }
        }

        private bool CamposPreenchidos()
        {
            // Both a year and a month must be chosen before the filter can be applied.
            if (Ano == null || Mes == null)
            {
                return false;
            }
            
            return true;
        }

        private void ExecuteLimparFiltro()
        {
            // Only the selections are reset. Meses stays as it was last built.
            Ano = null;
            Mes = null;
        }
    }
}
