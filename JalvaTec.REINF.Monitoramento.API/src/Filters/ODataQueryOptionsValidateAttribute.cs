/*
 * Action filter that rewrites and validates an action's ODataQueryOptions argument before the
 * action runs. OnActionExecuting first edits the raw URL text through getFilterContains and
 * getUrlEq. There, contains or eq tests on ownerCNPJ, takerCNPJ or providerCNPJ lose '.', '-' and
 * '/', then become startswith for values of up to 8 characters and eq otherwise. The parsed filter
 * is then rebuilt so that property-to-string-constant comparisons, and calls such as startswith,
 * compare toupper of both sides. RewriteQuery writes it back, and a new options object of the
 * argument's own type replaces the original. An empty CNPJ value short-circuits the action with an
 * empty JSON list.
 */
using log4net;
using Microsoft.OData;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Web.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Filters;
using System.Web.Http.ModelBinding;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Query;
using Microsoft.AspNet.OData.Routing;

namespace JalvaTec.REINF.Monitoramento.API.Filters
{
    public class ODataQueryOptionsValidateAttribute : ActionFilterAttribute
    {
        // Per request, not per attribute: Web API shares one attribute instance between requests.
        [ThreadStatic]
        private static bool invalidUrl;

        /// <summary>
        /// Built once from the constructor argument and used for every request this attribute
        /// handles. Validate throws when the query uses an option that is not in
        /// AllowedQueryOptions.
        /// </summary>
        private ODataValidationSettings oDataValidationSettings;

        /// <summary>
        /// URL-encoded fragments matched against the raw request text: %27 is an apostrophe and %20
        /// a space. The comma is literal because the URL is searched after %2C has been decoded.
        /// </summary>
        private const string FilterContainsOwnerCnpj = "contains(ownerCNPJ,%27";
        private const string FilterContainsTakerCnpj = "contains(takerCNPJ,%27";
        private const string FilterContainsProviderCnpj = "contains(providerCNPJ,%27";
        private const string FilterContainsEnd = "%27)";

        /// <summary>
        /// Used only to detect an eq test on a CNPJ field; getUrlEq does the actual rewrite token
        /// by token.
        /// </summary>
        private const string FilterEqOwnerCnpj = "ownerCNPJ%20eq%20%27";
        private const string FilterEqTakerCnpj = "takerCNPJ%20eq%20%27";
        private const string FilterEqProviderCnpj = "providerCNPJ%20eq%20%27";

        /// <summary>
        /// By default every query option except $expand is allowed. A caller can pass another mask,
        /// e.g. AllowedQueryOptions.Filter | AllowedQueryOptions.Top.
        /// </summary>
        public ODataQueryOptionsValidateAttribute(AllowedQueryOptions allowedQueryOptions = AllowedQueryOptions.All & ~AllowedQueryOptions.Expand)
        {
            oDataValidationSettings = new ODataValidationSettings
            {
                AllowedQueryOptions = allowedQueryOptions
            };

        }

        /// <summary>
        /// Clears the thread-static flag first, so a true left by an earlier request on the same
        /// thread is not read here. When no argument is an ODataQueryOptions, nothing is rewritten
        /// or validated and the action runs as usual.
        /// </summary>
        public override void OnActionExecuting(HttpActionContext actionContext)
        {
            //Validando campo filter
            invalidUrl = false;

            // Matching by type name catches both ODataQueryOptions and the generic
            // ODataQueryOptions<T>, whose Name is "ODataQueryOptions`1". Null arguments are
            // skipped.
            if (actionContext.ActionArguments.Any(a => a.Value != null && a.Value.GetType().Name.Contains(typeof(ODataQueryOptions).Name)))
            {
                var oDataQueryOptionsParameter = actionContext.ActionArguments.Where(a => a.Value != null &&
                                                                                    a.Value.GetType().Name.Contains(typeof(ODataQueryOptions).Name))
                                                                            .FirstOrDefault();
                // The parameter name and runtime type are kept so that a rebuilt instance of the
                // same, possibly generic, type can be put back into ActionArguments.
                var queryParameterName = oDataQueryOptionsParameter.Key;
                var queryOptionsType = oDataQueryOptionsParameter.Value.GetType();

                var queryOptions = (ODataQueryOptions)oDataQueryOptionsParameter.Value;


                // Only a query with $filter goes through the rewrite. Without one, the options are
                // rebuilt and validated, but the action keeps its original argument.
                if (queryOptions.Filter != null)
                {
                    var invalidFilter = false;
                    // Decoding %2C lets the comma-bearing constants match whether or not the
                    // client encoded the comma.
                    var url = queryOptions.Request.RequestUri.AbsoluteUri.Replace("%2C", ",");

                    // A contains test on any CNPJ field takes this branch even when eq tests are
                    // also present, and those eq tests are then left as they are.
                    if (url.Contains(FilterContainsOwnerCnpj) || url.Contains(FilterContainsTakerCnpj) || url.Contains(FilterContainsProviderCnpj))
                    {

                        // Takes the value of the first CNPJ contains clause found. That single
                        // value is used to build the old text for all three fields, so only
                        // clauses holding exactly that value are replaced.
                        var filterContains = getFilterContains(queryOptions.Request.RequestUri.Query);

                        // Strips CNPJ punctuation. E.g. 12.345.678%2F0001-90 becomes
                        // 12345678000190 (14 characters, so eq), and 12.345.678 becomes 12345678
                        // (8 characters, so startswith).
                        var numberfilterCleaned = filterContains.Replace(".", "").Replace("-", "").Replace("%2F", "");

                        string oldFilterToReplaceOwner = FilterContainsOwnerCnpj + filterContains + FilterContainsEnd;
                        string newFilterOwner = string.Empty;

                        string oldFilterToReplaceTaker = FilterContainsTakerCnpj + filterContains + FilterContainsEnd;
                        string newFilterTaker = string.Empty;

                        string oldFilterToReplaceProvider = FilterContainsProviderCnpj + filterContains + FilterContainsEnd;
                        string newFilterProvider = string.Empty;

                        if (numberfilterCleaned.Length <= 8)
                        {
                            // The replacements are written with a literal quote and space; new
                            // Uri(url) further down parses this text again.
                            newFilterOwner = "startswith(ownerCNPJ,'" + numberfilterCleaned + "')";
                            newFilterTaker = "startswith(takerCNPJ,'" + numberfilterCleaned + "')";
                            newFilterProvider =  "startswith(providerCNPJ,'" + numberfilterCleaned + "')";
                        }
                        else
                        {
                            newFilterOwner = "ownerCNPJ eq '" + numberfilterCleaned + "'";
                            newFilterTaker = "takerCNPJ eq '" + numberfilterCleaned + "'";
                            newFilterProvider = "providerCNPJ eq '" + numberfilterCleaned + "'";
                        }

                        // Replace is a plain text match, so a clause whose text differs from the
                        // built old string stays a contains test.
                        url = url.Replace(oldFilterToReplaceOwner, newFilterOwner);
                        url = url.Replace(oldFilterToReplaceTaker, newFilterTaker);
                        url = url.Replace(oldFilterToReplaceProvider, newFilterProvider);
                        invalidFilter = true;
                    }
                    else if(url.Contains(FilterEqOwnerCnpj) || url.Contains(FilterEqTakerCnpj) || url.Contains(FilterEqProviderCnpj))
                    {
                        // getUrlEq returns a new query that starts with "?". The scheme, host and
                        // path before '?' in the original URI are put in front of it.
                        url = getUrlEq(queryOptions.Request.RequestUri.Query);
                        url = queryOptions.Request.RequestUri.AbsoluteUri.Split('?')[0] + url;
                        invalidFilter = true;
                    }

                    // The empty-list reply is used when the URL ends with an empty $filter
                    // parameter, or when getUrlEq found an empty CNPJ value. Setting
                    // actionContext.Response here makes Web API skip the action.
                    if (url.Substring(url.Length - 9) == "&$filter=" || invalidUrl)
                    {
                        actionContext.Response = new HttpResponseMessage(System.Net.HttpStatusCode.OK)
                        {
                            Content = new ObjectContent(typeof(List<object>), new List<object>(), GlobalConfiguration.Configuration.Formatters.JsonFormatter)
                        };//por enquanto esse é o tratamento
                    }
                    else
                    {
                        // Replacing the request URI and building new options makes $filter parse
                        // from the rewritten text; the earlier instance had parsed the original
                        // URL.
                        queryOptions.Request.RequestUri = new Uri(url);
                        queryOptions = new ODataQueryOptions(queryOptions.Context, queryOptions.Request);
                        // Turns the parsed options, with toupper applied, back into a query string
                        // without the leading '?'.
                        var fixedQueryString = RewriteQuery(queryOptions);

                        var uriWithConvertedUpperQueryBuilder = new UriBuilder(queryOptions.Request.RequestUri)
                        {
                            Query = fixedQueryString
                        };

                        queryOptions.Request.RequestUri = uriWithConvertedUpperQueryBuilder.Uri;
                        // Activator recreates the argument's own runtime type, e.g.
                        // ODataQueryOptions<T>, so it still matches the action parameter; a plain
                        // ODataQueryOptions would not be assignable to it.
                        var recreatedQueryOptions = (ODataQueryOptions)Activator.CreateInstance(queryOptionsType, queryOptions.Context, queryOptions.Request);
                        actionContext.ActionArguments[queryParameterName] = recreatedQueryOptions;
                        
                       
                        queryOptions = recreatedQueryOptions;
                     
                        // Validation runs on the final rewritten options, so a disallowed option
                        // throws here, before the action sees the argument.
                        queryOptions.Validate(oDataValidationSettings);
                    }


                }
                else 
                {
                    // The rebuilt instance is only validated; ActionArguments is not changed in
                    // this branch.
                    queryOptions = new ODataQueryOptions(queryOptions.Context, queryOptions.Request);
                    queryOptions.Validate(oDataValidationSettings);

                }
            }

            base.OnActionExecuting(actionContext);
        }

        /// <summary>
        /// Serializes the options through ODataUri.BuildUri with slash key delimiters and drops the
        /// leading '?' of the resulting query.
        /// </summary>
        private string RewriteQuery(ODataQueryOptions queryOptions)
        {
            var oDataUri = BuildODataUri(queryOptions);
            var uri = oDataUri.BuildUri(ODataUrlKeyDelimiter.Slash);

            return uri.Query.Substring(1);
        }

        private ODataUri BuildODataUri(ODataQueryOptions queryOptions)
        {
            var oDataUri = new ODataUri
            {
                ServiceRoot = new Uri(queryOptions.Request.RequestUri.AbsoluteUri.Replace(queryOptions.Request.RequestUri.PathAndQuery, string.Empty)),
                Path = new Microsoft.OData.UriParser.ODataPath(Enumerable.Empty<Microsoft.OData.UriParser.ODataPathSegment>())
            };


            // Only $filter is rewritten, and the other clauses are copied as parsed. Options not
            // set on oDataUri here, such as $search or custom parameters, are absent from the
            // rebuilt query string.
            oDataUri.Filter = RewriteFilter(queryOptions.Filter?.FilterClause);
          

            oDataUri.OrderBy = queryOptions.OrderBy?.OrderByClause;
            oDataUri.SelectAndExpand = queryOptions.SelectExpand?.SelectExpandClause;
            oDataUri.Skip = queryOptions.Skip?.Value;
            oDataUri.Top = queryOptions.Top?.Value;
            oDataUri.QueryCount = queryOptions.Count?.Value;

            return oDataUri;
        }

        /// <summary>
        /// Returns null for a null clause. Only a root that is a binary or unary operator or a
        /// function call is rewritten; any other root, such as a bare boolean property, comes back
        /// unchanged. The range variable is reused so the new clause refers to the same element.
        /// </summary>
        private Microsoft.OData.UriParser.FilterClause RewriteFilter(Microsoft.OData.UriParser.FilterClause filterClause)
        {
            if (filterClause != null)
            {
                var queryNode = filterClause.Expression;
                //busca pelas queries do OData, ex: $eq,$ne, $not etc.
                if (queryNode is Microsoft.OData.UriParser.BinaryOperatorNode || queryNode is Microsoft.OData.UriParser.UnaryOperatorNode)
                {
                    queryNode = RewriteAsCaseInsensitive(queryNode);
                    filterClause = new Microsoft.OData.UriParser.FilterClause(queryNode, filterClause.RangeVariable);
                }
                else if (queryNode is Microsoft.OData.UriParser.SingleValueFunctionCallNode) //clausulas não padrões do OData sendo usadas
                {
                    queryNode = ParseNode(queryNode);
                    filterClause = new Microsoft.OData.UriParser.FilterClause(queryNode, filterClause.RangeVariable);
                }
            }

            return filterClause;
        }

        /// <summary>
        /// Walks a binary node. Function-call children go through ParseNode, operator and convert
        /// children are handled recursively, and ReconfigureNode rebuilds the node. E.g. name eq
        /// 'abc' and startswith(city,'s') becomes toupper(name) eq toupper('abc') and
        /// startswith(toupper(city),toupper('s')). Convert and unary nodes go to ParseNode, and any
        /// other node is returned as is.
        /// </summary>
        public Microsoft.OData.UriParser.SingleValueNode RewriteAsCaseInsensitive(Microsoft.OData.UriParser.SingleValueNode node)
        {

            if (node is Microsoft.OData.UriParser.BinaryOperatorNode binaryOperator)
            {
                var left = binaryOperator.Left;
                var right = binaryOperator.Right;

                // ParseNode returns a function call, which the following test does not match, so a
                // child is not processed twice.
                if (left is Microsoft.OData.UriParser.SingleValueFunctionCallNode)
                {
                    left = ParseNode(left);
                }

                if ((left is Microsoft.OData.UriParser.BinaryOperatorNode || left is Microsoft.OData.UriParser.UnaryOperatorNode) || left is Microsoft.OData.UriParser.ConvertNode)
                {
                    left = RewriteAsCaseInsensitive(left);
                }

                if (right is Microsoft.OData.UriParser.SingleValueFunctionCallNode)
                {
                    right = ParseNode(right);
                }

                if ((right is Microsoft.OData.UriParser.BinaryOperatorNode || right is Microsoft.OData.UriParser.UnaryOperatorNode) || right is Microsoft.OData.UriParser.ConvertNode)
                {
                    right = RewriteAsCaseInsensitive(right);
                }

                node = ReconfigureNode(left, right, binaryOperator.OperatorKind);
            }
            else if (node is Microsoft.OData.UriParser.ConvertNode || node is Microsoft.OData.UriParser.UnaryOperatorNode)
            {
                node = ParseNode(node);
            }


            return node;
        }

        /// <summary>
        /// Handles three shapes: a direct call like startswith(Name,'value'), a convert wrapping a
        /// call, and a unary operator such as not wrapping a call. A direct call changes only when
        /// its first argument is a property and its last a constant. For a one-argument call such
        /// as length(Name), First and Last are the same node, so it stays as is.
        /// </summary>
        public Microsoft.OData.UriParser.SingleValueNode ParseNode(Microsoft.OData.UriParser.SingleValueNode node)
        {
            if (node is Microsoft.OData.UriParser.SingleValueFunctionCallNode singleValueFunction) //Caso a uri contenha a colection Filter startswith(Nome, 'valor')
            {
                var propertyAccessNode = singleValueFunction.Parameters.First();
                var constantNode = singleValueFunction.Parameters.Last();

                if (propertyAccessNode is Microsoft.OData.UriParser.SingleValuePropertyAccessNode && constantNode is Microsoft.OData.UriParser.ConstantNode)
                {
                    node = ApplyToUpperInSingleFunction(singleValueFunction, node.TypeReference);
                }
               

            }
            else if (node is Microsoft.OData.UriParser.ConvertNode convertNode && convertNode.Source is Microsoft.OData.UriParser.SingleValueFunctionCallNode)
            {
                // Unlike the direct-call case, the call's arguments are not checked here; the
                // first and last are wrapped whatever their kind.
                node = ApplyToUpperInConvertNode(convertNode.Source as Microsoft.OData.UriParser.SingleValueFunctionCallNode, node.TypeReference);

            }
            else if (node is Microsoft.OData.UriParser.UnaryOperatorNode unaryOperator && unaryOperator.Operand is Microsoft.OData.UriParser.SingleValueFunctionCallNode)
            {
                // E.g. not contains(Name,'x') becomes not contains(toupper(Name),toupper('x')),
                // keeping the operator kind.
                node = ApplyToUpperInUnaryOperatorNode(unaryOperator, unaryOperator.Operand as Microsoft.OData.UriParser.SingleValueFunctionCallNode, node.TypeReference);
            }

            return node;
        }

        private Microsoft.OData.UriParser.UnaryOperatorNode ApplyToUpperInUnaryOperatorNode(Microsoft.OData.UriParser.UnaryOperatorNode unaryOperator, Microsoft.OData.UriParser.SingleValueFunctionCallNode singleValueFunction, Microsoft.OData.Edm.IEdmTypeReference type)
        {
            return new Microsoft.OData.UriParser.UnaryOperatorNode(unaryOperator.OperatorKind, ApplyToUpperInSingleFunction(singleValueFunction, type));
        }

        private Microsoft.OData.UriParser.ConvertNode ApplyToUpperInConvertNode(Microsoft.OData.UriParser.SingleValueFunctionCallNode singleValueFunction, Microsoft.OData.Edm.IEdmTypeReference type)
        {
            return new Microsoft.OData.UriParser.ConvertNode(ApplyToUpperInSingleFunction(singleValueFunction, type), type);
        }

        /// <summary>
        /// Builds a new call with the same name and exactly two arguments, toupper of the first and
        /// toupper of the last. The new call takes the given type, and each toupper node takes the
        /// original call's type.
        /// </summary>
        private Microsoft.OData.UriParser.SingleValueFunctionCallNode ApplyToUpperInSingleFunction(Microsoft.OData.UriParser.SingleValueFunctionCallNode singleValueFunction, Microsoft.OData.Edm.IEdmTypeReference type)
        {

            return new Microsoft.OData.UriParser.SingleValueFunctionCallNode(singleValueFunction.Name,
                new List<Microsoft.OData.UriParser.QueryNode>
                {
                    new Microsoft.OData.UriParser.SingleValueFunctionCallNode("toupper",
                    new List<Microsoft.OData.UriParser.QueryNode> { singleValueFunction.Parameters.First() }, singleValueFunction.TypeReference),
                    new Microsoft.OData.UriParser.SingleValueFunctionCallNode("toupper",
                    new List<Microsoft.OData.UriParser.QueryNode> { singleValueFunction.Parameters.Last() }, singleValueFunction.TypeReference)
                }, type);
        }
        //aplicando o toupper na left e right, que se for encontrado
        private Microsoft.OData.UriParser.BinaryOperatorNode ReconfigureNode(Microsoft.OData.UriParser.SingleValueNode left, Microsoft.OData.UriParser.SingleValueNode right, Microsoft.OData.UriParser.BinaryOperatorKind kind)
        {
            // toupper is added only when the left side is a property and the right side a
            // constant, both of string type. 'abc' eq Name, with the constant on the left, or a
            // comparison of two properties keeps its case. Otherwise the node is rebuilt from the
            // already rewritten children.
            if (left is Microsoft.OData.UriParser.SingleValuePropertyAccessNode && right is Microsoft.OData.UriParser.ConstantNode && Microsoft.OData.Edm.EdmTypeSemantics.IsString(left.TypeReference.Definition) && Microsoft.OData.Edm.EdmTypeSemantics.IsString(right.TypeReference.Definition))
            {
                return new Microsoft.OData.UriParser.BinaryOperatorNode(kind, new Microsoft.OData.UriParser.SingleValueFunctionCallNode("toupper", new List<Microsoft.OData.UriParser.QueryNode> { left }, left.TypeReference), new Microsoft.OData.UriParser.SingleValueFunctionCallNode("toupper", new List<Microsoft.OData.UriParser.QueryNode> { right }, right.TypeReference));
            }
            else
            {
                return new Microsoft.OData.UriParser.BinaryOperatorNode(kind, left, right);
            }
        }

        /// <summary>
        /// Rebuilds the query text, which starts with '?', by splitting it at '$' and rewriting
        /// only the $filter piece, token by token, with %20 as the separator. Other pieces are put
        /// back with their '$', and the leading '?' piece is kept as is.
        /// </summary>
        private string getUrlEq(string urlParam)
        {
            var urlSplit = urlParam.Split('$');
            var urlRetorno = "";

            foreach (var filterValue in urlSplit)
            {
                if (filterValue.Contains("filter="))
                {
                    var filterValueModified = filterValue.Replace("filter=", "").TrimEnd('&').Replace("%20", "|");
                    var filterValueModifiedSplit = filterValueModified.Split('|');
                    var space = "";

                    urlRetorno += "$filter=";
                    // E.g. ?$filter=ownerCNPJ%20eq%20%2712.345.678%2F0001-90%27&$top=10 gives the
                    // tokens ownerCNPJ, eq and %2712.345.678%2F0001-90%27. The result is
                    // ?$filter=ownerCNPJ%20eq%20%2712345678000190%27&$top=10.
                    for (int i = 0; i < filterValueModifiedSplit.Length; i++)
                    {
                        // On a CNPJ field, the token two places on is taken as the value, and the
                        // token between as the operator.
                        if (filterValueModifiedSplit[i] == "ownerCNPJ" || filterValueModifiedSplit[i] == "takerCNPJ" || filterValueModifiedSplit[i] == "providerCNPJ")
                        {
                            var concatReturn = filterValueModifiedSplit[i];                            
                            var cnpjValue = filterValueModifiedSplit[i+2].Replace("%27", "").Replace(".", "").Replace("-", "").Replace("%2F", "").Replace("/", "");

                            // An empty value sets the flag read in OnActionExecuting. It then
                            // skips the field, operator and value, plus the following token,
                            // because the loop's i++ adds one more to the 3.
                            if (string.IsNullOrEmpty(cnpjValue))
                            {
                                invalidUrl = true;
                                i += 3;
                                continue;
                            }

                            // Up to 8 digits: field, operator and value become one startswith
                            // token, e.g. %2712.345.678%27 gives
                            // startswith(ownerCNPJ,%2712345678%27).
                            if (cnpjValue.Length <= 8)
                            {
                                urlRetorno += space + "startswith(" + concatReturn + ",%27" + cnpjValue + FilterContainsEnd;
                                i += 2;
                            }
                            else
                            {
                                // Longer values keep the field and operator tokens and put the
                                // cleaned value back in encoded quotes.
                                urlRetorno += space + concatReturn;
                                space = "%20";
                                i+=1;
                                urlRetorno += space + filterValueModifiedSplit[i];
                                i+=1;
                                urlRetorno += space + "%27" + cnpjValue + "%27";
                            }

                            // Here i points past the value. The token there, usually a conjunction
                            // such as and or or, is appended in this same step, and the loop's i++
                            // then moves past it.
                            space = "%20";
                            i+=1;
                            if (filterValueModifiedSplit.Length != i)
                            {
                                urlRetorno += space + filterValueModifiedSplit[i];
                            }
                        }
                        else
                        {
                            urlRetorno += space + filterValueModifiedSplit[i];
                        }
                        space = "%20";

                    }
                    // Restores the '&' removed by TrimEnd so the next '$' piece stays a separate
                    // parameter.
                    if (filterValue.EndsWith("&"))
                        urlRetorno += "&";
                }
                else
                {
                    // The piece before the first '$' is the '?' that starts Query, so it is kept
                    // without a '$'.
                    if (filterValue != "?")
                        urlRetorno += "$" + filterValue;
                    else
                        urlRetorno += filterValue;
                }
            }
            return urlRetorno;

        }

        /// <summary>
        /// Splits the query at '$', then splits the $filter piece at %20or%20. It returns the value
        /// inside the first clause that holds a CNPJ contains test, checking owner, provider and
        /// taker in that order within each clause. E.g. contains(ownerCNPJ%2C%2712.345%27) gives
        /// 12.345. When no such clause exists, it returns an empty string.
        /// </summary>
        private string getFilterContains(string urlParam) 
        {
            var urlSplit = urlParam.Split('$');
            foreach (var filterValue in urlSplit)
            {
                if (filterValue.Contains("filter="))
                {
                    var filterValueModified = filterValue.Replace("filter=", "").TrimEnd('&').Replace("%20or%20", "|");
                    var filterValueModifiedSplit = filterValueModified.Split('|');
                    foreach(var filterValueModifiedSplitFor in filterValueModifiedSplit)
                    {
                        if (filterValueModifiedSplitFor.Replace("%2C", ",").Contains(FilterContainsOwnerCnpj))
                        {
                            return filterValueModifiedSplitFor.Replace("%2C", ",").Replace(FilterContainsOwnerCnpj, "").Replace(FilterContainsEnd, "");
                        }
                        else if (filterValueModifiedSplitFor.Replace("%2C", ",").Contains(FilterContainsProviderCnpj))
                        {
                            return filterValueModifiedSplitFor.Replace("%2C", ",").Replace(FilterContainsProviderCnpj, "").Replace(FilterContainsEnd, "");
                        }
                        else if (filterValueModifiedSplitFor.Replace("%2C", ",").Contains(FilterContainsTakerCnpj))
                        {
                            return filterValueModifiedSplitFor.Replace("%2C", ",").Replace(FilterContainsTakerCnpj, "").Replace(FilterContainsEnd, "");
                        }
                    }

                }
            }
            return string.Empty;
        }
    }

}
