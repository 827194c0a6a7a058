/*
 * Three plain data classes form a hierarchy: a Tactic holds Techniques, each Technique holds
 * SubTechniques, and each level carries a name, a description and a reference link. Every property
 * defaults to an empty string or empty array, so new instances have no null members.
 */
namespace BrisaRix.Portal.Client;

public class Tactic
{
    public string TacticName { get; set; } = string.Empty;
    public string TacticDescription { get; set; } = string.Empty;
    public string TacticReferenceLink { get; set; } = string.Empty;
    public Technique[] Techniques { get; set; } = Array.Empty<Technique>();
}

public class Technique
{
    public string TechniqueName { get; set; } = string.Empty;
    public string TechniqueDescription { get; set; } = string.Empty;
    public string TechniqueReferenceLink { get; set; } = string.Empty;
    public SubTechnique[] SubTechniques { get; set; } = Array.Empty<SubTechnique>();
}

public class SubTechnique
{
    public string SubTechniqueName { get; set; } = string.Empty;
    /// <summary>
    /// Unlike the other classes, this description property has no type-name prefix.
    /// </summary>
    public string Description { get; set; } = string.Empty;
    public string SubTechniqueReferenceLink { get; set; } = string.Empty;
}
