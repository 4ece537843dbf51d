/*
 * Holds one issued invoice as a record that can be stored, with an Id key and a date index, and
 * written to or read from JSON. The second Create builds it from an InvoiceData, a print Document
 * and a ChequeTask. It turns the document into JSON text, parses the date string, maps the
 * cheque's e-invoice type, and converts the sale rows into InvoiceLine items. Setters are private,
 * so values arrive only through the constructors and Create.
 */
using Newtonsoft.Json;
using Resto.Front.Api.Data.Device.Tasks;
using Resto.Front.Api.Data.Print;
using Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.Enums;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.Models
{
	public class Invoice
	{
		[JsonProperty("Number")]
		public string Number { get; private set; } = string.Empty;

		[JsonProperty("OrderNumber")]
		public string OrderNumber { get; private set; } = string.Empty;

		[JsonProperty("OrganizationName")]
		public string OrganizationName { get; private set; } = string.Empty;

		[JsonProperty("Address")]
		public string Address { get; private set; } = string.Empty;

		[JsonProperty("Account")]
		public string Account { get; private set; } = string.Empty;

		[JsonProperty("SellerNip")]
		public string SellerNip { get; private set; } = string.Empty;

		[JsonProperty("Document")]
		public string Document { get; private set; } = string.Empty;

		[JsonProperty("Lines")]
		public virtual List<InvoiceLine> Lines { get; private set; } = [];

		/// <summary>
		/// Json.NET matches these parameter names to the JsonProperty names, so stored JSON is read
		/// back through this constructor.
		/// </summary>
		[JsonConstructor]
		private Invoice(string number, InvoiceType type, string orderNumber, string organizationName, string address, string account, string sellerNip, string document, DateTime date, List<InvoiceLine> lines)
		{
			OrganizationName = organizationName;
			SellerNip = sellerNip;
			Document = document;
			OrderNumber = orderNumber;
			Account = account;
			Address = address;

			Number = number;
			Lines = lines;
			Type = type;
			Date = date;
		}

		protected Invoice()
		{
		}

		[Key]
		public int Id { get; set; }

		[JsonProperty("Type")]
		public InvoiceType Type { get; private set; }

		[JsonProperty("Date")]
		[Index("IX_Invoice_Date")]
		public DateTime Date { get; private set; }

		/// <summary>
		/// Passes every value straight through, with none of the defaults or conversions of the
		/// overload below.
		/// </summary>
		internal static Invoice Create(string number, InvoiceType type,
			string orderNumber, string organizationName, string address, string account, string sellerNip,
			string document, DateTime date, List<InvoiceLine> lines)
			=> new(number, type, orderNumber, organizationName, address,
					account, sellerNip, document, date, lines);

		internal static Invoice Create(InvoiceData invoiceData, Document document, ChequeTask chequeTask)
		{
			// The whole print document is kept as one JSON string in Document.
			var documentText = JsonConvert.SerializeObject(document);

			// TryParse uses the current culture. The "yyyy-MM-dd" text written by InvoiceData.From
			// parses to midnight of that day.
			if (!DateTime.TryParse(invoiceData.DateStr, out var date))
			{
				date = DateTime.Now;
			}

			// Only ZwrotDebetowy maps to NIP; every other value, including future enum members,
			// becomes Invoice.
			var type = chequeTask.EInvoiceType == EInvoiceType.ZwrotDebetowy ?
				InvoiceType.NIP : InvoiceType.Invoice;

			// Each sale row becomes one line, with its unit price derived as Sum divided by
			// Amount.
			var lines = InvoiceLine.Create(invoiceData.Sales);

			// Null buyer fields become empty strings, and the buyer code is stored as Account.
			return new Invoice(invoiceData.InvoiceNumber, type, chequeTask.OrderNumber.ToString() ?? string.Empty, invoiceData?.BuyerName ?? string.Empty,
				invoiceData?.BuyerAddress ?? string.Empty, invoiceData?.BuyerCode ?? string.Empty,
				invoiceData.SellerNip, documentText,
				date, lines);
		}
	}
}
