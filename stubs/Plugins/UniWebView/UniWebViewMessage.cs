// Stands in for UniWebView's message: a page's "scheme://path?key=value&..." link, taken apart.
using System;
using System.Collections.Generic;

public struct UniWebViewMessage
{
	public string rawMessage;
	public string path;
	public Dictionary<string, string> args;

	public UniWebViewMessage(string rawMessage)
	{
		this.rawMessage = rawMessage;
		args = new Dictionary<string, string>();
		int schemeEnd = rawMessage.IndexOf("://", StringComparison.Ordinal);
		string rest = schemeEnd < 0 ? rawMessage : rawMessage.Substring(schemeEnd + 3);
		int query = rest.IndexOf('?');
		path = Uri.UnescapeDataString(query < 0 ? rest : rest.Substring(0, query));
		if (query < 0) return;
		foreach (string pair in rest.Substring(query + 1).Split('&')) {
			string[] kv = pair.Split(new[] { '=' }, 2);
			args[Uri.UnescapeDataString(kv[0])] = kv.Length > 1 ? Uri.UnescapeDataString(kv[1]) : string.Empty;
		}
	}
}
