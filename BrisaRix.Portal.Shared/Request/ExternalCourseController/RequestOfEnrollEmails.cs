/*
 * Enrollment request whose JSON names come from the JsonPropertyName attributes: Emails serializes
 * as identifiers, AutoEnroll defaults to true and EmailStudents defaults to false.
 */
using System.Text.Json.Serialization;

namespace BrisaRix.Portal.Shared.Request.ExternalCourseController
{
    public class RequestOfEnrollEmails
    {
        [JsonPropertyName("action")]
        public string Action { get; set; }
        
        [JsonPropertyName("identifiers")]
        public string Emails { get; set; }

        [JsonPropertyName("auto_enroll")]
        public bool AutoEnroll { get; set; } = true;

        [JsonPropertyName("email_students")]
        public bool EmailStudents { get; set; }

        [JsonPropertyName("courses")]
        public string Courses { get; set; } = string.Empty;
    }
}
