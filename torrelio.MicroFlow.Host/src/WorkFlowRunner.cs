/*
 * Runs a workflow one step per message. LoadComponents maps component names to IComponent types
 * once; CreateProcess turns an input message into the process for the workflow's start step; Run
 * reads that workflow's step file, runs the component for process.Kind in a ComponentBag and turns
 * the result into StepDispatch entries. The handlers send each entry back to the endpoint, and
 * each one is run again by Run. A result may be nothing (end of branch), one retry of the same
 * input, one process for the error step, or one process per output document and per next step,
 * each built by Forward.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using torrelio.MicroFlow.Core.Manager;
using torrelio.MicroFlow.Logging;
using torrelio.MicroFlow.Model.Config;
using torrelio.MicroFlow.Model.Database;
using torrelio.MicroFlow.Model.Interface;
using torrelio.MicroFlow.Model.Process;
using torrelio.MicroFlow.Util;

namespace torrelio.MicroFlow.Host
{
    /// <summary>
    /// Processo a entregar ao passo process.Kind, apos Delay, na tentativa Attempts.
    /// </summary>
    public class StepDispatch
    {
        public MicroFlowProcess Process { get; set; }

        /// <summary>
        /// Zero means immediate delivery, because Dispatch only sets a delay when it is positive.
        /// </summary>
        public TimeSpan Delay { get; set; }

        /// <summary>
        /// Zero sends no attempts header, so the receiving step starts counting from 0.
        /// </summary>
        public int Attempts { get; set; }
    }

    /// <summary>
    /// Executa um passo de workflow (o componente de Kind process.Kind do workflow do owner) e
    /// devolve os processos que seguem: um por documento de saida e por passo seguinte, a mesma
    /// entrada outra vez quando o componente conta uma nova tentativa, ou o passo de erro.
    /// </summary>
    public class WorkFlowRunner
    {
        /// <summary>
        /// Component name to type, matched case-insensitively against the Name attribute in the
        /// step files.
        /// </summary>
        private readonly Dictionary<string, Type> _components;
        private readonly LogHelper _log = LogManager.GetLog(MicroFlowHost.LogName);

        public WorkFlowRunner(string componentsDirectory)
        {
            _components = LoadComponents(componentsDirectory);
        }

        public ICollection<string> ComponentNames
        {
            get { return _components.Keys; }
        }

        /// <summary>
        /// Componentes (IComponent) dos assemblies da pasta, pelo nome de GetComponentName().
        /// </summary>
        public static Dictionary<string, Type> LoadComponents(string directory)
        {
            var components = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
            foreach (var file in Directory.GetFiles(directory, "*.dll"))
            {
                Type[] types;
                try
                {
                    types = Assembly.LoadFrom(file).GetTypes();
                }
                catch (ReflectionTypeLoadException ex)
                {
                    // Keeps the types that did load from a partly loadable assembly.
                    types = ex.Types.Where(t => t != null).ToArray();
                }
                catch (Exception)
                {
                    // Files that fail to load any other way, such as native DLLs, are skipped.
                    continue;
                }

                // An instance is created only to ask for its name, so each component needs a
                // public parameterless constructor, or the exception stops the scan. When two
                // types report the same name, the later one in file order replaces the earlier.
                foreach (var type in types.Where(t => t.IsClass && !t.IsAbstract && typeof(IComponent).IsAssignableFrom(t)))
                    components[((IComponent)Activator.CreateInstance(type)).GetComponentName()] = type;
            }
            return components;
        }

        /// <summary>
        /// Processo do primeiro passo (StartComponentKind) do workflow pedido pela mensagem.
        /// </summary>
        public MicroFlowProcess CreateProcess(MicroFlowInputProcess input)
        {
            // Falls back to the owner configuration carried in the message when the loaded
            // configuration has no such owner.
            var owner = ApplicationManager.Config.GetOwnerById(input.Owner) ?? input.OwnerConfig;
            if (owner == null)
                throw new InvalidOperationException(string.Format("Owner {0} nao configurado.", input.Owner));
            var workFlow = owner.WorkFlows.Find(w => w.WorkFlowKind == input.WorkFlowKind);
            if (workFlow == null)
                throw new InvalidOperationException(string.Format("Owner {0} sem workflow {1}.", input.Owner, input.WorkFlowKind));

            return new MicroFlowProcess
            {
                Protocol = input.Protocol,
                InsertDate = input.InsertDate,
                Owner = owner.Id,
                OwnerName = owner.Name,
                OwnerDescription = owner.Description,
                WorkFlowKind = workFlow.WorkFlowKind,
                WorkFlowName = workFlow.Name,
                Kind = workFlow.StartComponentKind,
                Document = input.Document,
                Parameters = new List<BagParameter>()
            };
        }

        /// <summary>
        /// Run looks up the owner only in ApplicationManager.Config, with no fallback to the
        /// message.
        /// </summary>
        public List<StepDispatch> Run(MicroFlowProcess process, int attempts)
        {
            var next = new List<StepDispatch>();

            var owner = ApplicationManager.Config.GetOwnerById(process.Owner);
            var workFlow = owner == null ? null : owner.WorkFlows.Find(w => w.WorkFlowKind == process.WorkFlowKind);
            if (workFlow == null)
            {
                _log.Error("[{0}] Owner {1} sem workflow {2}.", process.Protocol, process.Owner, process.WorkFlowKind);
                return next;
            }

            // The step file is read and parsed on every call, so edits to it apply to the next
            // message without a restart.
            var steps = XmlHelper.XmlDeserialize<WorkFlowComponents>(FileHelper.ReadFile(Path.Combine(FileHelper.ConfigDirectory, workFlow.ComponentsFileName)));
            var step = steps.Components.Find(c => c.Kind == process.Kind);
            Type type;
            if (step == null || !_components.TryGetValue(step.Name ?? string.Empty, out type))
            {
                _log.Error("[{0}] Workflow {1}: passo {2} ou seu componente nao encontrado.", process.Protocol, workFlow.Name, process.Kind);
                return next;
            }

            // Parameters is the process's own list when present, so what the component adds there
            // is what Forward copies to the next steps.
            var bag = new ComponentBag
            {
                InputProcess = process,
                ComponentConfig = step,
                Parameters = process.Parameters ?? new List<BagParameter>(),
                LogHelper = LogManager.GetLog(owner.Name),
                DefaultLogMessage = string.Format("[{0}][{1}][{2}-{3}]", process.Protocol, workFlow.Name, step.Kind, step.Name),
                Attempts = attempts
            };

            try
            {
                ((IComponent)Activator.CreateInstance(type)).Execute(bag);
            }
            catch (Exception ex)
            {
                // An exception from the component is handled the same way as a component that sets
                // HasErrors itself.
                bag.HasErrors = true;
                bag.Exception = ex;
            }

            if (bag.HasErrors)
            {
                _log.Error("{0} Erro: {1}", bag.DefaultLogMessage, (object)bag.Exception ?? (bag.OutputProcess ?? process).Document);

                // the component counted a new attempt: the same input runs again, after its TimeSpan
                if (bag.Attempts > attempts && bag.Attempts < step.Attempts)
                {
                    // Example with step Attempts="3": the first run arrives with attempts 0 and
                    // the component sets bag.Attempts to 1, so the input is re-sent with header 1;
                    // the next run sets 2 and is re-sent again; at 3 the check fails and the error
                    // step takes over. A component that never raises bag.Attempts is never
                    // retried.
                    process.Parameters = bag.Parameters;
                    next.Add(new StepDispatch { Process = process, Attempts = bag.Attempts, Delay = TimeSpan.FromSeconds(process.TimeSpan) });
                    return next;
                }

                // OnError 0 means there is no error step, and the branch ends here. The error step
                // receives the component's output document when there is one, otherwise the input
                // document.
                if (step.OnError != 0)
                    next.Add(new StepDispatch { Process = Forward(process, bag, (bag.OutputProcess ?? process).Document, step.OnError) });
                return next;
            }

            var output = bag.OutputProcess;
            if (output == null)
            {
                _log.Info("{0} Sem processo de saida; fim do ramo.", bag.DefaultLogMessage);
                return next;
            }

            // A component that fills Documents fans out one process per document; otherwise its
            // single Document goes on.
            var documents = output.Documents ?? new List<string> { output.Document };
            // Example: Next="2 3" and two output documents give four dispatches, all with the
            // output's delay and no attempts header, so the retry count starts again at the next
            // step.
            foreach (var kind in step.NextKinds())
                foreach (var document in documents)
                    next.Add(new StepDispatch { Process = Forward(process, bag, document, kind), Delay = TimeSpan.FromSeconds(output.TimeSpan) });

            // An empty or missing Next ends the workflow after a successful step.
            if (next.Count == 0)
                _log.Info("{0} Fim do workflow.", bag.DefaultLogMessage);
            return next;
        }

        /// <summary>
        /// Os componentes devolvem um processo so com o documento: os dados do processo (owner,
        /// protocolo, workflow, parametros) seguem da entrada.
        /// </summary>
        private static MicroFlowProcess Forward(MicroFlowProcess input, ComponentBag bag, string document, int kind)
        {
            // Of the component's output only the document, and the delay already read by Run, go
            // on; Status and the process identity come from the input. Each branch gets its own
            // Parameters list, but the list copy is shallow, so the BagParameter objects
            // themselves are shared between branches.
            return new MicroFlowProcess
            {
                Protocol = input.Protocol,
                InsertDate = input.InsertDate,
                Owner = input.Owner,
                OwnerName = input.OwnerName,
                OwnerDescription = input.OwnerDescription,
                WorkFlowKind = input.WorkFlowKind,
                WorkFlowName = input.WorkFlowName,
                Status = input.Status,
                Kind = kind,
                Document = document,
                Parameters = new List<BagParameter>(bag.Parameters ?? new List<BagParameter>())
            };
        }
    }
}
