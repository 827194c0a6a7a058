namespace BrisaRix.Portal.Shared.Interfaces;

/// <summary>
/// Encapsulates a series of user social media handles.
/// </summary>
public interface ISocialMediaHandles
{
    /// <summary>
    /// Gets or sets the user's Twitter handle.
    /// </summary>
    string Twitter { get; set; }

    /// <summary>
    /// Gets or sets the user's GitHub handle.
    /// </summary>
    string GitHub { get; set; }

    /// <summary>
    /// Gets or sets the user's LinkedIn handle.
    /// </summary>
    string LinkedIn { get; set; }

    /// <summary>
    /// Gets or sets the user's Instagram handle.
    /// </summary>
    string Instagram { get; set; }

    /// <summary>
    /// Gets or sets the user's website.
    /// </summary>
    string Website { get; set; }
}
