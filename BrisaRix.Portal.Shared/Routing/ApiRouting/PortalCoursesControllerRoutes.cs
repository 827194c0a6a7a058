/*
 * Builds portal course API paths. Static methods cover posting courses and pathways, linking
 * courses to pathways, and updating courses. They also cover creating, updating and deleting
 * content overviews and learning goals. GetPortalCourses is the only route that appends the
 * inherited QueryParameters, and the Filter and AddSkip methods pass named values to the inherited
 * HandleQueryValue on that same instance.
 */
using System.Globalization;
using BrisaRix.Portal.Shared.Constants;
using BrisaRix.Portal.Shared.Pagination;

namespace BrisaRix.Portal.Shared.Routing.ApiRouting
{
    public class PortalCoursesControllerRoutes: QueryStringHandler
    {
        internal const string Root = "api/portalCourses";
        internal const string EdxCoursesToPortal = "edx-courses-portal";
        internal const string EdxPathwaysToPortal = "edx-pathways-portal";
        internal const string LinkCoursesToPathways = "courses-to-pathways";
        internal const string ContentOverview = "content-overview";
        internal const string LearningGoal = "learning-goal";
        internal const string Pathways = "pathways";
        internal const string EnrolledCourse = "enrolled-course";

        public static string PostEdxCoursesToPortal() => $"{Root}/{EdxCoursesToPortal}";
        
        public static string PostEdxPathwaysToPortal() => $"{Root}/{EdxPathwaysToPortal}";

        public static string PostLinkCoursesToPathways() => $"{Root}/{LinkCoursesToPathways}";

        /// <summary>
        /// Course 12 gives "api/portalCourses/12", the same text that GetPortalCourseById("12")
        /// returns.
        /// </summary>
        public static string PutUpdatePortalCourses(int courseId) => $"{Root}/{courseId}";
        
        /// <summary>
        /// Create takes the course id in the path, so 12 gives
        /// "api/portalCourses/content-overview/12"; update has no id segment, and delete takes an
        /// overview id instead.
        /// </summary>
        public static string PostCreateContentOverview(int courseId) => $"{Root}/{ContentOverview}/{courseId}";
        
        public static string PutUpdateContentOverview() => $"{Root}/{ContentOverview}";
        
        public static string DeleteContentOverviews(int id) => $"{Root}/{ContentOverview}/{id}";
        
        /// <summary>
        /// Follows the same pattern as content overviews, under the "learning-goal" segment.
        /// </summary>
        public static string PostCreateLearningGoal(int courseId) => $"{Root}/{LearningGoal}/{courseId}";
        
        public static string PutUpdateLearningGoal() => $"{Root}/{LearningGoal}";
        
        public static string DeleteLearningGoal(int id) => $"{Root}/{LearningGoal}/{id}";

        /// <summary>
        /// Returns the endpoint to get CoursesDtos and Portal
        /// Information.
        /// </summary>
        /// <returns></returns>
        public string GetPortalCourses() => $"{Root}?{QueryParameters}";

        public static string GetPortalCourseById(string courseId) => $"{Root}/{courseId}";

        /// <summary>
        /// This is an instance method, but it reads no query state and always gives
        /// "api/portalCourses/pathways".
        /// </summary>
        public string GetPathways() => $"{Root}/{Pathways}";

        public static string GetEnrolledCourse() => $"{Root}/{EnrolledCourse}";
        
        public void FilterLanguage(string value) => HandleQueryValue("Language", value);

        /// <summary>
        /// The key here is "PortalPathwayId", unlike "PathwayId" in ExternalCourseControllerRoutes.
        /// </summary>
        public void FilterPathway(string value) => HandleQueryValue("PortalPathwayId", value);

        public void FilterSearchString(string value) => HandleQueryValue("SearchString", value);
        
        /// <summary>
        /// IsFree, IsPaid, IsStarterCourse and Enrolled are separate keys, each sent with the
        /// string the caller passes.
        /// </summary>
        public void FilterFreeCourses(string value) => HandleQueryValue("IsFree", value);

        public void FilterPaidCourses(string value) => HandleQueryValue("IsPaid", value);

        public void FilterStarterCourse(string value) => HandleQueryValue("IsStarterCourse", value);
        
        public void FilterEnrolledCourses(string value) => HandleQueryValue("Enrolled", value);

        public void AddSkip(string value) => HandleQueryValue("Skip", value);
        
        public void FilterByCurrentLanguage() => FilterLanguage(GetCurrentLanguage());
        
        /// <summary>
        /// Uses the same culture test as ExternalCourseControllerRoutes.GetCurrentLanguage: only an
        /// exact match with CultureNames.SpanishCultureName gives "es".
        /// </summary>
        public static string GetCurrentLanguage() =>
            CultureInfo.CurrentCulture.Name == CultureNames.SpanishCultureName
                ? "es"
                : "en";
    }
}
