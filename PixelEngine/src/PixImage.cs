using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    /// <summary>
    /// Wraps a Texture2D and can keep a CPU copy of its pixels for collision tests.
    /// </summary>
    public class PixImage
    {
        private Texture2D texture;

        public static PixImage FromColorData(Color[] data, int width, int height)
        {
            // Creates a texture without mipmaps in Color format; data.Length must equal width *
            // height or SetData throws.
            Texture2D texture = new Texture2D(PixGame.Instance.GameHost.GraphicsDevice, width, height, false, SurfaceFormat.Color);
            texture.SetData<Color>(data);
            return new PixImage(texture);
        }

        private Color[] data;

        public Texture2D Texture
        {
            get { return texture; }
            set { texture = value; }
        }

        /// <summary>
        /// The width in pixels of this image.
        /// </summary>
        public int Width
        {
            get { return texture.Width; }
        }

        /// <summary>
        /// The height in pixels of this image.
        /// </summary>
        public int Height
        {
            get { return texture.Height; }
        }

        public PixImage(Texture2D texture)
        {
            this.texture = texture;
        }

        /// <summary>
        /// Reads from the GPU only if nothing is cached yet; a cache filled earlier is returned as
        /// is, so pixels set on the texture since then are missed.
        /// </summary>
        public Color[] CacheData()
        {
            data = GetData();
            return data;
        }

        /// <summary>
        /// Get the image's pixel data.
        /// If the data has not been cached, it will
        /// be retrieved from the GPU.
        /// </summary>
        /// <returns></returns>
        public Color[] GetData()
        {
            return GetData(false);
        }

        /// <summary>
        /// Get the image's pixel data.
        /// If the data has not been cached, it will
        /// be retrieved from the GPU. If this data is
        /// cached, it will be returned from the cached copy.
        /// </summary>
        /// <param name="forceCopy">
        /// If set to true, the data will always be retrieved from
        /// the GPU instead of the cached copy.
        /// </param>
        /// <returns></returns>
        public Color[] GetData(bool forceCopy)
        {
            if (!forceCopy && data != null)
                return data;
            else
            {
                // Row-major, so pixel (x, y) sits at y * Width + x; a 16x8 image gives 128
                // entries.
                Color[] output = new Color[Width * Height];
                texture.GetData<Color>(output);
                return output;
            }
        }
    }
}
