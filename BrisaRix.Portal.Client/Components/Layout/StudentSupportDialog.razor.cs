/*
 * Loads staff members and the user's support record from the API, turns one staff member's working
 * hours for the selected date into half-hour start times, and posts a booking for the chosen staff
 * member and time. GetUserSupport must run first: it fills the staff list, selects the first staff
 * member, computes the available times, and opens the dialog only when the support response is
 * neither null nor the Empty value. SelectStaff and SetHoursToDate update shared state
 * (_selectedStaff, BookingViewModel.StartDate), which HandleSubmitAsync reads when it builds the
 * request.
 */
using BrisaRix.Common.Components.DialogBoxComponent;
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Client.Shared;
using BrisaRix.Portal.Client.ViewModels.StudentSupport;
using BrisaRix.Portal.Shared.Request.UserSupportController;
using BrisaRix.Portal.Shared.Responses.UserSupportController;
using BrisaRix.Portal.Shared.Routing;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using Radzen;
using System.Net.Http.Json;

namespace BrisaRix.Portal.Client.Components.Layout
{
    public partial class StudentSupportDialog: ComponentBase
	{
		[Inject]
		private HttpClient HttpClient { get; set; } = null!;

		[Inject]
		private NavigationManager Navigation { get; set; } = null!;

		[Inject]
		private IJSRuntime JSRuntime { get; set; } = null!;

		[Inject]
		private IConfigurationSettingsProvider SettingsProvider { get; set; } = null!;

		[Inject]
		private IStringLocalizer<CommonLayoutSection> Localizer { get; set; } = null!;
		private BrisaRix.Common.Components.DialogBoxComponent.DialogBox _dialogBoxRef = null!;

		private List<StaffMemberViewModel>? _staffMemberViewModels  { get; set; }

        private StaffMemberViewModel.AvailHours ?_availHours { get; set; }

        private ResponseOfGetUserSupport ResponseOfGetUserSupport { get; set; } = new();
        public StudentSupportBookingViewModel BookingViewModel = new();
        private StaffMemberViewModel _selectedStaff { get; set; } = new();
        private List<TimeSpan> AvailableTimes = new();
        private TimeSpan _selectedTime = TimeSpan.Zero;




        /// <summary>
        /// Keeps any existing Disabled flag and also disables Saturdays and Sundays. Comparing with
        /// the current time also disables today, because today's midnight is already earlier than
        /// DateTime.Now.
        /// </summary>
        private void DateRender(DateRenderEventArgs args)
        {
            args.Disabled = args.Disabled || args.Date!.DayOfWeek == DayOfWeek.Sunday || args.Date.DayOfWeek == DayOfWeek.Saturday|| args.Date < DateTime.Now;

        }
        public async Task GetUserSupport()
		{
			var response = await HttpClient.GetFromJsonAsync<ResponseOfGetStaffMembers>(ApiRouting.UserSupportControllerRoutes.GetStaffMembers());

			var staff = response.Staffs.Select(staffs => new StaffMemberViewModel(staffs)).ToList();
            _staffMemberViewModels = staff;
            // Falls back to an empty staff member if the staff list is empty.
            _selectedStaff = _staffMemberViewModels.FirstOrDefault() ?? new();
            var supportResponse = await HttpClient.GetFromJsonAsync<ResponseOfGetUserSupport>(ApiRouting.UserSupportControllerRoutes.GetUserSupportCount());
			
            // The available times depend on _selectedStaff and the weekday of StartDate, so this
            // call has to follow the staff assignment above.
            SetAvailHours();

            if (supportResponse != ResponseOfGetUserSupport.Empty && supportResponse != null)
			{
				ResponseOfGetUserSupport = supportResponse;
				StateHasChanged();
				_dialogBoxRef.Show();
			}
		}
		
        /// <summary>
        /// Moves StartDate to midnight before adding the time, so the stored date keeps only the
        /// chosen slot. For example, 10 March 14:15 with a time of 09:30 becomes 10 March 09:30.
        /// </summary>
        private void SetHoursToDate(TimeSpan time)
        {
           var date = BookingViewModel.StartDate;
            BookingViewModel.StartDate = new DateTime(date.Year, date.Month, date.Day, 0, 0, 0);
            BookingViewModel.StartDate = BookingViewModel.StartDate.Add(time);
            Console.WriteLine(BookingViewModel.StartDate);
            _selectedTime = time;
        }
        private void SetAvailHours()
        {
            // Matches a working-hours entry by the day's English name, such as "Monday", taken
            // from the weekday of StartDate.
            _availHours = _selectedStaff.WorkingHours?.FirstOrDefault(x => x.Day == BookingViewModel.StartDate.DayOfWeek.ToString());
            if (_availHours != null && _availHours.HourStamps.Any())
            {
                var availHours = new List<TimeSpan>();

                // Only the first hour stamp of the day is used. Any later ranges on the same day
                // are ignored.
                var start = DateTime.Parse(_availHours.HourStamps[0].StartDate);
                var finish = DateTime.Parse(_availHours.HourStamps[0].FinishDate);
                // The loop steps by 30 minutes and includes the finish time. For example, 09:00 to
                // 10:00 gives 09:00, 09:30 and 10:00, while a finish of 10:15 also stops at 10:00.
                for (TimeSpan span = start.TimeOfDay; span <= finish.TimeOfDay; span = span.Add(TimeSpan.FromMinutes(30)))
                {
                    availHours.Add(span);
                }

                AvailableTimes = availHours;
            }
            else
            {
                _availHours = null;
            }
        }
        /// <summary>
        /// Available times are recomputed for the new staff member on the currently selected date.
        /// </summary>
        private void SelectStaff(StaffMemberViewModel staff)
        {
            _selectedStaff = staff;
            SetAvailHours();
        }

        private async Task HandleSubmitAsync()
		{
			// The dialog closes only after the booking request succeeds.
			var requestUserSupport = new RequestOfUserSupportBooking()
			{
				StaffMemberID = _selectedStaff.Id,
				StartDate = BookingViewModel.StartDate
			};
			var result = await HttpClient.PostAsJsonAsync(ApiRouting.UserSupportControllerRoutes.SetSupportSessions(), requestUserSupport);
			if (result.IsSuccessStatusCode)
			{
				await _dialogBoxRef.CloseAsync();
			}
		}
	}
}
