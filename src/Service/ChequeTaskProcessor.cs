/*
 * Turns each cheque the host is about to print into a non-fiscal invoice. It asks the cashier for
 * the buyer's NIP on the keyboard and builds the invoice data from the cheque, the settings and
 * the restaurant currency. It then lays that data out as markup, saves the invoice through the
 * storage, and returns the same document for printing after the cheque. Log lines bracket the work
 * with the bill number and the resulting invoice number.
 */
using System.Linq;
using System.Xml.Linq;
using Resto.Front.Api.Data.Cheques;
using Resto.Front.Api.Data.Device.Tasks;
using Resto.Front.Api.Data.Print;
using Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.Extension;
using Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.Interfaces;
using Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.Models;

namespace Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.Service
{
    /// <summary>
    /// Lays out, stores and returns a non-fiscal invoice for the host to print after each cheque.
    /// </summary>
    internal sealed class ChequeTaskProcessor : IChequeTaskProcessor
    {
        private readonly ILog _log;
        private readonly ISettingsService _settingsService;
        private readonly IStorage _storage;

        public ChequeTaskProcessor(IPluginContextWrapper pluginContext, ISettingsService settingsService, IStorage storage)
        {
            _log = pluginContext.Log;
            _settingsService = settingsService;
            _storage = storage;
        }

        public BeforeDoCheckActionResult BeforeDoCheckAction(ChequeTask chequeTask, ICashRegisterInfo device, CashRegisterChequeExtensions chequeExtensions, IViewManager viewManager)
        {
            PluginLog.StartMethod(_log, "bill number is", chequeTask.BillNumber);
            // The typed text becomes the buyer NIP when the customer details carry no code of
            // their own, as the model tests show.
            var nip = viewManager.ShowKeyboard("NIP");
            var isoName = PluginContext.Operations.GetHostRestaurant().Currency.IsoName;
            var invoiceData = InvoiceData.From(chequeTask, _settingsService, isoName, nip);
            var document = new Document { Markup = CreateMarkup(invoiceData) };

            // Saving comes before the return, so an exception here stops the invoice from being
            // printed with the cheque.
            _storage.SaveInvoice(Invoice.Create(invoiceData, document, chequeTask));

            PluginLog.FinishMethod(_log, "invoice number is", invoiceData.InvoiceNumber);
            return new BeforeDoCheckActionResult { AfterCheque = [document] };
        }

        /// <summary>
        /// A title, then one pair of texts a line; the stored JSON copy of the markup groups
        /// elements by name, so the lines share one tag to keep their order.
        /// </summary>
        private static XElement CreateMarkup(InvoiceData data)
        {
            // Null texts become empty, because an XAttribute with a null value throws.
            XElement Pair(string left, string right) =>
                new(Tags.Pair, new XAttribute("left", left ?? string.Empty), new XAttribute("right", right ?? string.Empty));

            // Each Select result is flattened into the element, giving one pair per sale, payment
            // and bottom text at that place. A taxable sale with Amount 2, Sum 24.6 and Vat 23
            // reads "Coffee 2 x" and "24.60 VAT 23%". A non-taxable one with Amount 0.5 and Sum 10
            // reads "Cake 0.5 x" and "10.00".
            return new XElement(Tags.Doc,
                new XElement(Tags.Center, $"Invoice {data.InvoiceNumber}"),
                Pair("Date", data.DateStr),
                Pair("Seller", data.SellerName), Pair(data.SellerAddress, null), Pair("NIP", data.SellerNip),
                Pair("Buyer", data.BuyerName), Pair(data.BuyerAddress, null), Pair("NIP", data.BuyerCode),
                data.Sales.Select(s => Pair($"{s.Name} {s.Amount:0.###} x", s.IsTaxable ? $"{s.Sum:0.00} VAT {s.Vat:0.##}%" : $"{s.Sum:0.00}")),
                Pair("Netto", $"{data.TotalNetto:0.00} {data.IsoName}"),
                Pair("VAT", $"{data.TotalVat:0.00} {data.IsoName}"),
                Pair("Brutto", $"{data.TotalBrutto:0.00} {data.IsoName}"),
                data.Payments.Select(p => Pair(p.Name, $"{p.Sum:0.00}")),
                Pair("Cashier", data.CashierName),
                data.AdditionalInfoAtBottom.Select(text => Pair(text, null)));
        }
    }
}
