// ==================================================================
//  类名：     ShowAudioLibraryEventArgs
//  功能：     显示音频库事件参数
//  日期：     13-7 -2-18
// ==================================================================

using System;
using EldaVia.MediaLibrary;

namespace TORVATIA.Controls
{
    /// <summary>
    /// 显示音频库事件参数
    /// </summary>
    public class ShowAudioLibraryEventArgs:EventArgs
    {
        /// <summary>
        /// Backing field for Item; it stays null until something assigns Item.
        /// </summary>
        MediaItem m_Item;
        public ShowAudioLibraryEventArgs()
            : base()
        { }

        /// <summary>
        /// Unlike the audio-type arguments, this property is writable after construction.
        /// </summary>
        public MediaItem Item
        {
            get { return m_Item; }
            set { m_Item = value; }
        }
    }
    /// <summary>
    /// 语音类型改变
    /// </summary>
    public class AudioTypeChangedEventArgs
    {
        /// <summary>
        /// The type is fixed here, and no setter exists, so it cannot change after creation.
        /// </summary>
        public AudioTypeChangedEventArgs(AudioType type)
        { m_AudioType = type; }

        public AudioType Type
        { get { return m_AudioType; } }

        AudioType m_AudioType;

        /// <summary>
        /// Nested, so outside code names it AudioTypeChangedEventArgs.AudioType; default(AudioType)
        /// is File, the first member.
        /// </summary>
        public enum AudioType { File, TTS, None, Pause}
    
    
    }
}
