/*
 * Builds external course API paths and query strings. Static methods return fixed text built from
 * constants and arguments. Instance methods end in "?" followed by the inherited QueryParameters.
 * The Filter, AddSkip and paging methods pass named values to the inherited HandleQueryValue on
 * the same instance. Several paths spell "api/externalCourses" out literally instead of using
 * Root, so they would not follow a change to Root.
 */
using System.Globalization;
using BrisaRix.Portal.Shared.Constants;
using BrisaRix.Portal.Shared.Pagination;

namespace BrisaRix.Portal.Shared.Routing.ApiRouting
{
    public class ExternalCourseControllerRoutes: QueryStringHandler
    {
        internal const string Root = "api/externalCourses";
        internal const string Enrolled = "enrolled";
        internal const string NewCourses = "newcourses";
        internal const string SingleCourse = "course";
        internal const string SingleLiveCourse = "live-course";
        internal const string Programs = "programs";
        internal const string ProgramCourses = "program-courses";
        internal const string ProgramsInProcess = "programsInProcess";
        /// <summary>
        /// Pathways and Certifications sit under "programs", and their InProcess variants sit under
        /// "programsInProcess".
        /// </summary>
        internal const string Pathways = "programs/pathways";
        internal const string PathwaysInProcess = "programsInProcess/pathways";
        internal const string Certifications = "programs/certifications";
        internal const string CertificationsInProcess = "programsInProcess/certifications";
        /// <summary>
        /// This has the same text as Programs, so bootcamp listings and single-program lookups both
        /// begin with "api/externalCourses/programs".
        /// </summary>
        internal const string Bootcamps = "programs";
        internal const string BootcampsInProcess = "programsInProcess/bootcamps";
        internal const string Student = "student";
        internal const string LiveCourseMeetingLink = "live-course-meeting-link";
        internal const string Recordings = "recordings";
        internal const string EventsRecordings = "events-recordings";
        internal const string EdxCoursesToPortal = "edx-courses-portal";

        /// <summary>
        /// Spells out "api/externalCourses" rather than using Root; the same segment value also
        /// appears in PortalCoursesControllerRoutes under that class's own root.
        /// </summary>
        public static string PostEdxCoursesToPortal() => $"api/externalCourses/{EdxCoursesToPortal}";

        public static string ExternalCourseRoot() => Root;

        public static string GetCourse(string courseId) => $"{Root}/{SingleCourse}/{courseId}";
        
        public static string GetLiveCourse(string courseId) => $"{Root}/{SingleLiveCourse}/{courseId}";
        /// <summary>
        /// Sends the page under the key "PageNumber", since nameof yields the property name; for
        /// course "c1" the result is "api/externalCourses/live-course/c1/recordings?" followed by
        /// the query string.
        /// </summary>
        public string GetLiveCourseRecordings(string courseId, int pageIndex)
        {
            HandleQueryValue(nameof(PaginationParameters.PageNumber), pageIndex.ToString());
            
            return $"{Root}/{SingleLiveCourse}/{courseId}/{Recordings}?{QueryParameters}";
        }
        
        public string GetRecordings()
        {
            // The page size is fixed at "8" regardless of the caller.
            HandleQueryValue(nameof(PaginationParameters.PageSize), "8");
            return $"{Root}/{EventsRecordings}?{QueryParameters}";
        }
        
        public static string GetLiveCourseRecordingAccess(string recordingId) => $"{Root}/{SingleLiveCourse}/{Recordings}/{recordingId}";
        /// <summary>
        /// A null count gives "api/externalCourses/enrolled/" with a trailing slash; 5 gives
        /// "api/externalCourses/enrolled/5".
        /// </summary>
        public static string GetEnrolledCourses(int? maxElementCount = null) => $"{Root}/{Enrolled}/{maxElementCount}";
        public static string GetCompletedCoursesByUserSubject(string sub) => $"{Root}/{Student}?sub={sub}";
        /// <summary>
        /// Adds no query values itself; it only appends what this instance already holds.
        /// </summary>
        public string GetPathways() => $"{Root}/{Pathways}?{QueryParameters}";
        public static string GetPathwaysInProcess() => $"api/externalCourses/{PathwaysInProcess}";
        public string GetCertifications() => $"{Root}/{Certifications}?{QueryParameters}";
        public static string GetCertificationsInProcess() => $"api/externalCourses/{CertificationsInProcess}";
        public string GetBootcamps() => $"{Root}/{Programs}?{QueryParameters}";
        public static string GetBootcampsInProcess() => $"api/externalCourses/{BootcampsInProcess}";
        public static string GetSingleProgram(string programUuid) => $"{Root}/{Programs}/{programUuid}";
        public static string GetLiveCourseMeetingLink(string courseId) => $"{Root}/{LiveCourseMeetingLink}/{courseId}";
        
        /// <summary>
        /// Program "p1" gives "api/externalCourses/program-courses/p1?" followed by the query
        /// string, with the page passed under the "PageNumber" key.
        /// </summary>
        public string GetSingleProgramCourses(string programUuid, int pageIndex)
        {
            HandleQueryValue(nameof(PaginationParameters.PageNumber), pageIndex.ToString());
           
            return $"{Root}/{ProgramCourses}/{programUuid}?{QueryParameters}";
        }
        
        /// <summary>
        /// Returns the endpoint to get CoursesDtos
        /// on the index page.
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <returns></returns>
        public string GetCourseListingRoute(int pageIndex)
        {
            // This listing uses the key "PageIndex", not "PageNumber" as the other paging routes
            // in this class do.
            HandleQueryValue("PageIndex", pageIndex.ToString());

            return $"{Root}?{QueryParameters}";
        }

        public void FilterLanguage(string value) => HandleQueryValue("Language", value);

        /// <summary>
        /// The key here is "PathwayId", whereas the portal course routes use "PortalPathwayId" for
        /// their pathway filter.
        /// </summary>
        public void FilterPathway(string value) => HandleQueryValue("PathwayId", value);
        
        public void FilterSearchString(string value) => HandleQueryValue("SearchString", value);

        public void FilterCourseType(string value) => HandleQueryValue("CourseType", value);

        public void AddSkip(string value) => HandleQueryValue("Skip", value);
        
        /// <summary>
        /// Reads the language at call time from CultureInfo.CurrentCulture, which is per thread.
        /// </summary>
        public void FilterByCurrentLanguage() => FilterLanguage(GetCurrentLanguage());
        
        /// <summary>
        /// Only an exact match of the current culture name with CultureNames.SpanishCultureName
        /// gives "es"; any other culture, such as "fr-FR", gives "en".
        /// </summary>
        public static string GetCurrentLanguage() =>
            CultureInfo.CurrentCulture.Name == CultureNames.SpanishCultureName
                ? "es"
                : "en";
    }
}
