<%@ Application Inherits="JalvaTec.REINF.Monitoramento.API.Global" Language="C#" %>
