/*
 * Maps an event listing entry for display and wraps the description as MarkupString so its HTML
 * renders unescaped. Start and end dates stay as the strings the response carries, with no parsing
 * or time-zone handling here.
 */
using BrisaRix.Portal.Shared.Responses.EventsController.ResponseOfGetEventListing;
using Microsoft.AspNetCore.Components;

namespace BrisaRix.Portal.Client.ViewModels.Events
{
    public class EventViewModel
    {
        public EventViewModel(Event eventResponse)
        {
            Id = eventResponse.Id;
            Title = eventResponse.Title;
            EventDescription = new MarkupString(eventResponse.EventDescription);
            ImageUrl = eventResponse.ImageUrl;
            Organizer = eventResponse.Organizer;   
            StartDate = eventResponse.StartDate;
            EndDate = eventResponse.EndDate;
            EventUrl = eventResponse.EventUrl;
        }
        public int Id { get; set; }
        public string Title { get; init; } = string.Empty;
        public MarkupString EventDescription { get; set; }
        public string Organizer { get; set; } = string.Empty;
        public string ImageUrl { get; set; } = string.Empty;
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string EventUrl { get; set; } = string.Empty;
    }
}
