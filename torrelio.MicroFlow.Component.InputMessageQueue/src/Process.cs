/*
 * Turns the current input into a new pending workflow process and sends it over NServiceBus to the
 * target owner's endpoint. Execute parses the component's XML settings, picks the owner, and looks
 * up that owner's workflow of the configured kind. It then builds the outgoing process from that
 * workflow's start component, the incoming document and the bag's parameters. Failures are stored
 * on the bag, not thrown.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using NServiceBus;
using torrelio.MicroFlow.Component.InputMessageQueue.Model;
using torrelio.MicroFlow.Core.Manager;
using torrelio.MicroFlow.Model.Config;
using torrelio.MicroFlow.Model.Database;
using torrelio.MicroFlow.Model.Interface;
using torrelio.MicroFlow.Model.Process;
using torrelio.MicroFlow.Util;

namespace torrelio.MicroFlow.Component.InputMessageQueue
{
    public class Process : IComponent
    {
        #region IComponent Members

        [ExcludeFromCodeCoverage]
        public string GetComponentName()
        {
            return "INPUTMESSAGEQUEUE";
        }

        [ExcludeFromCodeCoverage]
        public string GetComponentSample()
        {
            // Template whose element names must match the fields of InputMessageQueueVO so it can
            // be deserialized in Execute.
            string componentData = "<InputMessageQueueVO>\r\n" +
			"\t                    <OwnerId></OwnerId>\r\n" +
			"\t                    <WorkFlowKind></WorkFlowKind>\r\n" +
                    "                    </InputMessageQueueVO>";

            return componentData;
        }

        #endregion IComponent Members

        #region Public Methods

        public void Execute(ComponentBag bag)
        {
            try
            {
                InputMessageQueueVO component = XmlHelper.XmlDeserialize<InputMessageQueueVO>(bag.ComponentConfig.ComponentData.ToString());

                //Create an queue input message
                MicroFlowInputProcess inputMessage = new MicroFlowInputProcess();

                // An OwnerId of 0 falls back to the current input's owner, e.g. OwnerId 0 with
                // input owner 7 sends to owner 7.
                inputMessage.Owner = component.OwnerId == 0 ? bag.InputProcess.Owner : component.OwnerId;
                inputMessage.WorkFlowKind =  component.WorkFlowKind;
                inputMessage.Document = bag.InputProcess.Document;
                inputMessage.Protocol = Guid.NewGuid();
                inputMessage.OwnerConfig = ApplicationManager.Config.GetOwnerById(inputMessage.Owner);

                // If the owner has no workflow of this kind, Find returns null and the next access
                // throws, which the catch records on the bag.
                WorkFlow workflowExec = inputMessage.OwnerConfig.WorkFlows.Find(
                        wf => wf.WorkFlowKind == inputMessage.WorkFlowKind);

                //Create an input message
                MicroFlowProcess inputQueue = new MicroFlowProcess();
                inputQueue.Kind = workflowExec.StartComponentKind;
                inputQueue.WorkFlowKind = workflowExec.WorkFlowKind;
                inputQueue.WorkFlowName = workflowExec.Name;
                inputQueue.Owner = inputMessage.Owner;
                inputQueue.Document = inputMessage.Document;
                inputQueue.InsertDate = DateTime.Now;
                inputQueue.Protocol = inputMessage.Protocol;
                inputQueue.Status = 0; //Pending
                inputQueue.Parameters = bag.Parameters;

                NServiceBus.SendOptions options = new NServiceBus.SendOptions();
                // The new protocol GUID doubles as the bus message id, tying the sent message to
                // the process it carries.
                options.SetMessageId(inputMessage.Protocol.ToString());
                ApplicationManager.GetOwnerEndpoint(inputMessage.OwnerConfig).Send(inputQueue, options);
            }
            catch (Exception exception)
            {
                // Callers must check HasErrors, since no exception leaves this method.
                bag.HasErrors = true;
                bag.Exception = exception;
            }
        }

        #endregion Public Methods 
    }
}
