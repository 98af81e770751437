// Stands in for UniWebView's message: a page's "scheme://path?key=value&..." link, of which the
// path is taken out.
using System;

public struct UniWebViewMessage
{
	public string path;

	public UniWebViewMessage(string rawMessage)
	{
		int schemeEnd = rawMessage.IndexOf("://", StringComparison.Ordinal);
		string rest = schemeEnd < 0 ? rawMessage : rawMessage.Substring(schemeEnd + 3);
		int query = rest.IndexOf('?');
		path = Uri.UnescapeDataString(query < 0 ? rest : rest.Substring(0, query));
	}
}
