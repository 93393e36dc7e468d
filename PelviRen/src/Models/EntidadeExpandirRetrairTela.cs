/*
 * Bindable base for expandable cards. Both setters go through SetProperty, which raises
 * PropertyChanged only when the value actually changes.
 */
using Prism.Mvvm;

namespace PelviRen.Models
{
    public class EntidadeExpandirRetrairTela : BindableBase
    {
        private string _textoExpandirRetrairCard;
        private bool _isCardExpandido;

        public string TextoExpandirRetrairCard { get => _textoExpandirRetrairCard; set => SetProperty(ref _textoExpandirRetrairCard, value); }
        public bool IsCardExpandido { get => _isCardExpandido; set => SetProperty(ref _isCardExpandido, value); }
    }
}
