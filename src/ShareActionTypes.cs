/// <summary>
/// What a share is about; Program's share command posts Win.
/// </summary>
public enum ShareActionTypes
{
    Win,
    Invite
}
