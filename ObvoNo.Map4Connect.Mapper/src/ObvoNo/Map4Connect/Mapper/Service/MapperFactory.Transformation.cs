using System;
using System.Text;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Others;

namespace ObvoNo.Map4Connect.Mapper.Service
{
	public partial class MapperFactory
	{
		/// <summary>
		/// Builds the target document from the extracted input values: XML layouts through
		/// ProcessXmlElements, text layouts through ProcessTextElements. An exception marks the
		/// mapping as failed and returns what was built so far.
		/// </summary>
		private StringBuilder ExecuteMapper()
		{
			var targetDocument = new StringBuilder();

			try
			{
				targetDocument = InitializeMappingProperties();

				if (IsXmlLayout(_currentMapper.TargetLayout))
				{
					targetDocument = ProcessXmlElements(null, targetDocument);
				}
				else if (IsTextLayout(_currentMapper.TargetLayout))
				{
					targetDocument = ProcessTextElements(_currentMapper.TargetElements, targetDocument);
				}
			}
			catch (Exception ex)
			{
				_mapperContext.IsErrorOccurred = true;

				_mapperContext.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.Undefined,
					"Ocorreu um erro durante o processamento do mapeamento. Mensagem: '{0}'", ex.Message);

				_logManager.LogExceptionMapper(_currentMapper, ex);
			}

			return targetDocument;
		}
	}
}
