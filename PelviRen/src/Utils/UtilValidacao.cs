/*
 * Accepts an email made of alphanumeric runs joined by single '_', '.' or '-', an '@', and an
 * alphabetic ending of at least two letters.
 */
using System.Text.RegularExpressions;

namespace PelviRen.Utils
{
  public static class UtilValidacao
  {
    public static bool IsEmailValido(string email)
    {
      Regex rgx = new Regex(@"^[A-Za-z0-9]+([_\.\-][a-zA-Z0-9]+)*@[A-Za-z0-9]+([\.\-][a-zA-Z0-9]+)*\.([A-Za-z]{2,})$");
      if (rgx.IsMatch(email))
      {
        return true;
      }
      else
      {
        return false;
      }
    }
  }
}
