/*
 * Holds one library file (its bytes, extension, name, media type, MD5 and string ID) and checks
 * whether files on disk are supported audio or image formats. Items are filled through the
 * Importer interface and read back through the Exporter interfaces, so load and save classes such
 * as MediaItemLoad and MediaItemSave never touch the fields directly. Slide objects that use an
 * item subscribe to its events: ReferenceCount, InUse and Sizes raise those events with one shared
 * argument object and read back what the handlers wrote into it. DurationalMediaItem adds a
 * duration that travels through extended Importer and Exporter interfaces. The Save classes read
 * and write one XML element per item, with the content as base64 text and a duration attribute for
 * durational items.
 */
using System;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
using Aspose.Flash;
using Aspose.Flash.Swf;
using Aspose.Flash.Flv;

namespace EldaVia.MediaLibrary
{
	/// <summary>
	/// Summary description for MediaItem.
	/// </summary>
	/// 
	[Serializable]
	public class MediaItem
	{
		#region Delegates
		
		#endregion

		#region Variables
		/// <summary>
		/// Counter shared by every item that supplies the next automatic ID; Import raises it past
		/// any numeric ID it loads, so a counter at 2 becomes 8 after importing ID "7" and new
		/// items never reuse that number.
		/// </summary>
		private static int m_iID = 0;

		private MediaType m_Type;
		private byte [] m_FileBytes;
		private string m_sFileExt;
		private string m_sFileName;
		/// <summary>
		/// Computed once in Import from m_FileBytes; Equals(byte[]) and Export(ExporterHash) use it
		/// to match items by content.
		/// </summary>
		private byte [] m_MD5;
		private string m_sID;

		private ulong m_iLength;
		#endregion

		#region Events
		/// <summary>
		/// InUse raises this with Cancel false; if a handler sets Cancel to true and no later
		/// handler clears it, InUse reports true.
		/// </summary>
		private event System.ComponentModel.CancelEventHandler m_MediaItemDelete;   // allows for the item to cancel the delete operation if it is locked

		public event System.ComponentModel.CancelEventHandler MediaItemDelete
		{
			add
			{
				m_MediaItemDelete += value;
			}
			remove
			{
				m_MediaItemDelete -= value;
			}
		}

		/// <summary>
		/// Raised only by Delete; holders use it to drop their reference to the item.
		/// </summary>
		private event EventHandler m_MediaItemDeleteComplete;		// final cleanup event when the item has actually been deleted

		public event EventHandler MediaItemDeleteComplete
		{
			add
			{
				m_MediaItemDeleteComplete += value;
			}
			remove
			{
				m_MediaItemDeleteComplete -= value;
			}
		}

		/// <summary>
		/// Every handler receives the same InUseEventArgs, so ReferenceCount equals the number of
		/// handlers that set InUse to true.
		/// </summary>
		private event InUseEventHandler m_MediaItemUsed;			// used to determine if an item is being used or not

		public event InUseEventHandler MediaItemUsed
		{
			add 
			{
				m_MediaItemUsed += value;
			}
			remove
			{
				m_MediaItemUsed -= value;
			}
		}

		/// <summary>
		/// Handlers add the sizes they need to one shared SizeNeededEventArgs, which Sizes then
		/// copies into an array.
		/// </summary>
		private event SizeNeededEventHandler m_SizeNeeded;			// used to determine the appropriate size for an item, when requested

		public event SizeNeededEventHandler SizeNeeded
		{
			add
			{
				m_SizeNeeded += value;
			}
			remove
			{
				m_SizeNeeded -= value;
			}
		}
		#endregion

		#region Public Functions
		/// <summary>
		/// Decides by extension only, comparing with case, so ".MP3" is rejected; with an AAC
		/// encoder seven extensions pass, with only an MP3 encoder ".mp3" and ".wav" pass, and in
		/// every case ".mp3" passes.
		/// </summary>
		public static bool IsSupportedAudio(string filename)
		{
			try
			{
				//Get file type
                if (RCAudioConversion.RCAudioConversion.HasAACEncoder)
                {
                    switch (System.IO.Path.GetExtension(filename))
                    {
                        case ".mp3":
                        case ".wma":
                        case ".ogg":
                        case ".aac":
                        case ".mp4":
                        case ".m4a":
                        case ".wav":
                            return true;
                    }
                }
                else if (RCAudioConversion.RCAudioConversion.HasMP3Encoder)
                {
                    if (System.IO.Path.GetExtension(filename) == ".mp3" || System.IO.Path.GetExtension(filename) == ".wav")
                        return true;

                }

                // Reached when the encoder branch did not return, including AAC setups with an
                // extension outside the switch.
                if (System.IO.Path.GetExtension(filename) == ".mp3")
                    return true;
                else
                    return false ;

			}
			catch(System.IO.IOException)
			{
				// Any failure while reading the extension or querying the encoders reports the
				// file as unsupported.
				return false;
			}
			catch
			{
                return false;
			}
		}

		public static bool IsSupportedImage(string filename)
		{
			ImageType type;
			
			return IsSupportedImage(filename, out type);
		}

		/// <summary>
		/// Tries three parsers in a fixed order (System.Drawing, Aspose Flash container for SWF,
		/// then FLV unpacking), and the first one that does not throw decides the type; a file that
		/// GDI+ can open is therefore reported as Image even if another parser would accept it, and
		/// if all three throw the result is Unknown and false.
		/// </summary>
		public static bool IsSupportedImage(string filename,out ImageType type)
		{
			FlashContainer cont;
			FileStream fs = null;
			FLVUnpacker flv = null;
			try
			{
				// Only whether FromFile throws matters here.
				System.Drawing.Image img = System.Drawing.Image.FromFile(filename);
				img.Dispose();
				type = ImageType.Image;
				return true;
			}
			catch
			{
			}
			try
			{
				// Successful construction is taken as proof of a valid SWF.
				cont = new FlashContainer(filename);
				
				// this means it has unpacked properly
				type = ImageType.SWF;	
				return true;
			}
			catch
			{
			}

			try
			{
				// The stream is closed and the unpacker released on both the success path and the
				// failure path, so the file is not left open.
				fs=new FileStream(filename,FileMode.Open,FileAccess.Read);

				flv = new FLVUnpacker(fs);
				flv.Unpack();
				flv.Release();
				fs.Close();

				type = ImageType.FLV;
				return true;
			}
			catch
			{
				if (flv != null)
					flv.Release();
				if (fs != null)
					fs.Close();
			}
			
			type = ImageType.Unknown;
			return false;
		}
		#endregion

		#region Properties

		//we had added a property for length of the media item which has meaning to both audio and shockwave flash
		//wave size is a function of its length, while shockwave doesn't have any meaning

		public ulong Length
		{
			set
			{
				this.m_iLength=value;
			}
			get
			{
				return this.m_iLength;
			}

		}

		public string	ID
		{
			get
			{
				return m_sID;
			}
		}
		#endregion

		#region Media Item

		/// <summary>
		/// m_sID has no initializer, so a new item takes the counter's value as its ID and advances
		/// it; a counter at 5 gives ID "5" and leaves 6.
		/// </summary>
		public MediaItem()
		{
			if ((m_sID == null) || (m_sID == ""))
			{
				m_sID = m_iID.ToString();
				m_iID++;
			}
			else
			{
				int id = int.Parse(m_sID);
				if (id >= m_iID)
					m_iID = id + 1;
			}
		}

		public MediaItem(Importer imp)
		{
			Import(imp);
		}

		public void Import(Importer imp)
		{
			MD5CryptoServiceProvider hasher = new MD5CryptoServiceProvider();

			// The type name is parsed ignoring case, so "audio" maps to Audio; a name that is not
			// a MediaType makes Enum.Parse throw.
			m_Type = (MediaType)Enum.Parse(typeof(MediaType),imp.Type,true);
			m_FileBytes = imp.FileBytes;
			m_sFileExt = imp.FileExt;
			if ((m_sFileExt != null) && (m_sFileExt != ""))
				m_sFileExt = m_sFileExt.ToLower();
			m_sFileName = imp.FileName;
			m_sID = imp.ID;

			m_MD5 = hasher.ComputeHash(m_FileBytes);
			// An empty or null ID draws the next counter value, while a numeric ID is kept and
			// pushes the counter past it (counter 4 with ID "12" gives counter 13); a non-numeric
			// ID makes int.Parse throw FormatException.
			if ((m_sID == null) || (m_sID == ""))
			{
				m_sID = m_iID.ToString();
				m_iID++;
			}
			else
			{
				int id = int.Parse(m_sID);
				if (id >= m_iID)
					m_iID = id + 1;
			}

		}

		// this is the basic export function that will fill in all of the common fields 
		// its mainly used so that overloaded methods can perform the essentials and then do more.
		public virtual void Export(object exporter)
		{
			// The argument must implement Exporter; derived classes call this first to fill the
			// common fields and then add their own fields.
			Exporter exp = exporter as Exporter;

			if ((m_sFileExt != null) && (m_sFileExt != ""))
				m_sFileExt = m_sFileExt.ToLower();
			exp.FileExt = m_sFileExt;
			exp.Type = m_Type.ToString();
			exp.FileName = m_sFileName;
			exp.FileBytes = m_FileBytes;
			exp.ID = m_sID;
		}

		// this is used to lookup by hash effectively
		public void Export(ExporterHash exp)
		{
			// Hands over the stored hash array itself, so the receiver shares that array with this
			// item.
			exp.Hash = m_MD5;
		}

		// this is used to lookup by ID, except when the hash versions are used then this is faster
		public void Export(ExporterID exp)
		{
			exp.ID = m_sID;
		}

		
		// additional equal techniques
		public bool Equals(string id)
		{
			// IDs are compared as exact strings.
			if (m_sID == id)
				return true;

			return false;
		}

		/// <summary>
		/// Hashes the given bytes and compares them byte by byte with the stored MD5, so two files
		/// with identical content match whatever their name or ID; MediaLibrary.IndexOf(byte[])
		/// relies on this.
		/// </summary>
		public bool Equals(byte [] fileBytes)
		{
			// take the hash of the file and then see if it matches the existing one.

			MD5CryptoServiceProvider hasher = new MD5CryptoServiceProvider();
			byte [] inputHash = hasher.ComputeHash(fileBytes);

			for(int i = 0;i<m_MD5.Length;i++)
			{
				if (inputHash[i] != m_MD5[i])
					return false;
			}

			return true;
		}
		#endregion

		#region Helpers/Flags
		/// <summary>
		/// Two slide objects that hold this item and answer InUse give 2; with no subscribers the
		/// result is 0 even if the item is still referenced elsewhere.
		/// </summary>
		public int ReferenceCount
		{
			get
			{
				if (this.m_MediaItemUsed != null)
				{
					InUseEventArgs ue = new InUseEventArgs();

					this.m_MediaItemUsed(this,ue);
					return ue.ReferenceCount;
				}
				return 0; // because no one is watching, we cannot count
			}
		}

		/// <summary>
		/// Audio and Image holders always cancel, so the item counts as in use while any such
		/// holder is subscribed.
		/// </summary>
		public bool InUse
		{
			get
			{
				if (m_MediaItemDelete != null)
				{
					System.ComponentModel.CancelEventArgs cef = new System.ComponentModel.CancelEventArgs(false);
					this.m_MediaItemDelete(this,cef);

					if (cef.Cancel)
						return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Only notifies subscribers, who clear their own reference; the item is not removed from
		/// any MediaLibrary here.
		/// </summary>
		public void Delete()
		{
			if (m_MediaItemDeleteComplete != null)
				this.m_MediaItemDeleteComplete(this,new EventArgs());
		}
		#endregion

		#region Overrides
		/// <summary>
		/// Override the default method to make it easier to create the needed filename
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// Audio names put a dot between the ID and the extension: ID "4" with extension "mp3"
			// gives "Audio4.mp3".
			if (m_Type == MediaType.Image)
				return "Image" + m_sID + m_sFileExt;
			else
				return "Audio" + m_sID + "." + m_sFileExt;
		}

		/// <summary>
		/// Image names carry the requested size, so ID "4" at 100x50 becomes "Image4-100x50"
		/// followed by the extension; audio names always end in ".mp3" whatever the stored
		/// extension is.
		/// </summary>
		public string ToString(SizeF size)
		{
			if (m_Type == MediaType.Image)
				return "Image" + m_sID + 
					"-" + size.Width + "x" + size.Height + m_sFileExt; 
			else
				return "Audio" + m_sID + ".mp3";
		}
		#endregion

		/// <summary>
		/// Returns null when no one is subscribed and an empty array when subscribers request no
		/// sizes; the array is a fresh copy of the collected sizes.
		/// </summary>
		public SizeF [] Sizes
		{
			get
			{
				if (this.m_SizeNeeded != null)
				{
					SizeNeededEventArgs ue = new SizeNeededEventArgs();

					this.m_SizeNeeded(this,ue);
					SizeF [] sizes = new SizeF [ue.Count];
					for (int i = 0;i<ue.Count;i++)
						sizes[i] = ue[i];
					return sizes;
				}
				return null;
			}
		}

		public enum MediaType 
		{
			Image = 0,
			Audio = 1
		}

		/// <summary>
		/// The result reported by IsSupportedImage, giving the first parser that accepted the file.
		/// </summary>
		public enum ImageType
		{
			Unknown = 0,
			Image = 1,
			FLV = 2,
			SWF = 3,
		}

		// only used for the import
		public interface Importer
		{
			/// <summary>
			/// Read by Import: Type must name a MediaType, and ID may be null or empty to request a
			/// new one from the counter.
			/// </summary>
			string Type { get; }
			byte [] FileBytes { get; }
			string FileExt { get; }
			string ID { get; }
			string FileName { get; }
		}
		// these are only used for export
		public interface Exporter
		{
			/// <summary>
			/// Written by Export(object); the interfaces have setters only, so each target decides
			/// how to store the values.
			/// </summary>
			string Type { set; }
			byte [] FileBytes { set; }
			string FileExt { set; }
			string ID { set; }
			string FileName { set; }
		}

		// these are only used for export
		public interface ExporterHash
		{
			/// <summary>
			/// Receives the stored MD5 so that items can be compared by content without passing
			/// their bytes around.
			/// </summary>
			byte [] Hash { set; }
		}

		// these are only used for export
		public interface ExporterID
		{
			string ID { set; }
		}
	}

	// defines the durational media item interface, which allows the accessor to know the duration 
	// of the media item, handy for flash files, movie files, or audio files
	public class DurationalMediaItem : MediaItem
	{
		#region Variables
		private ulong m_iDuration;
		#endregion

		public DurationalMediaItem() : base() { }

		public DurationalMediaItem(object imp)
		{
			Import(imp);
		}

		// lets face it. this is slick.
		public void Import(object imp)
		{
			DurationalMediaItem.Importer get = imp as DurationalMediaItem.Importer;

			m_iDuration = get.Duration;
			base.Import(get);
		}

		public override void Export(object exp)
		{
			// An exporter that accepts a duration gets the common fields and then the duration,
			// while a plain exporter such as MediaItemSave gets the common fields only.
			if (exp is DurationalMediaItem.Exporter)
			{
				DurationalMediaItem.Exporter give = exp as DurationalMediaItem.Exporter;
				
				// The cast to object selects the common-field Export rather than the hash or ID
				// overloads.
				base.Export((object)give);
				give.Duration = m_iDuration;
			}
			else
				base.Export(exp);
		}

		// declare the interface
		new public interface Importer : MediaItem.Importer
		{
			ulong Duration
			{
				get;
			}
		}
		new public interface Exporter : MediaItem.Exporter
		{
			ulong Duration
			{
				set;
			}
		}
	}

	// This allows for an application to create a media item easily by loading it
	// from disk. this works for the majority of the light media items, but is also
	// used by the more robust items that have overloaded constructors
	public class MediaItemLoad : MediaItem.Importer
	{
		#region Variables

		private MediaItem.MediaType m_Type;
		private byte [] m_FileBytes;
		private string m_sFileExt;
		private string m_sFileName = "";

		#endregion

		#region Properties

		public string Type
		{
			get 
			{
				return m_Type.ToString();
			}
		}
		public byte [] FileBytes
		{
			get
			{
				return m_FileBytes;
			}
		}
		public string FileExt
		{
			get
			{
				return m_sFileExt;
			}
		}
		public string ID
		{
			get
			{
				// A null ID makes Import draw a fresh ID from the shared counter.
				return null; // because load items do not have an id by default
			}
		}
		public string FileName
		{
			get
			{
				return m_sFileName;
			}
		}

        #endregion

		/// <summary>
		/// The extension is stored as given, and Import lowers its case when the item is built.
		/// </summary>
		public MediaItemLoad(MediaItem.MediaType type,byte [] fileBytes,string fileExt)
		{
			m_FileBytes = fileBytes;
			m_sFileExt = fileExt;
			m_Type = type;
		}

		public MediaItemLoad(MediaItem.MediaType type,byte[] fileBytes, string fileExt, string fileName)
			: this(type, fileBytes, fileExt)
		{
			this.m_sFileName = fileName;
		}
	}

	// this allows for the use of the audio items that take duration as an import
	public class DurationalMediaItemLoad : MediaItemLoad, DurationalMediaItem.Importer
	{
		private ulong m_iDuration;

		public DurationalMediaItemLoad(MediaItem.MediaType type,byte [] fileBytes,string fileExt,ulong duration) 
			: base(type,fileBytes,fileExt)
		{
			m_iDuration = duration;

		}

		public DurationalMediaItemLoad(MediaItem.MediaType type,byte [] fileBytes,string fileExt,string fileName,ulong duration) 
			: base(type,fileBytes,fileExt,fileName)
		{
			m_iDuration = duration;

		}

		public ulong Duration
		{
			get
			{
				return m_iDuration;
			}
		}
	}

	// this is a very light configuration. It does not do anything to try and optimize things as we will see 
	// with the slide and the media library classes
	public class MediaItemSave : MediaItem.Importer, MediaItem.Exporter
	{
		#region Variables
		protected byte [] m_FileBytes;
		protected string m_sFileExt;
		protected string m_sFileName;
		protected string m_Type;
		protected string m_sID;
		#endregion

		public MediaItemSave()
		{
		}

		// reads from an XML.  The structure looks like the following:
		// node
		//	 attr.type
		//	 node.innertext = String(base64)
		public MediaItemSave(System.Xml.XmlNode node)
		{
			m_FileBytes = Convert.FromBase64String(node.InnerText);
			m_Type = node.Attributes.GetNamedItem("type").InnerText;
			m_sFileExt = node.Attributes.GetNamedItem("extension").InnerText;
			m_sFileName = node.Attributes.GetNamedItem("name").InnerText;
			m_sID = node.Attributes.GetNamedItem("id").InnerText;
		}

		// basically the writer has all the code for starting the element
		// and the ending the element, but this routine gets called inbetween
		// and is used in common by all classes that need to pack an mi
		virtual public void Render(System.Xml.XmlWriter writer)
		{
			writer.WriteAttributeString("type",m_Type);
			writer.WriteAttributeString("extension",m_sFileExt);
			writer.WriteAttributeString("name",m_sFileName);
			writer.WriteAttributeString("id",m_sID);
			writer.WriteString(Convert.ToBase64String(m_FileBytes,0,m_FileBytes.Length));
		}

		#region Properties
		public string Type
		{
			set
			{
				m_Type = value;
			}
			get
			{
				return m_Type;
			}
		}
		public byte [] FileBytes
		{
			set
			{
				m_FileBytes = value;
			}
			get
			{
				return m_FileBytes;
			}
		}
		public string FileExt
		{
			set
			{
				m_sFileExt = value;
			}
			get
			{
				return m_sFileExt;
			}
		}
		public string FileName
		{
			set
			{
				m_sFileName = value;
			}
			get
			{
				return m_sFileName;
			}
		}

		public string ID
		{
			set
			{ 
				m_sID = value;
			}
			get
			{
				return m_sID;
			}
		}

		#endregion
	}

	// this is a media item that has a duration, for flash or audio items.
	public class DurationalMediaItemSave : MediaItemSave, DurationalMediaItem.Importer, DurationalMediaItem.Exporter
	{
		#region Variables
		private ulong m_iDuration;
		#endregion

		public DurationalMediaItemSave() : base() { }

		/// <summary>
		/// Without a duration attribute, the duration is computed only for the extensions "mp3" and
		/// "wav" (through MP3Info) and "flv" (through the frame count), compared with case; any
		/// other extension keeps 0.
		/// </summary>
		public DurationalMediaItemSave(System.Xml.XmlNode node) : base(node)
		{
			// in the case of the duration being null, we must compute it otherwise set it
			if (node.Attributes["duration"] == null)
			{
				if ((m_sFileExt == "mp3") || (this.m_sFileExt == "wav"))
				{
					RCAudioConversion.MP3Info mp3 = new RCAudioConversion.MP3Info();
					mp3.Open(m_FileBytes);
					m_iDuration =(ulong) mp3.AudioLength;	
				}
				else if (m_sFileExt == "flv")
				{
					MemoryStream ms = new MemoryStream(m_FileBytes);
					FLVUnpacker unpacker = new FLVUnpacker(ms);
					FlashContainer fc=unpacker.Unpack();

					// Float division truncated toward zero: 310 frames at 25 fps gives 12.4, which
					// is stored as 12.
					float dur=(float)fc.NumberOfFrames/fc.FrameRate;
					m_iDuration=(ulong)dur;

					unpacker.Release();
				}
			}
			else
				m_iDuration = ulong.Parse(node.Attributes["duration"].Value);

		}

		public override void Render(System.Xml.XmlWriter writer)
		{
			// first call the duration (if it was not null so we did not take the wrong route.)
			writer.WriteAttributeString("duration",m_iDuration.ToString());
			// The duration attribute must be written before this call, because base.Render ends
			// with the element's text content.
			base.Render (writer); // then do the remainder
		}

		public ulong Duration
		{
			set
			{
				m_iDuration = value;
			}
			get
			{
				return m_iDuration;
			}
		}

	}
}
