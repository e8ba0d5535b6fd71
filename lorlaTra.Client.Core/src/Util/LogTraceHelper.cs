/*
 * Writes trace log entries keyed by a value extracted from each processed document. LogTrace loads
 * the trace configuration named by the data, extracts the key by regular expressions over the file
 * identifier or by configured mappers over the contents, then passes a stage-specific message and
 * the key to LogHelper.Trace. A missing configuration or key is logged as an error instead;
 * exceptions raised during extraction or writing are caught and logged.
 */
using lorlaTra.Client.Core.Controller.Logger;
using lorlaTra.Client.Interface.Model.LogTrace;
using lorlaTra.Client.Interface.Model.Output;
using ObvoNo.Map4Connect.API;
using ObvoNo.Map4Connect.Interface.ValueObject.API;
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace lorlaTra.Client.Core.Util
{
	public static class LogTraceHelper
	{
		public static void LogTrace(LogTraceData logTraceData, LogTraceEnum logTraceEnum, string messageLog = null, int kind = -1)
		{
			// Tracing disabled for this data means no configuration lookup at all.
			if (!logTraceData.IsLogTrace) return;

			var logTraceConfig = ConnectorApplicationManager.Instance.GetLogTraceConfiguration(logTraceData.LogTraceIdentifier);

			if (logTraceConfig == null)
			{
				LogHelper.Error("Não foi possível carregar o LogTrace com Guid: \"{0}\"", logTraceData.LogTraceIdentifier);
				return;
			}

			try
			{
				// A null or empty MapperInfos list selects the file-name regex path; otherwise
				// mappers are tried.
				var valueKey = logTraceConfig.MapperInfos == null || logTraceConfig.MapperInfos.Count <= 0 
					? GetValueKeyByRegexInfo(logTraceData, logTraceConfig)
					: GetValueKeyByMapperInfos(logTraceData, logTraceConfig);

				// The markers are removed anywhere in the key, e.g. "NFe3519ID" becomes "3519"; a
				// key made only of them ends empty and counts as not found.
				valueKey = valueKey.Replace("NFe", "").Replace("CTe", "").Replace("ID", "");

				if (string.IsNullOrEmpty(valueKey))
				{
					WriteLogTraceKeyNotFound(logTraceConfig, logTraceData.IdentifierFile);
					return;
				}

				// LogTraceEnum values without a case here write nothing.
				switch (logTraceEnum)
				{
					case LogTraceEnum.StartingProcess:
						WriteLogTraceDefault("Iniciando processamento do arquivo \"{0}\" para o destino \"{1}\"", logTraceData, valueKey, logTraceEnum);
						break;
					case LogTraceEnum.FileProcessedSuccessfully:
						WriteLogTraceDefault("Arquivo \"{0}\" enviado com sucesso para o destino \"{1}\"", logTraceData, valueKey, logTraceEnum);
						break;
					case LogTraceEnum.ErrorProcessingFile:
						// Errors always trace with kind 1 and carry messageLog as the third
						// placeholder.
						WriteLogTraceException("Ocorreu um erro ao enviar o documento \"{0}\" para o destino \"{1}\". Erro: \"{2}\"", logTraceData.IdentifierFile, logTraceData.Destiny, messageLog, valueKey);
						break;
					case LogTraceEnum.GeneratedFile:
						// GeneratedFile uses messageLog itself as the template and the caller's
						// kind.
						WriteLogTraceGeneric(messageLog, logTraceData.IdentifierFile, valueKey, kind);
						break;
				}
			}
			catch (Exception ex)
			{
				var message = $"Erro ao capturar os elementos chave do Log. Erro: {ex.Message}";
				LogHelper.Error(message);
			}
		}

		#region// PRIVATE

		/// <summary>
		/// Tries MapperInfos in order and returns from the first one that applies, even if its
		/// result is empty: an Xml entry applies when RegexValidate is empty or matches the
		/// contents, a Txt entry when its fixed-position field matches a distributor. Any exception
		/// is swallowed and yields an empty key.
		/// </summary>
		private static string GetValueKeyByMapperInfos(LogTraceData logTraceData, LogTraceConfiguration logTraceConfig)
		{
			try
			{
				foreach (var mapperInfo in logTraceConfig.MapperInfos)
				{
					switch (mapperInfo.Type)
					{
						case ValidationTypeEnum.Xml:
							if (string.IsNullOrEmpty(mapperInfo.RegexValidate))
							{
								return ProcessGetValueByMapperInfo(logTraceData, mapperInfo);
							}

							if (Regex.IsMatch(logTraceData.Contents, mapperInfo.RegexValidate))
							{
								return ProcessGetValueByMapperInfo(logTraceData, mapperInfo);
							}
							break;
						case ValidationTypeEnum.Txt:
							if (ProcessLogTraceTXT(logTraceData, mapperInfo, out var logTraceValue))
							{
								return logTraceValue;
							}
							break;
					}
				}
			}
			catch { }

			return string.Empty;
		}

		/// <summary>
		/// Reads lines up to the 1-based LineNumber and takes Length characters from the 0-based
		/// InitialPosition; e.g. LineNumber 2, InitialPosition 0, Length 3 on a second line
		/// "ABC123" gives "ABC". Only that line is examined; a line shorter than InitialPosition +
		/// Length gives false.
		/// </summary>
		private static bool ProcessLogTraceTXT(LogTraceData logTraceData, MapperInfo mapperInfo, out string convertedDocument)
		{
			if (!string.IsNullOrEmpty(mapperInfo.LineNumber.ToString()) && !string.IsNullOrEmpty(mapperInfo.InitialPosition.ToString()) && !string.IsNullOrEmpty(mapperInfo.Length.ToString()))
			{
				var reader = new StringReader(logTraceData.Contents);
				var index = 0;
				while (true)
				{
					var line = reader.ReadLine();

					var toBreak = false;

					if (line == null)
					{
						break;
					}

					index++;

					if (index > mapperInfo.LineNumber)
					{
						LogHelper.Debug("O documento informado possui menos linhas do que o valor informado para validação");
						break;
					}

					var lastIndex = mapperInfo.InitialPosition + mapperInfo.Length;

					if (index == mapperInfo.LineNumber && line.Length >= lastIndex)
					{
						var substringValue = line.Substring(mapperInfo.InitialPosition, mapperInfo.Length);

						foreach (var mapperDistributor in mapperInfo.MapperDistributors)
						{
							if (mapperDistributor.ValueToResult == substringValue)
							{
								// The matching distributor's MapperId is written into this
								// MapperInfo object itself, which ProcessGetValueByMapperInfo then
								// reads.
								mapperInfo.MapperId = mapperDistributor.MapperId;
								convertedDocument = ProcessGetValueByMapperInfo(logTraceData, mapperInfo);
								return true;
							}
						}

						toBreak = true;
					}

					if (toBreak)
					{
						break;
					}
				}
			}

			convertedDocument = string.Empty;
			return false;
		}

		/// <summary>
		/// Layout-parser entries read one element at mapperInfo.XPath; others run the whole mapping
		/// and use its output as the key. MapperType 1 resolves the mapper from the server package
		/// through MappersHelper, other types use the TransformerHelper mapper. Callers here pass
		/// no globalFolder.
		/// </summary>
		private static string ProcessGetValueByMapperInfo(LogTraceData logTraceData, MapperInfo mapperInfo, string globalFolder = "")
		{
			var valueKey = string.Empty;
			var mapper = TransformerHelper.Instance.GetMapper(mapperInfo.MapperId, globalFolder);

			if (!string.IsNullOrEmpty(mapperInfo.IsLayoutParser.ToString()))
			{
				if (mapperInfo.IsLayoutParser)
				{
					if (mapperInfo.MapperType == 1)
					{
						var package = ConnectorApplicationManager.Instance.GetServerPackage();
						var mapperInfoId = MappersHelper.Instance.GetMapperById(mapperInfo.MapperId, package, globalFolder);
						valueKey = MappersHelper.Instance.GetSingleElementByName(mapperInfoId.SourceLayout, logTraceData.Contents, mapperInfo.XPath);
					}
					else
					{
						valueKey = TransformerHelper.Instance.GetSingleElementByName(mapper, logTraceData.Contents, mapperInfo.XPath);
					}
				}
				else
				{
					if (mapperInfo.MapperType == 1)
					{
						var package = ConnectorApplicationManager.Instance.GetServerPackage();
						var mapperInfoId = MappersHelper.Instance.GetMapperById(mapperInfo.MapperId, package, globalFolder);
						valueKey = MappersHelper.Instance.ExecuteMappingDocument(mapperInfoId, logTraceData.Contents,logTraceData.IdentifierFile);
					}
					else
					{
						valueKey = TransformerHelper.Instance.ExecuteMappingDocument(mapper, logTraceData.Contents);
					}
				}



				return valueKey;
			}

			valueKey = TransformerHelper.Instance.GetSingleElementByName(mapper, logTraceData.Contents, mapperInfo.XPath);
			return valueKey;
		}

		/// <summary>
		/// Tries each expression against the file identifier ignoring case, keeps only the digits
		/// of the match and returns the first non-empty result; e.g. "NFe\d+" on "NFe35190_v2.xml"
		/// matches "NFe35190" and gives "35190".
		/// </summary>
		private static string GetValueKeyByRegexInfo(LogTraceData logTraceData, LogTraceConfiguration logTraceConfig)
		{
			foreach (var expression in logTraceConfig.RegexInfo.Expressions)
			{
				var match = Regex.Match(logTraceData.IdentifierFile, expression.value, RegexOptions.IgnoreCase);
				var value = string.Join(null, Regex.Split(match.Value, "[^\\d]"));

				if (!string.IsNullOrEmpty(value))
				{
					return value;
				}
			}

			return string.Empty;
		}

		private static void WriteLogTraceKeyNotFound(LogTraceConfiguration logTraceConfig, string identifierFile)
		{
			var message = logTraceConfig.MapperInfos != null
				? $"Não foi possível encontrar a chave para o arquivo \"{identifierFile}\""
				: $"Expressão regular não contempla não foi contemplada para o arquivo \"{identifierFile}\"";
			LogHelper.Error(message);
		}

		/// <summary>
		/// Both default messages place IdentifierFile and Destiny in the template and trace with
		/// the stage's numeric value as kind.
		/// </summary>
		private static void WriteLogTraceDefault(string logTraceConst, LogTraceData logTraceData, string identifier, LogTraceEnum kind)
		{
			var message = string.Format(logTraceConst, logTraceData.IdentifierFile, logTraceData.Destiny);
			LogHelper.Trace(message, identifier, (int)kind);
		}

		private static void WriteLogTraceException(string logTraceConst, string identifierFile, string targetDirectory, string errorMessage, string identifier)
		{
			var message = string.Format(logTraceConst, identifierFile, targetDirectory, errorMessage);
			LogHelper.Trace(message, identifier, 1);
		}

		private static void WriteLogTraceGeneric(string logTraceConst, string parameter, string identifier, int kind)
		{
			// Formatting only when "{0}" is present lets templates without placeholders pass
			// through untouched.
			if (logTraceConst.Contains("{0}")) logTraceConst = string.Format(logTraceConst, parameter);

			LogHelper.Trace(logTraceConst, identifier, kind);
		}

		#endregion
	}
}
