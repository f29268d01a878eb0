/*
 * Restores a window's saved location and size when it loads and writes them back when it closes,
 * keyed by the form's Name in an RCOptionsConfig store. Each flag controls both the reading and
 * the writing of its pair of keys. A maximized window is stored as a height and width of -1, so
 * the next load maximizes it instead of resizing it.
 */
using System;
using System.Windows.Forms;
using TORVATIA;

namespace TORVATIA.Controls
{
    public class MemoryForm : Form
    {
        /// <summary>
        /// Both flags are read in OnLoad and again in OnClosed, so changing one after loading only
        /// affects what is saved on close.
        /// </summary>
        private bool m_bRememberSize = true;
        /// <summary>
        /// Gets or sets a value indicating whether
        /// this form remembers it's size.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if remember size; otherwise, <c>false</c>.
        /// </value>
        public bool RememberSize
        {
            get { return m_bRememberSize; }
            set { m_bRememberSize = value; }
        }

        private bool m_bRememberPos = true;
        /// <summary>
        /// Gets or sets a value indicating whether
        /// this form remembers it's location
        /// </summary>
        /// <value>
        /// 	<c>true</c> if remember pos; otherwise, <c>false</c>.
        /// </value>
        public bool RememberPosition
        {
            get { return m_bRememberPos; }
            set { m_bRememberPos = value; }
        }

        public MemoryForm()
        {
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (m_bRememberPos)
            {
                RCOptionsConfig cfg = new RCOptionsConfig();
                try
                {
                    // Both values are parsed before either is assigned, so a bad left value also
                    // leaves Top unchanged; any failure is swallowed and the form stays where it
                    // was.
                    int top = int.Parse(cfg.GetValue(Name + "-pos-top"));
                    int left = int.Parse(cfg.GetValue(Name + "-pos-left"));

                    this.Top = top;
                    this.Left = left;
                }
                catch
                {
                }
            }

            if (m_bRememberSize)
            {
                RCOptionsConfig cfg = new RCOptionsConfig();
                try
                {
                    int height = int.Parse(cfg.GetValue(Name + "-size-height"));
                    int width = int.Parse(cfg.GetValue(Name + "-size-width"));

                    // The -1 pair is the maximized marker written by OnClosed; a saved 800 and 600
                    // instead sets Height to 800 and Width to 600.
                    if (height == -1 && width == -1)
                    {
                        this.WindowState = FormWindowState.Maximized;
                    }
                    else
                    {
                        this.Height = height;
                        this.Width = width;
                    }
                }
                catch
                {
                }
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            // One config instance collects every key, and Save is called once after all of them
            // are added.
            RCOptionsConfig cfg = new RCOptionsConfig();
            // A minimized or maximized window keeps the place and size it has when restored.
            System.Drawing.Rectangle bounds = this.WindowState == FormWindowState.Normal ? this.Bounds : this.RestoreBounds;
            if (m_bRememberPos)
            {
                cfg.AddKeyValue(Name + "-pos-top", bounds.Top.ToString());
                cfg.AddKeyValue(Name + "-pos-left", bounds.Left.ToString());
            }
            if (m_bRememberSize)
            {
                int height, width;
                if (this.WindowState == FormWindowState.Maximized)
                {
                    height = width = -1;
                }
                else
                {
                    height = bounds.Height;
                    width = bounds.Width;
                }

                cfg.AddKeyValue(Name + "-size-height", height.ToString());
                cfg.AddKeyValue(Name + "-size-width", width.ToString());
            }
            cfg.Save();
            base.OnClosed(e);
        }
    }
}
