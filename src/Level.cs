/*
 * Builds one playable map from the data TiledMapManager returns for a level index: typed entity
 * objects, drawing layers and a grid of collision tiles, then runs their per-frame update and
 * draw. Tiles, layers and the start, exit, door, lever and torch records are static, so
 * constructing a new Level replaces them for every caller, including GameManager's bullet
 * collisions. Entities are split into decorative animations and everything that can touch players,
 * and each gets its list index as its ID, which the static Set methods store and StartNewLife,
 * ResetCameraToStart and TriggerDoor read back. Reaching the exit or losing a life goes through
 * ExitLevel and StartNewLife.
 */
using Ninja_Desktop.Helpers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace Ninja_Desktop
{
    /// <summary>
    /// One 16x16 cell of the collision grid; Mask holds the numeric TileType it was built from.
    /// </summary>
    public struct Tile
    {
        #region Fields
        /// <summary>
        /// LoadTile stores the tile type's integer value here.
        /// </summary>
        public int Mask;
        public static readonly Vector2 Size = new Vector2(16, 16);
        /// <summary>
        /// LoadTile always leaves this null; the visible tiles are drawn by the layers.
        /// </summary>
        public Texture2D Texture;
        public TileCollision Collision;
        public const int Width = 16;
        public const int Height = 16;
        #endregion

        #region Constructors
        public Tile(int mask, Texture2D texture, TileCollision collision)
        { Mask = mask; Texture = texture; Collision = collision; }

        #endregion
    }

    /// <summary>
    /// An instance holds the entity lists and the level timer, but the grid and the registration
    /// records are static and shared with every other Level object.
    /// </summary>
    public class Level
    {
        #region Fields

        /// <summary>
        /// Indexed [x, y]; Width and Height read its two dimensions.
        /// </summary>
        public static Tile[,] Tiles;
        /// <summary>
        /// Layers with index up to this value are drawn beneath entities and players; the rest are
        /// drawn above them.
        /// </summary>
        private int entityLayer = 2;

        private static Layer[] layers;
        /// <summary>
        /// Decorative animation entities, kept apart so that player contact and bullet checks
        /// ignore them.
        /// </summary>
        private List<Entity_Enemy> EntitiesAnimations = new List<Entity_Enemy>();
        /// <summary>
        /// Entities that update and can touch players. An entity's index in this list is the ID it
        /// was built with, which the start, exit, door and lever records refer to.
        /// </summary>
        public List<Entity_Enemy> Entities = new List<Entity_Enemy>();

        /// <summary>
        /// Once set, Update only moves the players and stops the level timer.
        /// </summary>
        public bool ReachedExit;
        /// <summary>
        /// Time spent in the current attempt, paused while Frozen and restarted by StartNewLife.
        /// </summary>
        public TimeSpan TimeLapsed;

        /// <summary>
        /// Index into Entities of the player start, -1 while none is registered.
        /// </summary>
        private static int startEntityID = -1;
        private static int exitEntityID = -1;
        /// <summary>
        /// Door and lever IDs are paired by slot: the lever in slot i opens the door in slot i, so
        /// both must be registered in matching order.
        /// </summary>
        private static int[] doorsEntitiesID = new[] { -1, -1, -1, -1, -1 };
        private static int[] leversEntitiesID = new[] { -1, -1, -1, -1, -1 };
        /// <summary>
        /// Torches still standing; torchesCountMAX is the number registered when the level was
        /// built.
        /// </summary>
        private static int torchesCount = 0;
        private static int torchesCountMAX = 0;

        #endregion

        #region Constructors
        /// <summary>
        /// The timer is cleared before the level is built, so loading time starts at zero.
        /// </summary>
        public Level(int _levelIndex)
        {
            TimeLapsed = TimeSpan.Zero;

            InitLevel(_levelIndex);
        }
        #endregion

        #region Public Methods


        /// <summary>
        /// Static records are cleared before any entity is built, so anything registered while
        /// entities are created lands in fresh state rather than the previous level's.
        /// </summary>
        private void InitLevel(int _levelIndex)
        {
            startEntityID = -1;
            exitEntityID = -1;
            doorsEntitiesID = new[] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, };
            leversEntitiesID = new[] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, };
            torchesCount = 0;
            torchesCountMAX = 0;

            DataLevelBase dataLevel = TiledMapManager.LoadLevel(_levelIndex);

            // Each entity description becomes a concrete object; an unknown type stops loading
            // with an exception.
            for (int i = 0; i < dataLevel.EntitiesInfos.Length; i++)
            {
                switch (dataLevel.EntitiesInfos[i].Type)
                {
                    case EntityType.Animation:
                        // Animations get their index in EntitiesAnimations, not in Entities.
                        EntitiesAnimations.Add(new Entity_Animation(dataLevel.EntitiesInfos[i].Position, dataLevel.EntitiesInfos[i].PosOffset, dataLevel.EntitiesInfos[i].SpriteSet, dataLevel.EntitiesInfos[i].Behavior, dataLevel.EntitiesInfos[i].Direction, dataLevel.EntitiesInfos[i].FollowCamera, dataLevel.EntitiesInfos[i].WaitTime, dataLevel.EntitiesInfos[i].Difficulty, dataLevel.EntitiesInfos[i].Life, dataLevel.EntitiesInfos[i].Speed, dataLevel.EntitiesInfos[i].Damages, dataLevel.EntitiesInfos[i].Points, dataLevel.EntitiesInfos[i].Bonus, dataLevel.EntitiesInfos[i].IsInvincible, EntitiesAnimations.Count));
                        break;
                    case EntityType.Enemy_Arrow:
                        Entities.Add(new Entity_Enemy_Arrow(dataLevel.EntitiesInfos[i].Position, dataLevel.EntitiesInfos[i].PosOffset, dataLevel.EntitiesInfos[i].SpriteSet, dataLevel.EntitiesInfos[i].Behavior, dataLevel.EntitiesInfos[i].Direction, dataLevel.EntitiesInfos[i].FollowCamera, dataLevel.EntitiesInfos[i].WaitTime, dataLevel.EntitiesInfos[i].Difficulty, dataLevel.EntitiesInfos[i].Life, dataLevel.EntitiesInfos[i].Speed, dataLevel.EntitiesInfos[i].Damages, dataLevel.EntitiesInfos[i].Points, dataLevel.EntitiesInfos[i].Bonus, dataLevel.EntitiesInfos[i].IsInvincible, Entities.Count));
                        break;
                    case EntityType.Enemy_BambooTrap:
                        Entities.Add(new Entity_Enemy_Bamboo_Trap(dataLevel.EntitiesInfos[i].Position, dataLevel.EntitiesInfos[i].PosOffset, dataLevel.EntitiesInfos[i].SpriteSet, dataLevel.EntitiesInfos[i].Behavior, dataLevel.EntitiesInfos[i].Direction, dataLevel.EntitiesInfos[i].FollowCamera, dataLevel.EntitiesInfos[i].WaitTime, dataLevel.EntitiesInfos[i].Difficulty, dataLevel.EntitiesInfos[i].Life, dataLevel.EntitiesInfos[i].Speed, dataLevel.EntitiesInfos[i].Damages, dataLevel.EntitiesInfos[i].Points, dataLevel.EntitiesInfos[i].Bonus, dataLevel.EntitiesInfos[i].IsInvincible, Entities.Count));
                        break;
                    case EntityType.Enemy_Ninja_Slash:
                        Entities.Add(new Entity_Enemy_Ninja_Slash(dataLevel.EntitiesInfos[i].Position, dataLevel.EntitiesInfos[i].PosOffset, dataLevel.EntitiesInfos[i].SpriteSet, dataLevel.EntitiesInfos[i].Behavior, dataLevel.EntitiesInfos[i].Direction, dataLevel.EntitiesInfos[i].FollowCamera, dataLevel.EntitiesInfos[i].WaitTime, dataLevel.EntitiesInfos[i].Difficulty, dataLevel.EntitiesInfos[i].Life, dataLevel.EntitiesInfos[i].Speed, dataLevel.EntitiesInfos[i].Damages, dataLevel.EntitiesInfos[i].Points, dataLevel.EntitiesInfos[i].Bonus, dataLevel.EntitiesInfos[i].IsInvincible, Entities.Count));
                        break;
                    case EntityType.Enemy_Wheel:
                        Entities.Add(new Entity_Enemy_Wheel(dataLevel.EntitiesInfos[i].Position, dataLevel.EntitiesInfos[i].PosOffset, dataLevel.EntitiesInfos[i].SpriteSet, dataLevel.EntitiesInfos[i].Behavior, dataLevel.EntitiesInfos[i].Direction, dataLevel.EntitiesInfos[i].FollowCamera, dataLevel.EntitiesInfos[i].WaitTime, dataLevel.EntitiesInfos[i].Difficulty, dataLevel.EntitiesInfos[i].Life, dataLevel.EntitiesInfos[i].Speed, dataLevel.EntitiesInfos[i].Damages, dataLevel.EntitiesInfos[i].Points, dataLevel.EntitiesInfos[i].Bonus, dataLevel.EntitiesInfos[i].IsInvincible, Entities.Count));
                        break;
                    case EntityType.Enemy_Wheel_static:
                        Entities.Add(new Entity_Enemy_Wheel_Static(dataLevel.EntitiesInfos[i].Position, dataLevel.EntitiesInfos[i].PosOffset, dataLevel.EntitiesInfos[i].SpriteSet, dataLevel.EntitiesInfos[i].Behavior, dataLevel.EntitiesInfos[i].Direction, dataLevel.EntitiesInfos[i].FollowCamera, dataLevel.EntitiesInfos[i].WaitTime, dataLevel.EntitiesInfos[i].Difficulty, dataLevel.EntitiesInfos[i].Life, dataLevel.EntitiesInfos[i].Speed, dataLevel.EntitiesInfos[i].Damages, dataLevel.EntitiesInfos[i].Points, dataLevel.EntitiesInfos[i].Bonus, dataLevel.EntitiesInfos[i].IsInvincible, Entities.Count));
                        break;
                    case EntityType.PlayerStart:
                        Entities.Add(new Entity_PlayerStart(dataLevel.EntitiesInfos[i].Position, dataLevel.EntitiesInfos[i].Direction, dataLevel.EntitiesInfos[i].SpriteSet, Entities.Count));
                        break;
                    case EntityType.PlayerExit:
                        Entities.Add(new Entity_PlayerExit(dataLevel.EntitiesInfos[i].Position, dataLevel.EntitiesInfos[i].SpriteSet, Entities.Count));
                        break;
                    case EntityType.BlockTimed:
                        Entities.Add(new Entity_BlockTimed(dataLevel.EntitiesInfos[i].Position, dataLevel.EntitiesInfos[i].SpriteSet, dataLevel.EntitiesInfos[i].WaitTime, Entities.Count));
                        break;
                    case EntityType.BlockTouched:
                        Entities.Add(new Entity_BlockTouched(dataLevel.EntitiesInfos[i].Position, dataLevel.EntitiesInfos[i].SpriteSet, Entities.Count));
                        break;
                    case EntityType.Door:
                        Entities.Add(new Entity_Door(dataLevel.EntitiesInfos[i].Position, dataLevel.EntitiesInfos[i].SpriteSet, Entities.Count));
                        break;
                    case EntityType.Lever:
                        Entities.Add(new Entity_Lever(dataLevel.EntitiesInfos[i].Position, dataLevel.EntitiesInfos[i].SpriteSet, Entities.Count));
                        break;
                    case EntityType.Torch:
                        // Torches are added without an ID argument.
                        Entities.Add(new Entity_Torch(dataLevel.EntitiesInfos[i].Position, dataLevel.EntitiesInfos[i].SpriteSet));
                        break;
                    default:
                        throw new NotSupportedException(string.Format("Unsupported entity type '{0}'.", dataLevel.EntitiesInfos[i].Type.ToString()));
                }
            }


            // Layers are rebuilt from scratch, and entityLayer is set from the same data right
            // after.
            layers = new Layer[dataLevel.LayersInfos.Length];
            for (int i = 0; i < dataLevel.LayersInfos.Length; i++)
            {
                layers[i] = new Layer(dataLevel.LayersInfos[i]);
            }
            entityLayer = dataLevel.LayersEnt;

            // The grid is as wide as LevelWidth and as tall as the number of collision rows; Width
            // and Height below read these new dimensions back.
            Tiles = new Tile[dataLevel.LevelWidth, dataLevel.CollisionTiles.Count];
            for (int y = 0; y < Height; ++y)
                for (int x = 0; x < Width; ++x)
                {
                    // Each collision character is a digit shifted down by one, so '1' gives tile
                    // type 0 and '2' gives 1; a non-digit makes GetNumericValue return -1, which
                    // becomes -2.
                    var tileType = (int)Char.GetNumericValue(dataLevel.CollisionTiles[y][x]) - 1;
                    Tiles[x, y] = LoadTile(tileType, x, y);
                }
            // Runs after the entities are built, so a registered start position is available.
            ResetCameraToStart();
        }

        /// <summary>
        /// Places the camera on the registered start entity, or at the world origin when none was
        /// registered.
        /// </summary>
        public void ResetCameraToStart()
        {
            if (startEntityID != -1)
                Camera.Reset(Entities[startEntityID].Position);
            else
                Camera.Reset(Vector2.Zero);
        }

        /// <summary>
        /// Maps a tile type number to a Tile with its collision mode. Unknown numbers throw, and
        /// the message includes the grid position.
        /// </summary>
        public Tile LoadTile(int _tileType, int _x, int _y)
        {
            switch (_tileType)
            {
                case (int)TileType.Passable:
                    return new Tile((int)TileType.Passable, null, TileCollision.Passable);
                case (int)TileType.Impassable:
                    return new Tile((int)TileType.Impassable, null, TileCollision.Impassable);
                case (int)TileType.Hangable:
                    return new Tile((int)TileType.Hangable, null, TileCollision.Hangable);
                case (int)TileType.Trap:
                    return new Tile((int)TileType.Trap, null, TileCollision.Hurt);
                default:
                    throw new NotSupportedException(string.Format("Unsupported tile type character '{0}' at position {1}, {2}.",
                                                                  _tileType, _x, _y));
            }
        }

        public static void SetStartPoint(int _pointID)
        {
            startEntityID = _pointID;
        }
        public static void SetExitPoint(int _pointID)
        {
            exitEntityID = _pointID;
        }
        /// <summary>
        /// Stores the door ID in the first free slot and throws when every slot is taken.
        /// </summary>
        public static void SetDoor(int _doorID)
        {
            for (int i = 0; i < doorsEntitiesID.Length; i++)
            {
                if (doorsEntitiesID[i] == -1)
                {
                    doorsEntitiesID[i] = _doorID;
                    return;
                }
                else if (i == doorsEntitiesID.Length - 1)
                {
                    throw new NotSupportedException("Level can't have more than 5 doors!");
                }
            }
        }
        /// <summary>
        /// Same slot rule as SetDoor; the parameter carries a lever ID.
        /// </summary>
        public static void SetLever(int _doorID)
        {
            for (int i = 0; i < leversEntitiesID.Length; i++)
            {
                if (leversEntitiesID[i] == -1)
                {
                    leversEntitiesID[i] = _doorID;
                    return;
                }
                else if (i == leversEntitiesID.Length - 1)
                {
                    throw new NotSupportedException("Level can't have more than 5 levers!");
                }
            }
        }
        /// <summary>
        /// Both counters rise together, so the maximum tracks every torch registered.
        /// </summary>
        public static void AddOneTorch()
        {
            torchesCount++;
            torchesCountMAX = torchesCount;
        }


        /// <summary>
        /// Converts a pixel rectangle to the range of tiles it covers and reports whether any of
        /// them blocks. Right and Bottom are exclusive, hence the ceiling minus one: bounds from x
        /// 10 to 30 give tiles 0 to 1 (30 / 16 = 1.875, ceil 2, minus 1), while x 10 to 32 also
        /// stops at tile 1.
        /// </summary>
        public bool CheckForWorldCollisions(Rectangle _bounds)
        {

            // Floor keeps negative coordinates correct: -5 / 16 gives -1, a tile outside the
            // level.
            int leftTileX = (int)Math.Floor((float)_bounds.Left / Tile.Width);
            int rightTileX = (int)Math.Ceiling(((float)_bounds.Right / Tile.Width)) - 1;
            int topTileY = (int)Math.Floor((float)_bounds.Top / Tile.Height);
            int bottomTileY = (int)Math.Ceiling(((float)_bounds.Bottom / Tile.Height)) - 1;

            bool collide = false;
            for (int y = topTileY; y <= bottomTileY; y++)
            {
                for (int x = leftTileX; x <= rightTileX; x++)
                {
                    TileCollision collision = Level.GetCollision(x, y);
                    // Impassable and Hurt tiles block, so tiles outside the level count as hits
                    // too: past the sides they are Impassable, above or below they are Hurt.
                    if (collision != TileCollision.Passable && collision != TileCollision.Hangable)
                    {
                        collide = true;
                        break;
                    }
                }

                if (collide)
                    break;
            }
            return collide;
        }

        /// <summary>
        /// Gets the collision mode of the tile at a particular location.
        /// </summary>
        public static TileCollision GetCollision(int _x, int _y)
        {
            // Prevent escaping past the level ends.
            if (_x < 0 || _x >= Width)
                return TileCollision.Impassable;

            // Allow jumping past the level top and falling off the bottom.
            if (_y < 0 || _y >= Height)
                return TileCollision.Hurt;

            // Inside the grid the tile's own collision mode is returned.
            return Tiles[_x, _y].Collision;
        }

        /// <summary>
        /// Pixel rectangle of tile (x, y); for example, tile (2, 3) covers 32, 48 to 48, 64.
        /// </summary>
        public static Rectangle GetBounds(int _x, int _y)
        {
            return new Rectangle(_x * Tile.Width, _y * Tile.Height, Tile.Width, Tile.Height);
        }

        public static int Width
        {
            get { return Tiles.GetLength(0); }
        }

        public static int Height
        {
            get { return Tiles.GetLength(1); }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Updates all objects in the world, performs collision between them,
        /// and handles the time limit with scoring.
        /// </summary>
        public void Update(GameTime _gameTime)
        {
            // The camera keeps scrolling even after the exit is reached.
            Camera.ScrollCamera((float)_gameTime.ElapsedGameTime.TotalSeconds);

            // After the exit only the players keep updating; entities, animations and the timer
            // stop.
            if (ReachedExit)
            {
                for (int i = 0; i < GameManager.Players.Length; i++)
                {
                    GameManager.Players[i].Update(_gameTime);
                }
            }
            else
            {
                // The attempt timer does not count the Frozen pause.
                if (GameManager.GetGameState != GameManager.GState.Frozen)
                    TimeLapsed += _gameTime.ElapsedGameTime;

                // Players and entities move only in gameplay states, while animations update
                // whenever the level updates.
                if (GameManager.GetGameState >= GameManager.GState.Pause)
                {
                    for (int i = 0; i < GameManager.Players.Length; i++)
                    {
                        GameManager.Players[i].Update(_gameTime);
                    }
                    UpdateEntities(_gameTime);
                }
                UpdateEntitiesAnimations(_gameTime);
            }
        }

        /// <summary>
        /// Puts the level back to its starting condition for a new life: torch count restored,
        /// every entity defaulted, all bullets cleared.
        /// </summary>
        void DefaultEntities()
        {
            torchesCount = torchesCountMAX;
            for (int i = 0; i < EntitiesAnimations.Count; i++) { EntitiesAnimations[i].Default(); }
            for (int i = 0; i < Entities.Count; i++) { Entities[i].Default(); }
            GameManager.ResetBulletsAndImpacts();
        }

        /// <summary>
        /// Active entities update and then check contact with players; inactive ones that have
        /// never lived are woken when any edge midpoint enters the expanded camera area. This
        /// method does not switch an entity off again.
        /// </summary>
        private void UpdateEntities(GameTime _gameTime)
        {
            Rectangle expanded = Camera.GetExpandedBounds();
            for (int i = 0; i < Entities.Count; i++)
            {
                if (Entities[i].IsActive)
                {
                    Entities[i].Update(_gameTime);

                    for (int player = 0; player < GameManager.Players.Length; player++)
                    {
                        // Only entity types at or after PlayerExit in the EntityType order take
                        // part in player contact.
                        if (GameManager.Players[player].IsActive && GameManager.Players[player].IsAlive && Entities[i].Type >= EntityType.PlayerExit)
                        {

                            if (Entities[i].Type == EntityType.PlayerExit)
                            {
                                // The exit fires only when the player's centre point lies inside
                                // the exit box, not on any overlap.
                                if (Entities[i].BoundingRectangle.Contains(GameManager.Players[player].BoundingRectangle.Center))
                                {
                                    ExitLevel(Entities[i].BoundingRectangle.Center);
                                }
                            }
                            else
                            {
                                if (Entities[i].BoundingRectangle.Intersects(GameManager.Players[player].BoundingRectangle))
                                {
                                    // A dead entity stops the player loop for this frame without
                                    // harming anyone.
                                    if (!Entities[i].IsAlive)
                                        break;

                                    // The touched player is killed, and an entity with 60 life or
                                    // less also takes 20 damage. break means only one player per
                                    // entity can be hit per frame.
                                    PlayerKilled(player, true);
                                    if (Entities[i].Life <= 60) Entities[i].Hurt(20);
                                    break;
                                }
                            }

                        }
                    }

                }
                else if (!Entities[i].HasLived)
                {
                    if (expanded.Contains(Entities[i].BoundingRectangle.GetBottomCenter()) || expanded.Contains(Entities[i].BoundingRectangle.GetTopCenter())
                        || expanded.Contains(Entities[i].BoundingRectangle.GetLeftCenter()) || expanded.Contains(Entities[i].BoundingRectangle.GetRightCenter()))
                        Entities[i].TurnOn();
                }
            }
        }

        /// <summary>
        /// Animations wake like entities, but an animation that has lived and may not leave the
        /// screen is switched off once all four edge midpoints are outside the expanded area. The
        /// else branch only wakes animations whose HasLived is false.
        /// </summary>
        private void UpdateEntitiesAnimations(GameTime _gameTime)
        {
            Rectangle expanded = Camera.GetExpandedBounds();
            for (int i = 0; i < EntitiesAnimations.Count; i++)
            {
                if (EntitiesAnimations[i].IsActive)
                {
                    EntitiesAnimations[i].Update(_gameTime);

                    if ((EntitiesAnimations[i].HasLived && !EntitiesAnimations[i].CanOutBounds))
                    {
                        if (!expanded.Contains(EntitiesAnimations[i].BoundingRectangle.GetBottomCenter()) && !expanded.Contains(EntitiesAnimations[i].BoundingRectangle.GetTopCenter())
                            && !expanded.Contains(EntitiesAnimations[i].BoundingRectangle.GetLeftCenter()) && !expanded.Contains(EntitiesAnimations[i].BoundingRectangle.GetRightCenter()))
                        {
                            EntitiesAnimations[i].TurnOff();
                        }
                    }
                }
                else if (!EntitiesAnimations[i].HasLived)
                {
                    if (expanded.Contains(EntitiesAnimations[i].BoundingRectangle.GetBottomCenter()) || expanded.Contains(EntitiesAnimations[i].BoundingRectangle.GetTopCenter())
                        || expanded.Contains(EntitiesAnimations[i].BoundingRectangle.GetLeftCenter()) || expanded.Contains(EntitiesAnimations[i].BoundingRectangle.GetRightCenter()))
                        EntitiesAnimations[i].TurnOn();
                }
            }
        }

        /// <summary>
        /// Sends every player toward the exit point, stops the music, freezes the level through
        /// ReachedExit, then records and saves the score.
        /// </summary>
        public void ExitLevel(Point _pos)
        {
            for (int i = 0; i < GameManager.Players.Length; i++)
            {
                GameManager.Players[i].Exit(_pos);
            }
            AudioManager.StopMusic();
            ReachedExit = true;

            // Score slot 1 is training and slot 0 is everything else. Percent is the share of
            // torches removed. Example: 3 of 4 left gives 100 - 75 = 25; a room without torches
            // gives 100. Lives are taken from player 0 only.
            SaveManager.SetScore(GameManager.GetGameState == GameManager.GState.GameTraining ? 1 : 0, GameManager.LevelIndex, new ScoreEntry { Time = TimeLapsed.TotalSeconds, Percent = torchesCountMAX == 0 ? 100 : 100 - (int)(100f * torchesCount / torchesCountMAX), Life = GameManager.Players[0].Lives });
            SaveManager.Save();
        }
        /// <summary>
        /// Forwards the death to the player object.
        /// </summary>
        private void PlayerKilled(int _playerID, bool _killedByEnemy)
        {
            GameManager.Players[_playerID].KilledBy(_killedByEnemy);
        }

        /// <summary>
        /// Forced starts place the player at the start entity without the penalty flag and reset
        /// the level. Otherwise only a dead player is handled: one life is added before Reset is
        /// called with true, then the level resets and the game freezes for FrozenTimer seconds.
        /// Both paths need a registered start point, because with -1 the Entities index is out of
        /// range.
        /// </summary>
        public void StartNewLife(int _index, bool _forced)
        {
            TimeLapsed = TimeSpan.Zero;
            if (_forced)
            {
                GameManager.Players[_index].Reset(Entities[startEntityID].Position.ToPoint(), Entities[startEntityID].Direction, false);

                ResetCameraToStart();
                DefaultEntities();
            }
            else
            {
                if (!GameManager.Players[_index].IsAlive)
                {
                    GameManager.Players[_index].Lives++;
                    GameManager.Players[_index].Reset(Entities[startEntityID].Position.ToPoint(), Entities[startEntityID].Direction, true);

                    ResetCameraToStart();
                    DefaultEntities();

                    // Skipped when already frozen, because SetGameState stores the current state
                    // as the last one; re-entering Frozen would make the unfreeze return to
                    // Frozen.
                    if (GameManager.GetGameState != GameManager.GState.Frozen)
                        GameManager.SetGameState = GameManager.GState.Frozen;
                    // Restarting the state timer gives the new freeze its full duration.
                    GameManager.StateTimer = 0;
                }
            }
        }

        /// <summary>
        /// Finds the lever's slot and deals 666 damage to the door in the same slot. A lever ID
        /// found in no slot throws once the search reaches the last slot.
        /// </summary>
        public void TriggerDoor(int _leverID)
        {

            for (int i = 0; i < leversEntitiesID.Length; i++)
            {
                if (leversEntitiesID[i] == _leverID)
                {
                    Entities[doorsEntitiesID[i]].Hurt(666);
                    return;
                }
                else if (i == leversEntitiesID.Length - 1)
                {
                    throw new NotSupportedException("Level don't have this lever!");
                }
            }
        }
        /// <summary>
        /// Only the current count falls; the maximum stays, and ExitLevel uses the difference as
        /// the percent removed.
        /// </summary>
        public static void RemoveOneTorch() { torchesCount--; }
        /// <summary>
        /// X is the torches remaining and Y the total registered.
        /// </summary>
        public static Point GetTorchesCounts() { return new Point(torchesCount, torchesCountMAX); }


        /// <summary>
        /// Draw everything in the level.
        /// </summary>
        public void Draw(GameTime _gameTime)
        {
            // Back layers up to entityLayer come first; for example, with five layers and
            // entityLayer 2, layers 0 to 2 are drawn here and 3 to 4 after the players.
            for (int l = 0; l <= entityLayer; l++)
                layers[l].Draw();

            for (int i = 0; i < EntitiesAnimations.Count; i++)
            {
                if (EntitiesAnimations[i].IsActive)
                {
                    EntitiesAnimations[i].Draw(_gameTime);
                }
            }
            for (int i = 0; i < Entities.Count; i++)
            {
                if (Entities[i].IsActive)
                {
                    Entities[i].Draw(_gameTime);
                }
            }
            // Players are drawn whether or not they are active, after every entity, so they appear
            // in front of them.
            for (int i = 0; i < GameManager.Players.Length; i++)
            {
                GameManager.Players[i].Draw(_gameTime);
            }
            for (int l = entityLayer + 1; l < layers.Length; l++)
                layers[l].Draw();
        }

        private void DrawTiles()
        {
        }
        #endregion

    }
}
