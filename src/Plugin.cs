/*
 * Sets the plug-in up when the host constructs it. It loads settings.json from the configs
 * directory, builds one storage and a listener over it, and registers three external operations, a
 * cheque task processor and a plugins-menu button, keeping every registration the host returns.
 * The cheque processor, the listener and each dialog opened from the menu share that one storage
 * instance. Dispose ends all registrations.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.Service;
using Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.Service.Storages;

namespace Resto.Front.Api.NonfiscalInvoicesPrintingPlugin
{
    /// <summary>
    /// The start class that the host creates; it keeps its registrations until it is disposed.
    /// </summary>
    public sealed class Plugin : IFrontPlugin
    {
        public const string ServiceName = "NonfiscalInvoicesPrintingPlugin";
        internal const int ModuleId = 0;

        private readonly List<IDisposable> _subscriptions = [];

        public Plugin()
        {
            var pluginContext = new PluginContextWrapper();
            // SettingsService reads the file in its constructor, so a missing or unreadable
            // settings.json makes this constructor throw and nothing gets registered.
            var settingsService = new SettingsService(Path.Combine(PluginContext.Integration.GetConfigsDirectoryPath(), "settings.json"));
            var storage = new Storage(pluginContext);
            var listener = new MainTerminalListener(storage);
            var operations = PluginContext.Operations;

            // Each operation is named after the listener method. InvoiceViewModel.Upload and the
            // tests call these same names.
            _subscriptions.Add(operations.RegisterExternalOperation(ServiceName, nameof(listener.GetInvoiceById), listener.GetInvoiceById));
            _subscriptions.Add(operations.RegisterExternalOperation(ServiceName, nameof(listener.GetInvoices), listener.GetInvoices));
            _subscriptions.Add(operations.RegisterExternalOperation(ServiceName, nameof(listener.SaveInvoice), listener.SaveInvoice));
            _subscriptions.Add(operations.RegisterChequeTaskProcessor(new ChequeTaskProcessor(pluginContext, settingsService, storage)));
            // Each press creates a new dialog service over the printer the host passes in, so
            // reprints go to that printer.
            _subscriptions.Add(operations.AddButtonToPluginsMenu("Non-fiscal invoices",
                x => new InvoiceDialogService(storage, x.printer).ShowDialog()));
        }

        public void Dispose()
        {
            // The registrations are disposed in the order they were added.
            _subscriptions.ForEach(subscription => subscription.Dispose());
        }
    }
}
