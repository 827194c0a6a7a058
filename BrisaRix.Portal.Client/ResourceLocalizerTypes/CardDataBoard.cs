namespace BrisaRix.Portal.Client.ResourceLocalizerTypes;

/// <summary>
/// Has no members; it only serves as the type key that picks the resources for the CardDataBoard
/// component.
/// </summary>
public class CardDataBoard
{
    //this class is used to help get the resources for the CardDataBoard.razor component.
    //it is an empty class and just passed to the resource locator.
}
