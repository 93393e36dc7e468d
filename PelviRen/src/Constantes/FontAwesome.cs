namespace PelviRen.Constantes
{
    public static class FontAwesome
    {

        public const string FALogin = "d";

        public const string FAInicio = "z";

        public const string FAInvestir = "c";

        public const string FAResgatar = "e";

        public const string FAExtrato = "\uE250";

        public const string FASonhos = "g";

        public const string FACriarSonhos = "\uE001";

        public const string FAMeusDados = "\uE232";

        public const string FASimulador = "\uE255";

        public const string FAConsultas = "a";

        public const string FAFaleConosco = "\uE077";

        public const string FASair = "D";

        /// <summary>
        /// FAInformacao, FAMercadoSuspenso and FAInfo all hold "|", so they render the same glyph,
        /// and changing one leaves the others as they are.
        /// </summary>
        public const string FAInformacao = "|";

        public const string FATitulos = "b";

        public const string FAOrientadorVirtual = "q";

        /// <summary>
        /// Holds the same "b" as FATitulos, so both show the same glyph; editing either constant
        /// does not affect the other.
        /// </summary>
        public const string FACotacoes = "b";

        public const string FAAlterarSenha = "f";

        public const string FASearch = "l";

        public const string FAVoltar = "\uE0C1";

        public const string FAProximo = "\uE0C2";

        public const string FAGrafico = "\uE023";

        public const string FACarrinho = "\uE258";

        public const string FACaraTriste = "\uE0A5";

        public const string FACaraSorrindo = "\uE0A4";

        public const string FAExclamacao = "\uE00F";

        public const string FAMercadoAberto = "~";
        public const string FAMercadoSuspenso = "|";
        public const string FAMercadoFechado = "^";

        public const string FAAgendamento = "x";

        public const string FAEntrar = "\uE113";

        public const string FAInfo = "|";

        public const string FAMercadoIndisponivel = "`";

        public const string FAUnchecked = "G";

        public const string FAChecked = "H";

        public const string FAExpandir = "\uE00A";

        public const string FANavegar = "\uE002";

        public const string FAFiltrar = "\uE048";

        public const string FAExcluir = "A";

        public const string FAEditar = ",";

        public const string FACheckboxMarcado = ".";

        public const string FACheckboxDesmarcado = "\uE02C";

        public const string FAEstrela = "o";

        public const string FAExpandirGrafico = "\uE046";

        public const string FAEmail = "\uE071";

        public const string FACurtir = "\uE02A";
        public const string FAIndique = "\uE045";

        public const string FATaxaSemestral = "\uE064";

        public const string FACirculoFechado = "\uE095";
        public const string FACirculoAberto = "\uE099";


    }
}
