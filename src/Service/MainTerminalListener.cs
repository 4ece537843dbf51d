/*
 * Serves the plug-in's external operations for other terminals. Each handler reads the request
 * bytes as UTF-8 JSON and deserializes what it needs. It then calls the shared storage and returns
 * the result as UTF-8 JSON bytes. GetInvoiceById takes a bare number, GetInvoices takes an object
 * with PeriodFrom, PeriodTo, Number and Type, and SaveInvoice takes a whole invoice. The caller's
 * name, module and terminal are not read.
 */
using System;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.Enums;
using Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.Interfaces;
using Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.Models;

namespace Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.Service
{
    /// <summary>
    /// Answers the invoice requests of other terminals; requests and replies are UTF-8 JSON.
    /// </summary>
    internal sealed class MainTerminalListener : IMainTerminalListener
    {
        private readonly IStorage _storage;

        public MainTerminalListener(IStorage storage)
        {
            _storage = storage;
        }

        /// <summary>
        /// An id that matches nothing returns the JSON text null, as the tests check with -1.
        /// </summary>
        public byte[] GetInvoiceById((byte[] request, string callerPluginName, int callerPluginModuleId, Guid callerTerminalId) args) =>
            ToMessage(_storage.GetInvoiceById(FromMessage<int>(args.request)));

        public byte[] GetInvoices((byte[] request, string callerPluginName, int callerPluginModuleId, Guid callerTerminalId) args)
        {
            var query = FromMessage<JObject>(args.request);
            // Type may be given as a name such as "NIP". A request without Type or either period
            // key throws instead of answering.
            return ToMessage(_storage.GetInvoices((DateTime)query["PeriodFrom"], (DateTime)query["PeriodTo"],
                (string)query["Number"], query["Type"].ToObject<InvoiceType>()));
        }

        public byte[] SaveInvoice((byte[] request, string callerPluginName, int callerPluginModuleId, Guid callerTerminalId) args)
        {
            var invoice = FromMessage<Invoice>(args.request);
            _storage.SaveInvoice(invoice);
            // The reply is the Id read after saving; the tests use it as the id of the newly
            // stored copy.
            return ToMessage(invoice.Id);
        }

        private static T FromMessage<T>(byte[] message) =>
            JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(message));

        private static byte[] ToMessage(object value) =>
            Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value));
    }
}
