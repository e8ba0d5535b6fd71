using System.Collections.Generic;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace torrelio.Map4Connect.Functions.Interface
{
    /// <summary>
    /// Base of the torrelio mapper functions: a rule-engine function (FunctionMember) described by
    /// its parameter list, so the engine's RuleContext loads it from the function assemblies folder.
    /// </summary>
    public abstract class FunctionMemberImpl : FunctionMember
    {
        public abstract string FunctionDescription { get; }

        public abstract string FunctionReturnDescription { get; }

        public abstract List<FunctionParameterInfo> FunctionParameterInfo { get; }

        public override string Category
        {
            get { return "SpecificFunctions"; }
        }

        public override string OwnerName
        {
            get { return Map4ConnectOwnerName; }
        }

        /// <summary>
        /// One signature: the descriptions and every parameter, in order, as text.
        /// </summary>
        public override void MakeSignature()
        {
            var signature = new SignatureFunction(FunctionDescription, FunctionReturnDescription, TypeEnum.String);

            foreach (var parameter in FunctionParameterInfo)
                signature.AddParameter(new RuleParameterFunctionVO { Name = parameter.Name, Description = parameter.Description, Type = TypeEnum.String });

            AddNewSignature(signature);
        }

        public override void Dispose()
        {
        }
    }
}
