// Stand-in for the Facebook SDK for Unity (Facebook.Unity): sign-in and Graph API without Facebook.
// Init always succeeds. Login signs in the account whose user id is in the environment variable
// FB_ACCOUNT; with no FB_ACCOUNT the login is cancelled. Accounts come from the JSON file named by
// FB_DATA, e.g. {"users":[{"id":"1","name":"Ann Lee","friends":["2","3"]}, ...]} (friendship goes
// both ways). Graph queries are answered for that account and its friends from the file; callbacks
// run at once, on the calling thread.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();

	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod { GET }

	public interface IResult
	{
		string Error { get; }
		IDictionary<string, object> ResultDictionary { get; }
		bool Cancelled { get; }
	}

	public interface IGraphResult : IResult
	{
		Texture2D Texture { get; }
	}

	public interface ILoginResult : IResult
	{
	}

	public interface IAppRequestResult : IResult
	{
		string RequestID { get; }
		IEnumerable<string> To { get; }
	}

	public interface IShareResult : IResult
	{
		string PostId { get; }
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; internal set; }

		public string UserId { get; private set; }

		internal AccessToken(string userId)
		{
			UserId = userId;
		}
	}

	internal class Result : IGraphResult, ILoginResult, IAppRequestResult, IShareResult
	{
		public string Error { get; private set; }
		public IDictionary<string, object> ResultDictionary { get; private set; }
		public bool Cancelled { get; private set; }
		public Texture2D Texture { get; set; }
		public string RequestID { get; set; }
		public IEnumerable<string> To { get; set; }
		public string PostId { get; set; }

		public static Result Ok(Dictionary<string, object> dictionary)
		{
			return new Result { ResultDictionary = dictionary };
		}

		public static Result Fail(string error)
		{
			return new Result { Error = error };
		}

		public static Result Cancel()
		{
			return new Result { Cancelled = true };
		}
	}

	public static class FB
	{
		private static FacebookAccounts _accounts;
		private static int _serial;

		public static bool IsInitialized { get; private set; }

		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

		public static void Init(InitDelegate onInitComplete = null)
		{
			IsInitialized = true;
			if (onInitComplete != null) onInitComplete();
		}

		/// <summary>Logs an app activation with Facebook analytics; nothing to record here.</summary>
		public static void ActivateApp()
		{
		}

		/// <summary>
		/// The permissions are ignored and no login dialog is shown, unlike the SDK, which asks the
		/// player to grant them. The account file is read again at each login.
		/// </summary>
		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			Result result;
			string account = System.Environment.GetEnvironmentVariable("FB_ACCOUNT");
			if (string.IsNullOrEmpty(account))
			{
				result = Result.Cancel();
			}
			else
			{
				string error;
				FacebookAccounts accounts = FacebookAccounts.Load(System.Environment.GetEnvironmentVariable("FB_DATA"), out error);
				if (accounts != null && accounts.Find(account) == null)
				{
					error = "no account with id " + account + " in FB_DATA";
				}
				if (error != null)
				{
					result = Result.Fail(error);
				}
				else
				{
					_accounts = accounts;
					AccessToken.CurrentAccessToken = new AccessToken(account);
					Debug.Log("Facebook: logged in as " + accounts.Find(account).name + " (" + account + ")");
					result = Result.Ok(new Dictionary<string, object> { { "user_id", account } });
				}
			}
			if (callback != null) callback(result);
		}

		public static void LogOut()
		{
			AccessToken.CurrentAccessToken = null;
			_accounts = null;
		}

		/// <summary>
		/// The method is ignored and the answer comes at once from the account file, unlike the
		/// SDK, which sends the query to the Graph API and calls back later.
		/// </summary>
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null)
		{
			Result result;
			if (!IsLoggedIn)
			{
				result = Result.Fail("An active access token must be used to query information about the current user.");
			}
			else
			{
				result = _accounts.Query(AccessToken.CurrentAccessToken.UserId, query);
			}
			if (callback != null) callback(result);
		}

		/// <summary>Sends the request to every friend (the game lists no recipients).</summary>
		public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
		{
			Result result;
			if (!IsLoggedIn)
			{
				result = Result.Fail("An active access token is needed to send app requests.");
			}
			else
			{
				// No dialog is shown, and filters, excludeIds, maxRecipients, data and title are
				// ignored, unlike the SDK, where the player picks the recipients in a request
				// dialog.
				List<string> list = _accounts.FriendsOf(AccessToken.CurrentAccessToken.UserId).Select(f => f.id).ToList();
				string requestId = "request_" + (++_serial);
				Debug.Log("Facebook: app request \"" + message + "\" sent to " + string.Join(", ", list));
				result = Result.Ok(new Dictionary<string, object> { { "request", requestId }, { "to", list.Cast<object>().ToList() } });
				result.RequestID = requestId;
				result.To = list;
			}
			if (callback != null) callback(result);
		}

		public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
		{
			Result result;
			if (!IsInitialized)
			{
				result = Result.Fail("FB.Init() has not been called");
			}
			else
			{
				// The link counts as posted without any share dialog, unlike the SDK, which opens
				// one for the player. photoURL is ignored, and when no one is logged in the post
				// id starts with "0".
				string postId = (IsLoggedIn ? AccessToken.CurrentAccessToken.UserId : "0") + "_" + (++_serial);
				Debug.Log("Facebook: shared link " + contentURL + " \"" + contentTitle + "\" " + contentDescription);
				result = Result.Ok(new Dictionary<string, object> { { "postId", postId } });
				result.PostId = postId;
			}
			if (callback != null) callback(result);
		}
	}

	/// <summary>The account file and the Graph answers drawn from it.</summary>
	internal class FacebookAccounts
	{
		internal class User
		{
			public string id;
			public string name;
			public string firstName;
			public string lastName;
			public List<string> friends = new List<string>();
		}

		private readonly List<User> _users = new List<User>();

		public static FacebookAccounts Load(string path, out string error)
		{
			error = null;
			if (string.IsNullOrEmpty(path))
			{
				error = "FB_DATA (the account file) is not set";
				return null;
			}
			try
			{
				var accounts = new FacebookAccounts();
				JObject root = JObject.Parse(File.ReadAllText(path));
				foreach (JToken entry in root["users"] ?? new JArray())
				{
					string name = (string)entry["name"] ?? "";
					int space = name.IndexOf(' ');
					accounts._users.Add(new User
					{
						id = (string)entry["id"],
						name = name,
						firstName = space < 0 ? name : name.Substring(0, space),
						lastName = space < 0 ? "" : name.Substring(space + 1),
						friends = (entry["friends"] ?? new JArray()).Select(f => (string)f).ToList()
					});
				}
				return accounts;
			}
			catch (Exception e)
			{
				error = "cannot read FB_DATA " + path + ": " + e.Message;
				return null;
			}
		}

		public User Find(string id)
		{
			return _users.FirstOrDefault(u => u.id == id);
		}

		public List<User> FriendsOf(string id)
		{
			User user = Find(id);
			return _users.Where(u => u.id != id && (user.friends.Contains(u.id) || u.friends.Contains(id))).ToList();
		}

		/// <summary>Answers "/me", "/{id}", "/me/friends" and "/{id}/picture", with ?fields=... and &amp;limit=...</summary>
		public Result Query(string me, string query)
		{
			string path = query;
			var parameters = new Dictionary<string, string>();
			int mark = query.IndexOf('?');
			if (mark >= 0)
			{
				path = query.Substring(0, mark);
				foreach (string pair in query.Substring(mark + 1).Split('&'))
				{
					int equals = pair.IndexOf('=');
					if (equals > 0) parameters[pair.Substring(0, equals)] = Uri.UnescapeDataString(pair.Substring(equals + 1));
				}
			}
			string[] segments = path.Trim('/').Split('/');
			string nodeId = segments[0] == "me" ? me : segments[0];
			User node = Find(nodeId);
			if (node == null || (nodeId != me && !FriendsOf(me).Contains(node)))
			{
				return Result.Fail("(#803) Some of the aliases you requested do not exist: " + segments[0]);
			}
			string fields;
			parameters.TryGetValue("fields", out fields);
			string edge = segments.Length > 1 ? segments[1] : null;
			if (edge == null)
			{
				return Fields(node, fields);
			}
			if (edge == "friends" && segments.Length == 2)
			{
				List<User> friends = FriendsOf(node.id);
				string limit;
				int count = parameters.TryGetValue("limit", out limit) ? int.Parse(limit, CultureInfo.InvariantCulture) : friends.Count;
				var data = new List<object>();
				foreach (User friend in friends.Take(count))
				{
					Result entry = Fields(friend, fields);
					if (entry.Error != null) return entry;
					data.Add(entry.ResultDictionary);
				}
				return Result.Ok(new Dictionary<string, object> { { "data", data } });
			}
			if (edge == "picture" && segments.Length == 2)
			{
				int width = Size(parameters, "width"), height = Size(parameters, "height");
				Result picture = Result.Ok(new Dictionary<string, object> { { "data", Picture(node, width, height) } });
				// The texture is blank, of the asked size, unlike the SDK, which gives the
				// downloaded picture.
				picture.Texture = new Texture2D(width, height);
				return picture;
			}
			return Result.Fail("(#100) Unknown path components: /" + string.Join("/", segments.Skip(1)));
		}

		private static int Size(Dictionary<string, string> parameters, string key)
		{
			string value;
			return parameters.TryGetValue(key, out value) ? int.Parse(value, CultureInfo.InvariantCulture) : 50;
		}

		private static Dictionary<string, object> Picture(User user, int width, int height)
		{
			return new Dictionary<string, object>
			{
				{ "url", "https://graph.facebook.example/" + user.id + "/picture?width=" + width + "&height=" + height }
			};
		}

		/// <summary>The user's fields named in "id,first_name,picture.width(120).height(120)".</summary>
		private static Result Fields(User user, string fields)
		{
			var dictionary = new Dictionary<string, object>();
			foreach (string field in fields.Split(','))
			{
				string name = Regex.Match(field, @"^\s*(\w+)").Groups[1].Value;
				switch (name)
				{
					case "id": dictionary["id"] = user.id; break;
					case "first_name": dictionary["first_name"] = user.firstName; break;
					case "last_name": dictionary["last_name"] = user.lastName; break;
					case "picture":
						Match width = Regex.Match(field, @"\.width\((\d+)\)"), height = Regex.Match(field, @"\.height\((\d+)\)");
						dictionary["picture"] = new Dictionary<string, object>
						{
							{ "data", Picture(user, width.Success ? int.Parse(width.Groups[1].Value) : 50, height.Success ? int.Parse(height.Groups[1].Value) : 50) }
						};
						break;
					default: return Result.Fail("(#100) Tried accessing nonexisting field (" + name + ") on node type (User)");
				}
			}
			return Result.Ok(dictionary);
		}
	}
}
