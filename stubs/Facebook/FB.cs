// Stand-in for the Facebook SDK for Unity (the FBResult era): the FB class (Init, Login, Logout, IsLoggedIn, UserId,
// AppId, API graph queries, AppRequest and Feed dialogs).
// No sign-in service is rebuilt. FB.DataFile (set by the host's `--facebook FILE`) names a JSON file; Login signs in
// its user, the graph queries the game sends are answered from it, and what the game posts (scores, requests,
// deletions of requests, feed posts) is written back into it. Without a file (or a file without "user"), Login
// answers as when the user cancelled the dialog. Answers are handed to the callback at once, within the call.
//
// The data file:
// {
//   "app_id": "100200300",                        optional: FB.AppId (else "0")
//   "user": { "id": "1001", "name": "Anna" },     the user who signs in (and, as each friend, optionally "picture":
//                                                 the address GET /ID/picture answers, e.g. "file:///tmp/anna.png";
//                                                 without it the address is Facebook's, which has no network here)
//   "score": 1200,                                optional: the user's score; POST /me/scores writes it
//   "friends": [                                  the user's friends (GET /me/friends lists them all)
//     { "id": "1002", "name": "Ben", "score": 3400 },   with "score": plays the game (GET /APP_ID/scores lists them)
//     { "id": "1003", "name": "Cleo" }                  without: does not play it
//   ],
//   "apprequests": [                              requests sent to the user, as GET /me/apprequests lists them
//     { "id": "501", "from": { "id": "1002", "name": "Ben" }, "message": "Ben sent a gift",
//       "data": "\"requesttype\":2,\"itemid\":41", "created_time": "2015-03-01T12:00:00+00:00" }
//   ],                                            ("application": { "id": APP_ID } is added when missing;
//                                                  DELETE /REQUEST_ID removes a request from this list)
//   "sent_requests": [ ... ],                     written by AppRequest: { "id", "to": [ids], "message", "title", "data" }
//   "feed": [ ... ]                               written by Feed: { "to", "link", "name", "caption", "description", "picture" }
// }
// An AppRequest without recipients (the friend picker dialog) goes to every friend not excluded, at most maxRecipients.
// Graph queries answered: GET /me (?fields=name), /me/permissions, /me/friends, /me/apprequests, /ID/picture,
// /APP_ID/scores; POST /me/scores (score); DELETE /REQUEST_ID. Any other query, and any call while signed out,
// answers with an Error.

using System;
using System.Collections.Generic;
using System.IO;
using Facebook;
using Facebook.MiniJSON;
using UnityEngine;

public static class FB
{
	// the JSON file of the user who can sign in (host: --facebook FILE); null: nobody can sign in
	public static string DataFile;

	private const string c_strDefaultAppId = "0";

	private static Dictionary<string, object> s_dictData;
	private static bool s_bLoggedIn;
	private static string s_strScope = string.Empty;

	public static bool IsLoggedIn
	{
		get { return s_bLoggedIn; }
	}

	public static string UserId
	{
		get { return s_bLoggedIn ? str(user, "id") : string.Empty; }
	}

	public static string AppId
	{
		get
		{
			string strAppId = str(content, "app_id");
			return string.IsNullOrEmpty(strAppId) ? c_strDefaultAppId : strAppId;
		}
	}

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity, string authResponse)
	{
		// the SDK's object, which the game moves under its own kept object
		new GameObject("UnityFacebookSDKPlugin");
		if (onInitComplete != null)
		{
			onInitComplete();
		}
	}

	public static void Login(string scope, FacebookDelegate callback)
	{
		s_dictData = null; // read the file anew
		if (user == null)
		{
			Debug.Log("FB: nobody to sign in (no --facebook data file), login cancelled");
			answer(callback, Json.Serialize(new Dictionary<string, object> { { "cancelled", true } }), null);
			return;
		}

		s_bLoggedIn = true;
		s_strScope = scope ?? string.Empty;
		Debug.Log("FB: signed in " + str(user, "name") + " (" + UserId + ")");
		answer(callback, Json.Serialize(new Dictionary<string, object> { { "is_logged_in", true }, { "user_id", UserId }, { "access_token", "stand-in" } }), null);
	}

	public static void Logout()
	{
		if (s_bLoggedIn)
		{
			Debug.Log("FB: signed out " + UserId);
		}
		s_bLoggedIn = false;
		s_dictData = null;
	}

	public static void API(string query, HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData = null)
	{
		if (!s_bLoggedIn)
		{
			answer(callback, null, "not signed in");
			return;
		}

		string strPath = query.Split('?')[0].Trim('/');
		string[] arPath = strPath.Split('/');

		if (method == HttpMethod.GET && strPath == "me")
		{
			answerObject(callback, new Dictionary<string, object> { { "id", UserId }, { "name", str(user, "name") } });
		}
		else if (method == HttpMethod.GET && strPath == "me/permissions")
		{
			List<object> lPermissions = new List<object>();
			foreach (string strPermission in s_strScope.Split(','))
			{
				if (strPermission.Trim().Length > 0)
				{
					lPermissions.Add(new Dictionary<string, object> { { "permission", strPermission.Trim() }, { "status", "granted" } });
				}
			}
			answerObject(callback, new Dictionary<string, object> { { "data", lPermissions } });
		}
		else if (method == HttpMethod.GET && strPath == "me/friends")
		{
			List<object> lFriends = new List<object>();
			foreach (Dictionary<string, object> friend in list("friends"))
			{
				lFriends.Add(new Dictionary<string, object> { { "id", str(friend, "id") }, { "name", str(friend, "name") } });
			}
			answerObject(callback, new Dictionary<string, object> { { "data", lFriends } });
		}
		else if (method == HttpMethod.GET && strPath == "me/apprequests")
		{
			List<object> lRequests = new List<object>();
			foreach (Dictionary<string, object> request in list("apprequests"))
			{
				Dictionary<string, object> answered = new Dictionary<string, object>(request);
				if (!answered.ContainsKey("application"))
				{
					answered["application"] = new Dictionary<string, object> { { "id", AppId } };
				}
				lRequests.Add(answered);
			}
			answerObject(callback, new Dictionary<string, object> { { "data", lRequests } });
		}
		else if (method == HttpMethod.GET && arPath.Length == 2 && arPath[1] == "picture")
		{
			string strUrl = str(person(arPath[0]), "picture") ?? "https://graph.facebook.com/" + arPath[0] + "/picture";
			Dictionary<string, object> picture = new Dictionary<string, object> { { "url", strUrl }, { "is_silhouette", false } };
			answerObject(callback, new Dictionary<string, object> { { "data", picture } });
		}
		else if (method == HttpMethod.GET && arPath.Length == 2 && arPath[0] == AppId && arPath[1] == "scores")
		{
			List<object> lScores = new List<object>();
			if (content.ContainsKey("score"))
			{
				lScores.Add(scoreEntry(user, content["score"]));
			}
			foreach (Dictionary<string, object> friend in list("friends"))
			{
				if (friend.ContainsKey("score"))
				{
					lScores.Add(scoreEntry(friend, friend["score"]));
				}
			}
			lScores.Sort((a, b) => Convert.ToInt64(((Dictionary<string, object>)b)["score"]).CompareTo(Convert.ToInt64(((Dictionary<string, object>)a)["score"])));
			answerObject(callback, new Dictionary<string, object> { { "data", lScores } });
		}
		else if (method == HttpMethod.POST && strPath == "me/scores" && formData != null && formData.ContainsKey("score"))
		{
			content["score"] = long.Parse(formData["score"]);
			save();
			Debug.Log("FB: score " + formData["score"] + " posted for " + UserId);
			answerObject(callback, new Dictionary<string, object> { { "success", true } });
		}
		else if (method == HttpMethod.DELETE && arPath.Length == 1)
		{
			List<object> lRequests = list("apprequests");
			int iIndex = lRequests.FindIndex(request => str((Dictionary<string, object>)request, "id") == strPath);
			if (iIndex < 0)
			{
				answer(callback, null, "request " + strPath + " does not exist");
				return;
			}
			lRequests.RemoveAt(iIndex);
			save();
			Debug.Log("FB: request " + strPath + " deleted");
			answerObject(callback, new Dictionary<string, object> { { "success", true } });
		}
		else
		{
			answer(callback, null, "the stand-in does not answer " + method + " " + query);
		}
	}

	public static void AppRequest(string message, string[] to, List<object> filters, string[] excludeIds, int? maxRecipients, string data, string title, FacebookDelegate callback)
	{
		if (!s_bLoggedIn)
		{
			answer(callback, null, "not signed in");
			return;
		}

		List<object> lTo = new List<object>();
		if (to != null)
		{
			lTo.AddRange(to);
		}
		else
		{
			// the friend picker: every friend not excluded
			foreach (Dictionary<string, object> friend in list("friends"))
			{
				string strId = str(friend, "id");
				if ((excludeIds == null || Array.IndexOf(excludeIds, strId) < 0) && (maxRecipients == null || lTo.Count < maxRecipients.Value))
				{
					lTo.Add(strId);
				}
			}
		}

		if (lTo.Count == 0)
		{
			answerObject(callback, new Dictionary<string, object> { { "cancelled", true } });
			return;
		}

		List<object> lSent = list("sent_requests");
		string strRequestId = "sent" + (lSent.Count + 1);
		lSent.Add(new Dictionary<string, object> { { "id", strRequestId }, { "to", lTo }, { "message", message }, { "title", title }, { "data", data } });
		save();
		Debug.Log("FB: request " + strRequestId + " (" + title + ") sent to " + string.Join(", ", lTo));
		answerObject(callback, new Dictionary<string, object> { { "request", strRequestId }, { "to", lTo } });
	}

	public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture, string mediaSource, string actionName, string actionLink, string reference, Dictionary<string, string[]> properties, FacebookDelegate callback)
	{
		if (!s_bLoggedIn)
		{
			answer(callback, null, "not signed in");
			return;
		}

		List<object> lFeed = list("feed");
		lFeed.Add(new Dictionary<string, object> { { "to", string.IsNullOrEmpty(toId) ? UserId : toId }, { "link", link }, { "name", linkName }, { "caption", linkCaption }, { "description", linkDescription }, { "picture", picture } });
		save();
		Debug.Log("FB: feed post \"" + linkName + "\"");
		answerObject(callback, new Dictionary<string, object> { { "id", UserId + "_" + lFeed.Count } });
	}

	// the data file's content (read on first use and at each login); empty without a file
	private static Dictionary<string, object> content
	{
		get
		{
			if (s_dictData == null)
			{
				s_dictData = string.IsNullOrEmpty(DataFile) ? null : Json.Deserialize(File.ReadAllText(DataFile)) as Dictionary<string, object>;
				if (s_dictData == null)
				{
					s_dictData = new Dictionary<string, object>();
				}
			}
			return s_dictData;
		}
	}

	private static Dictionary<string, object> user
	{
		get
		{
			object obj;
			return content.TryGetValue("user", out obj) ? obj as Dictionary<string, object> : null;
		}
	}

	// the user or the friend with that id
	private static Dictionary<string, object> person(string id)
	{
		if (str(user, "id") == id)
		{
			return user;
		}
		foreach (Dictionary<string, object> friend in list("friends"))
		{
			if (str(friend, "id") == id)
			{
				return friend;
			}
		}
		return null;
	}

	// a list of the data file, made when missing
	private static List<object> list(string key)
	{
		object obj;
		if (!content.TryGetValue(key, out obj) || !(obj is List<object>))
		{
			obj = new List<object>();
			content[key] = obj;
		}
		return (List<object>)obj;
	}

	private static string str(Dictionary<string, object> dict, string key)
	{
		object obj;
		return dict != null && dict.TryGetValue(key, out obj) && obj != null ? obj.ToString() : null;
	}

	private static Dictionary<string, object> scoreEntry(Dictionary<string, object> player, object score)
	{
		return new Dictionary<string, object> {
			{ "user", new Dictionary<string, object> { { "id", str(player, "id") }, { "name", str(player, "name") } } },
			{ "score", Convert.ToInt64(score) },
			{ "application", new Dictionary<string, object> { { "id", AppId } } }
		};
	}

	// writes what was posted back into the data file
	private static void save()
	{
		File.WriteAllText(DataFile, Json.SerializeIndented(content));
	}

	private static void answerObject(FacebookDelegate callback, Dictionary<string, object> result)
	{
		answer(callback, Json.Serialize(result), null);
	}

	private static void answer(FacebookDelegate callback, string text, string error)
	{
		if (callback != null)
		{
			callback(new FBResult(text, error));
		}
	}
}
