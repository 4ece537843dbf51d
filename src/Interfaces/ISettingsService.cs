/*
 * Read-only seller settings for an invoice: number prefix, seller name, address and NIP, and
 * bottom texts.
 */
using System.Collections.Generic;

namespace Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.Interfaces
{
    internal interface ISettingsService
    {
        string InvoicePrefix { get; }
        string SellerName { get; }
        string SellerAddress { get; }
        string SellerNip { get; }
        IReadOnlyList<string> AdditionalInfoAtBottom { get; }
    }
}
