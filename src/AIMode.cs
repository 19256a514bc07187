/// <summary>
/// What an Enemy is after.
/// </summary>
public enum AIMode
{
    LookingForWeapon,
    LookingForCharacter,
    LookingForMedkit,
    Wandering
}
