namespace torrelio.Map4Connect.Functions.Helpers
{
    /// <summary>Printer connection as the given user (the mapper functions' PrinterHelper).</summary>
    public class PrinterHelper
    {
        public void RegisterOSPrinter(string printerPortName, string credentialsUserName, string credentialsPassword)
        {
            lorlaTra.Mapper.Functions.PrinterHelper.RegisterOSPrinter(printerPortName, credentialsUserName, credentialsPassword);
        }
    }
}
