using System;

namespace PelviRen.Utils
{
    // Falhas levantadas pelos use cases e pela conexão e tratadas por tipo em
    // TDBaseViewModel.doAsync; cada tipo leva a uma mensagem ou navegação própria.

    /// <summary>Sessão expirada (401 com usuário logado).</summary>
    public class UnauthorizedException : Exception
    {
    }

    /// <summary>Acesso negado (403).</summary>
    public class ForbiddenException : Exception
    {
    }

    /// <summary>O back end recusou o client id do aplicativo.</summary>
    public class ClientIdException : Exception
    {
    }

    /// <summary>Token das APIs públicas expirado ou recusado.</summary>
    public class TokenApiException : Exception
    {
    }

    public class SemConexaoException : Exception
    {
    }

    /// <summary>Falha de comunicação sem tratamento próprio; a mensagem descreve a falha.</summary>
    public class HttpNaoTratadoException : Exception
    {
        public HttpNaoTratadoException(string message) : base(message)
        {
        }
    }

    /// <summary>Falha a mostrar ao usuário; a mensagem é o texto do alerta.</summary>
    public class AlertaDialogException : Exception
    {
        public AlertaDialogException(string message) : base(message)
        {
        }
    }

    public class SenhaErradaException : Exception
    {
    }

    public class ErroPagTesouroException : Exception
    {
    }

    public class SistemaEmManutencaoException : Exception
    {
    }

    /// <summary>A pinagem do certificado falhou: o aplicativo precisa ser atualizado.</summary>
    public class VersaoDesatualizadaException : Exception
    {
        public VersaoDesatualizadaException(string message) : base(message)
        {
        }
    }
}
