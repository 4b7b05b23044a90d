// Stand-in for Unity's WWW (engine stand-in): a real HTTP GET on a background task.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		volatile bool done;
		public string text { get; private set; } = "";
		public string error { get; private set; }
		public bool isDone { get { return done; } }

		public WWW(string url)
		{
			Task.Run(async () =>
			{
				try
				{
					using (var r = await http.GetAsync(url))
					{
						text = await r.Content.ReadAsStringAsync();
						if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
					}
				}
				catch (Exception e) { error = e.InnerException?.Message ?? e.Message; }
				done = true;
			});
		}

		/// <summary>Form encoding: spaces as '+', others as %XX.</summary>
		public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
	}
}
