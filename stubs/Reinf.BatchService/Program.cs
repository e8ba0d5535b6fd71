// Starts the REINF batch service stand-in on the loopback port of the Port setting (App.config), answering "in
// process" to the first ConsultsInProcessing consults of each batch; runs until stopped.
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
            new BatchService(int.Parse(ConfigurationManager.AppSettings["ConsultsInProcessing"] ?? "0")).Start(port);
            Console.WriteLine("REINF batch service stand-in on http://127.0.0.1:{0}/", port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
