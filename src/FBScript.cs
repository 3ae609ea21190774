/*
 * Wraps the Facebook SDK for the game. Awake starts the init, and onInit then runs any sign-in or
 * daily challenge picture load that was asked for before the SDK was ready, and redraws the
 * Facebook panel. Sign-in and sign-out save the login state through gc.PM and redraw the panel. A
 * sent invite pays coins through gc.addMoney. loadPicture fetches a square profile picture as a
 * sprite for both the panel and the daily challenge rows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using Firebase.Analytics;

// Facebook: init, sign-in kept through PrefsManager, invites paid with moneyInviteFB, share, and player pictures.
public class FBScript : MonoBehaviour
{
    // Set when sign-in or the daily challenge pictures must wait for the init.
    public bool must_login;
    public bool must_LoadFBIconDailyChallenge;

    GameController gc;
    MenuManager mm;

    void Awake()
    {
        gc = GameObject.Find("GameController").GetComponent<GameController>();
        mm = GameObject.Find("MenuManager").GetComponent<MenuManager>();
        FB.Init(onInit);
    }

    void onInit()
    {
        FB.ActivateApp();
        if (must_login)
        {
            SignIn();
        }
        if (must_LoadFBIconDailyChallenge)
        {
            // Cleared before the load, so the pictures load once per init.
            must_LoadFBIconDailyChallenge = false;
            mm.LoadFBIconDailyChallenge();
        }
        // Runs even without a pending sign-in, so the buttons match the session the SDK restored.
        refreshPanel();
    }

    public bool getInit()
    {
        return FB.IsInitialized;
    }

    public void SignIn()
    {
        if (!FB.IsInitialized)
        {
            // onInit calls SignIn again when the SDK is ready.
            must_login = true;
            return;
        }
        must_login = false;
        FB.LogInWithReadPermissions(new List<string>() { "public_profile", "user_friends" }, result =>
        {
            // Saved whatever the outcome, so a cancelled or failed sign-in stores false.
            gc.PM.setFBLogin(FB.IsLoggedIn);
            if (FB.IsLoggedIn)
            {
                FirebaseAnalytics.LogEvent(NorvoraAnalyticEvents.EventLoginFacebook);
            }
            refreshPanel();
        });
    }

    public void SignOut()
    {
        FB.LogOut();
        gc.PM.setFBLogin(false);
        refreshPanel();
    }

    // A sent invite pays moneyInviteFB.
    public void InviteFB()
    {
        string text = gc.LM.getByKey("friends_invite", false);
        // The localized text serves as both the request message and its title.
        FB.AppRequest(text, null, null, null, null, "", text, result =>
        {
            // A failed or cancelled request pays nothing.
            if (result.Error == null && !result.Cancelled)
            {
                FirebaseAnalytics.LogEvent(NorvoraAnalyticEvents.EventInviteInFacebook);
                gc.addMoney(gc.moneyInviteFB);
            }
        });
    }

    public void Share()
    {
        FB.ShareLink(new Uri("https://play.google.com/store/apps/details?id=" + Application.identifier));
    }

    // The picture goes to list_fb_icon and to every daily challenge row of that player.
    public void getPictureById(string id)
    {
        loadPicture(id, sprite =>
        {
            NorvoraObjectDailyChallenge dc = gc.ObjectsM.ObjectDailyChallenge;
            // Cached by player id even when no row for that player exists yet, replacing any
            // earlier sprite.
            dc.list_fb_icon[id] = sprite;
            if (dc.list_fb_row_image.ContainsKey(id))
            {
                foreach (Image image in dc.list_fb_row_image[id])
                {
                    image.sprite = sprite;
                }
            }
        });
    }

    void loadPicture(string id, Action<Sprite> done)
    {
        FB.API("/" + id + "/picture?type=square", HttpMethod.GET, result =>
        {
            // With no texture, done is never called, so the current sprite stays.
            if (result.Texture != null)
            {
                done(Sprite.Create(result.Texture, new Rect(0, 0, result.Texture.width, result.Texture.height), new Vector2(0.5f, 0.5f)));
            }
        });
    }

    // The Facebook screen shows the signed-in player's name and picture, and the matching sign-in or sign-out button.
    void refreshPanel()
    {
        mm.goBtnFBLogin.SetActive(!FB.IsLoggedIn);
        mm.goBtnFBLogout.SetActive(FB.IsLoggedIn);
        // Cleared first, so a failed /me call leaves the name empty rather than an earlier one.
        mm.txtFBNameMe.text = "";
        if (FB.IsLoggedIn)
        {
            FB.API("/me", HttpMethod.GET, result =>
            {
                if (result.Error == null)
                {
                    mm.txtFBNameMe.text = result.ResultDictionary["name"].ToString().ToUpper();
                }
            });
            // Uses the signed-in user's own id, so the panel gets that player's picture.
            loadPicture(AccessToken.CurrentAccessToken.UserId, sprite => mm.imgFBIconMe.sprite = sprite);
        }
    }
}
