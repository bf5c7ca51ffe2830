// Stand-in for Unity's WWW. The web is not reachable here: a URL http(s)://HOST/PATH is read from the
// file $GAME_WEB_ROOT/HOST/PATH when that setting names a folder; otherwise, or when the file is missing,
// the request ends with error set.
using System;
using System.IO;

namespace UnityEngine
{
	public class WWW
	{
		readonly string url;
		readonly byte[] bytes;
		public string error { get; private set; }
		public bool isDone { get { return true; } }

		public WWW (string url)
		{
			this.url = url;
			string root = Environment.GetEnvironmentVariable ("GAME_WEB_ROOT");
			int scheme = url.IndexOf ("://", StringComparison.Ordinal);
			string file = string.IsNullOrEmpty (root) || scheme < 0 ? null : Path.Combine (root, url.Substring (scheme + 3).Split ('?') [0]);
			if (file != null && File.Exists (file))
				bytes = File.ReadAllBytes (file);
			else
				error = "Cannot resolve destination host";
		}

		public string text { get { return bytes == null ? "" : System.Text.Encoding.UTF8.GetString (bytes); } }

		public Texture2D texture {
			get {
				Texture2D t = new Texture2D (8, 8);
				t.name = url;
				return t;
			}
		}
	}
}
