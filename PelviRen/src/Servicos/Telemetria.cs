/*
 * Sends log data to App Center. Info events go to Analytics with a prefix, and errors go to
 * Crashes when an exception is given and to Analytics when it is enabled, with one property set
 * built once and shared by both. Slow API calls are logged as info events that name the resource
 * found after the matching base endpoint.
 */
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using PelviRen.DadosLocais;
using PelviRen.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Exception = System.Exception;

namespace PelviRen.Servicos
{
  public class Telemetria : ITelemetria
  {
    #region Information  

    public void LogarInfo(string descricao, Dictionary<string, string> props = null)
    {
      Analytics.TrackEvent("[TD-INFO] " + descricao, props);
    }

    public void LogarErro(string descricao, Exception ex = null, Dictionary<string, string> props = null)
    {
      var ExceptionMessage = string.Empty;

      // The timestamp key is added first, so a caller prop with the same key makes Dictionary.Add
      // throw.
      var propsFinal = new Dictionary<string, string>();

      propsFinal.Add("TD.DataHora.Erro", UtilData.DataHoraNowFormatadaParaLog());

      if (props != null)
        props.ToList().ForEach(p => propsFinal.Add(p.Key, p.Value));

      if (ex != null)
      {
        ExceptionMessage = ex.Message;
        propsFinal.Add("TD.Exception.Message", ExceptionMessage);

        var vExceptionInnerMessage = ex.InnerException != null ? ex.InnerException.Message : string.Empty;
        propsFinal.Add("TD.InnerException.Message", vExceptionInnerMessage);

        // The message and inner message are joined with no separator, then the stack trace is
        // appended when present.
        var DescricaoCompletaDoErro = ex.Message + (ex.InnerException != null ? ex.InnerException.Message : string.Empty)
                    + (ex.StackTrace != null ? "  StackTrace : " + ex.StackTrace : string.Empty);
        propsFinal.Add("TD.LogCompletoErro", DescricaoCompletaDoErro);

        Crashes.TrackError(ex, propsFinal);
      }

      // Blocks on the async check; the event carries the same properties that were sent to
      // Crashes.
      if (Analytics.IsEnabledAsync().Result)
      {
        var descricaoErro = new StringBuilder("[TD-ERRO] ");
        descricaoErro.Append(descricao + " ");

        if (!string.IsNullOrEmpty(ExceptionMessage))
        {
          descricaoErro.Append("Exceção: " + ExceptionMessage + " ");
        }
        Analytics.TrackEvent(descricaoErro.ToString(), propsFinal);
      }
    }

    public void VerificarLogarTempoChamadaApi(string uri, string verboHttp, long tempoChamadaEmMilissegundos, string infoAdicional = null)
    {
      try
      {
        // Only calls that take longer than 10 seconds are logged; faster ones return with nothing
        // sent.
        if (tempoChamadaEmMilissegundos > 10000)
        {

          var recursoEncontradoUri = string.Empty;
          // Each base endpoint is tried in order only while nothing has matched, so the first base
          // found in the uri wins; with no match the resource name stays empty.
          recursoEncontradoUri = string.IsNullOrEmpty(recursoEncontradoUri) ? AjustaUriProLog(uri, AppSettings.ENDPOINT_BASE_AUTENTICACAO_OAUTH) : recursoEncontradoUri;
          recursoEncontradoUri = string.IsNullOrEmpty(recursoEncontradoUri) ? AjustaUriProLog(uri, AppSettings.ENDPOINT_BASE_FUNCIONAIS) : recursoEncontradoUri;
          recursoEncontradoUri = string.IsNullOrEmpty(recursoEncontradoUri) ? AjustaUriProLog(uri, AppSettings.ENDPOINT_BASE_REGISTRO_ATIVACAO) : recursoEncontradoUri;
          recursoEncontradoUri = string.IsNullOrEmpty(recursoEncontradoUri) ? AjustaUriProLog(uri, AppSettings.ENDPOINT_BASE_SIMULADOR) : recursoEncontradoUri;


          var dictionary = new Dictionary<string, string>() { };
          var Detalhes = tempoChamadaEmMilissegundos.ToString() + "  " + UtilData.DataHoraNowFormatadaParaLog();
          dictionary.Add("Detalhes", Detalhes);

          infoAdicional = infoAdicional ?? string.Empty;
          LogarInfo("TEMPO > 10s : (" + verboHttp + ") API " + recursoEncontradoUri + " " + infoAdicional, dictionary);

        };
      }
      catch (Exception)
      {
        // Evita quebrar uma telemetria
      }
    }
    /// <summary>
    /// Strips the base and returns the first path segment: base + "/conta/saldo" becomes
    /// "/conta/saldo", which splits into "", "conta" and "saldo" and yields "conta". A remainder
    /// with no slash throws IndexOutOfRangeException, which the caller's catch swallows, so nothing
    /// is logged.
    /// </summary>
    private static string AjustaUriProLog(string uri, string endpointBase)
    {
      string resultado = string.Empty;
      if (uri.Contains(endpointBase))
      {
        resultado = uri.Replace(endpointBase, string.Empty);
        resultado = resultado.Split('/')[1];
      }
      return resultado;
    }
    #endregion

  }
}
