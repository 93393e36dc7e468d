/*
 * A Prism dialog view model that shows a title and a message taken from the dialog parameters, and
 * closes when its command runs. OnDialogOpened fills the bindable Title and Message properties.
 * CloseDialogCommand raises RequestClose. CanCloseDialog accepts every close request.
 */
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Prism.Services.Dialogs;
using System;
using PelviRen.DadosLocais;
using PelviRen.Servicos;

namespace PelviRen.Features.Utils.Views.ViewModel
{
    public class DialogNotificationViewModel : TDBaseViewModel, IDialogAware
    {
        #region Construtor
        public DialogNotificationViewModel(IPageDialogService pageDialogService, INavigationService navigationService, IDadosSettings dadosSettings, ITelemetria telemetria) : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
            CloseDialogCommand = new DelegateCommand(() =>
            {
                // Passing null sends no result parameters back to whoever opened the dialog.
                RequestClose(null);
            });
        }

        #endregion Construtor

        #region Metodos Publicos

        /// <summary>
        /// Always true, so no close request is ever refused.
        /// </summary>
        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
            Console.WriteLine("The Demo Dialog has been closed...");
            
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            var valores = "Valores recebidos pela view model";
            foreach (var param in parameters)
            {
                valores = valores + $"Key={param.Key} Value:{param.Value}{System.Environment.NewLine}";
            }

            string titulo;
            // If "Title" is missing or blank, the lowercase Portuguese key "titulo" is used
            // instead. For example, Title="  " with titulo="Aviso" shows "Aviso". If "titulo" is
            // also absent, titulo is left at its default by the failed lookup.
            if (!parameters.TryGetValue("Title", out titulo) || string.IsNullOrWhiteSpace(titulo))
            {
                parameters.TryGetValue("titulo", out titulo);
            }
            Title = titulo;

            string texto;
            // The same fallback applies here: a missing or blank "Message" is replaced by the
            // "texto" entry.
            if (!parameters.TryGetValue("Message", out texto) || string.IsNullOrWhiteSpace(texto))
            {
                parameters.TryGetValue("texto", out texto);
            }

            Message = texto;
        }
        #endregion Metodos Publicos

        #region Propriedades
        /// <summary>
        /// The host listens to this event. It is raised only by CloseDialogCommand.
        /// </summary>
        public event Action<IDialogParameters> RequestClose;

        private string _title;

        public string Title
        {
            get
            {
                return _title;
            }

            set
            {
                SetProperty(ref _title, value);
            }
        }

        private string _message;

        public string Message
        {
            get
            {
                return _message;
            }

            set
            {
                SetProperty(ref _message, value);
            }
        }

        public DelegateCommand CloseDialogCommand { get; set; }
        #endregion

    }
}
