// Stand-in for the POS host's API (Resto.Front.Api): the cheque data that the host hands to a cheque task processor.
using System;
using System.Collections.Generic;
using Resto.Front.Api.Data.Payments;

namespace Resto.Front.Api.Data.Device.Tasks
{
    public sealed class ChequeTask
    {
        public List<ChequeSale> Sales { get; set; } = [];
        public List<ChequePayment> CardPayments { get; set; } = [];
        public List<ChequePayment> CashPayments { get; set; } = [];
        public OrganizationDetailsInfo CustomerDetailsInfo { get; set; }
        public DateTime OperationTime { get; set; }
        public int BillNumber { get; set; }
        public decimal ResultSum { get; set; }
        public string CashierName { get; set; }
        public int OrderNumber { get; set; }
        public EInvoiceType EInvoiceType { get; set; }
    }

    public sealed class ChequeSale
    {
        public string Name { get; set; }
        public decimal? Amount { get; set; }
        public decimal? Sum { get; set; }
        public decimal? Vat { get; set; }
        public bool IsTaxable { get; set; }
    }

    public sealed class ChequePayment
    {
        public string Name { get; set; }
        public decimal Sum { get; set; }
    }

    public enum EInvoiceType
    {
        None,
        ZwrotDebetowy,
    }
}

namespace Resto.Front.Api.Data.Payments
{
    public sealed class OrganizationDetailsInfo
    {
        public string Name { get; set; }
        public string Address { get; set; }
        public string Code { get; set; }
        public string FullAddressCountry { get; set; }
        public string FullAddressCity { get; set; }
        public string FullAddressHouse { get; set; }
        public string FullAddressIndex { get; set; }
        public string FullAddressRegion { get; set; }
        public string FullAddressStreet { get; set; }
    }
}
