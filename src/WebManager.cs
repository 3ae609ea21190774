using System;
using System.Collections;
using System.Text.Json;
using UnityEngine;
using UnityEngine.Networking;
using Facebook.Unity;

// Talks to the game's server: the internet check, sign-in and played-game reports, the daily challenge and its scores.
public class WebManager : MonoBehaviour
{
    // Base address of the game's server, set by the start.
    public string serverUrl;
    public bool isInternetConnected;

    GameController gc;
    string playerId;

    void Awake()
    {
        gc = GameObject.Find("GameController").GetComponent<GameController>();
        // The server knows this install by an id made on the first run.
        playerId = PlayerPrefs.GetString("web_player_id", "");
        if (playerId.Length == 0)
        {
            playerId = Guid.NewGuid().ToString("N");
            PlayerPrefs.SetString("web_player_id", playerId);
        }
    }

    // The server answering sets isInternetConnected; a change turns the network parts on or off.
    public void checkInternet(Action<bool> callback)
    {
        StartCoroutine(send("ping", null, (ok, json) =>
        {
            bool was = isInternetConnected;
            isInternetConnected = ok;
            if (ok && !was)
            {
                gc.activeNetwork();
            }
            else if (!ok && was)
            {
                gc.deActiveNetwork();
            }
            if (callback != null)
            {
                callback(ok);
            }
        }));
    }

    public void sendAuthPlayer()
    {
        StartCoroutine(send("auth", playerForm(), null));
    }

    public void sendPlayedGame()
    {
        StartCoroutine(send("played", playerForm(), null));
    }

    public void getDailyChallenge(MenuManager mm)
    {
        StartCoroutine(send("daily?player_id=" + playerId, null, (ok, json) =>
        {
            if (ok)
            {
                StartCoroutine(fillDailyChallenge(mm, json));
            }
        }));
    }

    // Progress is stored on the server, then the challenge is fetched again with the new ranks.
    public void updateDailyChallenge(MenuManager mm, string idChallenge, string idMission, int value)
    {
        WWWForm form = playerForm();
        form.AddField("challenge_id", idChallenge);
        form.AddField("mission_id", idMission);
        form.AddField("value", value);
        StartCoroutine(send("daily/update", form, (ok, json) =>
        {
            if (ok)
            {
                getDailyChallenge(mm);
            }
        }));
    }

    IEnumerator fillDailyChallenge(MenuManager mm, JsonElement json)
    {
        // The rounds show booster and skin pictures, so they are built once the objects are loaded.
        while (!mm.isReadyObjects)
        {
            yield return null;
        }
        NorvoraObjectDailyChallenge dc = new NorvoraObjectDailyChallenge(json.GetProperty("id").GetString());
        foreach (JsonElement m in json.GetProperty("missions").EnumerateArray())
        {
            NorvoraObjectDailyMission mission = new NorvoraObjectDailyMission(m.GetProperty("id").GetString(),
                (TypeDailyMission)m.GetProperty("type_mission").GetInt32(), m.GetProperty("target_value").GetInt32(),
                m.GetProperty("start_level").GetInt32(), (TypeWinDailyMission)m.GetProperty("type_win").GetInt32(),
                m.GetProperty("win_value").GetInt32(), m.GetProperty("daily_order").GetInt32());
            foreach (JsonElement p in m.GetProperty("players").EnumerateArray())
            {
                NorvoraObjectDailyPlayer player = new NorvoraObjectDailyPlayer(p.GetProperty("name").GetString(),
                    p.GetProperty("cur_value").GetInt32(), p.GetProperty("cur_rank").GetInt32(), p.GetProperty("cur_player").GetBoolean(),
                    p.GetProperty("skin_id").GetString(), p.GetProperty("id_fb").GetString());
                mission.list_players.Add(p.GetProperty("id").GetString(), player);
                if (player.cur_player)
                {
                    mission.player = player;
                }
                // Pictures are downloaded later by FBScript; null marks one not downloaded yet.
                if (player.id_fb.Length > 0)
                {
                    dc.list_fb_icon[player.id_fb] = null;
                }
            }
            dc.list_mission.Add(mission.id, mission);
        }
        gc.ObjectsM.ObjectDailyChallenge = dc;
        mm.refreshDailyChallenge();
        mm.LoadFBIconDailyChallenge();
    }

    WWWForm playerForm()
    {
        WWWForm form = new WWWForm();
        form.AddField("player_id", playerId);
        form.AddField("name", Social.localUser.userName);
        form.AddField("skin_id", gc.PM.getActiveSkin());
        form.AddField("id_fb", FB.IsLoggedIn ? AccessToken.CurrentAccessToken.UserId : "");
        return form;
    }

    // One request to the server; done gets whether it answered and its JSON answer.
    IEnumerator send(string path, WWWForm form, Action<bool, JsonElement> done)
    {
        string url = serverUrl + "/" + path;
        UnityWebRequest www = form == null ? UnityWebRequest.Get(url) : UnityWebRequest.Post(url, form);
        www.SendWebRequest();
        while (!www.isDone)
        {
            yield return null;
        }
        bool ok = !www.isNetworkError && !www.isHttpError;
        if (done != null)
        {
            done(ok, ok ? JsonDocument.Parse(www.downloadHandler.text).RootElement : default(JsonElement));
        }
    }
}
