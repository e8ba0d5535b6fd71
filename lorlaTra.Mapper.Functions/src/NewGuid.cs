/*
 * Produces a new random GUID as text on each call and ignores any parameters; the signature
 * declares none.
 */
using System;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace lorlaTra.Mapper.Functions
{

    public class NewGuid : FunctionMember
    {
        public override string Name => "NewGuid";

        public override string Category => "SpecificFunctions";

        public override string OwnerName => "ObvoNo - Map4Connect";

        public override void MakeSignature()
        {

            SignatureFunction sign = new SignatureFunction()
            {
                Description = "Função que retorna um novo GUID",
                ReturnDescription = "Retorna um GUID",
                ReturnType = TypeEnum.STRING
            };
            AddNewSignature(sign);
        }

        public override object Execute(object[] pars)
        {
            // ToString uses the "D" format: 36 characters of lowercase hex digits in groups of
            // 8-4-4-4-12, separated by hyphens.
            return Guid.NewGuid().ToString();
        }

        public override void Dispose()
        {
        }
    }
}
