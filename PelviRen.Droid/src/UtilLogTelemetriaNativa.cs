/*
 * Composes error details from an exception. The inner exception's message, when present, is
 * appended to the message with no separator, then the stack trace is added after a label. A null
 * exception leaves the text empty.
 */
using Plugin.CurrentActivity;
using System;

namespace PelviRen.Droid
{
    public static class UtilLogTelemetriaNativa
    {
        public static void LogaExcecao(string mensagem, Exception ex)
        {
            string logaDetalhesErro = string.Empty;
            if (ex != null)
            {
                logaDetalhesErro += ex.Message + (ex.InnerException != null ? ex.InnerException.Message : string.Empty);

                logaDetalhesErro += ex.StackTrace != null ? "  StackTrace : " + ex.StackTrace : string.Empty;
            }


        }
    }
}
