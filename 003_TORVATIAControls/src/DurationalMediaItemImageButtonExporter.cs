/*
 * Extends the media button filler for items with a playing time by appending a duration line to
 * the tooltip built by the base class.
 */
using System;
using System.Drawing.Drawing2D;
using EldaVia.MediaLibrary;
using DevComponents.DotNetBar;
using System.Windows.Forms;
using Aspose.Flash.Swf;
using Aspose.Flash.Flv;


namespace TORVATIA.Controls
{
    /// <summary>
    /// Filler functions for populating a ButtonItem with DurationalMediaItem's values
    /// </summary>
    public class DurationalMediaItemImageButtonExporter : MediaItemImageButtonExporter, DurationalMediaItem.Exporter
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DurationalMediaItemImageButtonExporter()
        {}

        /// <summary>
        /// DurationalMediaItem.Exporter interface
        /// </summary>
        public ulong Duration
        {
            set
            {
                // The value is taken as whole seconds and scaled by 10,000,000 ticks per second,
                // so 125 prints as 00:02:05. Because this appends, it must come after FileBytes,
                // which replaces the tooltip.
                TimeSpan duration = new TimeSpan((long)value * TimeSpan.TicksPerSecond);
                Tooltip += "\nDuration: " + duration;
            }
        }
    }
}
