/* Stands in for the native cat-face detector library "hello-jni" (OpenCV on the Android device,
 * absent here), which src/CatFaceDetector.cs calls through DllImport: it finds a face in every
 * frame, with a middling score, of the colour the frame's mean brightness gives (1 white, 2 gray,
 * 3 black, as the library's colour codes). stubs/Player builds it into its folder. */
void cppDetectCatFace(const unsigned char *colors, int width, int height, double *out_timecost,
                      int *out_detected, double *out_dfValue, int *out_colorType)
{
	long long n = (long long)width * height, sum = 0, mean;
	for (long long i = 0; i < n * 4; i++)
		if (i % 4 != 3) sum += colors[i];
	mean = n > 0 ? sum / (3 * n) : 0;
	*out_timecost = 0.0;
	*out_detected = 1;
	*out_dfValue = 1.6;
	*out_colorType = mean > 170 ? 1 : mean < 85 ? 3 : 2;
}
