/*
 * Editable job form for a company's postings, filled from a job response or left blank for a new
 * posting. The copy constructor rebuilds benefits and educational requirements as new nested
 * objects, so edits in the form do not reach the response's items. Title and Description are
 * required, and their messages are read from a resource class.
 */
using static BrisaRix.Portal.Shared.Responses.JobsController.ResponseOfGetJobs;
using System.ComponentModel.DataAnnotations;

namespace BrisaRix.Portal.Client.ViewModels.Jobs.CompanyJobs
{
    public class CompanyJobViewModel
    {
        /// <summary>
        /// TypeId keeps its initializer value of 1, and every other field stays at its default.
        /// </summary>
        public CompanyJobViewModel()
        {
        }

        public CompanyJobViewModel(Job job)
        {
            Id = job.Id;
            Title = job.Title;
            CompanyId = job.CompanyId;
            Location = job.Location;
            TypeId = job.TypeId;
            DatePosted = job.DatePosted;
            MinSalary = job.MinSalary;
            MaxSalary = job.MaxSalary;
            Description = job.Description;
            StatusId = job.StatusId;
            Openings = job.Openings;
            // The null-conditional keeps a missing list null rather than empty, so consumers must
            // handle null Benefits; otherwise each benefit becomes a new Benefit with its four
            // fields copied.
            Benefits = job.Benefits?.Select(benefit => new Benefit
            {
                Id = benefit.Id,
                Name = benefit.Name,
                TypeId = benefit.TypeId,
                IsFromSeed = benefit.IsFromSeed
            }).ToList();

            // Only Id and ResourceTypeId are copied, and a null list stays null.
            EducationalRequirements = job.EducationalRequirements?.Select(requirement => new EducationalRequirement
            {
                Id = requirement.Id,
                ResourceTypeId = requirement.ResourceTypeId,
            }).ToList();
        }

        public int Id { get; set; }

        [Required(ErrorMessageResourceName = "Title", ErrorMessageResourceType = typeof(ResourceFiles.ErrorMessagesValidationResources.ManageJobValidationErrors))]
        public string Title { get; set; }

        [Required(ErrorMessageResourceName = "Description", ErrorMessageResourceType = typeof(ResourceFiles.ErrorMessagesValidationResources.ManageJobValidationErrors))]
        public string Description { get; set; }

        public int CompanyId { get; set; }
        public string Location { get; set; }
        public DateTime DatePosted { get; set; }
        public double? MinSalary { get; set; }
        public double? MaxSalary { get; set; }
        public int StatusId { get; set; }
        public int Openings { get; set; }
        /// <summary>
        /// The initializer gives new forms a type of 1; the copy constructor overwrites it with the
        /// job's TypeId.
        /// </summary>
        public int TypeId { get; set; } = 1;
        public List<Benefit>? Benefits { get; set; }
        public List<EducationalRequirement>? EducationalRequirements { get; set; }

        public class Benefit
        {
            public int Id { get; set; }
            public string Name { get; set; } = string.Empty;
            public int TypeId { get; set; }
            public bool IsFromSeed { get; set; }
        }

        public class EducationalRequirement
        {
            public int Id { get; set; }
            public int ResourceTypeId { get; set; }
        }
    }
}
