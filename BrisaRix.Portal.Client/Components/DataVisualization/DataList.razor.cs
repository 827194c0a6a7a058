/*
 * Supplies a fixed ranking table of five rows defined in code; nothing here loads, sorts or
 * changes it.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace BrisaRix.Portal.Client.Components.DataVisualization;

public partial class DataList
{
    [Inject] IStringLocalizer<DataList> Localizer { get; set; }
    
    class RankRow
    {
        /// <summary>
        /// Values are set only here, and the get-only properties keep each row unchanged
        /// afterwards.
        /// </summary>
        public RankRow(int rank, string username, string country, int points, int roomsIn)
        {
            Rank = rank;
            Username = username;
            Country = country;
            Points = points;
            RoomsIn = roomsIn;
        }

        public int Rank { get; }
        public string Username { get; }
        public string Country { get; }
        public int Points { get; }
        public int RoomsIn { get; }
    }
    
    /// <summary>
    /// Ranks run consecutively and points descend, so the array is already ordered by rank.
    /// </summary>
    private RankRow[] data =
    [
        new RankRow( 181, "player_alpha", "USA", 60736, 324 ),
        new RankRow( 182, "player_bravo", "USA", 54935, 324 ),
        new RankRow( 183, "player_charlie", "Poland", 51502, 324 ),
        new RankRow( 184, "player_delta", "Turkey", 50394, 324 ),
        new RankRow( 185, "player_echo", "Germany", 48985, 324 )
    ];
}
