using BrisaRix.Portal.Client.Services.CourseServices.CourseServicesContracts;
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Shared.Models;
using Microsoft.AspNetCore.Components;
using static BrisaRix.Portal.Shared.Constants.ApplicationConstants;

namespace BrisaRix.Portal.Client.Components.DataVisualization.LineChart
{
    /// <summary>
    ///     This component shows user's weekly activity in a form of a line chart.
    /// </summary>
    /// <param name="label">
    ///     Percentage's label next to percentage value.
    /// </param>
    /// <param name="lineChartActivity">
    ///     Course progress data points (0 - 100) were 0 equals 50 and 100 equals 100.
    /// </param>
    public partial class LineChart
    {
        #region Properties and Injections

        /// <summary>
        ///     Service for dispaying user's weekly course progress.
        /// </summary>
        [Inject]
        public ICourseService? CourseService { get; set; }
        #endregion Properties and Injections

        #region Methods


        /// <summary>       
        /// Get course points for each weekday data points.
        /// </summary>
        private IEnumerable<LineChartModel> GetLineChartPoints()
        {
            // The seven points are fixed values, Monday through Sunday, and CourseService is not
            // consulted. The chart always shows the same week, with values between 10 and 40
            // (Wednesday being the highest).
            return new List<LineChartModel>
            {
                new LineChartModel { WeekDay = "Monday", Points = 10 },
                new LineChartModel { WeekDay = "Tuesday", Points = 30 },
                new LineChartModel { WeekDay = "Wednesday", Points = 40 },
                new LineChartModel { WeekDay = "Thursday", Points = 20 },
                new LineChartModel { WeekDay = "Friday", Points = 10 },
                new LineChartModel { WeekDay = "Saturday", Points = 20 },
                new LineChartModel { WeekDay = "Sunday", Points = 15 },
            };
        }

        #endregion Methods
    }
}
