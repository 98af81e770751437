/*
 * Holds one event entry as read-only values. The url property joins Environment.HTML_RESOURCE_URL
 * and the stored relative path with a slash, so a stored "a.html" reads as that base followed by
 * "/a.html". Start and end times are kept as the strings passed in and are not parsed.
 */
using UnityEngine;
using System;

/// <summary>
/// イベント情報を入れる箱型。
/// </summary>
public class EventData {

	private string _url;
	private int _destinationType;
	private string _destinationValue1;
	private string _destinationValue2;
	private string _startTime;
	private string _endTime;

	public EventData (string url_, int destinationType_, string destinationValue1_, string destinationValue2_, string startTime_, string endTime_)
	{
		this._url = url_;
		this._destinationType = destinationType_;
		this._destinationValue1 = destinationValue1_;
		this._destinationValue2 = destinationValue2_;
		this._startTime = startTime_;
		this._endTime = endTime_;
	}


	public string url {
		get {
			return Environment.HTML_RESOURCE_URL + '/' + this._url;
		}
	}

	public int destinationType {
		get {
			return this._destinationType;
		}
	}

	public string destinationValue1 {
		get {
			return this._destinationValue1;
		}
	}

	public string destinationValue2 {
		get {
			return this._destinationValue2;
		}
	}

	public string startTime {
		get {
			return this._startTime;
		}
	}

	public string endTime {
		get {
			return this._endTime;
		}
	}
}
