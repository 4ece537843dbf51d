// Stand-in for the POS host's API (Resto.Front.Api): the services that the plug-in calls, set by the host.
using System;
using Resto.Front.Api.Data.Device.Tasks;
using Resto.Front.Api.Data.Print;

namespace Resto.Front.Api
{
    public static class PluginContext
    {
        public static ILog Log { get; set; }
        public static IOperationService Operations { get; set; }
        public static IIntegrationService Integration { get; set; }
    }

    public interface ILog { void Info(string message); }

    public interface IIntegrationService
    {
        string GetConfigsDirectoryPath();
        string GetDataStorageDirectoryPath();
    }

    public interface IFrontPlugin : IDisposable { }

    public interface IOperationService
    {
        IDisposable RegisterExternalOperation(string serviceName, string operationName, Func<(byte[] request, string callerPluginName, int callerPluginModuleId, Guid callerTerminalId), byte[]> callback);
        byte[] CallExternalOperation(int pluginModuleId, string serviceName, string operationName, byte[] request, ITerminal terminal = null);
        IDisposable RegisterChequeTaskProcessor(IChequeTaskProcessor processor);
        IDisposable AddButtonToPluginsMenu(string caption, Action<(IViewManager vm, IReceiptPrinter printer)> callback);
        IRestaurant GetHostRestaurant();
        ITerminalsGroup GetHostTerminalsGroup();
    }

    public interface IChequeTaskProcessor
    {
        BeforeDoCheckActionResult BeforeDoCheckAction(ChequeTask chequeTask, ICashRegisterInfo device, CashRegisterChequeExtensions chequeExtensions, IViewManager viewManager);
    }

    public sealed class BeforeDoCheckActionResult
    {
        public System.Collections.Generic.List<Document> AfterCheque { get; set; }
    }

    public sealed class CashRegisterChequeExtensions { }

    public interface ICashRegisterInfo { }

    public interface IViewManager { string ShowKeyboard(string title); }

    public interface IReceiptPrinter { void Print(ReceiptSlip slip); }

    public interface IRestaurant { ICurrency Currency { get; } }

    public interface ICurrency { string IsoName { get; } }

    public interface ITerminalsGroup { ITerminal MainTerminal { get; } }

    public interface ITerminal { }
}
