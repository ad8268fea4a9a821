// Stand-in for the Facebook SDK for Unity (Facebook.Unity): sign-in, the Graph API calls, link
// sharing and app events that FacebookManager makes. Login succeeds as the local player named by
// the env var GAME_PLAYER_NAME (default "Player"), whose id is derived from that name. Scores
// posted to /me/scores are kept in "social-scores.json" under Application.persistentDataPath
// (user id -> name and score) and come back from /app/scores in the Graph shape. Answers reach
// their callbacks on the next frame, as from the SDK's own message loop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET,
        POST
    }

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IGraphResult : IResult
    {
        Texture2D Texture { get; }
    }

    public interface IShareResult : IResult
    {
    }

    public static class AppEventName
    {
        public const string SpentCredits = "fb_mobile_spent_credits";
    }

    public static class AppEventParameterName
    {
        public const string ContentID = "fb_content_id";
        public const string Description = "fb_description";
    }

    internal class Result : ILoginResult, IGraphResult, IShareResult
    {
        public string Error { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; }
        public Texture2D Texture { get; set; }
    }

    public static class FB
    {
        private const string ScoresFileName = "social-scores.json";
        private const int DefaultPictureSize = 50;

        private static string userId;
        private static string userName;

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return userId != null; }
        }

        /// <summary>
        /// Completes at once and calls onInitComplete before returning. The SDK initializes
        /// asynchronously.
        /// </summary>
        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            Debug.Log("Facebook: initialized");
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        /// <summary>
        /// Shows no login dialog and checks no permissions, which are only logged. The SDK asks the
        /// user, who may refuse or cancel.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            Result result = new Result();
            if (!IsInitialized)
            {
                result.Error = "FB.Init has not been called";
            }
            else
            {
                string name = Environment.GetEnvironmentVariable("GAME_PLAYER_NAME");
                userName = string.IsNullOrWhiteSpace(name) ? "Player" : name.Trim();
                userId = IdFromName(userName);
                result.ResultDictionary = new Dictionary<string, object> { { "user_id", userId } };
                Debug.Log("Facebook: logged in as " + userName + " (" + userId + ") with "
                    + string.Join(",", permissions ?? Enumerable.Empty<string>()));
            }
            Answer(callback, result);
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData = null)
        {
            Debug.Log("Facebook: " + method + " " + query);
            Result result = new Result();
            try
            {
                Serve(query, method, formData, result);
            }
            catch (Exception e) when (e is IOException || e is JsonException || e is InvalidOperationException || e is UnauthorizedAccessException)
            {
                result.Error = e.Message;
            }
            if (result.Error != null)
            {
                Debug.Log("Facebook: " + query + " failed: " + result.Error);
            }
            Answer(callback, result);
        }

        public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback)
        {
            Result result = new Result();
            if (!IsInitialized)
            {
                result.Error = "FB.Init has not been called";
            }
            else if (contentURL == null)
            {
                result.Error = "A link to share is required";
            }
            else
            {
                // Opens no share dialog and always reports success. The SDK shows a dialog that
                // the user may cancel.
                Debug.Log("Facebook: shared " + contentURL + " \"" + contentTitle + "\" \"" + contentDescription + "\""
                    + (photoURL != null ? " with picture " + photoURL : ""));
                result.ResultDictionary = new Dictionary<string, object> { { "link", contentURL.ToString() } };
            }
            Answer(callback, result);
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            string text = "Facebook: app event " + logEvent;
            if (valueToSum.HasValue)
            {
                text += " " + valueToSum.Value;
            }
            if (parameters != null)
            {
                text += " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}";
            }
            // Only writes to the Unity log, while the SDK sends the event to Facebook.
            Debug.Log(text);
        }

        // The SDK hands its answers over from its own message loop: here on the next frame, and a
        // failing handler is logged and does not reach the code that made the call.
        private static void Answer<T>(FacebookDelegate<T> callback, T result) where T : IResult
        {
            if (callback == null)
            {
                return;
            }
            MessageLoop.Post(() =>
            {
                try
                {
                    callback(result);
                }
                catch (Exception e)
                {
                    Debug.LogError(e.ToString());
                }
            });
        }

        private sealed class MessageLoop : MonoBehaviour
        {
            private static MessageLoop instance;
            private readonly Queue<Action> pending = new Queue<Action>();

            public static void Post(Action answer)
            {
                if (instance == null)
                {
                    GameObject host = new GameObject("Facebook SDK");
                    UnityEngine.Object.DontDestroyOnLoad(host);
                    instance = host.AddComponent<MessageLoop>();
                }
                instance.pending.Enqueue(answer);
            }

            private void Update()
            {
                for (int count = pending.Count; count > 0; count--)
                {
                    pending.Dequeue()();
                }
            }
        }

        private static void Serve(string query, HttpMethod method, IDictionary<string, string> formData, Result result)
        {
            if (!IsLoggedIn)
            {
                result.Error = "An active access token must be used";
                return;
            }

            string[] pathAndQuery = query.Split(new[] { '?' }, 2);
            string[] path = pathAndQuery[0].Trim('/').Split('/');
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            if (pathAndQuery.Length > 1)
            {
                foreach (string pair in pathAndQuery[1].Split('&'))
                {
                    string[] keyValue = pair.Split(new[] { '=' }, 2);
                    parameters[Uri.UnescapeDataString(keyValue[0])] = keyValue.Length > 1 ? Uri.UnescapeDataString(keyValue[1]) : "";
                }
            }

            string id = path[0] == "me" ? userId : path[0];

            if (path.Length == 2 && path[0] == "app" && path[1] == "scores" && method == HttpMethod.GET)
            {
                result.ResultDictionary = AppScores();
            }
            else if (path.Length == 2 && path[1] == "scores" && method == HttpMethod.POST)
            {
                PostScore(id, formData, result);
            }
            else if (path.Length == 2 && path[1] == "picture" && method == HttpMethod.GET)
            {
                if (NameOf(id) == null)
                {
                    result.Error = "Unknown user " + id;
                    return;
                }
                // Gives a new texture of the requested size (50 by default), not the user's
                // profile picture.
                result.Texture = new Texture2D(SizeParameter(parameters, "width"), SizeParameter(parameters, "height"));
            }
            else if (path.Length == 1 && method == HttpMethod.GET && path[0] != "app")
            {
                UserFields(id, parameters, result);
            }
            else
            {
                result.Error = "Unsupported " + method + " request " + query;
            }
        }

        private static void UserFields(string id, Dictionary<string, string> parameters, Result result)
        {
            string name = NameOf(id);
            if (name == null)
            {
                result.Error = "Unknown user " + id;
                return;
            }

            string fields;
            if (!parameters.TryGetValue("fields", out fields) || fields == "")
            {
                fields = "id,name";
            }

            Dictionary<string, object> user = new Dictionary<string, object>();
            foreach (string field in fields.Split(','))
            {
                switch (field.Trim())
                {
                    case "id":
                        user["id"] = id;
                        break;
                    case "name":
                        user["name"] = name;
                        break;
                    case "first_name":
                        user["first_name"] = name.Split(' ')[0];
                        break;
                    default:
                        result.Error = "Tried accessing nonexisting field (" + field.Trim() + ")";
                        return;
                }
            }
            result.ResultDictionary = user;
        }

        private static void PostScore(string id, IDictionary<string, string> formData, Result result)
        {
            string text;
            long score;
            if (id != userId)
            {
                result.Error = "Scores can only be posted for the logged-in user";
                return;
            }
            if (formData == null || !formData.TryGetValue("score", out text) || !long.TryParse(text, out score) || score < 0)
            {
                result.Error = "Param score must be a non-negative integer";
                return;
            }

            JsonObject scores = ReadScores();
            scores[userId] = new JsonObject { ["name"] = userName, ["score"] = score };
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(ScoresPath(), scores.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
            Debug.Log("Facebook: score of " + userName + " is now " + score);
            result.ResultDictionary = new Dictionary<string, object> { { "success", true } };
        }

        private static Dictionary<string, object> AppScores()
        {
            List<object> data = new List<object>();
            foreach (KeyValuePair<string, JsonNode> pair in ReadScores().OrderByDescending(p => (long)p.Value["score"]))
            {
                Dictionary<string, object> user = new Dictionary<string, object>();
                user["id"] = pair.Key;
                user["name"] = (string)pair.Value["name"];

                Dictionary<string, object> entry = new Dictionary<string, object>();
                entry["user"] = user;
                entry["score"] = (long)pair.Value["score"];
                data.Add(entry);
            }
            return new Dictionary<string, object> { { "data", data } };
        }

        private static string NameOf(string id)
        {
            if (id == userId)
            {
                return userName;
            }
            JsonNode stored;
            return ReadScores().TryGetPropertyValue(id, out stored) ? (string)stored["name"] : null;
        }

        private static JsonObject ReadScores()
        {
            string path = ScoresPath();
            if (!File.Exists(path))
            {
                return new JsonObject();
            }
            return JsonNode.Parse(File.ReadAllText(path)).AsObject();
        }

        private static string ScoresPath()
        {
            return Path.Combine(Application.persistentDataPath, ScoresFileName);
        }

        private static int SizeParameter(Dictionary<string, string> parameters, string key)
        {
            string text;
            int size;
            if (parameters.TryGetValue(key, out text) && int.TryParse(text, out size) && size > 0)
            {
                return size;
            }
            return DefaultPictureSize;
        }

        // FNV-1a over the name's bytes: the same name gives the same numeric id on every run.
        private static string IdFromName(string name)
        {
            ulong hash = 14695981039346656037UL;
            foreach (byte b in Encoding.UTF8.GetBytes(name))
            {
                hash = (hash ^ b) * 1099511628211UL;
            }
            return (hash % 1000000000000000UL + 1000000000000000UL).ToString();
        }
    }
}
