/*
 * Declares an empty class whose only member is a parameterless constructor.
 */
using Prism.Navigation;
using Prism.Services;
using PelviRen.DadosLocais;
using PelviRen.Servicos;

namespace PelviRen.Features.Simulador.Views.ViewModel
{
    class SimuladorBaseViewModel
    {
        public SimuladorBaseViewModel()
        {
        }
    }
}
