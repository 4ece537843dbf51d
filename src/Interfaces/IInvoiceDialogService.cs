/*
 * Contract with one method that shows the invoice dialog.
 */
namespace Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.Interfaces
{
    internal interface IInvoiceDialogService
    {
        void ShowDialog();
    }
}
