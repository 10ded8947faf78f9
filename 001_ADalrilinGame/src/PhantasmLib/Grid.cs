/*
 * Holds the level's sea grid as a row-major tile array read from a text file, where tile = row *
 * cols + col, with a blocked flag and an occupant count per tile. StaticInit reads the file and,
 * on its first call that has a graphics service, creates the drawing resources. LoadLines also
 * accepts lines directly and bumps generation on each load. Position queries convert between tile
 * ids and world points on the XZ plane from origin. Search helpers use the flags and counts to
 * pick neighbours, occupied nearby tiles and free spawn tiles.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace PhantasmLib
{
    // the level's grid, Content/Levels/<file>: "cols rows tileSize originX originZ", then a line a row ('.' sea, '#' blocked)
    public static class Grid
    {
        /// <summary>
        /// getBlockIDs searches 4 tiles each way, a 9 by 9 square.
        /// </summary>
        const int NearbyTiles = 4;
        static Random random = new Random();
        static int cols;
        static int rows;
        static float tileSize = 1;
        static Vector3 origin;
        static bool[] blocked = new bool[0];
        /// <summary>
        /// Robot counts per tile, changed by setOccupied and never below zero.
        /// </summary>
        static int[] occupants = new int[0];
        static int mouseTile = -1;
        /// <summary>
        /// Rises on every load, so code that caches tile data can see that the grid changed.
        /// </summary>
        internal static int generation;
        static GraphicsDevice device;
        static BasicEffect effect;
        static Texture2D selection;

        public static void StaticInit(ContentManager content, string file)
        {
            // The name is normalized first, so "./level1.txt" or ".\level1.txt" is read from
            // Content/Levels/level1.txt.
            LoadLines(File.ReadAllLines(Path.Combine("Content", "Levels", file.Replace('\\', '/').TrimStart('.', '/'))));
            IGraphicsDeviceService graphics = content == null ? null : (IGraphicsDeviceService)content.ServiceProvider.GetService(typeof(IGraphicsDeviceService));
            // The graphics resources are made only once, and later calls just reload the grid. A
            // null content manager leaves drawing off.
            if (graphics != null && selection == null)
            {
                device = graphics.GraphicsDevice;
                effect = new BasicEffect(device);
                selection = content.Load<Texture2D>("HUD/selection");
            }
        }

        internal static void LoadLines(string[] lines)
        {
            // For example, the header "10 8 20 -100 -80" gives 10 columns, 8 rows and 20-unit
            // tiles, with the grid's corner at x -100, z -80.
            string[] header = lines[0].Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            cols = int.Parse(header[0], CultureInfo.InvariantCulture);
            rows = int.Parse(header[1], CultureInfo.InvariantCulture);
            tileSize = float.Parse(header[2], CultureInfo.InvariantCulture);
            origin = new Vector3(float.Parse(header[3], CultureInfo.InvariantCulture), 0, float.Parse(header[4], CultureInfo.InvariantCulture));
            blocked = new bool[cols * rows];
            occupants = new int[cols * rows];
            for (int row = 0; row < rows; row++)
            {
                for (int col = 0; col < cols; col++)
                {
                    // Each row line needs at least cols characters. '#' blocks a tile, and any
                    // other character leaves it sailable.
                    blocked[row * cols + col] = lines[row + 1][col] == '#';
                }
            }
            // A reload drops the hover highlight, since that tile id may no longer mean the same
            // place.
            mouseTile = -1;
            generation++;
        }

        static bool isTile(int tile)
        {
            return tile >= 0 && tile < blocked.Length;
        }

        internal static bool isSailable(int tile)
        {
            return isTile(tile) && !blocked[tile];
        }

        internal static float getTileSize()
        {
            return tileSize;
        }

        // robots keep a count of themselves on the tile they stand on (getBlockIDs)
        internal static void setOccupied(int tile, int delta)
        {
            if (isTile(tile))
            {
                // Extra removals clamp at zero, and ids off the grid are ignored.
                occupants[tile] = Math.Max(0, occupants[tile] + delta);
            }
        }

        public static Vector3 getTilePosition(int tile)
        {
            if (!isTile(tile))
            {
                return Vector3.Zero;
            }
            // Returns the tile's centre. With cols 10, tileSize 20 and origin zero, tile 23 is
            // column 3, row 2, at (70, 0, 50). Ids off the grid give Vector3.Zero.
            return origin + new Vector3((tile % cols + 0.5f) * tileSize, 0, (tile / cols + 0.5f) * tileSize);
        }

        public static int getNumberTiles()
        {
            return blocked.Length;
        }

        public static int TilePointCollision(Vector3 point)
        {
            // Floor sends points below the origin to negative indices, so they count as off the
            // grid instead of landing in column or row 0. For example, (70, 0, 50) maps back to
            // tile 23.
            int col = (int)Math.Floor((point.X - origin.X) / tileSize);
            int row = (int)Math.Floor((point.Z - origin.Z) / tileSize);
            if (col < 0 || row < 0 || col >= cols || row >= rows)
            {
                return -1;
            }
            return row * cols + col;
        }

        public static void setTileStatus(int tile, TileStatus status)
        {
            // Only MOUSE and NONE change anything, and NONE clears the highlight only for the
            // hovered tile.
            if (status == TileStatus.MOUSE && isTile(tile))
            {
                mouseTile = tile;
            }
            else if (status == TileStatus.NONE && tile == mouseTile)
            {
                mouseTile = -1;
            }
        }

        /// <summary>
        /// The tile must be a valid id.
        /// </summary>
        internal static int[] getNeighbours(int tile)
        {
            List<int> result = new List<int>();
            int col = tile % cols;
            int row = tile / cols;
            for (int dr = -1; dr <= 1; dr++)
            {
                for (int dc = -1; dc <= 1; dc++)
                {
                    int c = col + dc;
                    int r = row + dr;
                    // Moves go in eight directions, and a diagonal also needs both side tiles
                    // open, so a path cannot cut a blocked corner. The side checks include the
                    // starting tile, so a blocked tile has no neighbours.
                    if ((dr != 0 || dc != 0) && c >= 0 && r >= 0 && c < cols && r < rows && !blocked[r * cols + c]
                        && !blocked[row * cols + c] && !blocked[r * cols + col])
                    {
                        result.Add(r * cols + c);
                    }
                }
            }
            return result.ToArray();
        }

        public static int[] getBlockIDs(int tile)
        {
            if (!isTile(tile))
            {
                return null;
            }
            List<int> result = new List<int>();
            int col = tile % cols;
            int row = tile / cols;
            for (int r = Math.Max(0, row - NearbyTiles); r <= Math.Min(rows - 1, row + NearbyTiles); r++)
            {
                for (int c = Math.Max(0, col - NearbyTiles); c <= Math.Min(cols - 1, col + NearbyTiles); c++)
                {
                    int id = r * cols + c;
                    // Returns ids of occupied tiles, not robots. The tile itself is left out, and
                    // an empty result is returned as null.
                    if (id != tile && occupants[id] > 0)
                    {
                        result.Add(id);
                    }
                }
            }
            return result.Count == 0 ? null : result.ToArray();
        }

        public static int getRandomNonCollidingTile()
        {
            return getRandomNonCollidingTile(0, blocked.Length - 1);
        }

        /// <summary>A random sailable tile between the two ids (either order, clamped), preferring free ones.</summary>
        public static int getRandomNonCollidingTile(int from, int to)
        {
            // Clamping keeps both ends on the grid, so reversed or out-of-range bounds still work.
            int low = MathHelper.Clamp(Math.Min(from, to), 0, blocked.Length - 1);
            int high = MathHelper.Clamp(Math.Max(from, to), 0, blocked.Length - 1);
            List<int> free = new List<int>();
            List<int> sailable = new List<int>();
            for (int tile = low; tile <= high; tile++)
            {
                if (!blocked[tile])
                {
                    sailable.Add(tile);
                    if (occupants[tile] == 0)
                    {
                        free.Add(tile);
                    }
                }
            }
            // The search prefers an unoccupied sailable tile, then any sailable tile. After that
            // it searches the whole grid if the range was narrower, and returns -1 if the whole
            // grid has no sailable tile.
            if (free.Count > 0)
            {
                return free[random.Next(free.Count)];
            }
            if (sailable.Count > 0)
            {
                return sailable[random.Next(sailable.Count)];
            }
            if (low > 0 || high < blocked.Length - 1)
            {
                return getRandomNonCollidingTile();
            }
            return -1;
        }

        public static Vector3 getRandomNonCollidingTilePosition(int from, int to)
        {
            // A -1 from the search becomes Vector3.Zero here.
            return getTilePosition(getRandomNonCollidingTile(from, to));
        }

        /// <summary>Straight-line distance in tiles; far away when a tile is not on the grid.</summary>
        public static float Distance(int a, int b)
        {
            if (!isTile(a) || !isTile(b))
            {
                return float.MaxValue;
            }
            // Euclidean distance in tiles. With cols 10, tiles 0 and 23 are 3 columns and 2 rows
            // apart, about 3.61.
            return new Vector2(a % cols - b % cols, a / cols - b / cols).Length();
        }

        public static bool TileModelCollision(ref BoundingBox box, int tile)
        {
            if (!isTile(tile))
            {
                return false;
            }
            Vector3 centre = getTilePosition(tile);
            // The tile's box spans the whole tile across and 100 units above and below y 0.
            Vector3 half = new Vector3(tileSize / 2, 100, tileSize / 2);
            return box.Intersects(new BoundingBox(centre - half, centre + half));
        }

        public static int GetRandomInt(int min, int max)
        {
            // max is exclusive, and when max is not above min, min is returned.
            return max > min ? random.Next(min, max) : min;
        }

        /// <summary>The whole grid's lines, blocked tiles crossed (Game1's gridDisplay); the hovered tile is drawn with the player's decals.</summary>
        public static void Draw(Matrix view, Matrix projection)
        {
            if (device == null)
            {
                return;
            }
            // The lines are rebuilt on every call: cols + 1 one way, rows + 1 the other, and one
            // red diagonal per blocked tile, all 0.1 up. A 10 by 8 grid with 5 blocked tiles gives
            // 25 lines from 50 vertices.
            List<VertexPositionColor> lines = new List<VertexPositionColor>();
            Color lineColor = new Color(255, 255, 255, 96);
            for (int i = 0; i <= cols; i++)
            {
                lines.Add(new VertexPositionColor(origin + new Vector3(i * tileSize, 0.1f, 0), lineColor));
                lines.Add(new VertexPositionColor(origin + new Vector3(i * tileSize, 0.1f, rows * tileSize), lineColor));
            }
            for (int i = 0; i <= rows; i++)
            {
                lines.Add(new VertexPositionColor(origin + new Vector3(0, 0.1f, i * tileSize), lineColor));
                lines.Add(new VertexPositionColor(origin + new Vector3(cols * tileSize, 0.1f, i * tileSize), lineColor));
            }
            for (int tile = 0; tile < blocked.Length; tile++)
            {
                if (blocked[tile])
                {
                    Vector3 centre = getTilePosition(tile) + new Vector3(0, 0.1f, 0);
                    lines.Add(new VertexPositionColor(centre - new Vector3(tileSize / 2, 0, tileSize / 2), Color.Red));
                    lines.Add(new VertexPositionColor(centre + new Vector3(tileSize / 2, 0, tileSize / 2), Color.Red));
                }
            }
            effect.World = Matrix.Identity;
            effect.View = view;
            effect.Projection = projection;
            effect.TextureEnabled = false;
            effect.VertexColorEnabled = true;
            effect.LightingEnabled = false;
            // The blend and depth states set here stay set for whatever draws next.
            device.BlendState = BlendState.AlphaBlend;
            device.DepthStencilState = DepthStencilState.Default;
            effect.CurrentTechnique.Passes[0].Apply();
            device.DrawUserPrimitives(PrimitiveType.LineList, lines.ToArray(), 0, lines.Count / 2);
        }

        /// <summary>Highlights the tile under the mouse (drawn with the player ship's decals).</summary>
        internal static void DrawSelection(Matrix view, Matrix projection)
        {
            if (device != null && isTile(mouseTile))
            {
                // Drawn at half opacity, one tile across.
                DrawFlatQuad(device, effect, selection, getTilePosition(mouseTile), tileSize, new Color(255, 255, 255, 128), view, projection);
            }
        }

        /// <summary>Draws a textured square lying on the water at the given centre.</summary>
        internal static void DrawFlatQuad(GraphicsDevice graphicsDevice, BasicEffect basicEffect, Texture2D texture, Vector3 centre, float size, Color color, Matrix view, Matrix projection)
        {
            float h = size / 2;
            // Raised to 0.2, above the grid lines at 0.1.
            centre.Y += 0.2f;
            // This corner order makes a two-triangle strip that covers the square.
            VertexPositionTexture[] quad =
            {
                new VertexPositionTexture(centre + new Vector3(-h, 0, -h), new Vector2(0, 0)),
                new VertexPositionTexture(centre + new Vector3(h, 0, -h), new Vector2(1, 0)),
                new VertexPositionTexture(centre + new Vector3(-h, 0, h), new Vector2(0, 1)),
                new VertexPositionTexture(centre + new Vector3(h, 0, h), new Vector2(1, 1))
            };
            // DepthRead tests depth without writing it, so objects can hide the quad but the quad
            // hides nothing.
            DrawQuad(graphicsDevice, basicEffect, texture, quad, color, view, projection, DepthStencilState.DepthRead);
        }

        /// <summary>Draws a textured quad (a triangle strip of four corners) in the given colour.</summary>
        internal static void DrawQuad(GraphicsDevice graphicsDevice, BasicEffect basicEffect, Texture2D texture, VertexPositionTexture[] quad, Color color, Matrix view, Matrix projection, DepthStencilState depthState)
        {
            basicEffect.World = Matrix.Identity;
            basicEffect.View = view;
            basicEffect.Projection = projection;
            basicEffect.LightingEnabled = false;
            basicEffect.VertexColorEnabled = false;
            basicEffect.TextureEnabled = true;
            basicEffect.Texture = texture;
            // The colour tints the texture, and its alpha sets the transparency.
            basicEffect.DiffuseColor = color.ToVector3();
            basicEffect.Alpha = color.A / 255f;
            graphicsDevice.BlendState = BlendState.AlphaBlend;
            graphicsDevice.DepthStencilState = depthState;
            // With no culling, the quad shows whichever way its corners wind.
            graphicsDevice.RasterizerState = RasterizerState.CullNone;
            basicEffect.CurrentTechnique.Passes[0].Apply();
            graphicsDevice.DrawUserPrimitives(PrimitiveType.TriangleStrip, quad, 0, 2);
            // The effect's colour and alpha go back to white and opaque, so the next user of this
            // effect is not tinted.
            basicEffect.DiffuseColor = Vector3.One;
            basicEffect.Alpha = 1;
        }
    }
}
