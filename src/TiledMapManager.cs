using System.Collections;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using Ninja_Desktop.Entities;
using Ninja_Desktop.Helpers;

namespace Ninja_Desktop
{
    /// <summary>
    /// Turns a Tiled .tmx level file into a DataLevelBase. Tile sets become a gid lookup, tile and
    /// image layers become positioned segments, the collision layer becomes row strings, and the
    /// Entities object group becomes EntityInfos.
    /// </summary>
    public static class TiledMapManager
    {
        /// <summary>
        /// Method that read the actual level and create a DataLevelBase from all the informations found in the level.
        /// </summary>
        /// <returns>A full DataLevelBase corresponding to the actual level informations</returns>
        public static DataLevelBase LoadLevel(int levelIndex)
        {
            DataLevelBase _level = new DataLevelBase();

            // The index is zero-padded to two digits, so level 5 loads "Maps/Level05.tmx" under
            // the content root.
            string path = "Maps/Level" + levelIndex.ToString("00") + ".tmx";

            var xDoc = XDocument.Load(RenderingManager.Content.RootDirectory + "/" + path);
            int width = int.Parse(xDoc.Root.Attribute("width").Value);
            int height = int.Parse(xDoc.Root.Attribute("height").Value);
            int tileSize = int.Parse(xDoc.Root.Attribute("tilewidth").Value);
            int tileHeight = int.Parse(xDoc.Root.Attribute("tileheight").Value);
            int nbTiles = int.Parse(xDoc.Root.Element("tileset").Attribute("tilecount").Value);

            //find the level width
            _level.LevelWidth = width;

            //store the level tile Sets
            var TileSets = new Dictionary<int, DataLevelBase.TileInTextureInfos>();

            // Tile sets must be read before any layer, since every layer resolves its tile ids
            // through this dictionary.
            int TileLayers = ReadTileSets(xDoc, TileSets, 0);

            // Number of object layers read as image layers: all but the Entities group
            int gameObjectLayerCount = xDoc.Descendants("objectgroup").Count(_group => !_group.Attribute("name").ToString().Contains("Entities"));

            int layerCount = xDoc.Descendants("layer").Count(); // Number of tile layers

            // Layers infos stocked in an array, one for each tile or image layer
            _level.LayersInfos = new DataLevelBase.LayerInfos[layerCount + gameObjectLayerCount];

            // Shared by ref with the readers; each tile or image layer reader advances it once it
            // has finished.
            int currentLayer = 0;   // Layer id
            int currentSegment = 0; // Tile id

            // Default entity layer index, kept unless a tile layer carries a "Collisions"
            // property.
            _level.LayersEnt = 4;

            // Walks every element in document order, so layer indices follow the order of the
            // layers in the file. Object groups named "Entities" take no layer index; other object
            // groups and tile layers each take the next one.
            for (int i = 0; i < xDoc.Descendants().Count(); i++)
            {
                // Read other layers in our Levels 
                if (xDoc.Descendants().ElementAtOrDefault(i).Name.ToString().ToLower().Contains("objectgroup"))
                {
                    // Read the entity layer
                    if (xDoc.Descendants().ElementAtOrDefault(i).Attribute("name").ToString().Contains("Entities"))
                    {
                        // Read all the entities informations
                        ReadEntitiesLayers(_level, xDoc.Descendants().ElementAtOrDefault(i), TileSets, ref currentLayer, ref currentSegment);
                    }
                    // Read the imageLayers
                    else
                    {
                        // Read all the image layers informations
                        ReadImageLayers(_level, xDoc.Descendants().ElementAtOrDefault(i), TileSets, ref currentLayer, ref currentSegment);
                    }
                }
                // Read a tile layers
                else if (xDoc.Descendants().ElementAtOrDefault(i).Name.ToString().ToLower().Contains("layer"))
                {
                    // Read all the segments of hte layer
                    ReadTileLayers(_level, xDoc.Descendants().ElementAtOrDefault(i), width, TileSets, ref currentLayer, ref currentSegment);
                }
            }

            return _level;
        }

        /// <summary>
        /// Method use to store informations about tile layers.
        /// </summary>
        /// <param name="level">The level where the tile layers are read.</param>
        /// <param name="objectElement">The tile layers as an XElement.</param>
        /// <param name="mapWidth">The width of the level.</param>
        /// <param name="TileSets">Where are stored all the tile sets informations.</param>
        private static void ReadTileLayers(DataLevelBase level, XElement objectElement, int mapWidth, Dictionary<int, DataLevelBase.TileInTextureInfos> TileSets, ref int currentLayer, ref int currentSegment)
        {
            bool isLayerWithCollision = false;

            // Find the properties of this layer
            foreach (var property in objectElement.Descendants("properties"))
            {
                // Find the layer speed for parallax effet (default to 0, i.e. front layer)
                foreach (var speedProperty in property.Descendants("property"))
                {
                    // Names are matched with Contains, so any property whose name includes
                    // "SpeedX", "Collisions" or "BlendMode" is taken, checked in that order.
                    if (speedProperty.Attribute("name").Value.Contains("SpeedX"))
                    {
                        level.LayersInfos[currentLayer].ScrollSpeed = speedProperty.GetFloatFromAttribute("value");
                    }

                    // Test if the layer is a collision layer
                    else if (speedProperty.Attribute("name").Value.Contains("Collisions"))
                    {
                        // Set whenever the property exists, even when its value is false. It
                        // points at the layer read just before this one.
                        isLayerWithCollision = speedProperty.GetBoolFromAttribute("value");
                        //Store the Entity layer
                        level.LayersEnt = currentLayer - 1;
                    }

                    // Find the layer blend mode (default to 0, i.e. standard)
                    else if (speedProperty.Attribute("name").Value.Contains("BlendMode"))
                    {
                        level.LayersInfos[currentLayer].BlendMode = speedProperty.GetIntFromAttribute("value");
                    }
                }
            }

            // Now we want to add all the tiles of the layer in the dictionnary.
            currentSegment = 0;
            // One segment slot per map cell, counted from the comma-separated data of the first
            // data element.
            level.LayersInfos[currentLayer].Segments = new DataLevelBase.SegmentInfos[objectElement.Descendants("data").FirstOrDefault().Value.Split(',').Count()];
    
            //Divide the string in a list of string and convert it to integer
            foreach (var childElement in objectElement.Descendants("data"))
            {
                int[] tileArray = new int[childElement.Value.Split(',').Count()];
                int arrayIndex = 0;

                foreach (string code in childElement.Value.Split(','))
                {
                    // Cell values may carry line breaks; int.Parse accepts surrounding whitespace.
                    tileArray[arrayIndex] = int.Parse(code);
                    arrayIndex++;
                }

                if (!isLayerWithCollision)
                {
                    //Store tileArray in the LayerInfo
                    for (int i = 0; i < tileArray.Count(); i++)
                    {
                        // Id 0 is an empty cell. Its slot stays unset, but currentSegment still
                        // advances, so a segment's index equals its cell index.
                        if (tileArray[i] != 0)
                        {
                            // Cells are laid out row by row on a 16-pixel grid: with mapWidth 100,
                            // cell 205 lands at (80, 32).
                            level.LayersInfos[currentLayer].Segments[currentSegment] = new DataLevelBase.SegmentInfos
                            {
                                Position = new Vector3(i % mapWidth * Tile.Width, i / mapWidth * Tile.Height, 0),
                                SegmentTexture = new DataLevelBase.TileInTextureInfos() 
                                {
                                    TextureMaterial = TileSets[tileArray[i]].TextureMaterial,
                                    IsFullTexture = false,
                                    PositionInTexture = TileSets[tileArray[i]].PositionInTexture
                                }
                            };
                        }
                        currentSegment++;
                    }
                }
                //Collision layer: store its tiles as collision tiles
                else
                {
                    //Renumber all the ids so that they start at 1
                    int minID = tileArray.Where(x => x > 0).Min();
                    // Min and Max throw when the layer holds no non-zero id, so a collision layer
                    // needs at least one tile.
                    int maxID = tileArray.Where(x => x > 0).Max();
                    // Rewrites the data text of the loaded document in place, whole ids only. For
                    // example, ids 41 to 43 become 1 to 3.
                    for (int i = minID; i <= maxID; i++)
                    {
                        childElement.Value = Regex.Replace(childElement.Value, @"\b" + i + @"\b", (i - minID + 1).ToString());
                    }

                    //Add the tiles in the collision tiles list
                    //string to remove the first ','
                    string[] stringArray = childElement.Value.Remove(0, 1).Split();

                    // Replaced on every collision layer, so only the last one read is kept.
                    level.CollisionTiles = new List<string>();
                    //Convert to int and create a TileValue List
                    for (int i = 0; i < stringArray.Count(); i++)
                    {
                        if (stringArray[i] != "")
                        {
                            // Rows are split on whitespace and their commas dropped, so each entry
                            // holds one map row as concatenated ids: "1,0,2," becomes "102".
                            level.CollisionTiles.Add(stringArray[i].Replace(",", ""));
                        }
                    }
                }

            }
            // Advances the shared layer index for the next tile or image layer, collision layers
            // included.
            currentLayer++;
        }

        /// <summary>
        /// Method use to store informations about image layers.
        /// </summary>
        /// <param name="level">The level where the image layers are read.</param>
        /// <param name="objectElement">The image layers as an XElement.</param>
        /// <param name="TileSets">Where are stored all the tile sets informations.</param>
        private static void ReadImageLayers(DataLevelBase level, XElement objectElement, Dictionary<int, DataLevelBase.TileInTextureInfos> TileSets, ref int currentLayer, ref int currentSegment)
        {
            // Set the default blend mode here because the layer can have no properties
            level.LayersInfos[currentLayer].BlendMode = 0;

            foreach (var property in objectElement.Descendants("properties"))
            {
                foreach (var speedProperty in property.Descendants("property"))
                {
                    // Find the layer speed for parallax effet (default to 0, i.e. front layer)
                    if (speedProperty.Attribute("name").Value.Contains("SpeedX"))
                    {
                        level.LayersInfos[currentLayer].ScrollSpeed = speedProperty.GetFloatFromAttribute("value");
                    }

                    // Find the layer blend mode (default to 0, i.e. standard)
                    else if (speedProperty.Attribute("name").Value.Contains("BlendMode"))
                    {
                        level.LayersInfos[currentLayer].BlendMode = speedProperty.GetIntFromAttribute("value");
                    }
                }
            }

            // Segment indices restart for every layer.
            currentSegment = 0;
            // One full-texture segment per object in the group.
            level.LayersInfos[currentLayer].Segments = new DataLevelBase.SegmentInfos[objectElement.Descendants("object").Count()];

            //Store each image object of the layer as a full texture segment
            foreach (var childElement in objectElement.Descendants("object"))
            {
                // Tile objects are anchored at their bottom-left corner, so subtracting the height
                // gives the top edge: y 320 with height 64 gives 256. A gid missing from TileSets
                // throws KeyNotFoundException.
                level.LayersInfos[currentLayer].Segments[currentSegment] = new DataLevelBase.SegmentInfos
                {
                    Position = new Vector3(childElement.GetIntFromAttribute("x"), childElement.GetIntFromAttribute("y") - childElement.GetIntFromAttribute("height"), 0),
                    SegmentTexture = new DataLevelBase.TileInTextureInfos() 
                    {
                        TextureMaterial = TileSets[childElement.GetIntFromAttribute("gid")].TextureMaterial,
                        IsFullTexture = true,
                        PositionInTexture = Point.Zero
                    }
                };
                currentSegment++;
            }
            currentLayer++;
        }

        /// <summary>
        /// Method use to store informations about entities layers.
        /// </summary>
        /// <param name="level">The level where the entities layers are read.</param>
        /// <param name="objectElement">The entities layers as an XElement.</param>
        /// <param name="TileSets">Where are stored all the tile sets informations.</param>
        private static void ReadEntitiesLayers(DataLevelBase level, XElement objectElement, Dictionary<int, DataLevelBase.TileInTextureInfos> TileSets, ref int currentLayer, ref int currentSegment)
        {
            // Allocate EntityInfos instances. Replaces any earlier EntitiesInfos and does not advance
            // currentLayer, so an entity group takes no slot in LayersInfos.
            level.EntitiesInfos = new DataLevelBase.EntityInfos[objectElement.Descendants("object").Count()];

            // Now we want to add all the entities of the layer.
            int currentEntity = 0;
            string textureName;

            // The position is the object's center, using integer halves: x 32, y 96 and size 32 by
            // 32 give (48, 80). The first word of the texture name picks type, sprite set and
            // behaviour, and the second word gives the facing. Any unknown name throws
            // NotSupportedException.
            foreach (var childElement in objectElement.Descendants("object"))
            {
                // Get the Texture material name
                textureName = TileSets[childElement.GetIntFromAttribute("gid")].TextureMaterial;

                // Fill the level entity info
                level.EntitiesInfos[currentEntity] = new DataLevelBase.EntityInfos
                    {
                        Type = GetEntityType(textureName),
                        Position = new Point(childElement.GetIntFromAttribute("x") + childElement.GetIntFromAttribute("width") / 2,
                                             childElement.GetIntFromAttribute("y") - childElement.GetIntFromAttribute("height") / 2),
                        PosOffset = new Point(0, 0),
                        SpriteSet = GetSpriteSet(textureName),
                        Behavior = GetBehavior(textureName),
                        Direction = GetEntityDirection(textureName),
                        FollowCamera = false,
                        WaitTime = 0,
                        Difficulty = 0,
                        Life = 1000,
                        Speed = 1.0f,
                        Damages = 10,
                        Points = 0,
                        Bonus = 0,
                        IsInvincible = true
                    };

                // Custom entities properties
                // Falling block special
                if (textureName.Split(' ')[0].Contains("bambooTrapDown_2") ||
                    textureName.Split(' ')[0].Contains("block_timed_2"))
                {
                    // Only the _2 variants wait; the _0 variants keep WaitTime 0.
                    level.EntitiesInfos[currentEntity].WaitTime = 2.0f; // Wait before falling
                }

                currentEntity++;
            }
        }

        /// <summary>
        /// Method use to convert a string in a EntitySet type.
        /// </summary>
        /// <param name="textureName">The name of the Entity texture.</param>
        /// <returns>The EntitySet corresponding to the texture name</returns>
        private static EntitySet GetSpriteSet(string _textureName)
        {
            // Only the first space-separated word is matched here.
            string[] _textureNameParts = _textureName.Split(' ');

            // Must accept the same names as GetEntityType and GetBehavior, or loading throws for a
            // name the others know.
            switch (_textureNameParts[0])
            {
                case "player":
                    return new SpriteSetPlayerSpawn();
                case "exit":
                    return new SpriteSetPlayerExit();
                case "arrow_0":
                case "arrow_1":
                    return new SpriteSetArrow();
                case "wheel_0":
                case "wheel_2":
                case "wheel_4":
                case "wheel_8":
                    return new SpriteSetWheel();
                case "bambooTrapDown_0":
                case "bambooTrapDown_2":
                    return new SpriteSetBambooTrapDown();
                case "ninjaSlash":
                    return new SpriteSetNinjaSlash();
                case "block_timed_0":
                case "block_timed_2":
                    return new SpriteSetBlockTimed();
                case "block_touched":
                    return new SpriteSetBlockTouched();
                case "door":
                    return new SpriteSetDoor();
                case "lever":
                    return new SpriteSetLever();
                case "torch":
                    return new SpriteSetTorch();
                default:
                    throw new NotSupportedException(String.Format("Unsupported SpriteSet '{0}'.", _textureNameParts[0]));
            }
        }

        /// <summary>
        /// Method use to convert a string in a EntityType.
        /// </summary>
        /// <param name="textureName">The name of the Entity texture.</param>
        /// <returns>The EntityType corresponding to the texture name</returns>
        private static EntityType GetEntityType(string _textureName)
        {
            // Only the first space-separated word is matched here.
            string[] _textureNameParts = _textureName.Split(' ');

            switch (_textureNameParts[0])
            {
                case "player":
                    return EntityType.PlayerStart;
                case "exit":
                    return EntityType.PlayerExit;
                case "arrow_0":
                case "arrow_1":
                    return EntityType.Enemy_Arrow;
                case "wheel_0":
                    return EntityType.Enemy_Wheel_static;
                case "wheel_2":
                case "wheel_4":
                case "wheel_8":
                    return EntityType.Enemy_Wheel;
                case "bambooTrapDown_0":
                case "bambooTrapDown_2":
                    return EntityType.Enemy_BambooTrap;
                case "ninjaSlash":
                    return EntityType.Enemy_Ninja_Slash;
                case "block_timed_0":
                case "block_timed_2":
                    return EntityType.BlockTimed;
                case "block_touched":
                    return EntityType.BlockTouched;
                case "door":
                    return EntityType.Door;
                case "lever":
                    return EntityType.Lever;
                case "torch":
                    return EntityType.Torch;
                default:
                    throw new NotSupportedException(String.Format("Unsupported entity type '{0}'.", _textureNameParts[0]));
            }
        }

        /// <summary>
        /// Method use to convert a string in a behavior.
        /// </summary>
        /// <param name="textureName">The name of the Entity texture.</param>
        /// <returns>The Bhvr corresponding to the texture name</returns>
        private static Bhvr GetBehavior(string _textureName)
        {
            // Only the first space-separated word is matched here.
            string[] _textureNameParts = _textureName.Split(' ');

            switch (_textureNameParts[0])
            {
                // Stand behavior
                case "player":
                case "exit":
                case "wheel_0":
                case "bambooTrapDown_0":
                case "bambooTrapDown_2":
                case "ninjaSlash":
                case "block_timed_0":
                case "block_timed_2":
                case "block_touched":
                case "door":
                case "lever":
                case "torch":
                    return new BhvrStand();
                // Fire behavior
                case "arrow_0":
                case "arrow_1":
                    return new BhvrStandFire();
                // Wheel Left Angled behavior
                case "wheel_2":
                    // Needs a second word; any second word not containing "left" moves right.
                    if (_textureNameParts[1].Contains("left"))
                        return new BhvrLineLeft2();
                    return new BhvrLineRight2();
                // Wheel Left Medium behavior
                case "wheel_4":
                    if (_textureNameParts[1].Contains("left"))
                        return new BhvrLineLeft4();
                    return new BhvrLineRight4();
                // Wheel Left Long behavior
                case "wheel_8":
                    if (_textureNameParts[1].Contains("left"))
                        return new BhvrLineLeft8();
                    return new BhvrLineRight8();
                // Other cases
                default:
                    throw new NotSupportedException(String.Format("Unsupported entity behavior '{0}'.", _textureNameParts[0]));
            }
        }

        /// <summary>
        /// Method use to convert a string in a entity direction.
        /// </summary>
        /// <param name="_textureName">The name of the Entity texture.</param>
        /// <returns>The FaceDirection corresponding to the texture name</returns>
        private static FaceDirection GetEntityDirection(string _textureName)
        {
            // A name without a second word throws IndexOutOfRangeException here, so every entity
            // texture name needs one, and only "left" or "right" is accepted.
            string[] _textureNameParts = _textureName.Split(' ');

            //Tests
            switch (_textureNameParts[1])
            {
                case "left":
                    return FaceDirection.Left;
                case "right":
                    return FaceDirection.Right;
                default:
                    throw new NotSupportedException(String.Format("Unsupported FaceDirection '{0}'.", _textureNameParts[1]));
            }
        }

        /// <summary>
        /// Read all the tile sets informations of the level
        /// </summary>
        /// <param name="xDoc">The level XDocument</param>
        /// <param name="TileSets">The Tile Sets where are stored all the informations</param>
        private static int ReadTileSets(XDocument xDoc, Dictionary<int, DataLevelBase.TileInTextureInfos> TileSets, int TileLayers)
        {
            // Test if this tileset is a new one (with external image)
            foreach (XElement childElement in xDoc.Descendants("tileset"))
            {
                // Only tilesets whose first child element carries a source, a single shared sheet,
                // are cut into a grid here. Tiles with their own images are handled by the loop
                // below.
                if (!childElement.IsEmpty && childElement.Descendants().First().Attribute("source") != null)
                {
                    // Counts sheet tilesets only; the caller receives this total.
                    TileLayers += 1;

                    //Now we store all the tiles informations in the dictionary Tilesets
                    //declare the value to parse
                    int firstId = childElement.GetIntFromAttribute("firstgid");
                    int nbOfTiles = childElement.GetIntFromAttribute("tilecount");
                    int nbOfTilesByRow = childElement.GetIntFromAttribute("columns");
                    string[] textureMaterialPath = childElement.Descendants("image").FirstOrDefault().Attributes("source").FirstOrDefault().Value.Split('/');
                    // The last path segment minus its last four characters, so "tiles/cave.png"
                    // gives "cave".
                    var textureMaterialName = textureMaterialPath[textureMaterialPath.Length - 1].Remove(textureMaterialPath[textureMaterialPath.Length - 1].Length - 4, 4);

                    // Gids firstgid to firstgid + tilecount - 1 map to a column and row in the
                    // sheet: firstgid 1 with 8 columns puts gid 11 at (2, 1). Add throws on a
                    // repeated gid, so tileset ranges must not overlap.
                    for (int i = firstId; i < nbOfTiles + firstId; i++)
                    {
                        // Create a new element and fill it with the position of the tile in the Level and the texture informations.
                        TileSets.Add(i, new DataLevelBase.TileInTextureInfos
                        {
                            PositionInTexture = new Point((i - firstId) % nbOfTilesByRow, (i - firstId) / nbOfTilesByRow),
                            IsFullTexture = false,
                            TextureMaterial = textureMaterialName
                        });
                    }
                }

                //Test if this tileset is a new one (with LEVELBASE image). Tiles of a sheet tileset
                //have no image of their own and are already in the grid above.
                foreach (XElement localTileSet in childElement.Descendants("tile").Where(_tile => _tile.Element("image") != null))
                {
                    //Take all the informations of the tiles
                    int tileId = localTileSet.GetIntFromAttribute("id") + localTileSet.Parent.GetIntFromAttribute("firstgid");
                    // Tile ids are local to their tileset; adding the parent firstgid makes them
                    // global, so id 3 under firstgid 65 becomes gid 68.
                    string[] textureMaterialPath = localTileSet.Descendants("image").FirstOrDefault().Attributes("source").FirstOrDefault().Value.Split('/');
                    var textureMaterialName = textureMaterialPath[textureMaterialPath.Length - 1].Remove(textureMaterialPath[textureMaterialPath.Length - 1].Length - 4, 4);

                    // Store all the tiles in the dictionnary for easy research thanks to the texture name.
                    TileSets.Add(tileId, new DataLevelBase.TileInTextureInfos
                    {
                        //Create a new element and fill it with the position of the tile in the Level and the texture informations.
                        PositionInTexture = Point.Zero,
                        IsFullTexture = true,
                        TextureMaterial = textureMaterialName
                    });
                }
            }

            return TileLayers;
        }
    }
}
