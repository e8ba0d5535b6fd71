/*
 * Parses a heartbeat step's XML configuration and sends, through Heartbeat.Instance, either a
 * counter or a message with a matching severity for the input document. It then passes that same
 * document on as the step's output. Any failure is recorded on the bag instead of being thrown.
 */
using torrelio.HB;
using torrelio.HB.Core.Model;
using torrelio.MicroFlow.Component.HeartbeatComponent.Model;
using torrelio.MicroFlow.Model.Interface;
using torrelio.MicroFlow.Model.Process;
using torrelio.MicroFlow.Util;
using System;

namespace torrelio.MicroFlow.Component.HeartbeatComponent
{
    public class Process : IComponent
    {
        public string GetComponentName()
        {
            return "HEARTBEAT";
        }

        /// <summary>
        /// The sample lists each numeric code the MessageType element accepts, from 1 to 5, with a
        /// description of what each one sends.
        /// </summary>
        public string GetComponentSample()
        {
            var sample = "<HeartbeatVO>" +
                         "<MessageType>1 = Enviar contabilização | 2 = Enviar mensagem com criticidade 'Baixa' | " +
                         " 3 = Enviar mensagem com criticidade 'Normal' |  4 = Enviar mensagem com criticidade 'Alta' |  " +
                         "5 = Enviar mensagem com criticidade 'Máxima'</MessageType>" +
                         "</HeartbeatVO>";

            return sample.ToString();
        }


        public void Execute(ComponentBag bag)
        {
            try
            {
                var vo = XmlHelper.XmlDeserialize<HeartbeatVO>(bag.ComponentConfig.ComponentData.ToString());


                // A MessageType that matches no case, such as 0, sends nothing, but the document
                // is still passed on below.
                switch (vo.MessageType)
                {
                    case MessageType.Counter:
                        Heartbeat.Instance.SendCounter(bag.InputProcess.Document);
                        break;
                    case MessageType.Low:
                        Heartbeat.Instance.SendMessage(bag.InputProcess.Document, MessageSeverity.Low);
                        break;
                    case MessageType.Normal:
                        Heartbeat.Instance.SendMessage(bag.InputProcess.Document, MessageSeverity.Normal);
                        break;
                    case MessageType.High:
                        Heartbeat.Instance.SendMessage(bag.InputProcess.Document, MessageSeverity.High);
                        break;
                    case MessageType.Critical:
                        Heartbeat.Instance.SendMessage(bag.InputProcess.Document, MessageSeverity.Critical);
                        break;
                }


                // The output is a new process object that is given the input document, so the next
                // step receives the document this step was given.
                bag.OutputProcess = new torrelio.MicroFlow.Model.Database.MicroFlowProcess();
                bag.OutputProcess.Document = bag.InputProcess.Document;
            }
            catch (Exception ex)
            {
                // Parsing and sending failures both end here; a failure that happens before the
                // output is built leaves the output unset.
                bag.HasErrors = true;
                bag.Exception = ex;
            }
        }
    }
}
