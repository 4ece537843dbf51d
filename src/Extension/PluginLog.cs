using System.Runtime.CompilerServices;
using Newtonsoft.Json;

namespace Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.Extension
{
    /// <summary>
    /// Writes one Info line per call: the calling method's name, the message and the value as JSON.
    /// </summary>
    internal static class PluginLog
    {
        public static void StartMethod(ILog log, string message = null, object value = null, [CallerMemberName] string method = null) =>
            Write(log, "Start", method, message, value);

        public static void FinishMethod(ILog log, string message = null, object value = null, [CallerMemberName] string method = null) =>
            Write(log, "Finish", method, message, value);

        private static void Write(ILog log, string stage, string method, string message, object value) =>
            log.Info($"{stage} {method}: {message} {JsonConvert.SerializeObject(value)}");
    }
}
