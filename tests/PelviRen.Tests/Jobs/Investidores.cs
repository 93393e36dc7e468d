using System;
using System.Collections.Generic;
using System.Linq;
using Backend;

namespace PelviRen.Tests.Jobs
{
    // Investors made for one test in the back end's state, so what a test buys, schedules or saves
    // leaves the seeded investors (and the other tests) as they were.
    static class Investidores
    {
        static int seguinte = 1;

        public const string Senha = "Teste2026";

        /// <summary>
        /// A new investor at XP (3) and NU (27) with these past purchases; returns the CPF.
        /// </summary>
        public static string Novo(AmbienteFixture ambiente, params (int Instituicao, int Titulo, double Quantidade, DateTime Data)[] compras)
        {
            var e = ambiente.Backend;
            lock (e.Trava)
            {
                var cpf = Cpf(900000000 + seguinte++);
                e.Dados.Investidores.Add(new Investidor
                {
                    Cpf = cpf, Senha = Senha, Nome = "Paulo Teste", Nascimento = new DateTime(1980, 1, 2), Email = "paulo.teste@exemplo.com.br",
                    Celular = "+55 61 99999-0000", NivelGovBr = 3, Instituicoes = new List<int> { 3, 27 }
                });
                foreach (var c in compras)
                    Comprar(e, cpf, c.Instituicao, c.Titulo, c.Quantidade, c.Data, "Realizada");
                return cpf;
            }
        }

        public static Operacao Comprar(Estado e, string cpf, int instituicao, int titulo, double quantidade, DateTime data, string situacao)
        {
            var t = e.Titulo(titulo);
            var preco = Calculos.PrecoEm(t, data, true);
            return e.NovaOperacao(cpf, 1, instituicao, data, new List<ItemOperacao>
            {
                new ItemOperacao { Titulo = t.Cd, Quantidade = quantidade, PrecoUnitario = preco, Valor = Math.Round(quantidade * preco, 2), Taxa = t.TaxaCompra }
            }, situacao);
        }

        static string Cpf(int nove)
        {
            var d = nove.ToString("D9").Select(c => c - '0').ToList();
            for (var n = 9; n <= 10; n++)
            {
                var soma = Enumerable.Range(0, n).Sum(i => d[i] * (n + 1 - i));
                d.Add(soma * 10 % 11 % 10);
            }
            return string.Concat(d);
        }
    }
}
