/*
 * Runs cat-face detection on one frame of camera pixels through the native hello-jni plugin and
 * wraps its raw outputs in a result object. detectCatFace first calls the OpenCV loader once per
 * process, guarded by the static inited flag. It then pins the pixel array so native code can read
 * it by address, receives four values back through ref parameters and frees the pin. The raw
 * values go into PluginReturnValue, which rounds them, and that is handed to a CatFaceDetectResult
 * for the caller.
 */
using System;
using UnityEngine;
using System.Runtime.InteropServices;

/// <summary>
/// プラグイン返すの値
/// </summary>
public class PluginReturnValue
{
	//null
	public const int COLOR_TYPE_NONE 	= 0;
	
	//初代
	public const int COLOR_TYPE_WHITE 	= 1;
	public const int COLOR_TYPE_GRAY 	= 2;
	public const int COLOR_TYPE_BLACK 	= 3;
	public const int COLOR_TYPE_MIKE 	= 4;
	
	//2代目
	public const int COLOR_TYPE_PINK 	= 5;
	public const int COLOR_TYPE_BLUE 	= 6;

	public const int COLOR_NOT_FOUND 	= 999;
	
	/// <summary>
	/// Filled once by the constructor from the plugin's ref outputs, in the order time, detected,
	/// score, colour code.
	/// </summary>
	public double	timecost;
	public bool detected;
	public double dfValue;
	public int colorTypeCode; 

	/// <summary>
	/// プラグインの出力値から生成する。
	/// 要素は、経過時間、検出、DF値、色タイプの順
	/// </summary>
	public PluginReturnValue(double timecost, bool detected, double dfValue, int colorTypeCode)
	{
		// Rounded to 2 decimals, e.g. 0.12345 seconds becomes 0.12.
		this.timecost 		= formatedDouble(timecost, 2);
		this.detected 		= detected;
		// The score is kept only when a face was detected, rounded to 4 decimals (0.876543 becomes
		// 0.8765); otherwise it is forced to 0 whatever the plugin wrote.
		this.dfValue 		= detected ? formatedDouble(dfValue, 4) : 0;
		// Stored as given, to be compared against the COLOR_TYPE_ and COLOR_NOT_FOUND constants
		// above.
		this.colorTypeCode 	= colorTypeCode;
	}


	/// <summary>
	/// デバグ用
	/// </summary>
	/// <returns>
	/// The <see cref="System.String"/> that represents the current <see cref="PluginReturnValue"/>.
	/// </returns>
	public override string ToString ()
	{
		// One-line summary written to the log after each detection.
		string result 	= "「検出結果」";
			result 	   += " 検出:" + detected.ToString();
			result 	   += " 時間:" + timecost.ToString() + "s";
			result 	   += " DF値:" + dfValue.ToString() + "df";
			result 	   += " 色コード:" + colorTypeCode.ToString();
		
		return result;
	}
	
	/// <summary>
	/// フォーマットDouble値
	/// </summary>
	/// <returns>
	/// The d.
	/// </returns>
	/// <param name='n'>
	/// N.
	/// </param>
	/// <param name='digitReserved'>
	/// Digit reserved.
	/// </param>
	private static double formatedDouble(double n, int digitReserved)
	{
		// Math.Round with a digit count uses round-half-to-even, so 0.125 to 2 digits gives 0.12,
		// not 0.13.
		return Math.Round(n, digitReserved);
	}
}

/// <summary>
///Provide - 猫顔検出 - 機能
/// </summary>
public class CatFaceDetector : MonoBehaviour{
	
	/// <summary>
	/// Process-wide and set only after initDebug returns, so if the Java call throws, the load is
	/// tried again on the next detection.
	/// </summary>
	private static bool inited = false;
	
	/// <summary>
	/// Each ref parameter starts with the caller's value and holds the plugin's output once the
	/// call returns.
	/// </summary>
	[DllImport("hello-jni")]
	private static extern void cppDetectCatFace(IntPtr colors, int width, int height
		, ref double out_timecost
		, ref bool out_detected
		, ref double out_dfValue
		, ref int out_colorType
		);
	
	/// <summary>
	/// 猫顔を検出し、その結果を返す。
	/// </summary>
	/// <returns>The cat face.</returns>
	/// <param name="pixels">Pixels.</param>
	/// <param name="width">Width.</param>
	/// <param name="height">Height.</param>
	public static CatFaceDetectResult detectCatFace (ref Color32[] pixels, int width, int height)
	{
		// Runs the loader before the native detector on the first detection.
		ensureInited ();
		
		// Pinning stops the garbage collector from moving the array while native code reads it
		// through the raw address below.
		GCHandle pinnedPixelColorsArray = GCHandle.Alloc (pixels, GCHandleType.Pinned);
		IntPtr pPixelColors = pinnedPixelColorsArray.AddrOfPinnedObject ();

		double		timecost 		= 0.0;
		bool 		detected 		= false;
		double 		dfValue 		= 0.0;
		int 		colorTypeCode 	= 0;
		
		try {
			cppDetectCatFace (pPixelColors, width, height
				,ref timecost
				,ref detected
				,ref dfValue
				,ref colorTypeCode
				);
		} catch (Exception e){
			Debug.Log( "DEVLOG: 猫顔検出Plugin実行失敗。" );
			throw e;
		}
		
		// Freed only after the native call has returned; once unpinned, the array may move.
		pinnedPixelColorsArray.Free ();
		
		PluginReturnValue pluginReturnValue = new PluginReturnValue( timecost, detected, dfValue, colorTypeCode);

		Debug.Log("DEVLOG: " + pluginReturnValue.ToString());

		CatFaceDetectResult result = new CatFaceDetectResult (pluginReturnValue);
		return result;
	}

	/// <summary>
	/// 一回だけに、OpenCV初期化する。
	/// これはStart()一回だけに呼び出せるなら、もっとはやく終了可能。
	/// </summary>
	private static void ensureInited ()
	{
		if (!inited) {
			try {
				print ("DEVLOG:try to load org.opencv.android.OpenCVLoader...");
				AndroidJavaClass openCV = new AndroidJavaClass ("org.opencv.android.OpenCVLoader");
				// The returned bool is not read; inited is set whenever this call does not throw.
				openCV.CallStatic<bool> ("initDebug");
				print ("DEVLOG:org.opencv.android.OpenCVLoader.initDebug() OK.");
				inited = true;
			} catch (Exception e){
				throw e;
			}
		}

	}
}
