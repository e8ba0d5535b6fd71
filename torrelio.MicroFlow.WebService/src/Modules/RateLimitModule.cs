/*
 * Limits each client IP to a set number of requests within a sliding 60-second window, and answers
 * requests over the limit with HTTP 429. Init reads the limit and an on/off switch from
 * appSettings once per module instance. The request times per IP live in a static dictionary
 * behind one static lock, so all module instances share the same counts. When the switch is off or
 * missing, every request passes.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Web;

namespace torrelio.MicroFlow.WebService.Modules
{
    /// <summary>
    /// HTTP Module that implements IP-based rate limiting for the WebService
    /// </summary>
    public class RateLimitModule : IHttpModule
    {
        /// <summary>
        /// Default is 30. LoadConfiguration accepts configured values from 2 to 119 and then caps
        /// them at 60. For example, 90 becomes 60, while 1 or 150 leave the default of 30.
        /// </summary>
        private int _limiteRequisicoesMinuto = 30;
        /// <summary>
        /// Stays false, so limiting is disabled, unless UtilizaLimiteRequisicoes parses as a
        /// boolean.
        /// </summary>
        private bool _limiteRequiciesoAtivo = false;

        /// <summary>
        /// Keyed by the string from GetClientIpAddress. Each entry holds that client's request
        /// times from the last minute.
        /// </summary>
        private static readonly Dictionary<string, IpRequestLog> RequestLogs = new Dictionary<string, IpRequestLog>();
        private static readonly object LockObject = new object();

        public void Init(HttpApplication context)
        {
            LoadConfiguration();
            context.BeginRequest += OnBeginRequest;
        }

        private void LoadConfiguration()
        {
            if (int.TryParse(ConfigurationManager.AppSettings["LimiteRequisicoesMinuto"], out int limiteRequisicoesMinuto) && limiteRequisicoesMinuto > 1 && limiteRequisicoesMinuto < 120)
            {
                _limiteRequisicoesMinuto = limiteRequisicoesMinuto;
            }

            if (_limiteRequisicoesMinuto > 60)
            {
                _limiteRequisicoesMinuto = 60;
            }

            if (bool.TryParse(ConfigurationManager.AppSettings["UtilizaLimiteRequisicoes"], out bool limiteRequiciesoAtivo))
            {
                _limiteRequiciesoAtivo = limiteRequiciesoAtivo;
            }
        }

        private void OnBeginRequest(object sender, EventArgs e)
        {
            if (!_limiteRequiciesoAtivo)
                return;

            var context = ((HttpApplication)sender).Context;
            var clientIp = GetClientIpAddress(context);

            if (ValidaRequisicaoPermitida(clientIp))
                return;

            // Response.End stops further processing of this request after the 429 text is written.
            // Clear discards any output buffered before it.
            context.Response.StatusCode = 429;
            context.Response.StatusDescription = "Muitas Requisicoes";
            context.Response.Clear();
            context.Response.Write($"Limite de requisicoes atingido. Maximo de {_limiteRequisicoesMinuto} requisicoes por minuto permitidas.");
            context.Response.End();
        }

        private bool ValidaRequisicaoPermitida(string clientIp)
        {
            lock (LockObject)
            {
                var now = DateTime.UtcNow;

                if (!RequestLogs.TryGetValue(clientIp, out var ipRequestLog))
                {
                    ipRequestLog = new IpRequestLog { Ip = clientIp };
                    RequestLogs[clientIp] = ipRequestLog;
                }

                // Times 60 seconds old or older are dropped before counting. Example: with a limit
                // of 30 and 30 times inside the last minute, the request is refused and not
                // recorded. The client passes again once the oldest time ages out.
                ipRequestLog.RequestTimes = ipRequestLog.RequestTimes.Where(t => (now - t).TotalSeconds < 60).ToList();

                if (ipRequestLog.RequestTimes.Count >= _limiteRequisicoesMinuto)
                {
                    return false;
                }

                ipRequestLog.RequestTimes.Add(now);

                if (ipRequestLog.RequestTimes.Count == 0)
                {
                    RequestLogs.Remove(clientIp);
                }

                return true;
            }
        }

        private string GetClientIpAddress(HttpContext context)
        {
            string ip = context.Request.ServerVariables["HTTP_X_FORWARDED_FOR"];

            if (string.IsNullOrEmpty(ip))
                ip = context.Request.ServerVariables["REMOTE_ADDR"];

            if (string.IsNullOrEmpty(ip))
                ip = context.Request.UserHostAddress;

            if (!string.IsNullOrEmpty(ip) && ip.Contains(","))
                ip = ip.Split(',')[0].Trim();

            return ip ?? "unknown";
        }

        public void Dispose()
        {
            // Clears the shared dictionary, so the counts of every module instance start over.
            lock (LockObject)
            {
                RequestLogs.Clear();
            }
        }

        private class IpRequestLog
        {
            public string Ip { get; set; }
            public List<DateTime> RequestTimes { get; set; } = new List<DateTime>();
        }
    }
}
