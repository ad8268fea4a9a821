/*
 * Talks to the social service for the rest of the game: login, the current user's data and
 * picture, the leaderboard (scores first, then each user's first name and picture), posting the
 * score, sharing and app events. Every request answers through the events below, which start with
 * empty handlers so they can be raised with no subscribers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Facebook.Unity;

[Prefab("Facebook manager", true)]
public class FacebookManager : Singleton<FacebookManager>
{
    /// <summary>
    /// Appended to "/me" or "/{id}" to ask for a square picture 128 pixels wide and high, which is
    /// read from the result's Texture.
    /// </summary>
    private const string PictureQuery = "/picture?type=square&width=128&height=128";

    public event Action OnLoginSuccess = () => { };
    public event Action OnLogoutSuccess = () => { };
    public event Action<string> OnLogoutError = (error) => { };
    public event Action OnRequestUserDataSuccess = () => { };
    public event Action OnRequestLeaderboardsSuccess = () => { };
    public event Action OnRequestLeaderboardsUpdate = () => { };

    /// <summary>
    /// Created up front and filled in place by RequestUserData, so CurrentUser is never null.
    /// Anyone holding this object sees the name and picture once they arrive.
    /// </summary>
    private FacebookUser currentUser = new FacebookUser();

    public FacebookUser CurrentUser
    {
        get { return currentUser; }
    }

    public FacebookLeaderboards Leaderboards { get; private set; }

    // True while a leaderboards request is unanswered: its answer serves every caller meanwhile.
    private bool leaderboardsRequested;

    public bool LoggedIn
    {
        // Requires initialization to have finished, so requests made before Init completes return
        // without doing anything.
        get { return FB.IsInitialized && FB.IsLoggedIn; }
    }

    private void Awake()
    {
        if (!FB.IsInitialized)
        {
            // Init runs only when the SDK is not yet initialized; otherwise OnInitComplete never
            // runs for this instance.
            FB.Init(OnInitComplete);
        }
    }

    private void OnInitComplete()
    {
        Debug.Log("Facebook ready, logged in: " + FB.IsLoggedIn);
    }

    public void RequestLogin()
    {
        FB.LogInWithReadPermissions(new List<string> { "public_profile", "user_friends" }, OnLoginResult);
    }

    private void OnLoginResult(ILoginResult result)
    {
        // A result with no error can still leave the user logged out, so IsLoggedIn is checked as
        // well. A failed login raises no event.
        if (!string.IsNullOrEmpty(result.Error) || !FB.IsLoggedIn)
        {
            Debug.Log("Facebook login failed: " + result.Error);
            return;
        }
        OnLoginSuccess();
    }

    public void RequestUserData()
    {
        if (!LoggedIn)
        {
            return;
        }

        // Two chained requests: first the id and first name, then the picture.
        // OnRequestUserDataSuccess fires only if both succeed. A failed picture request leaves the
        // new id and name stored but raises no event.
        FB.API("/me?fields=id,first_name", HttpMethod.GET, (result) =>
        {
            if (!string.IsNullOrEmpty(result.Error))
            {
                return;
            }
            currentUser.Id = result.ResultDictionary["id"] as string;
            currentUser.FirstName = result.ResultDictionary["first_name"] as string;

            FB.API("/me" + PictureQuery, HttpMethod.GET, (pictureResult) =>
            {
                if (string.IsNullOrEmpty(pictureResult.Error))
                {
                    currentUser.ProfilePicture = pictureResult.Texture;
                    OnRequestUserDataSuccess();
                }
            });
        });
    }

    public void RequestLeaderboards()
    {
        // A second call while a request is pending returns at once; the pending answer raises the
        // events for both callers.
        if (!LoggedIn || leaderboardsRequested)
        {
            return;
        }

        leaderboardsRequested = true;
        FB.API("/app/scores", HttpMethod.GET, (result) =>
        {
            // Cleared before the error check, so a failed request does not block later ones.
            leaderboardsRequested = false;
            if (!string.IsNullOrEmpty(result.Error))
            {
                return;
            }
            FacebookLeaderboards leaderboards = FacebookLeaderboards.Parse(result.ResultDictionary);
            Leaderboards = leaderboards;

            // Only the users the service returned are looked up: handlers may add entries of
            // their own to the board.
            List<FacebookUser> users = leaderboards.Select(entry => entry.User).ToList();
            // Raised before any names or pictures arrive, so the board can be drawn from the
            // parsed entries and redrawn on OnRequestLeaderboardsUpdate.
            OnRequestLeaderboardsSuccess();

            // Counts down once per user when that user's picture request answers, whether or not
            // either request failed. With three users, the update fires after the third picture
            // answer. With no users, it fires immediately.
            int pending = users.Count;
            if (pending == 0)
            {
                OnRequestLeaderboardsUpdate();
            }
            foreach (FacebookUser user in users)
            {
                FB.API("/" + user.Id + "?fields=first_name", HttpMethod.GET, (nameResult) =>
                {
                    if (string.IsNullOrEmpty(nameResult.Error))
                    {
                        user.FirstName = nameResult.ResultDictionary["first_name"] as string;
                    }
                    FB.API("/" + user.Id + PictureQuery, HttpMethod.GET, (pictureResult) =>
                    {
                        if (string.IsNullOrEmpty(pictureResult.Error))
                        {
                            user.ProfilePicture = pictureResult.Texture;
                        }
                        pending--;
                        // If a newer request has replaced Leaderboards in the meantime, this older
                        // board raises no update.
                        if (pending == 0 && Leaderboards == leaderboards)
                        {
                            OnRequestLeaderboardsUpdate();
                        }
                    });
                });
            }
        });
    }

    public void RequestSetScore(FacebookScore score)
    {
        if (!LoggedIn)
        {
            return;
        }

        Dictionary<string, string> formData = new Dictionary<string, string>();
        // Only the low 32 bits (ScoreValue) are posted, and the answer is only logged.
        formData["score"] = score.ScoreValue.ToString();
        FB.API("/me/scores", HttpMethod.POST, (result) =>
        {
            Debug.Log(string.IsNullOrEmpty(result.Error) ? "Score posted: " + score.ScoreValue : "Score not posted: " + result.Error);
        }, formData);
    }

    public void RequestShareStory(string title, string description, Uri link, Uri picture)
    {
        FB.ShareLink(link, title, description, picture, (result) =>
        {
            Debug.Log(string.IsNullOrEmpty(result.Error) ? "Story shared" : "Story not shared: " + result.Error);
        });
    }

    public void LogCustomEvent(string name, string descriptor)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        // The descriptor is sent as the event's description parameter, with no value to sum.
        parameters[AppEventParameterName.Description] = descriptor;
        FB.LogAppEvent(name, null, parameters);
    }

    public void LogSoftPurchase(string id, int amount)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters[AppEventParameterName.ContentID] = id;
        // The amount is the event's value to sum, with the item id as its content id.
        FB.LogAppEvent(AppEventName.SpentCredits, amount, parameters);
    }
}
