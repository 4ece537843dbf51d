using System;
using System.Windows;
using Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.Interfaces;
using Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.ViewModels;

namespace Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.Service
{
    /// <summary>
    /// Shows the invoice window modally until its view model asks to close.
    /// </summary>
    internal sealed class InvoiceDialogService : IInvoiceDialogService
    {
        private readonly IStorage _storage;
        private readonly IReceiptPrinter _printer;

        public InvoiceDialogService(IStorage storage, IReceiptPrinter printer)
        {
            _storage = storage;
            _printer = printer;
        }

        public void ShowDialog()
        {
            var viewModel = new InvoiceViewModel(_storage, _printer);
            var window = (Window)Application.LoadComponent(new Uri("/NonfiscalInvoicesPrintingPlugin;component/Views/InvoiceWindow.xaml", UriKind.Relative));
            window.DataContext = viewModel;
            // An Action, not a Window, in the closure: EF reads its fields, which Mono can't load.
            Action close = window.Close;
            viewModel.RequestClose += (sender, e) => close();
            window.ShowDialog();
        }
    }
}
