/*
 * Holds one payment's name and sum; InvoiceData.From builds one for each card or cash payment.
 */
using Newtonsoft.Json;

namespace Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.Models
{
	internal sealed class InvoicePaymentRow
	{
		[JsonProperty("Name")]
		public string Name { get; }

		[JsonProperty("Sum")]
		public decimal Sum { get; }

		[JsonConstructor]
		internal InvoicePaymentRow(string name, decimal sum)
		{
			Name = name;
			Sum = sum;
		}
	}
}
