// Stand-in for the POS host: it fills PluginContext, creates the plug-in, keeps what it registers
// and does one thing with it. Its log, keyboard and printer are the console; its directories are
// the program's own folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Resto.Front.Api;
using Resto.Front.Api.Data.Device.Tasks;
using Resto.Front.Api.Data.Print;
using Resto.Front.Api.NonfiscalInvoicesPrintingPlugin;
using Operation = System.Func<(byte[] request, string callerPluginName, int callerPluginModuleId, System.Guid callerTerminalId), byte[]>;

namespace FrontHost
{
    public sealed class Host : IOperationService, IIntegrationService, ILog, IViewManager, IReceiptPrinter, IRestaurant, ICurrency, ITerminalsGroup, ITerminal
    {
        private readonly Dictionary<(string, string), Operation> _operations = [];
        private readonly List<IChequeTaskProcessor> _chequeTaskProcessors = [];
        private readonly Dictionary<string, Action<(IViewManager vm, IReceiptPrinter printer)>> _pluginsMenu = [];
        private readonly Guid _terminalId = Guid.NewGuid();

        public Host()
        {
            PluginContext.Log = this;
            PluginContext.Operations = this;
            PluginContext.Integration = this;
        }

        private static int Main(string[] args)
        {
            var host = new Host();
            using (new Plugin())
            {
                if (args.Length == 2 && args[0] == "cheque")
                {
                    host.RunCheque(JsonConvert.DeserializeObject<ChequeTask>(File.ReadAllText(args[1]))).ForEach(d => host.Print(new ReceiptSlip { Doc = d.Markup }));
                    return 0;
                }
                if (args.Length == 3 && args[0] == "call")
                {
                    Console.WriteLine(Encoding.UTF8.GetString(host.CallExternalOperation(0, Plugin.ServiceName, args[1], Encoding.UTF8.GetBytes(args[2]))));
                    return 0;
                }
            }
            Console.Error.WriteLine("usage: FrontHost.exe cheque FILE | call OPERATION JSON");
            return 1;
        }

        public ICurrency Currency => this;

        public string IsoName => "PLN";

        public ITerminal MainTerminal => this;

        /// <summary>
        /// The real POS host hands its processors the register device, but this stub passes null,
        /// along with a fresh, empty extensions object.
        /// </summary>
        public List<Document> RunCheque(ChequeTask chequeTask) =>
            _chequeTaskProcessors.SelectMany(p => p.BeforeDoCheckAction(chequeTask, null, new CashRegisterChequeExtensions(), this).AfterCheque).ToList();

        public IDisposable RegisterExternalOperation(string serviceName, string operationName, Operation callback)
        {
            _operations.Add((serviceName, operationName), callback);
            return new Registration(() => _operations.Remove((serviceName, operationName)));
        }

        // The one terminal is the main one, so every call runs here.
        public byte[] CallExternalOperation(int pluginModuleId, string serviceName, string operationName, byte[] request, ITerminal terminal = null) =>
            _operations[(serviceName, operationName)]((request, nameof(FrontHost), pluginModuleId, _terminalId));

        public IDisposable RegisterChequeTaskProcessor(IChequeTaskProcessor processor)
        {
            _chequeTaskProcessors.Add(processor);
            return new Registration(() => _chequeTaskProcessors.Remove(processor));
        }

        public IDisposable AddButtonToPluginsMenu(string caption, Action<(IViewManager vm, IReceiptPrinter printer)> callback)
        {
            _pluginsMenu.Add(caption, callback);
            return new Registration(() => _pluginsMenu.Remove(caption));
        }

        public IRestaurant GetHostRestaurant() => this;

        public ITerminalsGroup GetHostTerminalsGroup() => this;

        public string GetConfigsDirectoryPath() => AppDomain.CurrentDomain.BaseDirectory;

        public string GetDataStorageDirectoryPath() => AppDomain.CurrentDomain.BaseDirectory;

        public void Info(string message) => Console.Error.WriteLine(message);

        public string ShowKeyboard(string title)
        {
            Console.Error.Write(title + ": ");
            return Console.ReadLine();
        }

        public void Print(ReceiptSlip slip) => Console.WriteLine(slip.Doc);

        private sealed class Registration(Action dispose) : IDisposable
        {
            public void Dispose() => dispose();
        }
    }
}
