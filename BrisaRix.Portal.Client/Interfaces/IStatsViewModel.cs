/*
 * Wraps one IStatsDataViewModel so that views reach the stats through a single property.
 */
namespace BrisaRix.Portal.Client.Interfaces;

public interface IStatsViewModel
{
    IStatsDataViewModel StatsData { get; }
}
