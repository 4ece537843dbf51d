/*
 * xUnit tests that save invoices through Storage and check that GetInvoices filters them by
 * period, number and type. Each test works with invoices numbered by a fresh GUID, so its own rows
 * can be told apart from other rows in the same database.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using FrontHost;
using Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.Enums;
using Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.Models;
using Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.Service;
using Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.Service.Storages;
using Xunit;

namespace NonfiscalInvoicesPrintingPlugin.Tests
{
    public sealed class DbFactAttribute : FactAttribute
    {
        public DbFactAttribute()
        {
            // Marks any test using this attribute as skipped when the process is not x86-64.
            if (RuntimeInformation.ProcessArchitecture != Architecture.X64)
            {
                Skip = "NuGet's System.Data.SQLite loads natively on x86-64 only";
            }
        }
    }

    public class StorageTests
    {
        internal readonly Host Host = new();
        internal readonly Storage Storage = new(new PluginContextWrapper());
        /// <summary>
        /// xUnit makes a new class instance for each test, so each test gets its own invoice
        /// number.
        /// </summary>
        private readonly string _number = Guid.NewGuid().ToString();

        /// <summary>
        /// Stores a one-line invoice (2 Tea at 3m) dated as given, using the test's number unless
        /// another is passed.
        /// </summary>
        internal Invoice Save(DateTime date, InvoiceType type = InvoiceType.Invoice, string number = null)
        {
            var invoice = Invoice.Create(number ?? _number, type, "", "", "", "", "", "{\"Markup\":{\"doc\":\"Tea\"}}", date, [InvoiceLine.Create("Tea", 2, 3m)]);
            Storage.SaveInvoice(invoice);
            return invoice;
        }

        [DbFact]
        public void PeriodKeepsFirstAndLastDayAndFiltersNumberAndType()
        {
            Save(new DateTime(2030, 2, 9, 23, 59, 0));
            var first = Save(new DateTime(2030, 2, 10)).Id;
            var last = Save(new DateTime(2030, 2, 12, 23, 0, 0), InvoiceType.NIP).Id;
            Save(new DateTime(2030, 2, 13));
            var other = Save(new DateTime(2030, 2, 11), number: "other").Id;

            // The period runs from 10 Feb 12:00 to 12 Feb 08:00. The invoices dated 10 Feb 00:00
            // and 12 Feb 23:00 are expected anyway, so the test requires whole first and last
            // days. Invoices dated 9 Feb 23:59 and 13 Feb fall outside the period.
            int[] Ids(string number, InvoiceType type) => Storage.GetInvoices(
                new DateTime(2030, 2, 10, 12, 0, 0), new DateTime(2030, 2, 12, 8, 0, 0), number, type).Select(x => x.Id).ToArray();

            // Expects the results in date order.
            Assert.Equal([first, last], Ids(_number, InvoiceType.All));
            Assert.Equal([last], Ids(_number, InvoiceType.NIP));
            Assert.Equal([first], Ids(_number, InvoiceType.Invoice));
            // Contains rather than Equal, since this query is not limited to the test's number and
            // other matching rows may also come back.
            Assert.Contains(other, Ids("", InvoiceType.All));
        }
    }
}
