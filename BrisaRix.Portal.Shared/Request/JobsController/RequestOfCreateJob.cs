/*
 * Job posting data for creation: title, location, type, posting date, optional salary range,
 * description, status, openings, and nested benefit and educational-requirement lists.
 */
using System;
using System.Collections.Generic;

namespace BrisaRix.Portal.Shared.Request.JobsController
{
    public class RequestOfCreateJob
    {
        public string Title { get; set; }
        public string Location { get; set; }
        public int TypeId { get; set; }
        public DateTime DatePosted { get; set; }
        /// <summary>
        /// A null MinSalary or MaxSalary leaves that end of the range unset.
        /// </summary>
        public double? MinSalary { get; set; }
        public double? MaxSalary { get; set; }
        public string Description { get; set; }
        public int StatusId { get; set; }
        public int Openings { get; set; }
        /// <summary>
        /// Benefits and EducationalRequirements start null, unlike the empty-string defaults in the
        /// nested types.
        /// </summary>
        public List<Benefit> Benefits { get; set; }
        public List<EducationalRequirement> EducationalRequirements { get; set; }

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
