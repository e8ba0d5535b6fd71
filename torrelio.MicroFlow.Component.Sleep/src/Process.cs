/*
 * Component named SLEEP that passes the input process's Document through unchanged and sets the
 * output process's TimeSpan to the configured number of seconds.
 */
namespace torrelio.MicroFlow.Component.Sleep
{
	using torrelio.MicroFlow.Component.Sleep.Model;
	using torrelio.MicroFlow.Model.Interface;
	using torrelio.MicroFlow.Model.Process;
	using torrelio.MicroFlow.Util;

	public class Process : IComponent
	{
		public string GetComponentName()
		{
			return "SLEEP";
		}

		public string GetComponentSample()
		{
			return
@"<SleepVO>
	<Seconds>Determina em quantos segundos o proximo componente será postergado</Seconds>
</SleepVO>
";
		}

		public void Execute(ComponentBag bag)
		{
			// ComponentData is parsed as SleepVO XML, the same shape that GetComponentSample
			// returns.
			var processConfigVO = XmlHelper.XmlDeserialize<SleepVO>(bag.ComponentConfig.ComponentData.ToString());

			// Seconds is copied into TimeSpan as is, with no conversion to other units.
			bag.OutputProcess = new torrelio.MicroFlow.Model.Database.MicroFlowProcess
			{
				Document = bag.InputProcess.Document,
				TimeSpan = processConfigVO.Seconds
			};
		}
	}
}
