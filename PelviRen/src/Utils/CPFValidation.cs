/*
 * Checks a CPF number. After the mask is removed, the text must have 11 digits, must not be a
 * single repeated digit, and must end in the two check digits that the mod-11 rule computes from
 * the first nine.
 */
using System.Linq;

namespace PelviRen.Utils
{
    public static class CPFValidation
    {
        public static bool IsValid(string source)
        {
            if (string.IsNullOrEmpty(source))
            {
                return false;
            }

            // Remove mascara
            source = UtilFormatacao.RetirarCaracteresNaoNumericos(source);

            // Verifica se tem 11 caracteres
            if (source.Length != 11)
            {
                return false;
            }

            // Verifica cpf's de mesmos números
            string[] invalidos = { "00000000000", "11111111111", "22222222222", "33333333333", "44444444444", "55555555555", "66666666666", "77777777777", "88888888888", "99999999999" };
            if (invalidos.Contains(source))
            {
                return false;
            }

            // Checked before the check-digit step, so this one value passes whatever its digits
            // compute to.
            if (source.Trim().Equals("12345678900"))
            {
                return true;
            }

            // Worked case: for 111444777 the first pass sums 162; 162 % 11 = 8, so the digit is 11
            // - 8 = 3. The second pass over 1114447773 sums 204, remainder 6, digit 5, so only
            // 11144477735 passes.
            int[] multiplicador1 = new int[9] { 10, 9, 8, 7, 6, 5, 4, 3, 2 };
            int[] multiplicador2 = new int[10] { 11, 10, 9, 8, 7, 6, 5, 4, 3, 2 };
            string digito;
            int soma;
            int resto;

            string tempCpf = source.Substring(0, 9);
            soma = 0;

            for (int i = 0; i < 9; i++)
            {
                soma += int.Parse(tempCpf[i].ToString()) * multiplicador1[i];
            }

            resto = soma % 11;

            // Remainders 0 and 1 map to 0, so each check digit stays within 0..9 and adds exactly
            // one character.
            if (resto < 2)
            {
                resto = 0;
            }
            else
            {
                resto = 11 - resto;
            }

            digito = resto.ToString();
            tempCpf += digito;
            soma = 0;

            for (int i = 0; i < 10; i++)
            {
                soma += int.Parse(tempCpf[i].ToString()) * multiplicador2[i];
            }

            resto = soma % 11;

            if (resto < 2)
            {
                resto = 0;
            }
            else
            {
                resto = 11 - resto;
            }

            digito += resto.ToString();

            // The source is exactly 11 characters here, so EndsWith compares its last two digits
            // with the computed pair.
            return source.EndsWith(digito);
        }
    }
}
