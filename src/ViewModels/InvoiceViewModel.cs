/*
 * Backs the invoice window. SelectInvoiceCommand refills Invoices from the storage using the
 * period, the search text and the type name. Choosing an invoice refreshes the total and
 * re-evaluates the print and upload commands, which need a selection. Print turns the invoice's
 * stored Document JSON back into markup for the host's printer. Upload sends the invoice as JSON
 * to the SaveInvoice operation on the main terminal. ClosedCommand raises RequestClose for whoever
 * opened the window.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Input;
using Newtonsoft.Json;
using Resto.Front.Api.Data.Print;
using Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.Enums;
using Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.Interfaces;
using Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.Models;

namespace Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.ViewModels
{
    /// <summary>
    /// Finds stored invoices, prints one again or sends one to the main terminal.
    /// </summary>
    internal sealed class InvoiceViewModel : IInvoiceViewModel, INotifyPropertyChanged
    {
        private readonly IStorage _storage;
        private readonly IReceiptPrinter _printer;
        private readonly RelayCommand _printCommand;
        private readonly RelayCommand _uploadCommand;
        private Invoice _selectedInvoice;

        public InvoiceViewModel(IStorage storage, IReceiptPrinter printer)
        {
            _storage = storage;
            _printer = printer;
            // Both conditions read SelectedInvoice when asked, so buttons refresh only because the
            // setter raises CanExecuteChanged.
            _printCommand = new RelayCommand(Print, () => SelectedInvoice != null);
            _uploadCommand = new RelayCommand(Upload, () => SelectedInvoice != null);
            SelectInvoiceCommand = new RelayCommand(SelectInvoices);
            ClosedCommand = new RelayCommand(() => RequestClose?.Invoke(this, EventArgs.Empty));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler RequestClose;

        public ObservableCollection<Invoice> Invoices { get; } = [];

        public Invoice SelectedInvoice
        {
            get => _selectedInvoice;
            set
            {
                _selectedInvoice = value;
                // SelectedInvoiceTotal has no field of its own, so its change is announced
                // together with the selection.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SelectedInvoice)));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SelectedInvoiceTotal)));
                _printCommand.RaiseCanExecuteChanged();
                _uploadCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// The sum of line totals, or 0 with nothing selected; an invoice with one line totalling 6
        /// gives 6.
        /// </summary>
        public decimal SelectedInvoiceTotal => SelectedInvoice?.Lines.Sum(x => x.Total) ?? 0;

        public DateTime PeriodFrom { get; set; } = DateTime.Today;

        public DateTime PeriodTo { get; set; } = DateTime.Today;

        public string SearchText { get; set; } = string.Empty;

        /// <summary>
        /// Must be an InvoiceType member name: SelectInvoices parses it with Enum.Parse, and any
        /// other text throws.
        /// </summary>
        public string SelectedOrderType { get; set; } = nameof(InvoiceType.All);

        public ICommand SelectInvoiceCommand { get; }

        public ICommand ClosedCommand { get; }

        public ICommand PrintCommand => _printCommand;

        public ICommand UploadCommand => _uploadCommand;

        private void SelectInvoices()
        {
            var type = (InvoiceType)Enum.Parse(typeof(InvoiceType), SelectedOrderType);
            // Clearing and refilling keeps the same collection instance, so observers see the
            // changes.
            Invoices.Clear();
            foreach (var invoice in _storage.GetInvoices(PeriodFrom, PeriodTo, SearchText, type))
            {
                Invoices.Add(invoice);
            }
        }

        private void Print()
        {
            // The stored Document is JSON of a Document, and its Markup goes to the printer
            // unchanged.
            var document = JsonConvert.DeserializeObject<Document>(SelectedInvoice.Document);
            _printer.Print(new ReceiptSlip { Doc = document.Markup });
        }

        private void Upload()
        {
            var operations = PluginContext.Operations;
            // The reply is ignored. When this terminal is the main one, as in the tests, the copy
            // is stored here, and the next search shows both invoices.
            operations.CallExternalOperation(Plugin.ModuleId, Plugin.ServiceName, nameof(IMainTerminalListener.SaveInvoice),
                Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(SelectedInvoice)), operations.GetHostTerminalsGroup().MainTerminal);
        }
    }
}
