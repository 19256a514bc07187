/// <summary>
/// Adds nothing to Item; only its type sets it apart.
/// </summary>
public class MedkitItem : Item
{

}
