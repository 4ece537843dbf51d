/*
 * Runs the plug-in end to end through the console host and the storage supplied by StorageTests.
 * One test prints a cheque and finds the stored invoice, one calls the three external operations,
 * and one drives the view model. The class itself is the printer the view model gets. Each test
 * creates a Plugin so its operations and processor are registered while it runs; disposing the
 * Plugin removes them.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using FrontHost;
using Newtonsoft.Json;
using Resto.Front.Api;
using Resto.Front.Api.Data.Print;
using Resto.Front.Api.NonfiscalInvoicesPrintingPlugin;
using Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.Enums;
using Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.Models;
using Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.ViewModels;
using Xunit;

namespace NonfiscalInvoicesPrintingPlugin.Tests
{
    public class PluginTests : IReceiptPrinter
    {
        private readonly StorageTests _storage = new();
        private string _printed;

        /// <summary>
        /// Keeps the last printed markup as text for the assertions.
        /// </summary>
        public void Print(ReceiptSlip slip) => _printed = slip.Doc.ToString();

        private string Call(string operation, object request) => Encoding.UTF8.GetString(
            _storage.Host.CallExternalOperation(0, Plugin.ServiceName, operation, Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(request))));

        [DbFact]
        public void ChequeIsPrintedAsInvoiceAndStored()
        {
            var cheque = ModelTests.Cheque(null);
            // The search below uses Single, which fails if an invoice with the same number already
            // exists on that date, so the bill number is drawn from 10000 to 99998.
            cheque.BillNumber = new Random().Next(10000, 99999);
            // The host's ShowKeyboard reads a console line, so this text is the NIP the cashier
            // types.
            Console.SetIn(new StringReader("5551234567\n"));
            using (new Plugin())
            {
                // The totals come from the shared cheque: netto 30.00, brutto 34.60, and the typed
                // NIP as the buyer's.
                var text = _storage.Host.RunCheque(cheque).Single().Markup.ToString();
                Assert.Contains($"Invoice FV/2024/{cheque.BillNumber}", text);
                Assert.Contains("\"Netto\" right=\"30.00 PLN\"", text);
                Assert.Contains("\"Brutto\" right=\"34.60 PLN\"", text);
                Assert.Contains("\"NIP\" right=\"5551234567\"", text);
            }

            // Both period ends are the cheque time. Lines may come back in any order, so they are
            // sorted before comparing.
            var stored = _storage.Storage.GetInvoices(cheque.OperationTime, cheque.OperationTime, $"FV/2024/{cheque.BillNumber}", InvoiceType.Invoice).Single();
            Assert.Equal([24.6m, 10m], stored.Lines.Select(l => l.Total).OrderByDescending(x => x));
        }

        [DbFact]
        public void ExternalOperationsSaveAndFindInvoices()
        {
            using var plugin = new Plugin();
            var invoice = _storage.Save(new DateTime(2031, 5, 6), InvoiceType.NIP);
            // Fetches the saved invoice by id and sends that copy back to SaveInvoice, which
            // stores it again and returns the new id.
            var copyId = int.Parse(Call("SaveInvoice", JsonConvert.DeserializeObject<Invoice>(Call("GetInvoiceById", invoice.Id))));

            // Both copies share the date and the number, so the search finds both, original first;
            // Type is sent as the name NIP.
            var found = JsonConvert.DeserializeObject<Invoice[]>(Call("GetInvoices",
                new { PeriodFrom = invoice.Date, PeriodTo = invoice.Date, invoice.Number, Type = "NIP" }));
            Assert.Equal([invoice.Id, copyId], found.Select(x => x.Id));
            Assert.Equal(6m, found[1].Lines.Single().Total);
            // -1 matches no invoice, so the reply is the JSON text null.
            Assert.Equal("null", Call("GetInvoiceById", -1));
        }

        [DbFact]
        public void ViewModelFindsPrintsAndUploadsInvoices()
        {
            using var plugin = new Plugin();
            var invoice = _storage.Save(DateTime.Today.AddHours(1));
            // The helper saved the invoice under a type other than NIP, so this first search finds
            // nothing and both commands stay disabled.
            var viewModel = new InvoiceViewModel(_storage.Storage, this) { SearchText = invoice.Number, SelectedOrderType = "NIP" };
            viewModel.SelectInvoiceCommand.Execute(null);
            Assert.Empty(viewModel.Invoices);
            Assert.False(viewModel.PrintCommand.CanExecute(null) || viewModel.UploadCommand.CanExecute(null));

            // All finds the single invoice; selecting it enables the commands and sets the total
            // to its one line, 6.
            viewModel.SelectedOrderType = "All";
            viewModel.SelectInvoiceCommand.Execute(null);
            viewModel.SelectedInvoice = viewModel.Invoices.Single();
            Assert.Equal(6m, viewModel.SelectedInvoiceTotal);
            viewModel.PrintCommand.Execute(null);
            Assert.Equal("<doc>Tea</doc>", _printed);
            // Upload reaches SaveInvoice through the host on this same terminal, so the next
            // search also sees the copy.
            viewModel.UploadCommand.Execute(null);
            viewModel.SelectInvoiceCommand.Execute(null);
            Assert.Equal(2, viewModel.Invoices.Count);

            var closed = false;
            // The handler is attached before ClosedCommand runs, since RequestClose has no other
            // listener here.
            viewModel.RequestClose += (sender, e) => closed = true;
            viewModel.ClosedCommand.Execute(null);
            Assert.True(closed);
        }
    }
}
