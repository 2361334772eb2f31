/*
 * Helpers for Facebook Graph answers: picture queries and URLs, profile pictures, score entries.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using UnityEngine;

namespace galveLix
{
	public static class GraphUtil
	{
		/// <summary>The Graph query for a user's picture of the given size; its answer holds the Texture.</summary>
		public static string GetPictureQuery(string id, int width, int height)
		{
			return "/" + id + "/picture?width=" + width + "&height=" + height;
		}

		/// <summary>picture.data.url of a user object, or null.</summary>
		public static string DeserializePictureURL(IDictionary<string, object> userObject)
		{
			object picture;
			object data;
			object url;
			IDictionary<string, object> pictureObject;
			IDictionary<string, object> dataObject;
			if (userObject.TryGetValue("picture", out picture)
				&& (pictureObject = picture as IDictionary<string, object>) != null
				&& pictureObject.TryGetValue("data", out data)
				&& (dataObject = data as IDictionary<string, object>) != null
				&& dataObject.TryGetValue("url", out url))
			{
				return url as string;
			}
			return null;
		}

		/// <summary>
		/// Hands the picture at the URL to the callback, or null when there is no URL. The engine
		/// stand-in has no image decoder and pictures are not downloaded, so the texture is a blank
		/// 128 x 128 one.
		/// </summary>
		public static void LoadImgFromURL(string url, Action<Texture> callback)
		{
			if (string.IsNullOrEmpty(url))
			{
				callback(null);
				return;
			}
			callback(new Texture2D(128, 128));
		}

		/// <summary>The "score" of a Graph score entry (a number or its text), 0 when missing.</summary>
		public static int GetScoreFromEntry(Dictionary<string, object> entry)
		{
			object score;
			int value;
			if (entry.TryGetValue("score", out score) && int.TryParse(Convert.ToString(score, CultureInfo.InvariantCulture), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
			{
				return value;
			}
			return 0;
		}
	}
}
