/*
 * GetBody returns a WebException's response body, or null when there is no response or reading
 * fails; GetMessageComplete chains the messages of an exception and its inner exceptions.
 */
using System;
using System.IO;
using System.Net;

namespace System.Linq
{
    public static class ExceptionExtension
    {
        public static string GetBody(this WebException exc)
        {
            if (exc.Response == null)
            {
                return null;
            }
            try
            {
                string response = string.Empty;

                using (var strReader = new StreamReader(exc.Response.GetResponseStream()))
                {
                    response = strReader.ReadToEnd();
                    strReader.Close();
                }

                return response;
            }
            catch
            {
                return null;
            }
        }

        public static string GetMessageComplete(this Exception exc)
        {
            // A null exception or an empty outer message gives null, whatever the inner exceptions
            // hold.
            if (string.IsNullOrEmpty(exc?.Message))
            {
                return null;
            }

            string mensagem = string.Empty;
            while (exc != null)
            {
                // Each message gets a ' - ' prefix, so an outer 'A' wrapping 'B' yields ' - A -
                // B'.
                mensagem = mensagem + " - " + exc.Message;
                exc = exc.InnerException;
            }
            
            return mensagem;
        }
    }
}
