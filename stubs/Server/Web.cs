// Stand-in for the game's server: its web pages over HTTP on 127.0.0.1, dispatched by page name through Pages.
// A page gets the posted form (url-encoded or multipart, plus the query string) and returns a string (JSON text),
// bytes (a PNG), or null (404). Pages run under Server.Lock.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;

public static partial class Server
{
	public delegate object Page(Form form);

	public static readonly Dictionary<string, Page> Pages = new Dictionary<string, Page>();
	static HttpListener web;

	/// A JSON object from key, value, key, value...
	public static string Json(params object[] keyValues)
	{
		Dictionary<string, object> d = new Dictionary<string, object>();
		for (int i = 0; i + 1 < keyValues.Length; i += 2) d[(string)keyValues[i]] = keyValues[i + 1];
		return JsonSerializer.Serialize(d);
	}

	static void StartWeb(int port)
	{
		web = new HttpListener();
		web.Prefixes.Add("http://127.0.0.1:" + port + "/");
		web.Start();
		HttpListener w = web;
		new Thread(() =>
		{
			try { while (true) Serve(w.GetContext()); }
			catch (Exception) { }
		}) { IsBackground = true }.Start();
	}

	static void StopWeb()
	{
		web.Close();
	}

	static void Serve(HttpListenerContext c)
	{
		object body = null;
		try
		{
			Form form = Form.Read(c.Request);
			Page page;
			lock (Lock) if (Pages.TryGetValue(c.Request.Url.AbsolutePath.TrimStart('/'), out page)) body = page(form);
		}
		catch (Exception e) { Console.WriteLine("Web page error: " + e.Message); }
		byte[] bytes = body as byte[] ?? (body == null ? Encoding.UTF8.GetBytes("Not found") : Encoding.UTF8.GetBytes((string)body));
		c.Response.StatusCode = body == null ? 404 : 200;
		c.Response.ContentType = body is byte[] ? "image/png" : "application/json";
		c.Response.OutputStream.Write(bytes, 0, bytes.Length);
		c.Response.Close();
	}
}

/// The fields and files of a request.
public class Form
{
	public readonly Dictionary<string, string> Fields = new Dictionary<string, string>();
	public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();

	public string this[string name] { get { string v; return Fields.TryGetValue(name, out v) ? v : null; } }

	public byte[] File(string name) { byte[] v; return Files.TryGetValue(name, out v) ? v : null; }

	public static Form Read(HttpListenerRequest r)
	{
		Form f = new Form();
		f.Add(HttpUtility.ParseQueryString(r.Url.Query));
		MemoryStream data = new MemoryStream();
		r.InputStream.CopyTo(data);
		string type = r.ContentType ?? "";
		if (type.StartsWith("multipart/form-data"))
		{
			string text = Encoding.Latin1.GetString(data.ToArray());
			string boundary = "--" + type.Substring(type.IndexOf("boundary=") + 9).Trim('"');
			foreach (string part in text.Split(boundary))
			{
				int head = part.IndexOf("\r\n\r\n");
				if (head < 0) continue;
				string name = Regex.Match(part.Substring(0, head), "[; ]name=\"?([^\";\r\n]+)").Groups[1].Value;
				string value = part.Substring(head + 4);
				if (value.EndsWith("\r\n")) value = value.Substring(0, value.Length - 2);
				byte[] raw = Encoding.Latin1.GetBytes(value);
				if (part.Substring(0, head).Contains("filename")) f.Files[name] = raw;
				else f.Fields[name] = Encoding.UTF8.GetString(raw);
			}
		}
		else f.Add(HttpUtility.ParseQueryString(Encoding.UTF8.GetString(data.ToArray())));
		return f;
	}

	void Add(NameValueCollection values)
	{
		foreach (string key in values.AllKeys) if (key != null) Fields[key] = values[key];
	}
}
