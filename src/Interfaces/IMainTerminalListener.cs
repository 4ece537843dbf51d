using System;

namespace Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.Interfaces
{
    internal interface IMainTerminalListener
    {
        /// <summary>
        /// Each handler takes the raw message bytes with its type, id and guid, and returns the
        /// reply as bytes.
        /// </summary>
        byte[] GetInvoiceById((byte[] message, string messageType, int id, Guid guid) args);
        byte[] GetInvoices((byte[] message, string messageType, int id, Guid guid) args);
        byte[] SaveInvoice((byte[] message, string messageType, int id, Guid guid) args);
    }
}
