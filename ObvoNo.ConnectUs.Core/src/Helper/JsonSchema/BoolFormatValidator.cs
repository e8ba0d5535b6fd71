/*
 * Validates JSON values whose schema format is "bool", as a custom Newtonsoft.Json.Schema
 * validator. A value passes only if the schema type includes Boolean, its text is "true" or
 * "false" in any case, and the schema Description either equals that text or is exactly "both". An
 * empty or null value also passes when the schema type includes Null. Every other path raises the
 * same type error.
 */
using System;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Schema;

namespace ObvoNo.ConnectUs.Core.Helper.JsonSchema
{
    #region (class) BoolFormatValidator

    internal class BoolFormatValidator : JsonValidator
    {
        #region (attribute) _boolFormat

        private const string _boolFormat = "bool";

        #endregion

        #region (attribute) _both

        private const string _both = "both";

        #endregion

        #region (method) CanValidate

        public override bool CanValidate(JSchema schema)
        {
            // Ordinal comparison, so a format of "Bool" is not handled by this validator.
            return _boolFormat.Equals(schema.Format, StringComparison.Ordinal);
        }

        #endregion

        #region (method) Validate

        public override void Validate(JToken token, JsonValidatorContext context)
        {
            if (context.Schema.Type.HasValue == false)
            {
                context.RaiseError("Invalid type. Expected Boolean but got Invalid Type.");
                return;
            }

            // A null token or one whose text is empty is accepted here only when the type allows
            // Null; otherwise it falls through to the error.
            if (string.IsNullOrEmpty(token?.ToString()) && context.Schema.Type.Value.HasFlag(JSchemaType.Null))
            {
                return;
            }

            if (context.Schema.Type.Value.HasFlag(JSchemaType.Boolean))
            {
                var valueString = token.ToString() ?? string.Empty;

                if (bool.TrueString.Equals(valueString, StringComparison.OrdinalIgnoreCase) ||
                    bool.FalseString.Equals(valueString, StringComparison.OrdinalIgnoreCase))
                {
                    // The Description acts as the expected value: with Description "true", the
                    // texts "true" and "TRUE" pass but "false" fails.
                    if (valueString.Equals(context.Schema.Description, StringComparison.OrdinalIgnoreCase))
                    {
                        return;
                    }

                    // "both" is compared case-sensitively, so a Description of "Both" does not
                    // accept either value.
                    if (_both.Equals(context.Schema.Description, StringComparison.Ordinal) &&
                        (bool.TrueString.Equals(valueString, StringComparison.OrdinalIgnoreCase) ||
                         bool.FalseString.Equals(valueString, StringComparison.OrdinalIgnoreCase)))
                    {
                        return;
                    }
                }
            }

            // Reached when the type lacks Boolean, the text is not a boolean, or the Description
            // allows neither value.
            context.RaiseError("Invalid type. Expected Boolean but got invalid type");
        }

        #endregion
    }

    #endregion
}
