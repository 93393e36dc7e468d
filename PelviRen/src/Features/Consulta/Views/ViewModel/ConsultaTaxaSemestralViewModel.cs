/*
 * Backs a screen that looks up semestral rates for a chosen year, semester and financial
 * institution. The constructor fills the pickers and selects the first entry of each. Institutions
 * are the signed-in user's own, behind a leading "Todas" entry. Semesters are 1 and 2, and years
 * are the current one plus the four before it. The command builds a filter from the three
 * selections, clears earlier results and refills Taxas from the use case, setting HasTaxas to
 * match. A message subscription is added on arrival and removed on leaving.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Features.Consulta.Domain;
using PelviRen.Models;
using PelviRen.Servicos;

namespace PelviRen.Features.Consulta.Views.ViewModel
{
	public class ConsultaTaxaSemestralViewModel : TDBaseViewModel, INavigatedAware
	{
		private readonly IDadosSessao _dadosSessao;
		private readonly IGetTaxasSemestraisUseCase _getTaxasSemestraisUseCase;
		private bool _isLogado;
		private bool _hasTaxas;
		private AnoModel _ano;
		private SemestreModel _semestre;
		private ObservableCollection<AnoModel> _anos;
		private ObservableCollection<SemestreModel> _semestres;
		private InstituicaoFinanceira _instituicao;
		private ObservableCollection<InstituicaoFinanceira> _instituicoes;
		private ObservableCollection<TaxaSemestral> _taxas;

		public ConsultaTaxaSemestralViewModel(INavigationService navigationService,
											  IPageDialogService pageDialogService,
											  ITelemetria telemetria,
											  IDadosSettings dadosSettings,
											  IDadosSessao dadosSessao,
											  IGetTaxasSemestraisUseCase getTaxasSemestraisUseCase)
											  : base(navigationService, pageDialogService, telemetria, dadosSettings)
		{
			// Replaced further down by the first entry of Anos, which holds the same current year.
			_ano = new AnoModel(DateTime.Today.Year);
			_dadosSessao = dadosSessao;
			_getTaxasSemestraisUseCase = getTaxasSemestraisUseCase;

			// Must run after _dadosSessao is assigned, because the IsLogado check reads the
			// session. When the user is not signed in or has no institutions, Instituicoes stays
			// null.
			CarregarListaInstituicoesFinanceirasUsuario();

			Semestres = new ObservableCollection<SemestreModel>
			{
				new SemestreModel(1),
				new SemestreModel(2)
			};
			// The first semester is picked by default, so a lookup without picking one still has a
			// semester.
			_semestre = _semestres.First();

			Anos = new ObservableCollection<AnoModel>();
			// Counts down from the current year Y while above Y - 5, giving five entries Y, Y-1,
			// Y-2, Y-3, Y-4, newest first.
			for (var ano = DateTime.Today.Year; ano > DateTime.Today.Year - 5; ano--)
				_anos.Add(new AnoModel(ano));
			// The year picker shows the default only when it is the list's own entry.
			_ano = _anos.First();

			Taxas = new ObservableCollection<TaxaSemestral>();

			_hasTaxas = false;
		}

		public string Title => "Taxas Semestrais";

		public AnoModel Ano
		{
			get => _ano;
			set => SetProperty(ref _ano, value);
		}

		public SemestreModel Semestre
		{
			get => _semestre;
			set => SetProperty(ref _semestre, value);
		}

		public InstituicaoFinanceira Instituicao
		{
			get => _instituicao;
			set => SetProperty(ref _instituicao, value);
		}

		public ObservableCollection<AnoModel> Anos
		{
			get => _anos;
			set => SetProperty(ref _anos, value);
		}

		public ObservableCollection<SemestreModel> Semestres
		{
			get => _semestres;
			set => SetProperty(ref _semestres, value);
		}

		public ObservableCollection<InstituicaoFinanceira> Instituicoes
		{
			get => _instituicoes;
			set => SetProperty(ref _instituicoes, value);
		}

		public ObservableCollection<TaxaSemestral> Taxas
		{
			get => _taxas;
			set
			{
				SetProperty(ref _taxas, value);
				// HasTaxas reads its own field, so this only notifies bindings; its value changes
				// through the HasTaxas setter.
				RaisePropertyChanged(nameof(HasTaxas));
			}
		}

		public bool HasTaxas
		{
			get => _hasTaxas;
			set => SetProperty(ref _hasTaxas, value);
		}

		public bool IsLogado
		{
			// Reads the session on every access rather than the backing field.
			get => _dadosSessao.IsLogado();
			set => SetProperty(ref _isLogado, value);
		}

		public TDCommand ConsultarTaxasSemestrais
		{
			// Each read of the property builds a new command wrapping the handler.
			get => new TDCommand(async () => await ConsultarTaxasSemestrais_Handler());
		}

		private async Task ConsultarTaxasSemestrais_Handler()
		{
			await doAsync(async () =>
			{
				// Ano and Semestre get defaults in the constructor. Instituicao is set only in
				// OnNavigatedTo, when institutions exist, so it must have been picked by now.
				var filtro = new FiltroConsultaTaxaSemestral
				{
					Ano = Ano.Ano,
					Semestre = Semestre.SemestreId,
					Participante = Instituicao.Codigo
				};

				// Results are cleared before the request, so an empty answer or an exception from
				// the use case leaves the list empty with HasTaxas false.
				Taxas.Clear();
				HasTaxas = false;

				var response = await _getTaxasSemestraisUseCase.GetTaxasSemestrais(filtro);
				// A null list and an empty list both show the alert and return early, leaving
				// HasTaxas false.
				if (response.Taxas == null || response.Taxas.Any() == false)
				{
					await _pageDialogService.DisplayAlertAsync("DrataDex",
															   "Não há taxas com base no parâmetros selecionados.",
															   "OK");
					return;
				}

				response.Taxas.ForEach(Taxas.Add);

				HasTaxas = true;
			});
		}

		private void CarregarListaInstituicoesFinanceirasUsuario()
		{
			if (IsLogado == false)
				return;

			var usuario = _dadosSessao.ObterUsuarioLogado();

			if (usuario.ListaInstituicaoFinanceira == null || usuario.ListaInstituicaoFinanceira.Any() == false)
				return;

			if (Instituicoes == null)
				Instituicoes = new ObservableCollection<InstituicaoFinanceira>();

			// The entry with code 0 and name "Todas" goes to index 0, ahead of the user's
			// institutions, which follow sorted by Nome.
			Instituicoes.Insert(0, new InstituicaoFinanceira
			{
				Codigo = 0,
				Nome = "Todas"
			});

			usuario.ListaInstituicaoFinanceira.OrderBy(x => x.Nome).ForEach(Instituicoes.Add);
		}

		public void OnNavigatedFrom(INavigationParameters parameters)
		{
			MessagingCenter.Unsubscribe<FiltroConsultaTaxaSemestral>(this, "ExecutarConsultaTaxaSemestral");
		}

		public void OnNavigatedTo(INavigationParameters parameters)
		{
			// "Todas" comes first whenever the list exists; without institutions nothing is picked.
			if (Instituicoes?.Count > 1)
				Instituicao = Instituicoes.First();

			// The handler is registered under this view model as subscriber; OnNavigatedFrom
			// removes it using the same message name.
			MessagingCenter.Subscribe<FiltroConsultaTaxaSemestral>(this, "ExecutarConsultaTaxaSemestral", filtro =>
			{
			});
		}

		public class SemestreModel
		{
			public SemestreModel(int semestreId)
			{
				SemestreId = semestreId;
			}

			public int SemestreId { get; set; }

			/// <summary>
			/// For SemestreId 2 this yields "2º semestre".
			/// </summary>
			public string SemestreFormatado => string.Format("{0}º semestre", SemestreId);
		}

		public class AnoModel
		{
			public AnoModel(int ano)
			{
				Ano = ano;
			}

			public int Ano { get; private set; }
		}
	}
}
