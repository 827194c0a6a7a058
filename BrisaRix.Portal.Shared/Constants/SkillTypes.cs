/*
 * Pairs kind ids with labels: 1 with TECHNICAL and 2 with SOFT. These ids are separate from the
 * skill ids.
 */
namespace BrisaRix.Portal.Shared.Constants;

public static class SkillTypes
{
    public static readonly int HardSkillId = 1;

    public static readonly int SoftSkillId = 2;

    public static readonly string Hard = "TECHNICAL";

    public static readonly string Soft = "SOFT";
}
