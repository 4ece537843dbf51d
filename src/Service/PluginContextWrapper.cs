/*
 * Reads PluginContext.Log on every access, behind the interface services take.
 */
using Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.Interfaces;

namespace Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.Service
{
    internal sealed class PluginContextWrapper : IPluginContextWrapper
    {
        public ILog Log => PluginContext.Log;
    }
}
