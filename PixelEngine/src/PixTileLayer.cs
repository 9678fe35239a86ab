/*
 * Loads one named tile layer from level XML, keeping a list of placed tiles for drawing and a grid
 * that maps each cell to its tile for collision tests. Draw renders every placed tile offset by
 * BaseX and BaseY. CheckCollision and GetCollisionCenter find the grid cells under an entity's
 * bounding box and run pixel tests through PixGame.Instance. Those tests use a mask built from the
 * tile image, and that mask's offset is moved to each tile's source position before every test.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using System.Xml.Serialization;
using System.Xml.Linq;

namespace PixelEngine
{
    public class PixTileLayer
    {
        private PixImage tileImage;
        private PixMask tileMask;

        private int layerWidth, layerHeight;
        private int numTilesX, numTilesY;
        private int tileWidth, tileHeight;

        private float depth;

        /// <summary>
        /// Placed tiles in document order. TX and TY are the source position in the tile image, and
        /// X and Y are the position in the layer.
        /// </summary>
        private TilePosition[] tiles;

        /// <summary>
        /// One entry per grid cell, indexed column + row * numTilesX. Each holds an index into
        /// tiles, or -1 for an empty cell.
        /// </summary>
        private int[] allTiles;

        private float baseX = 0.0f;
        private float baseY = 0.0f;
        public float BaseX
        {
            get { return baseX; }
            set { baseX = value; }
        }
        public float BaseY
        {
            get { return baseY; }
            set { baseY = value; }
        }

        public static PixTileLayer FromXml(PixImage tileImage, int tileWidth, int tileHeight, float scale, int layerWidth, int layerHeight, float depth, XDocument layerXml, string layerName)
        {
            // Returns null when the level element has no child named layerName.
            XElement tileLayer = layerXml.Element("level").Element(layerName);
            if (tileLayer == null)
                return null;

            PixTileLayer layer = new PixTileLayer();
            layer.tileImage = tileImage;
            layer.tileWidth = tileWidth;
            layer.tileHeight = tileHeight;
            layer.layerWidth = layerWidth;
            layer.layerHeight = layerHeight;
            layer.depth = depth;

            // Integer division drops any partial tile at the right or bottom edge.
            layer.numTilesX = layerWidth / tileWidth;
            layer.numTilesY = layerHeight / tileHeight;

            layer.tileMask = new PixMask(tileImage);

            List<XElement> tileElements = new List<XElement>(tileLayer.Descendants("tile"));
            layer.tiles = new TilePosition[tileElements.Count];
            layer.allTiles = new int[layer.numTilesX * layer.numTilesY];

            for (int i = 0; i < layer.numTilesX; i++)
                for (int j = 0; j < layer.numTilesY; j++)
                    layer.allTiles[i + j * layer.numTilesX] = -1;

            int c = 0;
            foreach (XElement element in tileElements)
            {
                TilePosition tempPosition;

                // Attribute values are multiplied by scale and truncated, while tileWidth and
                // tileHeight are used as given.
                tempPosition.TX = (int)(int.Parse(element.Attribute("tx").Value) * scale);
                tempPosition.TY = (int)(int.Parse(element.Attribute("ty").Value) * scale);
                tempPosition.X = (int)(int.Parse(element.Attribute("x").Value) * scale);
                tempPosition.Y = (int)(int.Parse(element.Attribute("y").Value) * scale);

                // Example: with 16-pixel tiles and 20 columns, a tile at x=48, y=32 goes into cell
                // 3 + 2 * 20 = 43. A later tile in the same cell overwrites the earlier index,
                // though both are still drawn.
                layer.allTiles[tempPosition.X / tileWidth + (tempPosition.Y / tileHeight) * layer.numTilesX] = c;

                layer.tiles[c++] = tempPosition;
            }

            return layer;
        }

        public void Draw()
        {
            Rectangle srcRectangle = new Rectangle(0, 0, tileWidth, tileHeight);
            
            for (int i = 0; i < tiles.Length; i++)
            {
                srcRectangle.X = tiles[i].TX;
                srcRectangle.Y = tiles[i].TY;
                PixGame.Instance.DrawImage(tileImage, tiles[i].X + baseX, tiles[i].Y + baseY, depth, ref srcRectangle);
            }
        }

        public bool CheckCollision(PixCollidableObject entity, PixMask mask)
        {
            // The range covers every cell the bounding box touches, Right and Bottom included.
            // Cells outside the grid are skipped in the loop.
            int minTileX = entity.BoundingBox.Left / tileWidth;
            int maxTileX = entity.BoundingBox.Right / tileWidth;

            int minTileY = entity.BoundingBox.Top / tileHeight;
            int maxTileY = entity.BoundingBox.Bottom / tileHeight;

            for (int tileX = minTileX; tileX <= maxTileX; tileX++)
                for (int tileY = minTileY; tileY <= maxTileY; tileY++)
                {
                    if ((tileX < 0) || (tileX > (numTilesX - 1)) || (tileY < 0) || (tileY > (numTilesY - 1)))
                        continue;
                    int tile = allTiles[tileX + tileY * numTilesX];
                    if (tile == -1)
                        continue;
                    TilePosition position = tiles[tile];

                    // Points the shared mask at this tile's part of the tile image before testing.
                    tileMask.MaskOffsetX = position.TX;
                    tileMask.MaskOffsetY = position.TY;

                    // The first tile whose pixels overlap the entity's mask ends the search.
                    if (PixGame.Instance.IntersectPixels(entity.BoundingBox, entity.Mask, new Rectangle(position.X, position.Y, tileWidth - 1, tileHeight - 1), tileMask))
                        return true;
                }
            
            return false;
        }

        /// <summary>
        /// Adds up overlap positions from every occupied cell under the entity through
        /// AccumulateIntersectionCenter, which updates the sums and the count. It then divides both
        /// sums by the count to give the average.
        /// </summary>
        public void GetCollisionCenter(PixCollidableObject entity, PixMask mask, out float centerX, out float centerY)
        {
            centerX = 0.0f;
            centerY = 0.0f;
            int count = 0;

            int minTileX = entity.BoundingBox.Left / tileWidth;
            int maxTileX = entity.BoundingBox.Right / tileWidth;

            int minTileY = entity.BoundingBox.Top / tileHeight;
            int maxTileY = entity.BoundingBox.Bottom / tileHeight;

            for (int tileX = minTileX; tileX <= maxTileX; tileX++)
            {
                for (int tileY = minTileY; tileY <= maxTileY; tileY++)
                {
                    if ((tileX < 0) || (tileX > (numTilesX - 1)) || (tileY < 0) || (tileY > (numTilesY - 1)))
                        continue;
                    int tile = allTiles[tileX + tileY * numTilesX];
                    if (tile == -1)
                        continue;
                    TilePosition position = tiles[tile];

                    tileMask.MaskOffsetX = position.TX;
                    tileMask.MaskOffsetY = position.TY;

                    PixGame.Instance.AccumulateIntersectionCenter(entity.BoundingBox, entity.Mask, new Rectangle(position.X, position.Y, tileWidth - 1, tileHeight - 1), tileMask, ref centerX, ref centerY, ref count);
                }
            }

            centerX = centerX / count;
            centerY = centerY / count;
        }
    }
}
