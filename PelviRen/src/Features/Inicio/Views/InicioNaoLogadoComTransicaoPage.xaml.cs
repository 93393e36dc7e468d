/*
 * Builds a page from compiled XAML, then sets automation labels on three of its controls, and
 * reports any failure while doing so to App Center before rethrowing it.
 */
using Microsoft.AppCenter.Crashes;
using System;
using PelviRen.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Inicio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InicioNaoLogadoComTransicaoPage : ContentPage
    {
        public InicioNaoLogadoComTransicaoPage()
        {
            try 
            {
                InitializeComponent();
                // This must follow InitializeComponent, which creates the named controls this
                // method uses.
                InitAutomation();
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
                // Rethrowing lets the caller still see the failure after it has been reported.
                throw;
            }
        }

        private void InitAutomation()
        {
            UIElementExtension.SetAutomationProperty(this, btnEntrarTelaInicioNaoLogado, true, "Entrar", "");
            UIElementExtension.SetAutomationProperty(this, btnComoInvestir, true, "Como Investir", "");
            UIElementExtension.SetAutomationProperty(this, imgSobreApp, true, "Sobre, Botão", "");
        }
    }
}
