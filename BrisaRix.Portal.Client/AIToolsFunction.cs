/// <summary>
/// Carries three settable strings: a title, a description and an icon path.
/// </summary>
public class AIToolsFunction
{
	public string Title { get; set; }
	public string Description { get; set; }
	public string IconPath { get; set; }
}
