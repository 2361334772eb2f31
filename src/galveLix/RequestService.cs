/*
 * Client of the game's score backend, whose address is the setting SCORE_SERVER (an http
 * address). Posts the player's progress and fetches the friends' progress that the leaderboard and
 * the track list show. Requests are made synchronously on the calling (main) thread, so callbacks
 * run there too; a failed request is logged and its callback is not called.
 *   POST <SCORE_SERVER>score         {"id":..,"progress":..,"gold":..,"silver":..,"copper":..}
 *   GET  <SCORE_SERVER>scores?ids=a,b  -> {"scores":[{"id":..,"progress":..,...},...]}
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;

using UnityEngine;

namespace galveLix
{
	public class RequestService
	{
		[Serializable]
		private class ScoreList
		{
			public List<UserProgressData> scores;
		}

		private static RequestService _instance;

		private static readonly HttpClient _client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(5) };

		private List<UserProgressData> _userProgress = new List<UserProgressData>();

		public static RequestService instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new RequestService();
				}
				return _instance;
			}
		}

		/// <summary>The friends' progress from the last sendGetScore.</summary>
		public IEnumerable<UserProgressData> userProgress
		{
			get { return _userProgress; }
		}

		public void sendPostScore(string userId, int progress, int gold, int silver, int copper)
		{
			string json = JsonUtility.ToJson(new UserProgressData(userId, progress, gold, silver, copper));
			if (send(HttpMethod.Post, "score", json) != null)
			{
				Console.trace("RequestService::sendPostScore(): " + json);
			}
		}

		public void sendGetScore(string[] ids, Action callback)
		{
			string[] known = ids.Where(id => !string.IsNullOrEmpty(id)).ToArray();
			string answer = send(HttpMethod.Get, "scores?ids=" + string.Join(",", known.Select(Uri.EscapeDataString)), null);
			if (answer == null) return;

			ScoreList list = JsonUtility.FromJson<ScoreList>(answer);
			_userProgress = list.scores ?? new List<UserProgressData>();
			Console.trace("RequestService::sendGetScore(): " + _userProgress.Count + " of " + known.Length + " friends have scores");
			if (callback != null)
			{
				callback();
			}
		}

		/// <summary>The friend whose furthest track is the one at this index, or null.</summary>
		public UserProgressData getUserDataByProgress(int progress)
		{
			return _userProgress.FirstOrDefault(data => data.progress == progress);
		}

		private static string send(HttpMethod method, string path, string json)
		{
			string address = System.Environment.GetEnvironmentVariable("SCORE_SERVER");
			try
			{
				using (var request = new HttpRequestMessage(method, new Uri(new Uri(address.TrimEnd('/') + "/"), path)))
				{
					if (json != null)
					{
						request.Content = new StringContent(json, Encoding.UTF8, "application/json");
					}
					using (HttpResponseMessage response = _client.Send(request))
					using (var reader = new StreamReader(response.Content.ReadAsStream()))
					{
						string body = reader.ReadToEnd();
						if (response.IsSuccessStatusCode) return body;
						Console.error("RequestService: " + method + " " + path + " answered " + (int)response.StatusCode + " " + body);
					}
				}
			}
			catch (Exception e)
			{
				Console.error("RequestService: " + method + " " + path + " failed: " + e.Message);
			}
			return null;
		}
	}
}
