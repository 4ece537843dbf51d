/*
 * Enumerates the invoice kinds that are exchanged in JSON.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.Enums
{
    /// <summary>
    /// Serialized by name, so NIP is written as "NIP" rather than 1.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum InvoiceType
    {
        [EnumMember(Value = nameof(Invoice))]
        Invoice,
        [EnumMember(Value = nameof(NIP))]
        NIP,
        [EnumMember(Value = nameof(All))]
        All,
    }
}
