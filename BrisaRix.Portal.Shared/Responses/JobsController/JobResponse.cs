/*
 * Maps a job posting JSON object onto typed members through JsonPropertyName. Nested types cover
 * the title, content, metadata and the head data that holds image links.
 */
using System.Text.Json.Serialization;

namespace BrisaRix.Portal.Shared.Responses.JobsController;

public class JobResponse
{
    [JsonPropertyName("id")]
    public int Id { get; set; }

    [JsonPropertyName("date")]
    public DateTime PublishedOn { get; set; }

    /// <summary>
    /// Reads the hyphenated key job-types as an array of integer ids; the array stays null if the
    /// key is absent.
    /// </summary>
    [JsonPropertyName("job-types")]
    public int[] JobTypes { get; set; }

    [JsonPropertyName("title")]
    public Title Title { get; set; }

    [JsonPropertyName("content")]
    public Content Content { get; set; }

    [JsonPropertyName("meta")]
    public Meta Metadata { get; set; }

    [JsonPropertyName("link")]
    public string DetailsLink { get; set; } = string.Empty;

    [JsonPropertyName("yoast_head_json")]
    public YoastHead YoastHead { get; set; }

}

public class Title
{
    /// <summary>
    /// Title and content arrive as objects whose rendered member holds the text, so the job title
    /// is read one level down.
    /// </summary>
    [JsonPropertyName("rendered")]
    public string JobTitle { get; set; } = string.Empty;
}

public class Content
{
    [JsonPropertyName("_protected")]
    public bool IsProtected { get; set; }

    [JsonPropertyName("rendered")]
    public string Description { get; set; } = string.Empty;
}

public class Meta
{
    /// <summary>
    /// Metadata keys start with an underscore, and each string defaults to empty when its key is
    /// missing.
    /// </summary>
    [JsonPropertyName("_job_location")]
    public string JobLocation { get; set; } = string.Empty;

    [JsonPropertyName("_application")]
    public string ApplicationEmail { get; set; } = string.Empty;

    [JsonPropertyName("_company_name")]
    public string CompanyName { get; set; } = string.Empty;

    [JsonPropertyName("_company_website")]
    public string CompanyWebsite { get; set; } = string.Empty;

    [JsonPropertyName("_company_twitter")]
    public string CompanyTwitter { get; set; } = string.Empty;
}

public class YoastHead
{
    [JsonPropertyName("og_image")]
    public List<OpenGraphImage> OpenGraphImage { get; set; }
}

public class OpenGraphImage
{
    [JsonPropertyName("url")]
    public string ImageUrl { get; set; }
}
