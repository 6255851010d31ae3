/*
 * Loads level and world layouts from JSON text assets and turns them into padded tile grids. It
 * also maps neighbour bit masks to line and tile sprites. JsonResources parses every asset once in
 * Start. GetLevelData and GetWorldData then find a parsed document by its properties and pass it
 * to GetData, which flips the rows, builds one tile object per cell and wraps the grid in a
 * one-tile dead border. LineResources and SpriteResources each register sprites with flag masks in
 * Start and return the first registration whose mask matches a query.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// Holds a grid as a flat row-major array: the tile at column x, row y sits at index width * y + x,
/// so width must match the row length used when the array was filled. Every accessor defaults or
/// ignores out-of-range coordinates instead of throwing.
/// </summary>
public class GridResource
{
    public int width;
    public int height;
    public Grid.GridTile[] tiles;

    /// <summary>
    /// Example: with width 5, (2, 3) reads index 5 * 3 + 2 = 17. Off the grid the result is 0, so a
    /// caller cannot tell an off-grid cell from a tile whose value is 0.
    /// </summary>
    public int GetValue(int x, int y)
    {
        if (x < width && x >= 0 && y < height && y >= 0)
        {
            return this.tiles[this.width * y + x].value;
        }
        return 0;
    }

    /// <summary>
    /// Any coordinate outside the grid reads as dead.
    /// </summary>
    public bool IsAlive(int x, int y)
    {
        if (x < width && x >= 0 && y < height && y >= 0)
        {
            return this.tiles[this.width * y + x].alive;
        }
        return false;
    }

    public Grid.GridTile GetTile(Grid.GridVector pos)
    {
        return GetTile(pos.x, pos.y);
    }
    /// <summary>
    /// Returns null off the grid, so callers must check the result before using the tile.
    /// </summary>
    public Grid.GridTile GetTile(int x, int y)
    {
        if (x < width && x >= 0 && y < height && y >= 0)
        {
            return this.tiles[this.width * y + x];
        }
        return null;
    }

    /// <summary>
    /// Writes outside the grid are dropped without notice.
    /// </summary>
    public void SetValue(int x,  int y, int value)
    {
        if (x < width && x >= 0 && y < height && y >= 0)
        {
            this.tiles[this.width * y + x].value = value;
        }
    }

    /// <summary>
    /// As with SetValue, out-of-range coordinates change nothing.
    /// </summary>
    public void SetAlive(int x, int y, bool value)
    {
        if (x < width && x >= 0 && y < height && y >= 0)
        {
            this.tiles[this.width * y + x].alive = value;
        }
    }
}

namespace Grid
{
    /// <summary>
    /// Keeps parsed level and world documents in memory. The lookups read the arrays filled by
    /// Start, so they must not run before Start has.
    /// </summary>
    public class JsonResources : MonoBehaviour
    {
        /// <summary>
        /// One parsed document per text asset under the Levels resources folder, in the order
        /// Resources.LoadAll returns them; mWorldDatas holds the same for Worlds.
        /// </summary>
        JsonData[] mLevelDatas;
        JsonData[] mWorldDatas;

        void Start()
        {
            var jsonDataArray = Resources.LoadAll<TextAsset>("Levels");

            mLevelDatas = new JsonData[jsonDataArray.Length];
            for (int i = 0; i < jsonDataArray.Length; i++)
            {
                var jsonfile = jsonDataArray[i];
                mLevelDatas[i] = JsonMapper.ToObject(jsonfile.text);
            }

            jsonDataArray = Resources.LoadAll<TextAsset>("Worlds");

            mWorldDatas = new JsonData[jsonDataArray.Length];
            for (int i = 0; i < jsonDataArray.Length; i++)
            {
                var jsonfile = jsonDataArray[i];
                mWorldDatas[i] = JsonMapper.ToObject(jsonfile.text);
            }
        }

        /// <summary>
        /// Scans linearly and returns the first document whose properties.world and
        /// properties.level, compared as strings, equal the arguments. For example, world 2 and
        /// level 5 match a document whose values print as "2" and "5". Returns null when nothing
        /// matches, and GetData passes that null through.
        /// </summary>
        public JsonData GetLevel(int world, int level)
        {
            for (int i = 0; i < mLevelDatas.Length; i++)
            {
                if (mLevelDatas[i]["properties"]["world"].ToString() == world.ToString() && mLevelDatas[i]["properties"]["level"].ToString() == level.ToString())
                {
                    return mLevelDatas[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Uses the same first-match string comparison as GetLevel, on properties.world only, and
        /// returns null when no document matches.
        /// </summary>
        public JsonData GetWorld(int world)
        {
            for (int i = 0; i < mWorldDatas.Length; i++)
            {
                if (mWorldDatas[i]["properties"]["world"].ToString() == world.ToString())
                {
                    return mWorldDatas[i];
                }
            }
            return null;
        }

        /// <summary>
        /// World grids use the world tile mapping, in which only id 0 differs from a plain tile.
        /// </summary>
        public GridResource GetWorldData(int world)
        {
            JsonData jsonData = GetWorld(world);
            return GetData(jsonData, true);
        }

        public GridResource GetLevelData(int world, int level)
        {
            JsonData jsonData = GetLevel(world, level);
            return GetData(jsonData);
        }

        /// <summary>
        /// Returns null when the document is null or its first layer has no data array. The
        /// returned width and height include the added border, so each is two larger than the value
        /// in the document.
        /// </summary>
        public GridResource GetData(JsonData jsonData, bool world = false)
        {
            if (jsonData != null)
            {

                GridResource result = new GridResource();

                result.width = (int)jsonData["width"];
                result.height = (int)jsonData["height"];

                // Only the first layer is read; any other layers in the document are ignored.
                var jsonarray = jsonData["layers"][0]["data"];
                if (jsonarray != null)
                {
                    GridTile[] gridTiles = new GridTile[result.width * result.height];
                    // Here x counts rows and y counts columns. Output row x reads source row
                    // height - x - 1, which reverses the vertical order. Example: with height 3
                    // and width 4, output row 0 reads source indices 8 to 11 and output row 2
                    // reads indices 0 to 3.
                    for (int x = 0; x < result.height; x++)
                    {
                        for (int y = 0; y < result.width; y++)
                        {
                            int id = (int)jsonarray[(result.height - x - 1) * result.width + y];
                            // The world flag picks the id-to-tile mapping: InstantiateWorldTile
                            // for worlds, InstantiateTile for levels.
                            if (world)
                            {
                                gridTiles[x * result.width + y] = InstantiateWorldTile(id);
                            }
                            else
                            {
                                gridTiles[x * result.width + y] = InstantiateTile(id);
                            }                       
                        }
                    }
                    // addBorders needs the unpadded size, so width and height are increased only
                    // after it returns. Swapping these steps would make addBorders index past the
                    // end of the source array.
                    result.tiles = addBorders(result.width,result.height,gridTiles);
                    result.width += 2;
                    result.height += 2;
                    return result;
                }
            }

            return null;
        }

        /// <summary>
        /// Copies a width-by-height row-major grid into a new grid one tile larger on each side.
        /// Example: 4 by 3 becomes 6 by 5, or 30 tiles. The 18 ring tiles are new dead id-0 tiles.
        /// The 12 inner tiles are the same objects as the input, not copies, so the input array and
        /// the result share them.
        /// </summary>
        public GridTile[] addBorders(int width, int height, GridTile[] gridtiles) {
            int newwidth = width + 2;
            int newheight = height + 2;
            GridTile[] newgridtiles = new GridTile[newwidth * newheight];
            // As in GetData, x is the row and y is the column.
            for (int x = 0; x < newheight; x++)
            {
                for (int y = 0; y < newwidth; y++)
                {
                    if (y == 0 || y == (newwidth - 1) || x == 0 || x == (newheight - 1))
                    {
                        newgridtiles[x * newwidth + y] = InstantiateTile(0);
                        newgridtiles[x * newwidth + y].alive = false;
                        // SetPosition receives the column first and then the row, matching
                        // GridResource's (x, y) order.
                        newgridtiles[x * newwidth + y].SetPosition(y, x);
                    }
                    else {
                        // Inner cell (row x, column y) comes from input cell (x - 1, y - 1); for
                        // example, new row 1 column 1 reads input index 0. Each moved tile's
                        // position is then reset to its padded coordinates.
                        newgridtiles[x * newwidth + y] = gridtiles[(x - 1) * width + (y - 1)];
                        newgridtiles[x * newwidth + y].SetPosition(y, x);
                    }
                }
            }
            return newgridtiles;
        }

        /// <summary>
        /// Id 0 becomes a dead BaseTile; any other id becomes a BaseTile carrying that id.
        /// </summary>
        GridTile InstantiateWorldTile(int id)
        {
            switch (id)
            {
                case 0: return new BaseTile(id) { alive = false};
                default: return new BaseTile(id);
            }
        }

       /// <summary>
       /// Maps a layout id to a tile type. Ids with a dedicated class pass their own id to the
       /// constructor, so four ids each share ArrowTile, ThinWallTile and PortalTile. Id 2 produces
       /// the same dead id-0 tile as id 0. Ids outside the listed cases fall back to a BaseTile
       /// with their id.
       /// </summary>
       GridTile InstantiateTile(int id)
        {
            switch (id)
            {
                case 0: return new BaseTile(id) { alive = false };
                case 1: return new BaseTile(id);
                case 2: return new BaseTile(0) { alive = false };
                case 3: return new ArrowTile(id);
                case 4: return new ArrowTile(id);
                case 5: return new ArrowTile(id);
                case 6: return new ArrowTile(id);
                case 7: return new ButtonTile(id);
                case 8: return new ThinWallTile(id);
                case 9: return new ThinWallTile(id);
                case 10: return new ThinWallTile(id);
                case 11: return new ThinWallTile(id);
                case 12: return new PortalTile(id);
                case 13: return new PortalTile(id);
                case 14: return new PortalTile(id);
                case 15: return new PortalTile(id);
                case 16: return new BaseTile(id);
                case 17: return new BaseTile(id);
                case 18: return new BaseTile(id);
                case 19: return new BaseTile(id);
                case 20: return new BaseTile(id);
                case 21: return new BaseTile(id);
                case 22: return new BridgeTile(id);
                case 23: return new DoubleWallTile(id);
                case 24: return new DoubleWallTile(id);
                case 25: return new LockTile(id);
                case 26: return new StarTile(id);
                case 27: return new StarTile(id);
                case 28: return new StarTile(id);
                case 29: return new HintTile(id);

                default: return new BaseTile(id);
            }
        }
    }

    /// <summary>
    /// Registers line sprites with direction flag sets and looks them up by flag set.
    /// </summary>
    public class LineResources : MonoBehaviour
    {
        List<GridLine> GridSprites = new List<GridLine>();

        public enum SPECIAL_TYPE : int {horizontalbridge,horizontalbridgehalfway,verticalbridge};
        Sprite[] Sprites;

        void Start()
        {
            // The folder needs at least 14 sprites: indices 0 to 10 are registered here and 11 to
            // 13 are returned by GetSpecial. A shorter array throws IndexOutOfRangeException.
            Sprites = Resources.LoadAll<Sprite>("Sprites/Lines");
            InstantiateSprite(Sprites[0], Flags.North | Flags.South);
            InstantiateSprite(Sprites[1], Flags.East | Flags.West);
            InstantiateSprite(Sprites[2], Flags.North | Flags.East);
            InstantiateSprite(Sprites[3], Flags.East | Flags.South);
            InstantiateSprite(Sprites[4], Flags.South | Flags.West);
            InstantiateSprite(Sprites[5], Flags.North | Flags.West);
            InstantiateSprite(Sprites[6], Flags.North);
            InstantiateSprite(Sprites[7], Flags.East);
            InstantiateSprite(Sprites[8], Flags.South);
            InstantiateSprite(Sprites[9], Flags.West);
            InstantiateSprite(Sprites[10], Flags.None);
        }

        /// <summary>
        /// Maps each enum value to a fixed sprite index: verticalbridge to 11, horizontalbridge to
        /// 12 and horizontalbridgehalfway to 13. Any other value returns null.
        /// </summary>
        public Sprite GetSpecial(SPECIAL_TYPE special)
        {
            switch (special) {
                case SPECIAL_TYPE.verticalbridge: return Sprites[11];
                case SPECIAL_TYPE.horizontalbridge: return Sprites[12];
                case SPECIAL_TYPE.horizontalbridgehalfway: return Sprites[13];
            }
            return null;
        }

        /// <summary>
        /// Wraps a sprite in a GridLine, passes the flags to Enter and appends it, so GetSprite
        /// tries registrations in the order Start makes them.
        /// </summary>
        private void InstantiateSprite(Sprite sprite, Flags flags)
        {
            GridLine sr = new GridLine();
            sr.mSprite = sprite;
            sr.Enter(flags);
            GridSprites.Add(sr);
        }

        /// <summary>
        /// Returns the first registered GridLine whose Compare accepts the flags, or null when none
        /// does.
        /// </summary>
        public GridLine GetSprite(Flags flags)
        {
            foreach(GridLine gridsprite in GridSprites){
                if (gridsprite.Compare(flags))
                {
                    return gridsprite;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Pairs a sprite with the neighbour mask it stands for and a mask of neighbour bits that do
    /// not matter when matching.
    /// </summary>
    public class SpriteResourceInstance
    {
        public Sprite mSprite;
        public Flags mNeighbours;
        public Flags mIgnoreNeighbours;

        /// <summary>
        /// Sets the given bits when alive is true and clears them otherwise; all other bits are
        /// kept.
        /// </summary>
        public void SetNeighbours(Flags neighbour, bool alive = true)
        {
            if (alive)
            {
                mNeighbours = mNeighbours | neighbour;
            }
            else
            {
                mNeighbours = mNeighbours & (~neighbour);
            }
        }

        /// <summary>
        /// Replaces the ignore mask rather than adding to it.
        /// </summary>
        public void IgnoreNeighbours(Flags neighbour)
        {
            mIgnoreNeighbours = neighbour;
        }

        /// <summary>
        /// ORing the ignore mask into both sides makes the ignored bits equal whatever their
        /// values, so only the other bits must agree. Example: the mask East|South with ignore
        /// NorthEast|SouthWest|WestNorth matches East|South|SouthWest. It does not match
        /// East|South|EastSouth, because EastSouth is not ignored and differs.
        /// </summary>
        public bool Compare(Flags neighbours)
        {
            if ((neighbours | mIgnoreNeighbours) == (mNeighbours | mIgnoreNeighbours))
                    return true;
            return false;
        }

    }

    /// <summary>
    /// Registers tile sprites keyed by the eight surrounding neighbour bits and finds the sprite
    /// for a given neighbour set.
    /// </summary>
    public class SpriteResources : MonoBehaviour
    {

        List<SpriteResourceInstance> GridSprites = new List<SpriteResourceInstance>();
        Sprite[] Sprites;
        void Start()
        {
            // The folder needs at least 61 sprites, since 60 is the highest index used. Only the
            // indices listed below are registered, so sprites at skipped indices are never
            // returned by GetSprite.
            Sprites = Resources.LoadAll<Sprite>("Sprites/Tiles");
            instantiateSprite(Sprites[0],Flags.East | Flags.EastSouth | Flags.South,                                                        Flags.NorthEast | Flags.SouthWest | Flags.WestNorth);
            instantiateSprite(Sprites[1],Flags.East | Flags.EastSouth | Flags.South | Flags.SouthWest | Flags.West,                             Flags.NorthEast | Flags.WestNorth);
            instantiateSprite(Sprites[2],Flags.South | Flags.SouthWest | Flags.West,                                                        Flags.NorthEast | Flags.EastSouth | Flags.WestNorth);
            instantiateSprite(Sprites[3],Flags.East | Flags.South,                                                                           Flags.NorthEast | Flags.SouthWest | Flags.WestNorth);
            instantiateSprite(Sprites[4],Flags.East | Flags.South | Flags.West,                                                             Flags.NorthEast | Flags.WestNorth);
            instantiateSprite(Sprites[5],Flags.South | Flags.West,                                                                           Flags.NorthEast | Flags.EastSouth | Flags.WestNorth);
            instantiateSprite(Sprites[6],Flags.North | Flags.East | Flags.EastSouth | Flags.South,                                           Flags.SouthWest | Flags.WestNorth);
            instantiateSprite(Sprites[7],Flags.North | Flags.South | Flags.SouthWest | Flags.West,                                           Flags.NorthEast | Flags.EastSouth);
            instantiateSprite(Sprites[8],Flags.North | Flags.NorthEast | Flags.East | Flags.EastSouth | Flags.South,                         Flags.SouthWest | Flags.WestNorth);       
            instantiateSprite(Sprites[9],Flags.North | Flags.NorthEast | Flags.East | Flags.EastSouth | Flags.South | Flags.SouthWest | Flags.West | Flags.WestNorth,                                                                  Flags.None);
            instantiateSprite(Sprites[10],Flags.North | Flags.South | Flags.SouthWest | Flags.West | Flags.WestNorth,                        Flags.NorthEast | Flags.EastSouth);         
            instantiateSprite(Sprites[11],Flags.North | Flags.East | Flags.South,                                                      Flags.SouthWest | Flags.WestNorth);          
            instantiateSprite(Sprites[12],Flags.North | Flags.East | Flags.South | Flags.West,                                                                   Flags.None);
            instantiateSprite(Sprites[13],Flags.North | Flags.South | Flags.West,                                                        Flags.NorthEast | Flags.EastSouth);                       
            instantiateSprite(Sprites[14],Flags.North | Flags.NorthEast | Flags.East | Flags.South,                                         Flags.SouthWest | Flags.WestNorth);       
            instantiateSprite(Sprites[15],Flags.North | Flags.South | Flags.West | Flags.WestNorth,                                         Flags.NorthEast | Flags.EastSouth);                     
            instantiateSprite(Sprites[16],Flags.North | Flags.NorthEast | Flags.East,                               Flags.EastSouth | Flags.SouthWest | Flags.WestNorth);             
            instantiateSprite(Sprites[17],Flags.North | Flags.NorthEast | Flags.East | Flags.West | Flags.WestNorth,Flags.EastSouth | Flags.SouthWest);  
            instantiateSprite(Sprites[18],Flags.North | Flags.West | Flags.WestNorth,                                Flags.NorthEast | Flags.EastSouth | Flags.SouthWest);       
            instantiateSprite(Sprites[19],Flags.North | Flags.East,                                                  Flags.EastSouth | Flags.SouthWest | Flags.WestNorth);       
            instantiateSprite(Sprites[20],Flags.North | Flags.East | Flags.West,                                          Flags.EastSouth | Flags.SouthWest);                           
            instantiateSprite(Sprites[21],Flags.North | Flags.West,                                  Flags.NorthEast | Flags.EastSouth | Flags.SouthWest);

            instantiateSprite(Sprites[28], Flags.East | Flags.EastSouth | Flags.South | Flags.West, Flags.NorthEast | Flags.WestNorth);
            instantiateSprite(Sprites[29], Flags.East | Flags.South | Flags.SouthWest | Flags.West, Flags.NorthEast | Flags.WestNorth);
            instantiateSprite(Sprites[30], Flags.North | Flags.East | Flags.EastSouth | Flags.South | Flags.West, Flags.None);
            instantiateSprite(Sprites[31], Flags.North | Flags.East | Flags.South | Flags.SouthWest | Flags.West, Flags.None);
            instantiateSprite(Sprites[33], Flags.North | Flags.NorthEast | Flags.East | Flags.South | Flags.SouthWest | Flags.West, Flags.None);
            instantiateSprite(Sprites[34], Flags.North | Flags.East | Flags.EastSouth | Flags.South | Flags.West | Flags.WestNorth, Flags.None);
            instantiateSprite(Sprites[36], Flags.North | Flags.NorthEast | Flags.East | Flags.West, Flags.EastSouth | Flags.SouthWest);
            instantiateSprite(Sprites[37], Flags.North | Flags.East | Flags.West | Flags.WestNorth, Flags.EastSouth | Flags.SouthWest);
            instantiateSprite(Sprites[38], Flags.North | Flags.NorthEast | Flags.East | Flags.South | Flags.West, Flags.None);
            instantiateSprite(Sprites[39], Flags.North | Flags.East | Flags.South | Flags.West | Flags.WestNorth, Flags.None);
            instantiateSprite(Sprites[40], Flags.North | Flags.NorthEast | Flags.East | Flags.South | Flags.SouthWest | Flags.West | Flags.WestNorth, Flags.None);
            instantiateSprite(Sprites[41], Flags.North | Flags.NorthEast | Flags.East | Flags.South | Flags.West | Flags.WestNorth, Flags.None);
            instantiateSprite(Sprites[42], Flags.North | Flags.NorthEast | Flags.East | Flags.EastSouth | Flags.South | Flags.West | Flags.WestNorth, Flags.None);
            instantiateSprite(Sprites[44], Flags.South, Flags.NorthEast | Flags.EastSouth | Flags.SouthWest | Flags.WestNorth);
            instantiateSprite(Sprites[47], Flags.North | Flags.East | Flags.South | Flags.SouthWest | Flags.West | Flags.WestNorth, Flags.None);
            instantiateSprite(Sprites[48], Flags.North | Flags.East, Flags.South | Flags.West);
            instantiateSprite(Sprites[49], Flags.North | Flags.NorthEast | Flags.East | Flags.EastSouth | Flags.South | Flags.West, Flags.None);
            instantiateSprite(Sprites[51], Flags.North | Flags.South, Flags.NorthEast | Flags.EastSouth | Flags.SouthWest | Flags.WestNorth);
            instantiateSprite(Sprites[52], Flags.None, Flags.NorthEast | Flags.EastSouth | Flags.SouthWest | Flags.WestNorth);
            instantiateSprite(Sprites[53], Flags.North | Flags.East | Flags.EastSouth | Flags.South | Flags.SouthWest | Flags.West | Flags.WestNorth, Flags.None);
            instantiateSprite(Sprites[54], Flags.North | Flags.East | Flags.EastSouth | Flags.South | Flags.SouthWest | Flags.West, Flags.None);
            instantiateSprite(Sprites[55], Flags.North | Flags.NorthEast | Flags.East | Flags.EastSouth | Flags.South | Flags.SouthWest | Flags.West, Flags.None);
            instantiateSprite(Sprites[57], Flags.North, Flags.NorthEast | Flags.EastSouth | Flags.SouthWest | Flags.WestNorth);
            instantiateSprite(Sprites[58], Flags.East, Flags.NorthEast | Flags.EastSouth | Flags.SouthWest | Flags.WestNorth);
            instantiateSprite(Sprites[59], Flags.East | Flags.West, Flags.NorthEast | Flags.EastSouth | Flags.SouthWest | Flags.WestNorth);
            instantiateSprite(Sprites[60], Flags.West, Flags.NorthEast | Flags.EastSouth | Flags.SouthWest | Flags.WestNorth);
        }

        /// <summary>
        /// IgnoreNeighbours defaults to none, in which case the sprite matches only its exact mask.
        /// </summary>
        private void instantiateSprite(Sprite sprite, Flags neighbours, Flags IgnoreNeighbours = Flags.None)
        {
            SpriteResourceInstance sr = new SpriteResourceInstance();
            sr.mSprite = sprite;
            sr.SetNeighbours(neighbours, true);
            sr.IgnoreNeighbours(IgnoreNeighbours);
            GridSprites.Add(sr);
        }

        /// <summary>
        /// Checks registrations in the order Start adds them and returns the first match. Where
        /// ignore masks let two entries match the same query, the earlier line wins. Returns null
        /// when no registration matches.
        /// </summary>
        public SpriteResourceInstance GetSprite(Flags neighbours)
        {
            foreach (SpriteResourceInstance item in GridSprites)
            {
                if (item.Compare(neighbours))
                {
                    return item;
                }
            }
            return null;
        }
    }
}
