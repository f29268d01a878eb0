/*
 * Receives the encoding options: the MP3 bit rates for stereo and mono and the AAC quality.
 */
namespace TORVATIA
{
	public interface RCOptionsMP3Exporter
	{
		int MP3StereoRate { set; }
		int MP3MonoRate { set; }
		int AACQuality { set; }
	}
}
