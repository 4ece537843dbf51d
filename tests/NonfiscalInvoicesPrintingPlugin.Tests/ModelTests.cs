/*
 * Checks the invoice models: InvoiceData totals, numbering and buyer fallbacks, how Invoice.Create
 * maps the type and line prices, and a VerifierState round trip. Settings come from the
 * settings.json next to the test binaries and are loaded once for the class. Cheque builds the
 * sample cheque that PluginTests reuses.
 */
using System;
using System.IO;
using System.Linq;
using Resto.Front.Api.Data.Device.Tasks;
using Resto.Front.Api.Data.Payments;
using Resto.Front.Api.Data.Print;
using Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.Enums;
using Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.Models;
using Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.Service;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NonfiscalInvoicesPrintingPlugin.Tests
{
    public class ModelTests
    {
        private static readonly SettingsService Settings = new(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "settings.json"));

        /// <summary>
        /// Two sales: 2 coffees for 24.6 at 23% VAT, and half a cake for 10 without VAT. It has one
        /// card and one cash payment with no sums, and bill number 7.
        /// </summary>
        internal static ChequeTask Cheque(OrganizationDetailsInfo customer) => new()
        {
            Sales = [new() { Name = "Coffee", Amount = 2, Sum = 24.6m, Vat = 23, IsTaxable = true }, new() { Name = "Cake", Amount = 0.5m, Sum = 10m }],
            CardPayments = [new() { Name = "Card" }],
            CashPayments = [new() { Name = "Cash" }],
            CustomerDetailsInfo = customer,
            OperationTime = new DateTime(2024, 3, 5),
            BillNumber = 7,
            ResultSum = 34.6m,
        };

        private static InvoiceData From(OrganizationDetailsInfo customer) => InvoiceData.From(Cheque(customer), Settings, "PLN", "123");

        [Fact]
        public void InvoiceDataTotalsNumberPaymentsAndBuyerFallbacks()
        {
            var data = From(new() { FullAddressCity = "Krakow", FullAddressStreet = "Dluga 5" });
            // Brutto 34.6 is the sale total. Netto takes VAT out of the taxable coffee only: 24.6
            // / 1.23 = 20, plus 10 gives 30. VAT is the difference, 4.6. Bill 7 appears as 0007 in
            // the number.
            Assert.Equal((34.6m, 30m, 4.6m, "FV/2024/0007"), (data.TotalBrutto, data.TotalNetto, data.TotalVat, data.InvoiceNumber));
            // With no Address or Code, the city and street are joined with a comma, and the typed
            // NIP "123" becomes the buyer code.
            Assert.Equal(("Krakow, Dluga 5", "123"), (data.BuyerAddress, data.BuyerCode));
            Assert.Equal(["Card", "Cash"], data.Payments.Select(p => p.Name));

            // An explicit Address and Code take priority over the address parts and the typed NIP;
            // empty details give an empty address.
            data = From(new() { Address = "Main 1", Code = "999", FullAddressCity = "Krakow" });
            Assert.Equal(("Main 1", "999"), (data.BuyerAddress, data.BuyerCode));
            Assert.Equal(string.Empty, From(new()).BuyerAddress);
        }

        [Fact]
        public void InvoiceCreateMapsTypeAndLineTotals()
        {
            var cheque = Cheque(null);
            var invoice = Invoice.Create(From(null), new Document(), cheque);
            Assert.Equal(InvoiceType.Invoice, invoice.Type);
            // Price is the total divided by the quantity: 24.6 / 2 = 12.3 and 10 / 0.5 = 20.
            Assert.Equal([(2, 12.3m, 24.6m), (0.5m, 20m, 10m)], invoice.Lines.Select(l => (l.Quantity, l.Price, l.Total)));

            // The ZwrotDebetowy e-invoice type maps to InvoiceType.NIP, where None gave Invoice.
            cheque.EInvoiceType = EInvoiceType.ZwrotDebetowy;
            Assert.Equal(InvoiceType.NIP, Invoice.Create(From(null), new Document(), cheque).Type);
        }

        [Fact]
        public void VerifierStateRoundTrip()
        {
            Assert.Equal(12.5m, VerifierState.DeserializeState(VerifierState.SerializeState(new() { TotalIncomeSum = 12.5m })).TotalIncomeSum);
        }
    }
}
