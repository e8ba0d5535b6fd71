/*
 * Exposes monitoring documents and their messages over HTTP, limited by the owner identifiers that
 * _ownerPermissionService returns for the caller's UserId. Single-document endpoints load the
 * document through _documentsService, compare its OwnerCNPJ with that list, and answer 404 when it
 * is absent. List endpoints narrow the queryable before HandleQuery applies the OData options.
 * Reprocess and Integration check every submitted document first and then run the service
 * operation on each, stopping at the first failure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Text;
using System.Web.Http;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Query;
using Microsoft.AspNet.OData.Routing;
using FluentValidation.Results;
using log4net;
using JalvaTec.REINF.Monitoramento.API.Controllers.Common;
using JalvaTec.REINF.Monitoramento.Application.Features.MonitoringDocuments;
using JalvaTec.REINF.Monitoramento.Application.Features.Messagens;
using JalvaTec.REINF.Monitoramento.API.Filters;
using JalvaTec.REINF.Monitoramento.Domain.Features.MonitoringDocuments;
using JalvaTec.REINF.Monitoramento.Application.Features.MonitoringDocuments.Commands;
using JalvaTec.REINF.Monitoramento.Application.Features.MonitoringDocuments.Queries;
using JalvaTec.REINF.Monitoramento.Domain.Features.Messages;
using JalvaTec.REINF.Monitoramento.Application.Features.OwnerPermissions;
using JalvaTec.REINF.Monitoramento.Application.Features.Users;

namespace JalvaTec.REINF.Monitoramento.API.Controllers.MonitoringDocuments
{
	[RoutePrefix("api/monitoringDocuments")]
	public class MonitoringDocumentsController : ApiControllerBase
	{
		private readonly IMonitoringDocumentsService _documentsService;
		private readonly IMessagesService _messagesService;
		private readonly IOwnerPermissionService _ownerPermissionService;
		private readonly IUsersService _userService;
		static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		public MonitoringDocumentsController(IMonitoringDocumentsService documentsService, IOwnerPermissionService ownerPermissionService, IMessagesService messagesService, IUsersService userService)
		{
			_documentsService = documentsService;
			_ownerPermissionService = ownerPermissionService;
			_messagesService = messagesService;
			_userService = userService;
		}

		[HttpGet]
		[Route("{id:int}")]
		public IHttpActionResult GetById(int id)
		{
			var query = _documentsService.GetById(id);
			var owners = _ownerPermissionService.GetByUserId(UserId);
			// A failed lookup goes to HandleCallback as is, so its failure response is returned
			// rather than 404; a found document is returned only when its OwnerCNPJ is in the
			// caller's list.
			if (query.IsFailure || owners.Contains(query.Result.OwnerCNPJ))
				return HandleCallback(query);
			return NotFound();
		}

		[HttpGet]
		[Route("download")]
		public HttpResponseMessage Generate([FromUri] string documentType, [FromUri] long id, [FromUri] string protocol)
		{
			var query = _documentsService.GetById(id);

			var owners = _ownerPermissionService.GetByUserId(UserId);
			if (query.IsFailure || !owners.Contains(query.Result.OwnerCNPJ))
				return Request.CreateResponse(HttpStatusCode.NotFound);

			// An unknown documentType, or a document whose chosen field is null, gives 404.
			var strXml = getType(query.Result, documentType);
			if (strXml == null)
				return Request.CreateResponse(HttpStatusCode.NotFound);
			// The text is sent as UTF-8 bytes, with a fixed attachment file name and a generic
			// binary media type.
			byte[] bytes = Encoding.UTF8.GetBytes(strXml);
			MemoryStream memoryStream = new MemoryStream(bytes);
			var message = new HttpResponseMessage(HttpStatusCode.OK)
			{
				Content = new ByteArrayContent(memoryStream.ToArray())
			};

			message.Content.Headers.ContentDisposition = new ContentDispositionHeaderValue("attachment")
			{
				FileName = "teste.xml"
			};
			message.Content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");

			return message;
		}

		/// <summary>
		/// Matching is exact and case-sensitive; any other value, null included, returns null.
		/// </summary>
		private string getType(DocumentDetailQuery document, string type)
		{
			switch (type)
			{
				case "XmlSent":
					return document.XmlSent;
				case "IntegrationDocument":
					return document.IntegrationDocument;
				case "OriginalDocument":
					return document.OriginalDocument;
				case "XmlResponse":
					return document.XmlResponse;
			}
			return null;
		}

		[HttpGet]
		[Route("messages")]
		public IHttpActionResult GetMessages(ODataQueryOptions<Message> queryOptions)
		{
			var query = _messagesService.GetAll();
			var owners = _ownerPermissionService.GetByUserId(UserId);
			// Messages are filtered through documents: the permitted documents are reduced to
			// their protocols, and only messages whose Protocol is in that set are kept.
			var documents = _documentsService.GetAll().Where(x => owners.Contains(x.OwnerCNPJ));
			var protocols = documents.Select(d => d.Protocol);
			query = query.Where(m => protocols.Contains(m.Protocol));
			return HandleQuery<Message, MessageQuery>(query, queryOptions);
		}

		[ODataQueryOptionsValidate(
			AllowedQueryOptions.Filter | AllowedQueryOptions.Select | AllowedQueryOptions.OrderBy | AllowedQueryOptions.Top | AllowedQueryOptions.Skip | AllowedQueryOptions.Count | AllowedQueryOptions.Format | AllowedQueryOptions.SkipToken | AllowedQueryOptions.DeltaToken | AllowedQueryOptions.Apply
		)]
		[HttpGet]
		public IHttpActionResult Get(ODataQueryOptions<MonitoringDocument> queryOptions)
		{
			var owners = _ownerPermissionService.GetByUserId(UserId);
			// Each owner identifier is also cut to its first 8 characters, so 12345678000190 gives
			// 12345678; shorter values are kept whole.
			var ownersRoot = owners.Select(o => o.Length >= 8 ? o.Substring(0, 8) : o).ToList();
			// A document passes when its OwnerCNPJ equals a full value, equals a root, or shares a
			// root's first 8 characters, so permission on 12345678000190 also admits
			// 12345678000271.
			var query = _documentsService.GetAll().Where(x => owners.Contains(x.OwnerCNPJ) || ownersRoot.Contains(x.OwnerCNPJ) || ownersRoot.Contains(x.OwnerCNPJ.Substring(0, 8)));
			return HandleQuery<MonitoringDocument, DocumentQuery>(query, queryOptions);
		}

		[HttpPut]
		[Route("reprocess")]
		public IHttpActionResult Reprocess(List<DocumentWsCommand> listCommand)
		{
			// The caller's Name is logged and passed to Reprocess as the acting user.
			var user = _userService.GetById(UserId);
			log.Info("Reprocessamento iniciado pelo usuário: " + user.Result.Name);

			// All documents are checked before any is reprocessed, so one unknown or unpermitted
			// id returns 404 before any command runs.
			foreach (var command in listCommand)
			{
				var document = _documentsService.GetById(command.Id);
				var owners = _ownerPermissionService.GetByUserId(UserId);
				if (document.IsFailure || !owners.Contains(document.Result.OwnerCNPJ))
				{
					// Result may be null after a failed lookup, and the null-conditional keeps
					// this log line from throwing.
					log.Error("Documento não permitido: " + document.Result?.DocId);
					return NotFound();
				}
			}

			// Commands run in list order, and the first failure returns 400 with its message;
			// earlier commands are not undone by this method.
			foreach (var command in listCommand)
			{
				var result = _documentsService.Reprocess(command, user.Result.Name);
				if (result.IsFailure)
				{
					log.Error("Falha no reprocessamento: " + result.Failure.Message);
					return BadRequest(result.Failure.Message);
				}
			}

			log.Info("Reprocessamento Ok");
			return Ok();
		}

		[HttpPut]
		[Route("integration")]
		public IHttpActionResult Integration(List<DocumentWsCommand> listCommand)
		{
			var user = _userService.GetById(UserId);
			log.Info("Integração iniciada pelo usuário: " + user.Result.Name);

			// Same two-phase pattern as Reprocess, but Integration receives no user name.
			foreach (var command in listCommand)
			{
				var document = _documentsService.GetById(command.Id);
				var owners = _ownerPermissionService.GetByUserId(UserId);
				if (document.IsFailure || !owners.Contains(document.Result.OwnerCNPJ))
				{
					log.Error("Documento não permitido: " + document.Result?.DocId);
					return NotFound();
				}
			}

			foreach (var command in listCommand)
			{
				var result = _documentsService.Integration(command);
				if (result.IsFailure)
				{
					log.Error("Falha na integração: " + result.Failure.Message);
					return BadRequest(result.Failure.Message);
				}
			}

			log.Info("Integração Ok");
			return Ok();
		}
	}
}
