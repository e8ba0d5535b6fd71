// Starts the REINF batch service stand-in on the loopback port of the Port setting (App.config); runs until stopped.
using System;
using System.Configuration;
using System.Threading;

namespace Reinf.BatchService
{
    public static class Program
    {
        public static void Main()
        {
            var port = int.Parse(ConfigurationManager.AppSettings["Port"]);
            new BatchService().Start(port);
            Console.WriteLine("REINF batch service stand-in on http://127.0.0.1:{0}/", port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
