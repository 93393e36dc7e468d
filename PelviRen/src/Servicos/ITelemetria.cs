/*
 * Logging contract: info and error entries with optional string properties, plus reporting an API
 * call's URI, verb and duration in milliseconds.
 */
using System;
using System.Collections.Generic;

namespace PelviRen.Servicos
{
    public interface ITelemetria
    {
        void LogarInfo(string descricao, Dictionary<string, string> props = null);

        void LogarErro(string descricao, Exception ex = null, Dictionary<string, string> props = null);

        void VerificarLogarTempoChamadaApi(string uri, string verboHttp, long tempoChamadaEmMilissegundos, string infoAdicional = null);
    }
}
