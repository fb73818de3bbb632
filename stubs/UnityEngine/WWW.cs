// Stand-in for UnityEngine.WWW, WWWForm and Caching: real HTTP on a background thread (the Unity engine is not here; see README).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace UnityEngine
{
	public sealed class WWW : IDisposable
	{
		string mUrl, mError, mCacheFile;
		byte[] mPost, mBytes;
		volatile bool mDone;
		long mGot, mTotal;
		Dictionary<string, string> mSend = new Dictionary<string, string>(), mHeaders = new Dictionary<string, string>();
		WebRequest mRequest;
		AssetBundle mBundle;
		Texture2D mTexture;

		public WWW(string url) { Start(url, null, null, null); }
		public WWW(string url, WWWForm form) { Start(url, form == null ? null : form.data, null, null); }
		public WWW(string url, byte[] postData) { Start(url, postData, null, null); }
		public WWW(string url, byte[] postData, Hashtable headers)
		{
			Dictionary<string, string> h = new Dictionary<string, string>();
			if (headers != null) foreach (DictionaryEntry e in headers) h[e.Key.ToString()] = e.Value == null ? "" : e.Value.ToString();
			Start(url, postData, h, null);
		}
		public WWW(string url, byte[] postData, Dictionary<string, string> headers) { Start(url, postData, headers, null); }
		WWW() { }
		static WWW() { ServicePointManager.DefaultConnectionLimit = 64; }

		void Start(string url, byte[] post, Dictionary<string, string> headers, string cacheFile)
		{
			mUrl = url; mPost = post; mCacheFile = cacheFile;
			if (headers != null) foreach (KeyValuePair<string, string> p in headers) mSend[p.Key] = p.Value;
			Thread t = new Thread(Fetch);
			t.IsBackground = true;
			t.Start();
		}

		void Fetch()
		{
			try
			{
				WebRequest req = mRequest = WebRequest.Create(mUrl);
				HttpWebRequest http = req as HttpWebRequest;
				if (http != null)
					foreach (KeyValuePair<string, string> p in mSend)
					{
						string k = p.Key.ToLowerInvariant();
						if (k == "content-type") http.ContentType = p.Value;
						else if (k == "user-agent") http.UserAgent = p.Value;
						else if (k == "accept") http.Accept = p.Value;
						else if (k == "referer") http.Referer = p.Value;
						else if (k != "content-length" && k != "host" && k != "connection") http.Headers[p.Key] = p.Value;
					}
				if (mPost != null)
				{
					req.Method = "POST";
					if (string.IsNullOrEmpty(req.ContentType)) req.ContentType = "application/x-www-form-urlencoded";
					req.ContentLength = mPost.Length;
					using (Stream s = req.GetRequestStream()) s.Write(mPost, 0, mPost.Length);
				}
				WebResponse resp;
				try { resp = req.GetResponse(); }
				catch (WebException e) { if (e.Response == null) throw; resp = e.Response; }
				using (resp)
				{
					Dictionary<string, string> h = new Dictionary<string, string>();
					HttpWebResponse hr = resp as HttpWebResponse;
					if (hr != null) h["STATUS"] = "HTTP/" + hr.ProtocolVersion + " " + (int)hr.StatusCode + " " + hr.StatusDescription;
					foreach (string k in resp.Headers.AllKeys) h[k.ToUpperInvariant()] = resp.Headers[k];
					mHeaders = h;
					mTotal = resp.ContentLength;
					MemoryStream ms = new MemoryStream();
					using (Stream s = resp.GetResponseStream())
					{
						byte[] buf = new byte[16384];
						int n;
						while ((n = s.Read(buf, 0, buf.Length)) > 0) { ms.Write(buf, 0, n); mGot += n; }
					}
					mBytes = ms.ToArray();
					if (hr != null && (int)hr.StatusCode >= 400) mError = (int)hr.StatusCode + " " + hr.StatusDescription;
				}
				if (mError == null && mCacheFile != null)
				{
					Directory.CreateDirectory(Path.GetDirectoryName(mCacheFile));
					File.WriteAllBytes(mCacheFile, mBytes);
				}
			}
			catch (Exception e) { mError = e.Message; }
			finally { mDone = true; }
		}

		public string url { get { return mUrl; } }
		public bool isDone { get { return mDone; } }
		public string error { get { return mDone ? mError : null; } }
		public float progress { get { return mDone ? 1f : (mTotal > 0 ? (float)mGot / mTotal : 0f); } }
		public byte[] bytes { get { return mDone && mBytes != null ? mBytes : new byte[0]; } }
		public string text { get { return Utf8(bytes); } }
		public Dictionary<string, string> responseHeaders { get { return mDone ? mHeaders : new Dictionary<string, string>(); } }
		internal static string Utf8(byte[] b)
		{
			int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
			return Encoding.UTF8.GetString(b, skip, b.Length - skip);
		}

		// The body decoded as PNG/JPEG/GIF; a small blank texture when it is not an image.
		public Texture2D texture
		{
			get
			{
				if (mTexture != null) return mTexture;
				try
				{
					using (System.Drawing.Bitmap bm = new System.Drawing.Bitmap(new MemoryStream(bytes)))
					{
						Texture2D t = new Texture2D(bm.Width, bm.Height);
						for (int y = 0; y < bm.Height; y++)
							for (int x = 0; x < bm.Width; x++)
							{
								System.Drawing.Color c = bm.GetPixel(x, y);
								t.SetPixel(x, bm.Height - 1 - y, new Color32(c.R, c.G, c.B, c.A));
							}
						mTexture = t;
					}
				}
				catch (Exception) { mTexture = new Texture2D(8, 8); }
				mTexture.name = mUrl;
				return mTexture;
			}
		}
		public AssetBundle assetBundle
		{
			get
			{
				if (!mDone || mError != null) return null;
				// The bundle is made from the URL alone and the downloaded bytes are not handed to
				// it here, whereas Unity builds the bundle from the data.
				if (mBundle == null) { mBundle = new AssetBundle(); mBundle.mUrl = mUrl; mBundle.name = mUrl; }
				return mBundle;
			}
		}
		public void Dispose()
		{
			WebRequest r = mRequest;
			if (!mDone && r != null) try { r.Abort(); } catch (Exception) { }
		}

		/// <summary>
		/// Spaces become %20 here, while Unity's EscapeURL writes them as +.
		/// </summary>
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s.Replace('+', ' ')); }

		// A bundle kept on disk under <persistentDataPath>/Cache, by url and version: a cached one is not downloaded again.
		public static WWW LoadFromCacheOrDownload(string url, int version) { return LoadFromCacheOrDownload(url, version, 0); }
		/// <summary>
		/// The crc argument is ignored, so no checksum is tested, where Unity rejects a nonzero crc
		/// that does not match.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc)
		{
			string file = Path.Combine(Caching.Folder, Hash(url) + "_" + version);
			WWW w = new WWW();
			if (File.Exists(file))
			{
				w.mUrl = url;
				w.mBytes = File.ReadAllBytes(file);
				w.mDone = true;
				return w;
			}
			w.Start(url, null, null, file);
			return w;
		}
		static string Hash(string s)
		{
			using (MD5 md5 = MD5.Create()) return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(s))).Replace("-", "").ToLowerInvariant();
		}
	}

	public sealed class WWWForm
	{
		StringBuilder mData = new StringBuilder();
		public void AddField(string fieldName, string value)
		{
			if (mData.Length > 0) mData.Append('&');
			mData.Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value == null ? "" : value));
		}
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		// application/x-www-form-urlencoded
		public byte[] data { get { return Encoding.UTF8.GetBytes(mData.ToString()); } }
	}

	public static class Caching
	{
		internal static string Folder { get { return Path.Combine(Engine.PersistentDataPath, "Cache"); } }
		public static long maximumAvailableDiskSpace { get; set; }
		public static bool CleanCache()
		{
			try { if (Directory.Exists(Folder)) Directory.Delete(Folder, true); return true; }
			catch (Exception) { return false; }
		}
	}
}
