/*
 * Collects textured, colored quads into growing vertex and index arrays and draws them with one
 * indexed triangle-list call per effect pass. Each Draw transforms its four corners by World on
 * the CPU, and Flush supplies View times Projection, so the effect needs viewProjection and
 * diffuseTexture parameters. A texture change or a full 16-bit index range triggers a Flush, and
 * callers Flush to draw what remains.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    public class MySpriteBatch
    {
        private VertexPositionColorTexture[] vertices;
        private short[] indices;

        private int vertexCount = 0;
        private int indexCount = 0;

        private Texture2D texture;

        private GraphicsDevice device;

        public Matrix World;
        public Matrix View;
        public Matrix Projection;

        public Effect Effect;

        public MySpriteBatch(GraphicsDevice device)
        {
            this.device = device;

            // Starts with room for 64 quads: 256 vertices at four per quad and 384 indices at six
            // per quad. EnsureSpace grows both arrays.
            vertices = new VertexPositionColorTexture[256];
            indices = new short[(vertices.Length * 3) / 2];
        }
        
        /// <summary>
        /// The view negates y and z, and the projection spans 0 to width in x and minus height to 0
        /// in y. As a result, y=0 lands at the top edge and y=height at the bottom, matching pixel
        /// coordinates.
        /// </summary>
        public void ResetMatrices(int width, int height)
        {
            World = Matrix.Identity;
            View = new Matrix(
                1, 0, 0, 0,
                0, -1, 0, 0,
                0, 0, -1, 0,
                0, 0, 0, 1);
            Projection = Matrix.CreateOrthographicOffCenter(
                0, width,
                -height, 0,
                0, 1);
        }

        public void Draw(Texture2D texture, Rectangle srcRectangle, Rectangle dstRectangle, Color color)
        {
            // Only one texture is bound per Flush, so a new texture ends the current batch.
            if (this.texture != null && this.texture != texture)
                Flush();

            // A full batch is drawn first, so vertex numbers fit in the short indices.
            if (vertexCount + 4 > short.MaxValue + 1)
                Flush();

            // Must be set before GetUV, which divides by this texture's size.
            this.texture = texture;

            EnsureSpace(6, 4);

            // Corners are stored top-left, top-right, bottom-right, bottom-left, so the two
            // triangles are (0,1,3) and (1,2,3) relative to vertexCount.
            indices[indexCount++] = (short) vertexCount;
            indices[indexCount++] = (short) (vertexCount + 1);
            indices[indexCount++] = (short) (vertexCount + 3);
            indices[indexCount++] = (short) (vertexCount + 1);
            indices[indexCount++] = (short) (vertexCount + 2);
            indices[indexCount++] = (short) (vertexCount + 3);
            
            vertices[vertexCount++] = new VertexPositionColorTexture(
                new Vector3(dstRectangle.Left, dstRectangle.Top, 0),
                color, GetUV(srcRectangle.Left, srcRectangle.Top));
            vertices[vertexCount++] = new VertexPositionColorTexture(
                new Vector3(dstRectangle.Right, dstRectangle.Top, 0),
                color, GetUV(srcRectangle.Right, srcRectangle.Top));
            vertices[vertexCount++] = new VertexPositionColorTexture(
                new Vector3(dstRectangle.Right, dstRectangle.Bottom, 0),
                color, GetUV(srcRectangle.Right, srcRectangle.Bottom));
            vertices[vertexCount++] = new VertexPositionColorTexture(
                new Vector3(dstRectangle.Left, dstRectangle.Bottom, 0),
                color, GetUV(srcRectangle.Left, srcRectangle.Bottom));
            
            // Copied to a local so it can be passed by ref. Only the four vertices just added are
            // transformed.
            Matrix local = World;

            for (int i = vertexCount - 4; i < vertexCount; ++i)
                Vector3.Transform(ref vertices[i].Position, ref local, out vertices[i].Position);
        }

        /// <summary>
        /// Converts pixel coordinates into the 0 to 1 range; for example, x=32 on a 128-pixel-wide
        /// texture gives 0.25.
        /// </summary>
        private Vector2 GetUV(float x, float y)
        {
            return new Vector2(x / texture.Width, y / texture.Height);
        }

        /// <summary>
        /// Grows an array when the request would reach or pass its end, to double its size or to
        /// exactly what is needed, whichever is larger.
        /// </summary>
        private void EnsureSpace(int indexSpace, int vertexSpace)
        {
            if (indexCount + indexSpace >= indices.Length)
                Array.Resize(ref indices, Math.Max(indexCount + indexSpace, indices.Length * 2));
            
            if (vertexCount + vertexSpace >= vertices.Length)
                Array.Resize(ref vertices, Math.Max(vertexCount + vertexSpace, vertices.Length * 2));
        }

        public void Flush()
        {
            // An empty batch draws nothing and leaves the counts and texture as they are.
            if (vertexCount > 0)
            {
                Effect effect = Effect;

                effect.Parameters["viewProjection"].SetValue(View * Projection);
                effect.Parameters["diffuseTexture"].SetValue(texture);
                
                EffectPassCollection passes = effect.CurrentTechnique.Passes;

                for (int i = 0; i < passes.Count; ++i)
                {
                    passes[i].Apply();
                    // Each pass draws the whole batch; the index count divided by three gives the
                    // number of triangles.
                    device.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, vertices, 0, vertexCount, indices, 0, indexCount / 3);
                }

                // The texture is kept, so a following Draw with the same texture does not flush
                // again.
                vertexCount = 0;
                indexCount = 0;
            }
        }
    }
}
