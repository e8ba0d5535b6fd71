<%@ WebService Language="C#" Class="torrelio.MicroFlow.WebService.Service" %>
