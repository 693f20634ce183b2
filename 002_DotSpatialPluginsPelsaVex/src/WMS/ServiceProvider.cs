using System;
using System.Drawing;
using System.IO;
using GeoAPI.Geometries;

namespace DotSpatial.Plugins.PelsaVex.WMS
{
    /// <summary>
    /// Base class for a named map service. The base GetBitmap returns null for every request.
    /// </summary>
    public class ServiceProvider
    {
        #region Constructors

        public ServiceProvider(string name)
        {
            // A name is required. Null throws ArgumentNullException.
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            Name = name;
        }

        #endregion

        #region Properties

        public string Name { get; private set; }

        public virtual bool NeedConfigure { get; protected set; }

        public Func<bool> Configure { get; protected set; }

        #endregion

        #region Public Methods

        public virtual Bitmap GetBitmap(int x, int y, Envelope envelope, int zoom)
        {
            return null;
        }

        public override string ToString()
        {
            return Name;
        }

        #endregion

        #region Protected and Static Methods

        /// <summary>
        /// Draws the exception message as black text on a width×height bitmap. A new Bitmap is
        /// copied from the saved PNG because the drawn image is disposed when the using block ends,
        /// and a Bitmap read from a stream needs the stream as long as it lives.
        /// </summary>
        protected static Bitmap ExceptionToBitmap(Exception ex, int width, int height)
        {
            using (var image = new Bitmap(width, height))
            {
                using (Graphics graphics = Graphics.FromImage(image))
                using (var font = new Font(FontFamily.GenericSansSerif, 14))
                using (var brush = new SolidBrush(Color.Black))
                {
                    graphics.DrawString(
                        ex.Message,
                        font,
                        brush,
                        new RectangleF(0, 0, width, height));
                }

                using (var memoryStream = new MemoryStream())
                {
                    image.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Png);

                    using (var saved = new Bitmap(memoryStream))
                    {
                        return new Bitmap(saved);
                    }
                }
            }
        }

        #endregion
    }
}
