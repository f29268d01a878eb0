/*
 * Stand-in for Alvas.Audio.WaveFormat, from an outside audio library: the plain WAVEFORMATEX data
 * type that RCAudioConversion and AudioCtrl fill in.
 */
namespace Alvas.Audio
{
	public class WaveFormat
	{
		public short wFormatTag;
		public short nChannels;
		public int nSamplesPerSec;
		public int nAvgBytesPerSec;
		public short nBlockAlign;
		public short wBitsPerSample;
	}
}
