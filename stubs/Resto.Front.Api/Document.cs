// Stand-in for the POS host's API (Resto.Front.Api): printable documents and their markup tags.
using System.Xml.Linq;

namespace Resto.Front.Api.Data.Print
{
    public sealed class Document
    {
        public XElement Markup { get; set; }
    }

    public sealed class ReceiptSlip
    {
        public XElement Doc { get; set; }
    }
}

namespace Resto.Front.Api.Data.Cheques
{
    public static class Tags
    {
        public const string Doc = "doc";
        public const string Center = "center";
        public const string Pair = "pair";
    }
}
