/*
 * Validates JSON values whose schema format is "dateTime", as a custom Newtonsoft.Json.Schema
 * validator. Only string-typed schemas can pass: with an empty Description the text is parsed
 * loosely with the current culture, otherwise the Description is used as an exact format string
 * with the invariant culture. Empty values pass when the type includes Null, and everything else
 * raises an error naming the Description as the format.
 */
using System;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Schema;
using System.Globalization;

namespace ObvoNo.ConnectUs.Core.Helper.JsonSchema
{
    #region (class) DateTimeFormatValidator

    internal class DateTimeFormatValidator : JsonValidator
    {
        #region (attribute) _dateTimeFormat

        private const string _dateTimeFormat = "dateTime";

        #endregion

        #region (method) CanValidate

        public override bool CanValidate(JSchema schema)
        {
            return _dateTimeFormat.Equals(schema.Format, StringComparison.Ordinal);
        }

        #endregion

        #region (method) Validate

        public override void Validate(JToken token, JsonValidatorContext context)
        {
            if (context.Schema.Type.HasValue == false)
            {
                context.RaiseError("Invalid type. Expected DateTime but got Invalid Type.");
                return;
            }

            // A null or empty value is accepted only when the schema type includes Null.
            if (string.IsNullOrEmpty(token?.ToString()) &&
                context.Schema.Type.Value.HasFlag(JSchemaType.Null))
            {
                return;
            }

            if (context.Schema.Type.Value.HasFlag(JSchemaType.String))
            {
                var valueString = token.ToString() ?? string.Empty;

                DateTime targetValue;

                // With no Description, DateTime.TryParse uses the current thread culture, so which
                // texts pass depends on that culture.
                if (string.IsNullOrEmpty(context.Schema.Description) &&
                    DateTime.TryParse(valueString, out targetValue))
                {
                    return;
                }

                // Exact parsing: with Description "yyyyMMdd", the value must be exactly eight
                // digits in that order and cannot carry separators.
                if (!string.IsNullOrEmpty(context.Schema.Description) &&
                    DateTime.TryParseExact(valueString, context.Schema.Description, CultureInfo.InvariantCulture, DateTimeStyles.None, out targetValue))
                {
                    return;
                }
            }

            // Reached for non-string types and for failed parses; an empty Description appears in
            // the message as ''.
            context.RaiseError($"String '{token}' does not validate against format '{context.Schema.Description}'");
        }

        #endregion
    }

    #endregion
}
