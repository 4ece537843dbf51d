using System;

namespace Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.Interfaces
{
    internal interface IMainTerminalListener
    {
        /// <summary>
        /// Each handler takes the request bytes with the calling plug-in and terminal, and returns
        /// the reply as bytes.
        /// </summary>
        byte[] GetInvoiceById((byte[] request, string callerPluginName, int callerPluginModuleId, Guid callerTerminalId) args);
        byte[] GetInvoices((byte[] request, string callerPluginName, int callerPluginModuleId, Guid callerTerminalId) args);
        byte[] SaveInvoice((byte[] request, string callerPluginName, int callerPluginModuleId, Guid callerTerminalId) args);
    }
}
