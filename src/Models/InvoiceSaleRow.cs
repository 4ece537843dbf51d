/*
 * Holds one cheque sale with nullable amount, sum and VAT rate. InvoiceData.From computes net
 * totals from these rows, and InvoiceLine.Create derives unit prices as Sum divided by Amount.
 */
using Newtonsoft.Json;

namespace Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.Models
{
	internal sealed class InvoiceSaleRow
	{
		[JsonProperty("Name")]
		public string Name { get; }

		[JsonProperty("Amount")]
		public decimal? Amount { get; }

		[JsonProperty("Sum")]
		public decimal? Sum { get; }

		[JsonProperty("IsTaxable")]
		public bool IsTaxable { get; }

		[JsonProperty("Vat")]
		public decimal? Vat { get; }

		[JsonConstructor]
		internal InvoiceSaleRow(string name, decimal? amount, decimal? sum,
			bool isTaxable, decimal? vat)
		{
			Name = name;
			Amount = amount;
			Sum = sum;
			IsTaxable = isTaxable;
			Vat = vat;
		}
	}
}
