/// <summary>
/// Holds one friend's id, as read from the friends list response.
/// </summary>
public class FBFriend
{
    public string id;
}
