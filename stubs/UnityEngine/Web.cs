// Part of the stand-in for Unity's engine: WWW and WWWForm over real HTTP (HttpClient), file:// from disk.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		internal readonly List<(string field, byte[] data, string file, string mime)> files = new List<(string, byte[], string, string)>();
		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
		public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
		public void AddBinaryData(string fieldName, byte[] contents) => AddBinaryData(fieldName, contents, null, null);
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) => AddBinaryData(fieldName, contents, fileName, null);
		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType) =>
			files.Add((fieldName, contents, fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream"));
		internal HttpContent Content()
		{
			if (files.Count == 0) return new FormUrlEncodedContent(fields);
			var m = new MultipartFormDataContent();
			foreach (var f in fields) m.Add(new StringContent(f.Value), f.Key);
			foreach (var f in files)
			{
				var c = new ByteArrayContent(f.data); c.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(f.mime);
				m.Add(c, f.field, f.file);
			}
			return m;
		}
	}

	public class WWW : IDisposable
	{
		static readonly HttpClient http = new HttpClient();
		readonly Task task;
		byte[] data;
		string err;
		public string url { get; }
		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				var path = new Uri(url).LocalPath;
				if (File.Exists(path)) data = File.ReadAllBytes(path); else err = "Couldn't open file " + path;
				task = Task.CompletedTask;
			}
			else task = Fetch(form);
		}
		async Task Fetch(WWWForm form)
		{
			try
			{
				using var r = form == null ? await http.GetAsync(url) : await http.PostAsync(url, form.Content());
				data = await r.Content.ReadAsByteArrayAsync();
				if (!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
			}
			catch (Exception e) { data = new byte[0]; err = e.InnerException?.Message ?? e.Message; }
		}
		public bool isDone => task.IsCompleted;
		/// <summary>
		/// Progress jumps from 0 to 1 here, while Unity reports the fraction downloaded so far.
		/// </summary>
		public float progress => isDone ? 1 : 0;
		public string error => isDone ? err : null;
		public byte[] bytes => isDone ? data ?? new byte[0] : new byte[0];
		public string text => new StreamReader(new MemoryStream(bytes), Encoding.UTF8, true).ReadToEnd();
		public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
		/// <summary>
		/// An empty AssetBundle is returned whatever was downloaded, while Unity builds the bundle
		/// from the received bytes.
		/// </summary>
		public AssetBundle assetBundle => new AssetBundle();
		public void Dispose() { }
	}
}
