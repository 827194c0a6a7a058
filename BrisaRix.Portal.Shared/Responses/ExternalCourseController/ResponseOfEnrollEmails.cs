/*
 * Models the JSON reply to a bulk email enrollment request. It holds top-level flags and an
 * action, then a nested courses wrapper. Each course carries a list of results giving one
 * identifier's user, enrollment, allowed and auto-enroll state before and after the action.
 */
using System.Text.Json.Serialization;

namespace BrisaRix.Portal.Shared.Responses.ExternalCourseController;

public class ResponseOfEnrollEmails  
{
    [JsonPropertyName("auto_enroll")]
    public bool AutoEnroll { get; set; }
    
    [JsonPropertyName("email_students")]
    public bool EmailStudents { get; set; }
    
    [JsonPropertyName("action")]
    public string Action { get; set; } = string.Empty;

    /// <summary>
    /// Courses and its inner list have no initializer, so both stay null when the reply omits them,
    /// and readers need null checks before walking the results.
    /// </summary>
    [JsonPropertyName("courses")]
    public Courses Courses { get; set; }
}

public class Courses
{
    [JsonPropertyName("courses")]
    public List<Course> CourseList { get; set; }
}

public class Course
{
    [JsonPropertyName("results")]
    public Result[] Results { get; set; }
    
    [JsonPropertyName("auto_enroll")]
    public bool AutoEnroll { get; set; }
    
    [JsonPropertyName("action")]
    public string Action { get; set; } = string.Empty;
}

public class Result
{
    /// <summary>
    /// Before and After carry the same four flags, so a change for an identifier shows up as a
    /// field whose value differs between the two.
    /// </summary>
    [JsonPropertyName("before")]
    public Before Before { get; set; }
    
    [JsonPropertyName("after")]
    public After After { get; set; }
    
    [JsonPropertyName("identifier")]
    public string Identifier { get; set; } = string.Empty;
}

public class After
{
    [JsonPropertyName("user")]
    public bool User { get; set; }
    
    [JsonPropertyName("enrollment")]
    public bool Enrollment { get; set; }
    
    [JsonPropertyName("allowed")]
    public bool Allowed { get; set; }
    
    [JsonPropertyName("auto_enroll")]
    public bool AutoEnroll { get; set; }
}

public class Before
{
    [JsonPropertyName("user")]
    public bool User { get; set; }
    
    [JsonPropertyName("enrollment")]
    public bool Enrollment { get; set; }
    
    [JsonPropertyName("allowed")]
    public bool Allowed { get; set; }
    
    [JsonPropertyName("auto_enroll")]
    public bool AutoEnroll { get; set; }
}
