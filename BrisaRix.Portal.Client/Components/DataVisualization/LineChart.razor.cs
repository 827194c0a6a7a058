/*
 * Holds twelve monthly revenue points, one for the first day of each consecutive month of a single
 * year, kept as a fixed in-code array.
 */
using Microsoft.AspNetCore.Components;

namespace BrisaRix.Portal.Client.Components.DataVisualization;

public partial class LineChart
{
    /// <summary>
    /// Mutable pair of a date and a revenue amount; the settable properties allow the
    /// object-initializer construction below.
    /// </summary>
    class DataItem
    {
        public DateTime Date { get; set; }
        public double Revenue { get; set; }
    }

    /// <summary>
    /// DateTime.Parse on strings without an offset yields dates of unspecified kind; the amounts
    /// range from 314000 to 394000.
    /// </summary>
    DataItem[] revenue2020 = new DataItem[]
        {
            new DataItem {Date= DateTime.Parse("2020-01-01"), Revenue = 334000},
            new DataItem {Date= DateTime.Parse("2020-02-01"), Revenue = 369000},
            new DataItem {Date= DateTime.Parse("2020-03-01"), Revenue = 333000},
            new DataItem {Date= DateTime.Parse("2020-04-01"), Revenue = 344000},
            new DataItem {Date= DateTime.Parse("2020-05-01"), Revenue = 314000},
            new DataItem {Date= DateTime.Parse("2020-06-01"), Revenue = 353000},
            new DataItem {Date= DateTime.Parse("2020-07-01"), Revenue = 374000},
            new DataItem {Date= DateTime.Parse("2020-08-01"), Revenue = 384000},
            new DataItem {Date= DateTime.Parse("2020-09-01"), Revenue = 373000},
            new DataItem {Date= DateTime.Parse("2020-10-01"), Revenue = 382000},
            new DataItem {Date= DateTime.Parse("2020-11-01"), Revenue = 389000},
            new DataItem {Date= DateTime.Parse("2020-12-01"), Revenue = 394000}
        };
}
