/*
 * Holds the culture tags for US English (en-US) and Spain Spanish (es-ES) as static readonly
 * strings.
 */
namespace BrisaRix.Portal.Shared.Constants;

public class CultureNames
{
    public static readonly string EnglishCultureName = "en-US";
    public static readonly string SpanishCultureName = "es-ES";
}
