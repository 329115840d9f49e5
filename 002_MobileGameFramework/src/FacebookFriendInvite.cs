/*
 * The coin shop's Facebook part. A player who never got the login coins can get them by signing
 * in; sign-in goes through PlayFabHandler. A signed-in player can invite friends with a Facebook app
 * request, and the callback gets whether requests were sent and to how many friends.
 */
using System;
using System.Linq;
using Facebook.Unity;
using I2.Loc;
using UnityEngine;

public class FacebookFriendInvite : MonoBehaviour
{
    public bool UserCanGetCoinBonus()
    {
        return PlayerPrefs.GetInt(PlayerPrefsKeys.UserGotLoginCoins) != 1;
    }

    public void LoginWithFacebook(Action<bool> callback)
    {
        PlayFabHandler.instance.LoginWithFacebook(callback, false);
    }

    public void InviteFriends(Action<bool, int> callback)
    {
        if (!FB.IsLoggedIn)
        {
            callback(false, 0);
            return;
        }

        FB.AppRequest(LocalizationManager.GetTranslation("shop_text_inviteFriends"), title: LocalizationManager.GetTranslation("common_text_gameName"), callback: result =>
        {
            if (result.Cancelled || !string.IsNullOrEmpty(result.Error) || result.To == null)
            {
                callback(false, 0);
            }
            else
            {
                callback(true, result.To.Count());
            }
        });
    }
}
