using System;

namespace JalvaTec.REINF.Monitoramento.Infra.Structs
{
    /// <summary>
    /// Holds either the failure or the result of an operation, so errors come back without being thrown.
    /// </summary>
    public struct Try<TFailure, TSuccess> where TFailure : Exception
    {
        public TFailure Failure { get; }
        public TSuccess Result { get; }
        public bool IsFailure { get; }

        private Try(TFailure failure, TSuccess result, bool isFailure)
        {
            Failure = failure;
            Result = result;
            IsFailure = isFailure;
        }

        public static implicit operator Try<TFailure, TSuccess>(TFailure failure) => new Try<TFailure, TSuccess>(failure, default(TSuccess), true);

        public static implicit operator Try<TFailure, TSuccess>(TSuccess result) => new Try<TFailure, TSuccess>(null, result, false);
    }
}
