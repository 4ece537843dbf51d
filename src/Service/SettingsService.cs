/*
 * Loads the seller settings once, in the constructor, by copying the JSON file's values over the
 * defaults. Keys missing from the file keep an empty string or an empty list. A missing file or
 * invalid JSON throws from the constructor.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.Interfaces;

namespace Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.Service
{
    /// <summary>
    /// Seller settings read from a JSON file whose keys are the property names.
    /// </summary>
    internal sealed class SettingsService : ISettingsService
    {
        /// <summary>
        /// The attribute lets Json.NET use the private setter; without it the value would stay at
        /// its default.
        /// </summary>
        [JsonProperty("InvoicePrefix")]
        public string InvoicePrefix { get; private set; } = string.Empty;

        [JsonProperty("SellerName")]
        public string SellerName { get; private set; } = string.Empty;

        [JsonProperty("SellerAddress")]
        public string SellerAddress { get; private set; } = string.Empty;

        [JsonProperty("SellerNip")]
        public string SellerNip { get; private set; } = string.Empty;

        /// <summary>
        /// An explicit null in the file replaces the empty list with null.
        /// </summary>
        [JsonProperty("AdditionalInfoAtBottom")]
        public IReadOnlyList<string> AdditionalInfoAtBottom { get; private set; } = [];

        public SettingsService(string path)
        {
            JsonConvert.PopulateObject(File.ReadAllText(path), this);
        }
    }
}
