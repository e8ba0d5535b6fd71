using System.Collections.Generic;
using System.Threading.Tasks;
using NServiceBus;
using torrelio.MicroFlow.Model.Database;

namespace torrelio.MicroFlow.Host
{
    /// <summary>
    /// Documento enviado pelo WebService (Send): inicia o workflow do owner no primeiro passo.
    /// </summary>
    public class MicroFlowInputProcessHandler : IHandleMessages<MicroFlowInputProcess>
    {
        public Task Handle(MicroFlowInputProcess message, IMessageHandlerContext context)
        {
            var runner = MicroFlowHost.Current.Runner;
            return MicroFlowProcessHandler.Dispatch(runner.Run(runner.CreateProcess(message), 0), context);
        }
    }

    /// <summary>
    /// Processo num passo do workflow (de INPUTMESSAGEQUEUE ou de um passo anterior): executa o
    /// componente e envia os processos seguintes a esta mesma fila.
    /// </summary>
    public class MicroFlowProcessHandler : IHandleMessages<MicroFlowProcess>
    {
        public Task Handle(MicroFlowProcess message, IMessageHandlerContext context)
        {
            string attempts;
            context.MessageHeaders.TryGetValue(MicroFlowHost.AttemptsHeader, out attempts);
            return Dispatch(MicroFlowHost.Current.Runner.Run(message, attempts == null ? 0 : int.Parse(attempts)), context);
        }

        internal static async Task Dispatch(List<StepDispatch> dispatches, IMessageHandlerContext context)
        {
            foreach (var dispatch in dispatches)
            {
                var options = new SendOptions();
                options.RouteToThisEndpoint();
                if (dispatch.Delay > System.TimeSpan.Zero)
                    options.DelayDeliveryWith(dispatch.Delay);
                if (dispatch.Attempts > 0)
                    options.SetHeader(MicroFlowHost.AttemptsHeader, dispatch.Attempts.ToString());
                await context.Send(dispatch.Process, options).ConfigureAwait(false);
            }
        }
    }
}
