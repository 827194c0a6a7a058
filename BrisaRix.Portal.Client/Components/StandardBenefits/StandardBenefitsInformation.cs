namespace BrisaRix.Portal.Client.Components.StandardBenefits;

/// <summary>
/// One benefit card: its title and description.
/// </summary>
public class StandardBenefitsInformation
{
    public string Title { get; set; } = string.Empty;
    public string Description { get; set; } = string.Empty;
}
