/*
 * Two Prism DelegateCommand subclasses, one plain and one generic, that drop any execution
 * arriving less than one second after the last run. Each instance keeps its own timestamp, so
 * throttling is per command and not shared.
 */
using Prism.Commands;
using System;

namespace PelviRen.Commando
{
    public class TDCommand : DelegateCommand
    {
        readonly TimeSpan intervaloExecucao = new TimeSpan(0, 0, 1);
        /// <summary>
        /// Starts at DateTime.MinValue, so the first call always runs.
        /// </summary>
        DateTime timestampUltimaExecucao;

        public TDCommand(Action executeMethod) : base(executeMethod) { }

        public TDCommand(Action executeMethod, Func<bool> canExecute) : base(executeMethod, canExecute) { }

        protected override void Execute(object parameter)
        {
            DateTime agora = DateTime.Now;
            TimeSpan span = agora - timestampUltimaExecucao;
            // If a run started at 10:00:00.0, a call at 10:00:00.6 (span 0.6 s) is ignored, while
            // one at 10:00:01.2 runs.
            if (span < intervaloExecucao)
                return;

            base.Execute(parameter);

            // Stored only after base.Execute returns; it is the time taken before the run, so the
            // window counts from the start of the last run.
            timestampUltimaExecucao = agora;
        }
    }

    public class TDCommand<T> : DelegateCommand<T>
    {
        readonly TimeSpan intervaloExecucao = new TimeSpan(0, 0, 1);
        DateTime timestampUltimaExecucao;

        public TDCommand(Action<T> executeMethod) : base(executeMethod) { }

        protected override void Execute(object parameter)
        {
            DateTime agora = DateTime.Now;
            TimeSpan span = agora - timestampUltimaExecucao;
            if (span < intervaloExecucao)
                return;

            base.Execute(parameter);

            timestampUltimaExecucao = agora;
        }
    }
}
