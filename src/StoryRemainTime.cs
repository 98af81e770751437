/*
 * Shows how long remains until a stage end time, in days, hours or minutes, measured against the
 * current UTC time plus nine hours. setStageEndTime stores the string, picks the unit and, below
 * one hour, starts CountDown, which keeps the minute label current until it reaches zero. When the
 * app gets focus back, the stored string is applied again so the display catches up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StoryRemainTime : MonoBehaviour
{
	public GameObject labelDay;
	public GameObject labelHour;
	public GameObject labelMinute;
	public UILabel labelXX;
	/// <summary>
	/// Stored so that OnApplicationFocus can run the same setup again.
	/// </summary>
	private string backupStageEndTime;

	/**
	 * ステージの終了時間からステージの残り時間表示を設定
	 * @method setStageEndTime
	 * @param  {string} stageEndTime
	 */
	public void setStageEndTime(string stageEndTime)
	{
		///for save
		backupStageEndTime = stageEndTime;
		if(!string.IsNullOrEmpty(stageEndTime))
		{
			
			///表示する
			gameObject.SetActive(true);

			///日本時間取得
			DateTime jpNowTime = DateTime.UtcNow.AddHours(9);
			// Read at fixed offsets: year 0-3, month 5-6, day 8-9, hour 11-12, minute 14-15,
			// second 17-18; the separators are never checked, and a shorter string throws.
			string time = stageEndTime;
			///エリアの終了時間
			DateTime jpEndTime = new DateTime(
				Convert.ToInt32(time.Substring(0, 4)),
				Convert.ToInt32(time.Substring(5, 2)),
				Convert.ToInt32(time.Substring(8, 2)),
				Convert.ToInt32(time.Substring(11, 2)),
				Convert.ToInt32(time.Substring(14, 2)),
				Convert.ToInt32(time.Substring(17, 2))
			);
			///現在の時間が終了時間よりも前なら
			if(jpNowTime.CompareTo(jpEndTime) < 0)///日本時間にて比較
			{
				TimeSpan ts = jpEndTime.Subtract(jpNowTime);
				// For example, 1 day and 5 hours left gives TotalDays 1.2, so the label shows "1"
				// with the day unit.
				if(ts.TotalDays >= 1)///まだ残り時間に余裕がある場合は日表示
				{
					setLabelActive(true, false, false);///日表示をする
					// Stops any countdown started by an earlier call, because day and hour display
					// do not refresh.
					StopAllCoroutines();
					labelXX.text = ((int)ts.TotalDays).ToString();
				}
				else if(ts.TotalHours >= 1)///残り時間が1日未満になったら
				{
					setLabelActive(false, true, false);///時間表示に切り替える
					StopAllCoroutines();
					labelXX.text = ((int)ts.TotalHours).ToString();///時間表示
				}
				else if(ts.TotalMinutes >= 1)///残り1時間未満かつ、残り時間が1分以上なら
				{
					setLabelActive(false, false, true);///分表示に切り替える
					labelXX.text = ((int)ts.TotalMinutes).ToString();///分表示
					StopAllCoroutines();
					StartCoroutine(CountDown(labelXX, jpEndTime));
				}
				else///残り1分未満になったら
				{
					setLabelActive(false, false, true);///分表示に切り替える
					///少数切り捨てで、0となって微妙に時間が残っているのにミニットを0表示にしないように
					labelXX.text = "1";
					StopAllCoroutines();
					StartCoroutine(CountDown(labelXX, jpEndTime));
				}
			}
			else
			{
				// The end time has already passed, so the minute label shows 0 and no countdown
				// starts.
				setLabelActive(false, false, true);
				labelXX.text = "0";
			}
		}
		else
		{
			///非表示
			gameObject.SetActive(false);
		}
	}

	/**
	 * ラベルの表示切り替え
	 * @method setLabelActive
	 * @param  {bool} d
	 * @param  {bool} h
	 * @param  {bool} m
	 */
	private void setLabelActive(bool d, bool h, bool m)
	{
		labelDay.SetActive(d);
		labelHour.SetActive(h);
		labelMinute.SetActive(m);
	}

	/**
	 * 残り時間カウントダウン
	 * @method CountDown
	 * @param  {UILabel} xxMinute
	 * @param  {DateTime} jpEndTime
	 * @return {[type]}
	 */
	IEnumerator CountDown(UILabel xxMinute, DateTime jpEndTime)
	{
		while(true)
		{
			DateTime jpNowTime = DateTime.UtcNow.AddHours(9);///日本時間取得
			int minute;
			int sec;
			if(jpNowTime.CompareTo(jpEndTime) < 0)
			{
				///差分を保存
				TimeSpan ts = jpEndTime.Subtract(jpNowTime);
				// The countdown only starts below one hour, so the Minutes component equals the
				// whole minutes left.
				minute = ts.Minutes;
				sec = ts.Seconds;
			}
			else
			{
				minute = 0;
				sec = 0;
			}

			///分が0を超える場合はそのまま表示
			if(minute >= 1)
			{
				xxMinute.text = minute.ToString();
			}
			///分がまだ0の場合はあと「1分」残り時間を表示する
			///(少数切り捨てで分を表示しているため、分が0の時にも秒単位の残り時間を表示している可能性がある)
			else if(sec > 0)
			{
				xxMinute.text = "1";
			}
			else
			{
				///残り時間が0秒以下なら表示0で終了
				xxMinute.text = "0";
				// Ends the coroutine when no time remains.
				break;
			}
			Debug.Log("WaitForSeconds");
			// Waits past the current second fraction: with 4m30s left it waits 31 seconds, leaves
			// 3m59s and then shows 3.
			yield return new WaitForSeconds(sec + 1);///秒の端数が経過するまで待機
		}
	}

	private void OnApplicationFocus(bool focusStatus)
	{
		if(focusStatus)
		{
			Debug.Log("OnApplicationFocus: true");
			///アプリフォーカス時に残り時間を初期化
			setStageEndTime(backupStageEndTime);
		}
		else
		{
			Debug.Log("OnApplicationFocus: false");
		}
	}
}
