/*
 * Formats a float as rounded, digit-grouped "R$" text using the current culture.
 */
using System;

namespace PelviRen.Tools
{
    public static class NumbersTools
    {
        public static string GetNumber(float number) => $"R$ {Math.Round(number).ToString("N0")}";
    }
}
