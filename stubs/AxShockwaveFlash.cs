/*
 * Stand-in for AxShockwaveFlashObjects, the Shockwave Flash player ActiveX that FlashControl hosts.
 * A player is not rebuilt here: this control only shows the address of the movie it was given, and
 * DeliverFlashCall hands a movie's external call to the FlashCall event, as the real player does
 * when its movie calls out.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AxShockwaveFlashObjects
{
	public delegate void _IShockwaveFlashEvents_FlashCallEventHandler(object sender, _IShockwaveFlashEvents_FlashCallEvent e);

	public class _IShockwaveFlashEvents_FlashCallEvent
	{
		public string request;

		public _IShockwaveFlashEvents_FlashCallEvent(string request)
		{
			this.request = request;
		}
	}

	public class AxShockwaveFlash : Control, ISupportInitialize
	{
		private string m_sMovie = "";

		public event _IShockwaveFlashEvents_FlashCallEventHandler FlashCall;

		public string Movie
		{
			get { return m_sMovie; }
			set { m_sMovie = value; Text = value; Invalidate(); }
		}

		public AxHost.State OcxState { get; set; }

		public void BeginInit() { }

		public void EndInit() { }

		/// <summary>
		/// Delivers a call made by the movie (the invoke XML) to the FlashCall handlers.
		/// </summary>
		public void DeliverFlashCall(string request)
		{
			if (FlashCall != null)
				FlashCall(this, new _IShockwaveFlashEvents_FlashCallEvent(request));
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			e.Graphics.DrawString(m_sMovie, Font, Brushes.Black, new RectangleF(4, 4, Width - 8, Height - 8));
		}
	}
}
