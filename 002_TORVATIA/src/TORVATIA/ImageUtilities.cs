/*
 * Wraps a Graphics Mill bitmap loaded from a stream or from a GDI+ bitmap. Resize scales it in
 * place, Save writes it out as JPEG, and the Bitmap property returns it as a GDI+ bitmap.
 */
namespace TORVATIA {
    using Aurigma.GraphicsMill;
    using Aurigma.GraphicsMill.Codecs;
    using System.Drawing;
    using System.IO;
    
    
    public class ImageUtilities {
        
        private Aurigma.GraphicsMill.Bitmap m_Bitmap;
        
        public ImageUtilities(Stream str) {
            m_Bitmap = new Aurigma.GraphicsMill.Bitmap(str);
        }
        
        public ImageUtilities(System.Drawing.Bitmap bmap) {
            m_Bitmap = new Aurigma.GraphicsMill.Bitmap(bmap);
        }
        
        /// <summary>
        /// Scales by the ratio of whichever side exceeds its target by more pixels, keeping the
        /// aspect ratio. For example, 800x600 into 400x400 gives differences of 400 and 200, a
        /// scale of 0.5 and a result of 400x300.
        /// </summary>
        public void Resize(int width, int height) {
            int wdiff = (m_Bitmap.Width - width);
            int hdiff = (m_Bitmap.Height - height);
            float scale;
            if ((wdiff > hdiff)) {
                scale = (((float)(width)) / ((float)(m_Bitmap.Width)));
            }
            else {
                scale = (((float)(height)) / ((float)(m_Bitmap.Height)));
            }
            height = ((int)((((float)(m_Bitmap.Height)) * scale)));
            width = ((int)((((float)(m_Bitmap.Width)) * scale)));
            Aurigma.GraphicsMill.Transforms.BitmapTransform trans = new Aurigma.GraphicsMill.Transforms.Resize(width, height, Aurigma.GraphicsMill.Transforms.InterpolationMode.Bilinear);
            trans.ApplyTransform(m_Bitmap);
        }
        
        public void Resize(System.Drawing.Size size) {
            Resize(size.Width, size.Height);
        }
        
        public void Resize(System.Drawing.SizeF size) {
            Resize(((int)(size.Width)), ((int)(size.Height)));
        }
        
        public void Save(Stream outStr) {
            JpegEncoderOptions options = new JpegEncoderOptions();
            // Quality 100 is the highest JPEG setting, so the files stay large.
            options.Quality = 100;
            m_Bitmap.Save(outStr, options);
        }
        
        /// <summary>
        /// Each read makes a new GDI+ bitmap from the current pixels.
        /// </summary>
        public System.Drawing.Bitmap Bitmap {
            get {
                return m_Bitmap.ToGdiplusBitmap();
            }
        }
    }
}
