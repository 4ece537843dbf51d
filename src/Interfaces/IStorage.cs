/*
 * Contract for invoice storage: saving an invoice, and reading invoices either by id or by period,
 * number and type.
 */
using System;
using System.Collections.Generic;
using Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.Enums;
using Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.Models;

namespace Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.Interfaces
{
    internal interface IStorage
    {
        void SaveInvoice(Invoice invoice);

        IEnumerable<Invoice> GetInvoices(DateTime periodFrom, DateTime periodTo, string number, InvoiceType type);

        Invoice GetInvoiceById(int id);
    }
}
