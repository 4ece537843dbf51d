/*
 * Gives services the host's log without touching the static PluginContext.
 */
namespace Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.Interfaces
{
    internal interface IPluginContextWrapper
    {
        ILog Log { get; }
    }
}
