// Stands in for the Utage ADV engine's sound manager: keeps the master volume of each stream.
using System.Collections.Generic;

namespace Utage
{
	public class SoundManager
	{
		public enum StreamType { Ambience, Voice }

		static SoundManager instance;
		readonly Dictionary<StreamType, float> volumes = new Dictionary<StreamType, float>();

		public static SoundManager GetInstance()
		{
			if (instance == null) instance = new SoundManager();
			return instance;
		}

		public void SetMasterVolume(StreamType type, float volume)
		{
			volumes[type] = volume;
		}
	}
}
