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
		private InvoiceLine(string itemName, int quantity, decimal price)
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
		public int Quantity { get; set; }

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
		internal static InvoiceLine Create(string itemName, int quantity, decimal price) =>
			new(itemName, quantity, price);

		internal static List<InvoiceLine> Create(IReadOnlyList<InvoiceSaleRow> sales)
		{
			var invoiceLines = new List<InvoiceLine>();

			foreach (var sale in sales)
			{
				// Amount is truncated toward zero by the int cast: 1.5 becomes 1 and 0.5 becomes
				// 0; null becomes 0. The unit price is Sum / Amount, 0 when either is null.
				invoiceLines.Add(Create(sale.Name ?? string.Empty, (int)sale.Amount.GetValueOrDefault(),
					(sale.Sum / sale.Amount).GetValueOrDefault()));
			}

			return invoiceLines;
		}
	}
}
