/*
 * Holds a nullable total income sum and converts it to and from JSON text with Json.NET.
 */
using Newtonsoft.Json;

namespace Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.Models
{
	internal class VerifierState
	{
		public decimal? TotalIncomeSum { get; set; }

		public static string SerializeState(VerifierState verifierState)
		{
			return JsonConvert.SerializeObject(verifierState);
		}

		public static VerifierState DeserializeState(string data)
		{
			return JsonConvert.DeserializeObject<VerifierState>(data);
		}
	}
}
