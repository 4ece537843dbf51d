using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.Models
{
	/// <summary>
	/// Persisted invoice line; Total is computed and not stored in the database.
	/// </summary>
	public class InvoiceLine
	{
		[JsonProperty("ItemName")]
		public string ItemName { get; set; } = string.Empty;

		[JsonConstructor]
		private InvoiceLine(string itemName, decimal quantity, decimal price)
		{
			ItemName = itemName;
			Quantity = quantity;
			Price = price;
		}

		protected InvoiceLine()
		{
		}

		[Key]
		public int Id { get; set; }

		[JsonProperty("Quantity")]
		public decimal Quantity { get; set; }

		[JsonProperty("Price")]
		public decimal Price { get; set; }

		[JsonProperty("Total")]
		[NotMapped]
		public decimal Total => Quantity * Price;

		public int InvoiceId { get; set; }

		[ForeignKey(nameof(InvoiceId))]
		[JsonIgnore]
		public virtual Invoice Invoice { get; set; }

		/// <summary>
		/// Price is the unit price, so Total multiplies quantity by it.
		/// </summary>
		internal static InvoiceLine Create(string itemName, decimal quantity, decimal price) =>
			new(itemName, quantity, price);

		internal static List<InvoiceLine> Create(IReadOnlyList<InvoiceSaleRow> sales)
		{
			var invoiceLines = new List<InvoiceLine>();

			foreach (var sale in sales)
			{
				// A fractional amount such as 0.5 of a weighed item is kept; null becomes 0. The
				// unit price is Sum / Amount, 0 when either is null.
				invoiceLines.Add(Create(sale.Name ?? string.Empty, sale.Amount.GetValueOrDefault(),
					(sale.Sum / sale.Amount).GetValueOrDefault()));
			}

			return invoiceLines;
		}
	}
}
