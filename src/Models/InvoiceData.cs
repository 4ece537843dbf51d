/*
 * Gathers what a non-fiscal invoice printout needs from a ChequeTask and the seller settings. From
 * takes the VAT out of each taxable sale to get the net total, and takes VAT as the remainder of
 * the result sum. It builds the invoice number from the prefix, the year and the bill number, and
 * copies the sales and payments into row objects. Buyer name, address and code come from the
 * cheque's customer details. The address falls back to the parts joined by GetAddress, and the
 * code falls back to the nip argument. Every property is get-only and set once by the private
 * constructor, which Json.NET also uses.
 */
using Newtonsoft.Json;
using Resto.Front.Api.Data.Device.Tasks;
using Resto.Front.Api.Data.Payments;
using Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.Interfaces;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.Models
{
	internal sealed class InvoiceData
	{
		[JsonProperty("DateStr")]
		public string DateStr { get; }

		[JsonProperty("InvoiceNumber")]
		public string InvoiceNumber { get; }

		[JsonProperty("IsoName")]
		public string IsoName { get; }

		[JsonProperty("SellerName")]
		public string SellerName { get; }

		[JsonProperty("SellerAddress")]
		public string SellerAddress { get; }

		[JsonProperty("SellerNip")]
		public string SellerNip { get; }

		[JsonProperty("BuyerName")]
		public string BuyerName { get; }

		[JsonProperty("BuyerAddress")]
		public string BuyerAddress { get; }

		[JsonProperty("BuyerCode")]
		public string BuyerCode { get; }

		[JsonProperty("TotalBrutto")]
		public decimal TotalBrutto { get; }

		[JsonProperty("TotalNetto")]
		public decimal TotalNetto { get; }

		[JsonProperty("TotalVat")]
		public decimal TotalVat { get; }

		[JsonProperty("Sales")]
		public IReadOnlyList<InvoiceSaleRow> Sales { get; }

		[JsonProperty("Payments")]
		public IReadOnlyList<InvoicePaymentRow> Payments { get; }

		[JsonProperty("CashierName")]
		public string CashierName { get; }

		[JsonProperty("AdditionalInfoAtBottom")]
		public IReadOnlyList<string> AdditionalInfoAtBottom { get; }

		[JsonConstructor]
		private InvoiceData(string dateStr, string invoiceNumber, string isoName,
			string sellerName, string sellerAddress, string sellerNip,
			string buyerName, string buyerAddress, string buyerCode,
			decimal totalBrutto, decimal totalNetto, decimal totalVat,
			IReadOnlyList<InvoiceSaleRow> sales,
			IReadOnlyList<InvoicePaymentRow> payments,
			string cashierName,
			IReadOnlyList<string> additionalInfoAtBottom)
		{
			DateStr = dateStr;
			InvoiceNumber = invoiceNumber;
			IsoName = isoName;

			SellerName = sellerName;
			SellerAddress = sellerAddress;
			SellerNip = sellerNip;

			BuyerName = buyerName;
			BuyerAddress = buyerAddress;
			BuyerCode = buyerCode;

			TotalBrutto = totalBrutto;
			TotalNetto = totalNetto;
			TotalVat = totalVat;

			Sales = sales;
			Payments = payments;
			CashierName = cashierName;

			AdditionalInfoAtBottom = additionalInfoAtBottom;
		}

		public static InvoiceData From(ChequeTask chequeTask,
			ISettingsService settingsService,
			string isoName, string nip)
		{
			// A taxable sum is divided by 1 + Vat/100, so Sum 123 at Vat 23 gives 123 / 1.23 =
			// 100. A non-taxable sum counts in full. A null Sum, or a null Vat on a taxable sale,
			// yields null, which Sum skips.
			var totalNetto = chequeTask.Sales.Sum(s =>
			{
				return s.IsTaxable ? s.Sum / (1 + (s.Vat / 100)) : s.Sum;
			}) ?? 0;

			var customerDetailsInfo = chequeTask.CustomerDetailsInfo;
			var buyerAddress = GetAddress(customerDetailsInfo);

			// Kept as text; Invoice.Create later parses it back into a DateTime.
			var date = chequeTask.OperationTime.ToString("yyyy-MM-dd");
			// D4 pads the bill number to at least four digits without truncating, so prefix "FV"
			// and bill 7 give "FV/<year>/0007".
			var invoiceNumber = $"{settingsService.InvoicePrefix}/{chequeTask.OperationTime:yyyy}/{chequeTask.BillNumber:D4}";

			// Because VAT is the remainder, any rounding in the net total shows up here, and net
			// plus VAT always equals ResultSum.
			decimal totalVat = chequeTask.ResultSum - totalNetto;

			// Sale rows keep the raw nullable values, and InvoiceLine.Create derives unit prices
			// from them later.
			var sales = chequeTask.Sales.Select(s =>
			{
				return new InvoiceSaleRow(s.Name, s.Amount,
					s.Sum, s.IsTaxable, s.Vat);
			}).ToList();

			// Card payments are listed first, followed by cash payments.
			var payments = chequeTask.CardPayments.Select(p =>
			{
				return new InvoicePaymentRow(p.Name, p.Sum);
			}).Concat(chequeTask.CashPayments.Select(p =>
			{
				return new InvoicePaymentRow(p.Name, p.Sum);
			})).ToList();

			// The customer's own Address wins unless it is blank. The Code wins unless it is null
			// or empty, so a whitespace-only code is kept, unlike a whitespace-only address. The
			// bottom info lines are copied into a new collection.
			return new InvoiceData(
				date, invoiceNumber, isoName,
				settingsService.SellerName, settingsService.SellerAddress, settingsService.SellerNip,
				buyerName: customerDetailsInfo?.Name ?? string.Empty,
				buyerAddress: !string.IsNullOrWhiteSpace(customerDetailsInfo?.Address) ? (customerDetailsInfo?.Address ?? string.Empty) : buyerAddress,
				!string.IsNullOrEmpty(customerDetailsInfo?.Code) ? (customerDetailsInfo?.Code ?? string.Empty) : nip,
				chequeTask.ResultSum, totalNetto, totalVat,
				sales, payments,
				chequeTask.CashierName,
				[.. settingsService.AdditionalInfoAtBottom]
				);
		}

		/// <summary>
		/// Returns an empty string for a null buyer, and also when every address part is blank.
		/// </summary>
		private static string GetAddress(OrganizationDetailsInfo buyer)
		{
			if (buyer is null)
			{
				return string.Empty;
			}

			// Parts are joined country first and street last, each followed by ", "; the
			// trailing separator is dropped at the end.
			var stringBuilder = new StringBuilder();

			if (!string.IsNullOrWhiteSpace(buyer.FullAddressCountry))
			{
				stringBuilder.Append(buyer.FullAddressCountry);
				stringBuilder.Append(", ");
			}
			if (!string.IsNullOrWhiteSpace(buyer.FullAddressCity))
			{
				stringBuilder.Append(buyer.FullAddressCity);
				stringBuilder.Append(", ");
			}
			if (!string.IsNullOrWhiteSpace(buyer.FullAddressHouse))
			{
				stringBuilder.Append(buyer.FullAddressHouse);
				stringBuilder.Append(", ");
			}
			if (!string.IsNullOrWhiteSpace(buyer.FullAddressIndex))
			{
				stringBuilder.Append(buyer.FullAddressIndex);
				stringBuilder.Append(", ");
			}
			if (!string.IsNullOrWhiteSpace(buyer.FullAddressRegion))
			{
				stringBuilder.Append(buyer.FullAddressRegion);
				stringBuilder.Append(", ");
			}
			if (!string.IsNullOrWhiteSpace(buyer.FullAddressStreet))
			{
				stringBuilder.Append(buyer.FullAddressStreet);
				stringBuilder.Append(", ");
			}
			// The check skips the trim when nothing was added, so only city and street set give
			// "city, street".
			if (stringBuilder.Length > 0)
			{
				stringBuilder.Length -= 2;
			}

			return stringBuilder.ToString();
		}
	}
}
