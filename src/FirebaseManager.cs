using Firebase.Database;
using UnityEngine;

/// <summary>
/// Keeps the cloud copy of the player's progress under the signed-in Play Games player.
/// </summary>
public class FirebaseManager
{
    public static void UpdateChild(string key, int value)
    {
        // Nothing is sent when the player is not signed in: there is no player node to write to.
        if (!Social.localUser.authenticated)
            return;

        FirebaseDatabase.DefaultInstance.RootReference.Child("users").Child(Social.localUser.id).Child(key).SetValueAsync(value);
    }
}
