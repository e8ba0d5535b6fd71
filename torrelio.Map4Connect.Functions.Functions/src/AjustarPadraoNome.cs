/*
 * Same parameters and body as AdjustNamePattern under another registered name. It forwards the
 * name pattern and optional XML to FileNamePatternHelper.GetNameFilePattern and returns the
 * generated file name.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using torrelio.Map4Connect.Functions.Helpers;
using torrelio.Map4Connect.Functions.Interface;

namespace torrelio.Map4Connect.Functions.Functions
{
    public class AjustarPadraoNome : FunctionMemberImpl
    {
        [ExcludeFromCodeCoverage]
        public override string Name
        {
            get { return "AjustarPadraoNome"; }
        }

        [ExcludeFromCodeCoverage]
        public override string FunctionDescription
        {
            get { return "Cria um nome de arquivo especifico conforme o padrão de nome informado"; }
        }

        [ExcludeFromCodeCoverage]
        public override string FunctionReturnDescription
        {
            get { return "Retorna o nome de arquivo"; }
        }

        [ExcludeFromCodeCoverage]
        public override List<FunctionParameterInfo> FunctionParameterInfo
        {
            get
            {
                // Built fresh on each access. Entry 0 is the required pattern and entry 1 the
                // optional XML, matching the indexes Execute reads.
                return new List<FunctionParameterInfo>
                {
                    new FunctionParameterInfo{ Name = "Padrão de Nome", Description ="Padrão de nome que será substituído, exemplo: {day}{month}{Year}{Guid}.xml \r\nPadrões utilizáveis: \r\n{date}, {year}, {month}, {day}, {time}, {guid}, {xpath|tag/subtag|}", Required = true },
                    new FunctionParameterInfo{ Name = "Conteúdo XML", Description= "Conteúdo XML que será aplicado o XPath", Required = false}
                };
            }
        }

        public override object Execute(object[] pars)
        {
            // A null pattern becomes an empty string through Convert.ToString, but a missing first
            // argument throws because pars[0] is read unguarded.
            var patternName = Convert.ToString(pars[0]);
            // A one-element pars gives null here, while an explicit null element gives an empty
            // string.
            var xmlContent = pars.Length > 1 ? Convert.ToString(pars[1]) : null;

            var fileName = string.Empty;

            // The initial empty value is always replaced here. Whatever the helper returns, null
            // included, goes straight back to the caller.
            fileName = FileNamePatternHelper.GetNameFilePattern(patternName, xmlContent);

            return fileName;
        }
    }
}
