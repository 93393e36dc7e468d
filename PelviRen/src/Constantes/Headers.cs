/*
 * Holds one header name and value pair as two const strings.
 */
namespace PelviRen.Constantes
{
    public static class Headers
    {
        public const string GovBrHeaderName = "Id";
        public const string GovBrHeaderValue = "GOV";
    }
}
