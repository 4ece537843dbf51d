using System;
using System.IO;
using System.Linq;
using FrontHost;
using Resto.Front.Api.NonfiscalInvoicesPrintingPlugin;
using Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.Enums;
using Xunit;

namespace NonfiscalInvoicesPrintingPlugin.Tests
{
    public class PluginTests
    {
        private readonly StorageTests _storage = new();

        [DbFact]
        public void ChequeIsPrintedAsInvoiceAndStored()
        {
            var cheque = ModelTests.Cheque(null);
            cheque.BillNumber = new Random().Next(10000, 99999);
            Console.SetIn(new StringReader("5551234567\n"));
            using (new Plugin())
            {
                var text = _storage.Host.RunCheque(cheque).Single().Markup.ToString();
                Assert.Contains($"Invoice FV/2024/{cheque.BillNumber}", text);
                Assert.Contains("\"Netto\" right=\"30.00 PLN\"", text);
                Assert.Contains("\"Brutto\" right=\"34.60 PLN\"", text);
                Assert.Contains("\"NIP\" right=\"5551234567\"", text);
            }

            var stored = _storage.Storage.GetInvoices(cheque.OperationTime, cheque.OperationTime, $"FV/2024/{cheque.BillNumber}", InvoiceType.Invoice).Single();
            Assert.Equal([24.6m, 10m], stored.Lines.Select(l => l.Total).OrderByDescending(x => x));
        }

    }
}
