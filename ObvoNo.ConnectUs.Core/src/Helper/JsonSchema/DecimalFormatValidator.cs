/*
 * Validates JSON values whose schema format is "decimal", as a custom Newtonsoft.Json.Schema
 * validator. The schema Description carries a spec "left|right|sep": the maximum number of
 * characters before the separator, the maximum after it, and the separator, where ',' parses with
 * pt-BR rules and '.' with invariant rules. The value is read as a string for string types, or
 * turned into a decimal and formatted invariantly for number types, then split on the separator
 * and the length of each side is checked. Any exception is swallowed and ends in the same error as
 * a failed check.
 */
using System;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Schema;
using System.Globalization;

namespace ObvoNo.ConnectUs.Core.Helper.JsonSchema
{
    internal class DecimalFormatValidator : JsonValidator
    {

        #region (attribute) _decimalFormat

        private const string _decimalFormat = "decimal";

        #endregion

        #region (method) CanValidate

        public override bool CanValidate(JSchema schema)
        {
            return _decimalFormat.Equals(schema.Format, StringComparison.Ordinal);
        }

        #endregion

        #region (method) Validate

        public override void Validate(JToken token, JsonValidatorContext context)
        {
            try
            {
                if (context.Schema.Type.HasValue == false)
                {
                    context.RaiseError("Invalid type. Expected Decimal but got Invalid Type.");
                    return;
                }

                if (string.IsNullOrEmpty(token?.ToString()) &&
                    context.Schema.Type.Value.HasFlag(JSchemaType.Null))
                {
                    return;
                }

                // Number wins when the type has both Number and String flags, so the value goes
                // through decimal conversion.
                var isFloatType = context.Schema.Type.Value.HasFlag(JSchemaType.Number);

                if (isFloatType == false && context.Schema.Type.Value.HasFlag(JSchemaType.String) == false)
                {
                    context.RaiseError("Invalid type. Expected Decimal but got Invalid Type.");
                    return;
                }

                string valueDecimal;

                if (isFloatType == false)
                {
                    valueDecimal = token.ToObject<string>();
                }
                else
                {
                    // ToObject<decimal> throws for tokens that are not numeric; the catch below
                    // turns that into the error.
                    decimal targetValueDecimal = token.ToObject<decimal>();
                    valueDecimal = targetValueDecimal.ToString(CultureInfo.InvariantCulture);
                }

                // A null Description throws and is caught, and a spec with fewer than three parts
                // fails, so a usable spec is required.
                var descriptionValues = context.Schema.Description.Split('|');

                if (descriptionValues.Length > 2)
                {
                    if (int.TryParse(descriptionValues[0], out var decimalCountLeft) &&
                        int.TryParse(descriptionValues[1], out var decimalCountRight))
                    {
                        // Only the first character of the third part is used; an empty third part
                        // throws IndexOutOfRangeException, which ends in the error.
                        var validatorType = descriptionValues[2][0];

                        if (validatorType == ',')
                        {
                            // pt-BR uses ',' for decimals and '.' for grouping;
                            // NumberStyles.Number also allows signs and group separators.
                            if (!decimal.TryParse(valueDecimal,
                                NumberStyles.Number,
                                CultureInfo.GetCultureInfo("pt-BR"),
                                out _))
                            {
                                context.RaiseError("Invalid type. Expected Decimal but got Invalid Type.");
                                return;
                            }
                        }

                        // A separator other than ',' or '.' skips both parse checks, and only the
                        // length checks below apply.
                        if (validatorType == '.')
                        {
                            if (!decimal.TryParse(valueDecimal,
                                NumberStyles.Number,
                                CultureInfo.InvariantCulture,
                                out _))
                            {
                                context.RaiseError("Invalid type. Expected Decimal but got Invalid Type.");
                                return;
                            }
                        }

                        // Example with spec "5|2|," and value "123,45": the parts are "123" and
                        // "45", 5 >= 3 and 2 >= 2, so it passes; "123,456" fails because 3 > 2.
                        // Lengths count every character, including a sign.
                        var valueParts = valueDecimal.Split(validatorType);

                        // A value with two or more separators gives three or more parts and falls
                        // through to the error; "12," fails because its right part is empty.
                        if (valueParts.Length == 2)
                        {
                            var leftValue = valueParts[0];
                            var rightValue = valueParts[1];

                            if (leftValue.Length > 0 &&
                                decimalCountLeft >= leftValue.Length &&
                                rightValue.Length > 0 &&
                                decimalCountRight >= rightValue.Length)
                            {
                                return;
                            }
                        }
                        else if (valueParts.Length == 1)
                        {
                            var leftValue = valueParts[0];

                            // No separator: only the whole part is checked, so spec "3|2|."
                            // accepts "123" and rejects "1234".
                            if (leftValue.Length > 0 && decimalCountLeft >= leftValue.Length)
                            {
                                return;
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            // Every failing path ends here, including unmet conditions and caught exceptions.
            context.RaiseError("Invalid type. Expected Decimal but got Invalid Type.");
        }
        #endregion
    }
}
