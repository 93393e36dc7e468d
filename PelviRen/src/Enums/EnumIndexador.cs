namespace PelviRen.Enums
{
    /// <summary>
    /// Indexer codes of the bonds (see Models.Indexador). LFT_RendaMais is not a service code: it
    /// stands for Selic and Renda+ positions shown as one entry.
    /// </summary>
    public enum EnumIndexador
    {
        RendaMais = 11,
        Selic = 17,
        LFT_RendaMais = 1711
    }

    public static class EnumIndexadorExtension
    {
        public static string ObtemNomePadrao(this EnumIndexador indexador)
        {
            switch (indexador)
            {
                case EnumIndexador.Selic: return "SELIC";
                case EnumIndexador.RendaMais: return "RENDA+";
                case EnumIndexador.LFT_RendaMais: return "SELIC E RENDA+";
                default: return string.Empty;
            }
        }
    }
}
