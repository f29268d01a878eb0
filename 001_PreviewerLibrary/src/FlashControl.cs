/*
 * Hosts a Shockwave Flash ActiveX player that fills a user control, loads a movie from a path
 * relative to the working directory, and turns the movie's external calls into FlashEvent
 * notifications. Each loadFlash call disposes the current player and runs InitializeComponent
 * again to build a new one, so the FlashCall handler has to be attached after that rebuild and
 * before Movie is set. flashPlayer_FlashCall parses each call's XML into a command name and a list
 * of argument texts, then raises FlashEvent through OnFlashEvent.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;

namespace PreviewerLibrary
{
	public class FlashControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Replaced on every loadFlash call, because InitializeComponent assigns a new instance.
		/// </summary>
		private AxShockwaveFlashObjects.AxShockwaveFlash axShockwaveFlash1;  // flashPlayer

		public event FlashEventHandler FlashEvent;
		public delegate void FlashEventHandler(object sender, FlashEventArgs e);

		// Required designer variable.
		private System.ComponentModel.Container components = null;

		public FlashControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		//called when wanting to FlashEvent with FlashEventArgs as parameters (say you wanted to FlashEventArgs obj when the user clicks a button
		protected virtual void OnFlashEvent(FlashEventArgs e)
		{
			// With no subscribers, raising the event does nothing.
			if (FlashEvent != null){
				FlashEvent(this, e);}
		}


		public void loadFlash(string player,string slide,string slideUrl,string currentSlide,string totalSlides,string volume,string debug)
		{
			
			//loadflash from manifest parameters

			axShockwaveFlash1.Dispose();  //clear previous loaded swf

			this.InitializeComponent();

			// The new player instance starts with no handlers, so the subscription is made again
			// on each load.
			axShockwaveFlash1.FlashCall += new AxShockwaveFlashObjects._IShockwaveFlashEvents_FlashCallEventHandler(flashPlayer_FlashCall);

			// Values are joined without URL encoding, so a value that contains & or = changes the
			// query string the player receives.
			String url = player + "?slide=" + slide  + "&slideURLPath=" + slideUrl + "&iVolume=" + volume  + "&curSlideNum=" + currentSlide + "&totalSlides=" + totalSlides + "&debug=" + debug + "&debugLevel=4&previewMode=true";

			axShockwaveFlash1.Movie = ("file://" + Environment.CurrentDirectory + "/" + url);


			
		}

		public void loadFlash(string flashUrl)
		{// just load a flash file, no parameters


			axShockwaveFlash1.Dispose(); //clear previous loaded swf

			this.InitializeComponent();

			axShockwaveFlash1.FlashCall += new AxShockwaveFlashObjects._IShockwaveFlashEvents_FlashCallEventHandler(flashPlayer_FlashCall);


			// Substring(2) throws ArgumentOutOfRangeException when flashUrl is shorter than two
			// characters.
			axShockwaveFlash1.Movie = ("file://" + Environment.CurrentDirectory + "/" + flashUrl.Substring(2));  //remove ./ from beginning of url


			axShockwaveFlash1.Refresh();
		}

		private void flashPlayer_FlashCall(object sender, AxShockwaveFlashObjects._IShockwaveFlashEvents_FlashCallEvent e)
		{
			//when the flash fires an event using 'fscommand', this grabs that node and retrieves all child nodes to send all child data using FlashEventArgs

			//Create a new XmlDocument object.
			XmlDocument doc = new XmlDocument();
			// No external resource referenced by the request is fetched while it is parsed.
			doc.XmlResolver = null;

			//Load the XML document
			doc.LoadXml(e.request);

			XmlNodeList nodeList = doc.GetElementsByTagName("arguments");

			//get command name by stripping the attribute from the invoke node
			XmlAttribute cmdAtt = doc.DocumentElement.Attributes["name"];
			String cmdName = cmdAtt.Value;
			ArrayList arrList = new ArrayList();

			// Starts at the first child of the first arguments element; an empty or missing
			// arguments element gives an empty list.
			XmlNode node = nodeList.Count > 0 ? nodeList[0].FirstChild : null;
			// Walks every following sibling in document order, so ParamList keeps the argument
			// order of the call.
			while(node != null) {
				arrList.Add(node.InnerText);
				node = node.NextSibling;
			}
			FlashEventArgs flashEventArgs = new FlashEventArgs(cmdName, arrList);
			OnFlashEvent(flashEventArgs);


		}


		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer container is disposed here, and base.Dispose disposes child
			// controls such as the player.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing);
		}



		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FlashControl));
            this.axShockwaveFlash1 = new AxShockwaveFlashObjects.AxShockwaveFlash();
			((System.ComponentModel.ISupportInitialize)(this.axShockwaveFlash1)).BeginInit();
			this.SuspendLayout();
			// 
			// axShockwaveFlash1
			// 
            this.axShockwaveFlash1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.axShockwaveFlash1.Enabled = true;
            this.axShockwaveFlash1.Location = new System.Drawing.Point(0, 0);
            this.axShockwaveFlash1.Name = "axShockwaveFlash1";
            this.axShockwaveFlash1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axShockwaveFlash1.OcxState")));
            this.axShockwaveFlash1.Size = new System.Drawing.Size(600, 400);
            this.axShockwaveFlash1.TabIndex = 0;
			
			// 
			// FlashControl
			// 
			this.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.Controls.Add(this.axShockwaveFlash1);
			this.Name = "FlashControl";
			this.Size = new System.Drawing.Size(600, 400);
			((System.ComponentModel.ISupportInitialize)(this.axShockwaveFlash1)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion





	}
}
