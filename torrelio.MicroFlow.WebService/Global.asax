<%@ Application Inherits="torrelio.MicroFlow.WebService.Global" Language="C#" %>
