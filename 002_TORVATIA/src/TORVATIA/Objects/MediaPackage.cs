/*
 * Models a media package: short text, one Image (which may be a Flash or video clip) and a
 * narrative collection, moved in and out through the Importer and Exporter interfaces. A package
 * relays its image's SizeNeeded event, and MediaPackageCollection relays each package's. One
 * handler on the collection therefore hears size requests from every image, with the original
 * sender kept. Template importers build collections of blank packages that share a starting text.
 */
namespace TORVATIA.Objects {
    using EldaVia.MediaLibrary;
    using System;
    using System.Drawing;
    using System.Xml.Serialization;
    using TORVATIA;
    
    [Serializable()]
    public class MediaPackage
        : IDisposable {
        
        /// <summary>
        /// Receives a package's contents through setters when Export runs.
        /// </summary>
        public interface Exporter {
            
            string ShortText { set; }
            
            Image Image { set; }
            
            NarrativeCollection NarrativeCollection { set; }
        }
        
        public interface Importer {
            
            string ShortText { get; }
            
            Image Image { get; }
            
            NarrativeCollection NarrativeCollection { get; }
        }
        
        public event SizeNeededEventHandler SizeNeeded;
        
        private string m_sText = "";
        
        private Image m_Image = null;
        
        private NarrativeCollection m_NarrColl = null;
        
        /// <summary>
        /// A default package has empty text, a new Image and an empty narrative collection. No
        /// SizeNeeded wiring happens until Import or Export.
        /// </summary>
        public MediaPackage() {
            m_Image = new Image();
            m_NarrColl = new NarrativeCollection();
        }
        
        public MediaPackage(MediaPackage.Importer importer) {
            Import(importer);
        }
        
        public void Export(MediaPackage.Exporter exporter) {
            // Removing the handler first keeps exactly one subscription however often Export runs,
            // since removing an absent handler does nothing.
            m_Image.SizeNeeded -= new SizeNeededEventHandler(m_Image_SizeNeeded);
            m_Image.SizeNeeded += new SizeNeededEventHandler(m_Image_SizeNeeded);
            exporter.ShortText = m_sText;
            exporter.Image = m_Image;
            exporter.NarrativeCollection = m_NarrColl;
        }
        
        public void Import(MediaPackage.Importer importer) {
            m_sText = importer.ShortText;
            // The importer's objects are taken by reference, not copied.
            m_Image = importer.Image;
            m_NarrColl = importer.NarrativeCollection;
            m_Image.SizeNeeded -= new SizeNeededEventHandler(m_Image_SizeNeeded);
            m_Image.SizeNeeded += new SizeNeededEventHandler(m_Image_SizeNeeded);
        }
        
        public void m_Image_SizeNeeded(object sender, SizeNeededEventArgs e) {
            if ((this.SizeNeeded != null)) {
                // The original sender is passed on, not this package.
                this.SizeNeeded(sender, e);
            }
        }
        
        /// <summary>
        /// Disposes the image and the narrative collection it holds, including objects it took from
        /// an importer.
        /// </summary>
        public void Dispose() {
            m_Image.Dispose();
            m_NarrColl.Dispose();
        }
    }
    
    public class MediaPackageImporterTemplate : MediaPackage.Importer {
        
        private string m_sText = "";
        
        public MediaPackageImporterTemplate(string text) {
            m_sText = text;
        }
        
        public string ShortText {
            get {
                return m_sText;
            }
        }
        
        /// <summary>
        /// Every read returns a new blank Image, and the narrative collection getter likewise
        /// returns a new collection each time.
        /// </summary>
        public Image Image {
            get {
                return new Image();
            }
        }
        
        public NarrativeCollection NarrativeCollection {
            get {
                return new NarrativeCollection();
            }
        }
    }
    
    [Serializable()]
    public class MediaPackageCollection
        : System.Collections.CollectionBase, IDisposable {
        
        /// <summary>
        /// Raised with the image that asked for a size as sender, whichever package holds it.
        /// </summary>
        public event SizeNeededEventHandler SizeNeeded;
        
        #region Public Interfaces
        
        public interface Exporter {
            
            void StartList();

            MediaPackage StartRow { set; }
            
            void EndRow();

            void EndList();
        }
        
        #endregion
        
        public MediaPackageCollection() {
        }
        
        /// <summary>
        /// Builds initialSize blank packages, each with the given text; zero gives an empty
        /// collection.
        /// </summary>
        public MediaPackageCollection(int initialSize, string text) {
            Import(new MediaPackageCollectionImporterTemplate(initialSize, text));
        }
        
        public MediaPackageCollection(System.Collections.IEnumerable importer) {
            Import(importer);
        }

        /// <summary>
        /// Calls StartList, then StartRow and EndRow once per package in order, then EndList. Each
        /// package's SizeNeeded event is hooked to this collection exactly once.
        /// </summary>
        public void Export(Exporter exporter) {
            exporter.StartList();
            foreach (MediaPackage package in this.List) {
                package.SizeNeeded -= new SizeNeededEventHandler(this.med_SizeNeeded);
                package.SizeNeeded += new SizeNeededEventHandler(this.med_SizeNeeded);
                exporter.StartRow = package;
                exporter.EndRow();
            }
            exporter.EndList();
        }
        
        public MediaPackage this[int index] {
            get {
                return ((MediaPackage)(this.List[index]));
            }
            set {
                this.List[index] = value;
            }
        }
        
        public int Add(MediaPackage value) {
            return this.List.Add(value);
        }
        
        public int IndexOf(MediaPackage value) {
            return this.List.IndexOf(value);
        }
        
        public void Insert(int index, MediaPackage value) {
            this.List.Insert(index, value);
        }
        
        public void Remove(MediaPackage value) {
            this.List.Remove(value);
        }
        
        public bool Contains(MediaPackage value) {
            return List.Contains(value);
        }

        public void Import(System.Collections.IEnumerable importer) {
            this.List.Clear();

            // Every item must be a MediaPackage.Importer, or the foreach cast throws
            // InvalidCastException. The list is cleared first, so a failure midway leaves only the
            // packages added so far.
            foreach (MediaPackage.Importer package in importer) {
                MediaPackage tmp = new MediaPackage(package);
                tmp.SizeNeeded += new SizeNeededEventHandler(this.med_SizeNeeded);
                this.List.Add(tmp);
            }
        }
        
        public void med_SizeNeeded(object sender, SizeNeededEventArgs e) {
            if ((this.SizeNeeded != null)) {
                this.SizeNeeded(sender, e);
            }
        }
        
        /// <summary>
        /// Disposes every package and detaches it from this collection; the list itself still holds
        /// the disposed packages.
        /// </summary>
        public void Dispose() {
            foreach (MediaPackage item in this.List) {
                item.Dispose();
                item.SizeNeeded -= new SizeNeededEventHandler(this.med_SizeNeeded);
            }
        }
    }
    
    /// <summary>
    /// Supplies count template importers for MediaPackageCollection.Import, all sharing the same
    /// text.
    /// </summary>
    public class MediaPackageCollectionImporterTemplate : System.Collections.IEnumerable {
        
        private System.Collections.ArrayList m_Items = new System.Collections.ArrayList();
        
        public MediaPackageCollectionImporterTemplate(int count, string text) {
            for (int x = 0; x < count; x++) {
                MediaPackageImporterTemplate template = new MediaPackageImporterTemplate(text);
                m_Items.Add(template);
            }
        }
        
        public System.Collections.IEnumerator GetEnumerator() {
            return m_Items.GetEnumerator();
        }
    }
}
