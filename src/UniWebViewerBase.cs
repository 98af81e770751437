/*
 * Base for web viewer components; Load, Stop and Close are empty virtuals, and both public events
 * forward subscriptions to protected delegates.
 */
using UnityEngine;
using System;

public class UniWebViewerBase : MonoBehaviour
{
	public event Action<UniWebViewMessage> OnReceivedMessage {
		add { receivedMessageEvent += value; }
		remove { receivedMessageEvent -= value; }
	}
	public event Action OnWebViewShouldClose {
		add { webViewShouldCloseEvent += value; }
		remove { webViewShouldCloseEvent -= value; }
	}
	/// <summary>
	/// Starting from an empty delegate lets invoking code skip a null check when no handler has
	/// been added.
	/// </summary>
	protected Action<UniWebViewMessage> receivedMessageEvent = delegate(UniWebViewMessage message) {};
	protected Action webViewShouldCloseEvent = delegate() {};

	public virtual void Load(string url, Vector2 position, Vector2 windowSize) {
	}
	public virtual void Stop() {
	}
	public virtual void Close() {
	}
}
