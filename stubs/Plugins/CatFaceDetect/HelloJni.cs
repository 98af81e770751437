// Stands in for the native cat-face detector library "hello-jni" (OpenCV on the Android device,
// absent here): it finds a face in every frame, with a middling score, of the colour the frame's
// mean brightness gives (1 white, 2 gray, 3 black, as the library's colour codes).
using System;
using System.Runtime.InteropServices;

public static class HelloJni
{
	public static void cppDetectCatFace(IntPtr colors, int width, int height, ref double out_timecost, ref bool out_detected, ref double out_dfValue, ref int out_colorType)
	{
		long sum = 0;
		for (int i = 0; i < width * height * 4; i++)
			if (i % 4 != 3) sum += Marshal.ReadByte(colors, i);
		long mean = width * height > 0 ? sum / (3L * width * height) : 0;
		out_timecost = 0.0;
		out_detected = true;
		out_dfValue = 1.6;
		out_colorType = mean > 170 ? 1 : mean < 85 ? 3 : 2;
	}
}
