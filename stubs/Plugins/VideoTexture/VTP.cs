// Stands in for the Android video-texture plug-in's registry of players.
public static class VTP
{
	public static VideoTexture[] videoTextures = { new VideoTexture() };
}
