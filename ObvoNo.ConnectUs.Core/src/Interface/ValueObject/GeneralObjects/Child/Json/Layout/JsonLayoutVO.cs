using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using Newtonsoft.Json;
#if NEWTONSOFT_JSON_SCHEMA
// The schema part needs Newtonsoft.Json.Schema (AGPL or paid), which is not used: it stays out of the build.
using Newtonsoft.Json.Schema;
using ObvoNo.ConnectUs.Core.Helper.JsonSchema;
#endif
using ObvoNo.ConnectUs.Core.Helper;
using ObvoNo.ConnectUs.Core.Helper.Trans;
using ObvoNo.ConnectUs.Core.Interface.Service;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Json.Element;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;
using ObvoNo.MapControl.Interface;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Json.Layout
{
    public class JsonLayoutVO : LayoutVO
    {

        public bool AllowAdditionalProperties;


        public JsonLayoutVO() : base(LayoutTypeEnum.Json)
        {
            AllowAdditionalProperties = true;
        }

#if NEWTONSOFT_JSON_SCHEMA
        /// <summary>
        /// Shared by every layout; the custom validators check the "bool", "dateTime" and "decimal"
        /// formats that GetTypeConfiguration writes into the schema.
        /// </summary>
        private static JSchemaReaderSettings _settings = new JSchemaReaderSettings
                                                         {
                                                             Validators = new List<JsonValidator>
                                                                          {
                                                                              new BoolFormatValidator(),
                                                                              new DateTimeFormatValidator(),
                                                                              new DecimalFormatValidator()
                                                                          }
                                                         };

        /// <summary>
        /// Builds the schema as JSON text and parses it once at the end; returns null when the
        /// layout has no elements, so callers must handle a missing schema.
        /// </summary>
        public JSchema GetSchema(DataTypeVO[] types)
        {
            if (Elements.Length > 0)
            {
                // The root is always a required object; each top-level element becomes one named
                // property of it.
                var sb = new StringBuilder("{ \"type\":\"object\", \"required\": true, \"additionalProperties\": ")
                         .Append(AllowAdditionalProperties.ToString().ToLower())
                         .Append(", \"properties\": {");

                for (int i = 0; i < Elements.Length; i++)
                {
                    JsonElementVO root = Elements[i] as JsonElementVO;
                    sb.Append('"').Append(root.Name).Append("\": {");

                    GetProperties(root, types, sb);

                    sb.Append('}');
                    // Commas go only between entries, so the text stays valid JSON for the parser.
                    if (i + 1 < Elements.Length)
                    {
                        sb.Append(',');
                    }
                }

                sb.Append("}}");

                return JSchema.Parse(sb.ToString(), _settings);
            }

            return null;
        }

#endif

        private void SetElement(JsonElementVO jsonObject, DataTypeVO[] types, StringBuilder body)
        {
            // Anything that is not an object is treated as a value element, so its type comes from
            // the data type list.
            JsonObjectElementVO jo = jsonObject as JsonObjectElementVO;
            if (jo == null)
            {
                DataTypeVO type = (jsonObject as JsonValueElementVO).DataType(types);
                GetTypeConfiguration(type, jsonObject, body);
            }
            else
            {
                // An optional object also accepts null by listing "null" in its type.
                body.Append("\"type\":").Append(jo.IsRequired ? "\"object\"" : "[\"null\", \"object\"]").Append(", \"additionalProperties\": ").Append(AllowAdditionalProperties.ToString().ToLower()).Append(", \"required\":").Append(jo.IsRequired.ToString().ToLower()).Append(", \"properties\": {");

                // A null child array counts as zero children, giving an empty "properties" block.
                int l = jo.Children?.Length ?? 0;

                for (int j = 0; j < l; j++)
                {
                    JsonElementVO child = jo.Children[j];

                    body.Append('"').Append(child.Name).Append("\":{");
                    GetProperties(child, types, body);
                    body.Append('}');

                    if (l > j + 1)
                    {
                        body.Append(',');
                    }
                }

                body.Append('}');
            }
        }

        private void GetProperties(ElementVO element, DataTypeVO[] types, StringBuilder body)
        {
            JsonElementVO jsonObject = element as JsonElementVO;
            // An element repeating more than once becomes an array whose minItems and maxItems are
            // the occurrence bounds, and the element's own schema goes under "items". For example,
            // 0 and 5 give minItems 0 and maxItems 5.
            if (jsonObject.MinimalOccurrence > 1 || jsonObject.MaximumOccurrence > 1)
            {
                body.Append("\"type\":").Append(element.IsRequired ? "\"array\"" : "[\"null\", \"array\"]").Append(", \"required\":").Append(element.IsRequired.ToString().ToLower()).Append(", \"minItems\": ").Append(jsonObject.MinimalOccurrence).Append(", \"maxItems\": ").Append(jsonObject.MaximumOccurrence).Append(", \"items\":{");
                SetElement(jsonObject, types, body);
                body.Append('}');
            }
            else
            {
                SetElement(jsonObject, types, body);
            }
        }

        private StringBuilder GetTypeConfiguration(DataTypeVO type, JsonElementVO element, StringBuilder body)
        {
            JsonValueElementVO jvo = element as JsonValueElementVO;

            if (jvo?.IsStaticValue == true)
            {
                // "(?i)" makes the static-value pattern case-insensitive. The static value is
                // matched literally and written as a JSON string.
                string cs = jvo.IsCaseSensitiveStaticValue ? string.Empty : "(?i)";
                string pattern = "^" + cs + Regex.Escape(jvo.StaticValue ?? string.Empty) + cs + "$";
                body.Append("\"pattern\":").Append(JsonConvert.ToString(pattern)).Append(", ");
            }

            TypeValueEnum? typeValue = type?.TypeValue;

            // A sequential element is always checked as an integer, whatever its data type says.
            if (jvo?.IsSequential == true)
            {
                typeValue = TypeValueEnum.Integer;
            }

            if (typeValue.HasValue)
            {
                switch (typeValue.Value)
                {
                    case TypeValueEnum.Object:
                        break;
                    case TypeValueEnum.String:
                        body.Append("\"type\":").Append(element.IsRequired ? "\"string\"" : "[\"string\", \"null\"]").Append(", \"required\":").Append(element.IsRequired.ToString().ToLower());
                        // Zero or negative lengths mean no limit, so they are left out.
                        if (type.MaximumLength > 0)
                        {
                            body.Append(", \"maxLength\":").Append(type.MaximumLength);
                        }
                        if (type.MinimumLength > 0)
                        {
                            body.Append(", \"minLength\":").Append(type.MinimumLength);
                        }
                        return body;
                    case TypeValueEnum.Integer:
                        body.Append("\"type\":").Append(element.IsRequired ? "\"integer\"" : "[\"integer\", \"null\"]").Append(", \"required\":").Append(element.IsRequired.ToString().ToLower());
                        // A sequential element can arrive here with no data type, so the bounds
                        // are read only when one exists.
                        if (type != null)
                        {
                            // Only positive bounds are written, so a bound of zero or below gives
                            // no limit.
                            if (type.MinimumValue > 0)
                            {
                                body.Append(", \"minimum\":").Append(type.MinimumValue);
                            }
                            if (type.MaximumValue > 0)
                            {
                                body.Append(", \"maximum\":").Append(type.MaximumValue);
                            }
                        }
                        return body;
                    case TypeValueEnum.DateTime:
                        return body.Append("\"type\":\"string\", \"required\":").Append(element.IsRequired.ToString().ToLower()).Append(", \"format\": \"dateTime\", \"description\": \"").Append(type.DateTimeFormat).Append('"');
                    case TypeValueEnum.Boolean:
                        return body.Append("\"type\":").Append(element.IsRequired ? "\"boolean\"" : "[\"boolean\", \"null\"]").Append(", \"format\": \"bool\", \"required\":").Append(element.IsRequired.ToString().ToLower()).Append(", \"description\": \"").Append(type.BooleanResultType.ToString().ToLower()).Append('"');
                    case TypeValueEnum.Regex:
                        return body.Append("\"type\":\"string\", \"required\":").Append(element.IsRequired.ToString().ToLower()).Append(", \"pattern\": \"").Append(type.RegexValidate).Append('"');
                    case TypeValueEnum.Enumeration:
                        string[] split = type.DelimitedValue.Split(type.Delimiter);
                        List<string> vals = new List<string>();
                        for (int i = 0; i < split.Length; i++)
                        {
                            string s = split[i];
                            decimal d;
                            // A numeric entry is allowed both as a bare number and as a quoted
                            // string. For example, "1;A" with ';' as delimiter gives [1, "1",
                            // "A"].
                            if (decimal.TryParse(s, out d))
                            {
                                vals.Add(s);
                            }
                            vals.Add('"' + s + '"');
                        }
                        return body.Append("\"type\":[\"string\", \"integer\"], \"required\":").Append(element.IsRequired.ToString().ToLower()).Append(", \"enum\":[").Append(string.Join(", ", vals)).Append(']');
                    case TypeValueEnum.Decimal:
                        // A decimal using '.' is a JSON number; any other separator can only come
                        // as a string. The description carries "first|second|separator" for the
                        // decimal validator.
                        string v = type.NumericCharacter == '.' ? "number" : "string";
                        return body.Append("\"type\":").Append(element.IsRequired ? '"' + v + '"' : "[\"" + v + "\", \"null\"]").Append(", \"format\":\"decimal\", \"required\":").Append(element.IsRequired.ToString().ToLower()).Append(", \"description\": \"").Append(type.DecimalFirstCount).Append('|').Append(type.DecimalSecondCount).Append('|').Append(type.NumericCharacter).Append('"');
                }
            }

            // Unknown or missing types and objects accept any JSON value.
            return body.Append("\"type\":\"any\", \"required\":").Append(element.IsRequired.ToString().ToLower());
        }
    }
}
