using System;

namespace lorlaTra.Client.Interface.Model.Failures
{
    public class FailureVO
    {
        /// <summary>
        /// The defaults are three attempts spaced 30000 ms (30 s) apart. The log interval is 180000
        /// ms, which equals 3 minutes.
        /// </summary>
        public FailureVO()
        {
            AttemptsNumber = 3;
            TimeBetweenAttemps = 30000;
            // This constructor overload takes milliseconds as its last argument, and values above
            // 999 carry over into minutes.
            TimeBetweenLogs = new TimeSpan(0, 0, 0, 0, 180000);
            IsContainsError = true;
            CompletedAttempts = 0;
            IsFirstAttempt = true;
            // Uses local time. Compare it only with DateTime.Now, not with UTC values.
            LastSignalShipped = DateTime.Now;
            IsFirstSignal = true;
        }

        /// <summary>
        /// Propriedade de número de tentativas.
        /// </summary>
        public int AttemptsNumber { get; set; }

        /// <summary>
        /// Propriedade de tempo em milesegundos de intervalo de número de tentativas.
        /// </summary>
        public int TimeBetweenAttemps { get; set; }

        /// <summary>
        /// Propriedade de tempo em TimeSpan de intervalo de gravação em log.
        /// </summary>
        public TimeSpan TimeBetweenLogs { get; set; }

        /// <summary>
        /// Propriedade que verifica se houve erro.
        /// </summary>
        public bool IsContainsError { get; set; }

        /// <summary>
        /// Propriedade de quantidade de tentativas realizadas.
        /// </summary>
        public int CompletedAttempts { get; set; }

        /// <summary>
        /// Propriedade que verifica se é a primeira vez que esta sendo executado determinado método.
        /// </summary>
        public bool IsFirstAttempt { get; set; }

        /// <summary>
        /// Última data da sinalização.
        /// </summary>
        public DateTime LastSignalShipped { get; set; }

        /// <summary>
        /// Dados relacionados a falha.
        /// </summary>
        public object[] Data { get; set; }

        /// <summary>
        /// Indica que é a primeira sinalização e que nunca foi gerado erro.
        /// </summary>
        public bool IsFirstSignal { get; set; }

    }
}
