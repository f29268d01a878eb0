/*
 * Estimates how long a Flash movie plays: from its streamed sound if it has one, otherwise from
 * its frame count and frame rate.
 */
namespace RCClasses {
    using Aspose.Flash.Sound;
    using Aspose.Flash.Swf;
    using System.Collections;
    
    
    public class FlashUtilities {
        
        private Aspose.Flash.Swf.FlashContainer m_Flash;
        
        public FlashUtilities(Aspose.Flash.Swf.FlashContainer flash) {
            m_Flash = flash;
        }
        
        /// <summary>
        /// Maps the SWF sound rate enum to samples per second; any other value gives 0.
        /// </summary>
        private float SampleRateToFloat(Aspose.Flash.Sound.SampleRate rate) {
            switch (rate) {
                case Aspose.Flash.Sound.SampleRate.Rate5500:
                    return 5500;
                case Aspose.Flash.Sound.SampleRate.Rate11000:
                    return 11000;
                case Aspose.Flash.Sound.SampleRate.Rate22000:
                    return 22000;
                case Aspose.Flash.Sound.SampleRate.Rate44000:
                    return 44000;
                default:
                    return 0;
            }
        }
        
        public float Duration {
            get {
                ArrayList ssh2Objs = m_Flash.GetObjectsOfType(BaseObjectType.SoundStreamHead2);
                if ((ssh2Objs.Count > 0)) {
                    SoundStreamHead2 ssh = ((SoundStreamHead2)(ssh2Objs[0]));
                    int sampleCount = ssh.SoundSampleCount;
                    ArrayList soundBlockList = m_Flash.GetObjectsOfType(BaseObjectType.SoundStreamBlock);
                    int frameCount = soundBlockList.Count;
                    Aspose.Flash.Sound.SampleRate rate = ssh.SampleRateStream;
                    float sampleRate = SampleRateToFloat(rate);
                    // Multiplies the sample count from the first stream head by the number of
                    // sound blocks, then divides by the rate. For example, 1470 samples and 30
                    // blocks at 44000 give 44100 / 44000, about 1.0 second.
                    return ((sampleCount * frameCount) 
                                / sampleRate);
                }
                else {
                    // Without a streamed sound head, divides frames by frames per second: 300
                    // frames at 12 fps is 25 seconds.
                    return (m_Flash.NumberOfFrames / m_Flash.FrameRate);
                }
            }
        }
    }
}
