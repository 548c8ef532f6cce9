/*
 * Signs the player in through one lazily created FBConnect and keeps the ids of their friends.
 * Login reports false when the SDK shows no login after the permission request. Otherwise it asks
 * for /me/friends, rebuilds friends from the response and reports true. Logout clears the list.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;

/// <summary>
/// The game's wrapper of the Facebook SDK. Login asks for the friends list once signed in and
/// reports success after it has arrived.
/// </summary>
public class FBConnect
{
    private static FBConnect _Instance;

    public static FBConnect Instance
    {
        get
        {
            return _Instance ?? (_Instance = new FBConnect());
        }
    }

    public static bool isLoggedIn
    {
        get
        {
            return FB.IsLoggedIn;
        }
    }

    public List<FBFriend> friends = new List<FBFriend>();

    public void Login(Action<bool> callback)
    {
        FB.LogInWithReadPermissions(new List<string> { "public_profile", "user_friends" }, (result) =>
        {
            if (!FB.IsLoggedIn)
            {
                callback(false);
                return;
            }

            FB.API("/me/friends", HttpMethod.GET, (friendsResult) =>
            {
                // The list is replaced before the result is read, so a failed friends request
                // leaves it empty while Login still reports true.
                friends = new List<FBFriend>();
                object data;
                if (string.IsNullOrEmpty(friendsResult.Error) && friendsResult.ResultDictionary.TryGetValue("data", out data))
                {
                    foreach (Dictionary<string, object> friend in (List<object>)data)
                    {
                        friends.Add(new FBFriend { id = friend["id"].ToString() });
                    }
                }
                callback(true);
            });
        });
    }

    public void Logout()
    {
        FB.LogOut();
        friends.Clear();
    }
}
