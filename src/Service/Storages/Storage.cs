/*
 * Stores invoices in a database through Entity Framework and reads them back with their lines
 * included. Every method opens its own PluginDbContext, disposes it before returning, and holds
 * the same per-instance lock for the whole call. Reads are no-tracking, so the returned invoices
 * are detached from any context.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.Enums;
using Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.Extension;
using Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.Interfaces;
using Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.Models;

namespace Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.Service.Storages
{
    internal sealed class Storage : IStorage
    {
        private readonly ILog _log;
        /// <summary>
        /// All three methods lock on this object, so calls on one Storage run one at a time;
        /// separate Storage instances do not share it.
        /// </summary>
        private readonly object _lock;
        
        public Storage(IPluginContextWrapper pluginContext)
        {
            _log = pluginContext.Log;
            _lock = new object();
        }

        public void SaveInvoice(Invoice invoice)
        {
            lock (_lock)
            {
                PluginLog.StartMethod(_log, "invoice is", invoice);
                // A fresh context per call; Add followed by SaveChanges inserts the invoice, and
                // the context is disposed when the block ends.
                using (var pluginDbContext = new PluginDbContext())
                {
                    pluginDbContext.Invoices.Add(invoice);
                    pluginDbContext.SaveChanges();

                    PluginLog.FinishMethod(_log);
                }
            }
        }

        public IEnumerable<Invoice> GetInvoices(DateTime periodFrom, DateTime periodTo, string number, InvoiceType type)
        {
            lock (_lock)
            {
                PluginLog.StartMethod(_log);
                using (var pluginDbContext = new PluginDbContext())
                {
                    // Include loads each invoice's Lines in the same query, so callers get the
                    // lines without needing a live context afterwards.
                    IQueryable<Invoice> query = pluginDbContext.Invoices.Include(nameof(Invoice.Lines))
                                                        .AsNoTracking();

                    // This runs a separate database query; when the table holds no invoices at
                    // all, the filters are skipped and an empty array is returned.
                    if (!query.Any())
                    {
                        return Array.Empty<Invoice>();
                    }

                    // Keeps the whole last day: a periodTo of 15:30 on some day becomes midnight
                    // at the start of the next day, and the filter below uses less-than. The period
                    // starts at midnight of periodFrom's day.
                    var periodToExclusive = periodTo.Date.AddDays(1);
                    var periodFromInclusive = periodFrom.Date;

                    query = query.Where(x => x.Date >= periodFromInclusive && x.Date < periodToExclusive);

                    // A null or empty number applies no number filter, so every number in the
                    // period matches.
                    if (!string.IsNullOrEmpty(number))
                    {
                        query = query.Where(x => x.Number == number);
                    }

                    // InvoiceType.All turns the type filter off; any other value keeps only that
                    // type.
                    if (type != InvoiceType.All)
                    {
                        query = query.Where(x => x.Type == type);
                    }

                    // Filling the list runs the query while the context is still open; returning
                    // the query itself would enumerate it after disposal.
                    var result = new List<Invoice>();
                    result.AddRange(query);

                    return result;
                }
            }
        }

        public Invoice GetInvoiceById(int id)
        {
            lock (_lock)
            {
                PluginLog.StartMethod(_log, "id is", id);
                using(var pluginDbContext = new PluginDbContext())
                {
                    var invoice = pluginDbContext.Invoices
                                                 .Include(nameof(Invoice.Lines))
                                                 .AsNoTracking()
                                                 .FirstOrDefault(x => x.Id == id);

                    // No invoice with this id gives null, so callers must check the result.
                    if(invoice == null)
                    {
                        PluginLog.FinishMethod(_log, "invoice is null");
                        return null;
                    }

                    PluginLog.FinishMethod(_log, "invoice is", invoice);
                    return invoice;
                }
            }
        }
    }
}
