/*
 * Contract for the invoice dialog's view model: it exposes an observable invoice list, the
 * selected invoice and its total, period and text filters, commands for the dialog's actions, and
 * an event asking the view to close.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.Models;

namespace Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.Interfaces
{
    public interface IInvoiceViewModel
    {
        ObservableCollection<Invoice> Invoices { get; }
        Invoice SelectedInvoice { get; set; }
        decimal SelectedInvoiceTotal { get; }

        DateTime PeriodFrom { get; set; }
        DateTime PeriodTo { get; set; }
        string SearchText { get; set; }
        string SelectedOrderType { get; set; }

        ICommand SelectInvoiceCommand { get; }
        ICommand ClosedCommand { get; }
        ICommand PrintCommand { get; }
        ICommand UploadCommand { get; }
        event EventHandler RequestClose;
    }
}
