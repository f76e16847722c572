/*
 * Static hub that owns the global game state, a fixed pool of bullets paired with impact sprites,
 * the player array and the current Level, and drives them every frame. Init must run first: it
 * builds the pools, loads level 0 through ReloadCurrentLevel, creates the players, then loads
 * saved settings and applies the resolution. Update advances timers and, only in gameplay states,
 * the level, the bullets and the high score, while Draw decides whether menus or the level come
 * first. State changes go through SetGameState, which remembers the previous state so the Frozen
 * pause can return to it after FrozenTimer seconds.
 */
using Ninja_Desktop.Helpers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace Ninja_Desktop
{
    public static class GameManager
    {
        #region Declarations
        static NinjaGame game;

        /// <summary>
        /// LastGameState is written by every SetGameState assignment and is what the Frozen state
        /// returns to once its timer runs out.
        /// </summary>
        static GState GameState = GState.Logo, LastGameState;
        public static float StateTimer;
        /// <summary>
        /// Number of seconds the Frozen state lasts before Update restores the previous state.
        /// </summary>
        public static float FrozenTimer { get; private set; } = 1f;
        /// <summary>
        /// The fixed seed gives the same random sequence on every run, so random target choices
        /// repeat from one session to the next.
        /// </summary>
        public static Random Randomizer = new Random(6);

        /// <summary>
        /// Level indices run from 0 to numberOfLevels - 1; LoadNextLevel wraps back to 0 after the
        /// last one.
        /// </summary>
        public static Level Level; const int numberOfLevels = 31;
        public static Entity_Player[] Players;

        /// <summary>
        /// Size of both pools below; slot i of Bullets always pairs with slot i of spriteImpacts.
        /// </summary>
        const int MAXBULLETS = 256;
        public static Entity_Bullet[] Bullets;
        private static SpriteAnimated[] spriteImpacts;

        /// <summary>
        /// Gameplay states are numbered from 51 up so that range tests can be used: Draw treats
        /// anything at or above Pause as "level visible", and Update only simulates at Briefing
        /// (52) or above, which excludes Pause.
        /// </summary>
        public enum GState { Logo, PressStart, MainMenu, Play, LevelSelect, Options, EndGame, Pause = 51, Briefing = 52, GameArcade = 55, GameTraining = 56, Frozen = 57 }
        public static GState GetGameState { get { return GameState; } }
        /// <summary>
        /// Write-only setter that records the outgoing state before switching, so assigning the
        /// current state again makes LastGameState equal to it.
        /// </summary>
        public static GState SetGameState { set { LastGameState = GameState; GameState = value; } }
        public static GState GetLastGameState { get { return LastGameState; } }

        public static bool GamePaused { get { return GameState == GState.Pause; } }
        static int levelIndex = 0;

        public static int countP1Deaths, countP2Deaths, countMonsters, countSecrets, HiScore = 50000;

        /// <summary>
        /// Play time summed over the levels finished in a row; LoadNextLevel adds each level's
        /// TimeLapsed and clears it on return to level 0.
        /// </summary>
        public static TimeSpan TimerTotal = TimeSpan.Zero;

        #endregion

        #region Declarations
        public enum FadeWays { In, Out }
        static Color flashColor;
        static float flashTimer, flashTotal;

        static Color fadeColor;
        static float fadeTimer, fadeTotal;
        static FadeWays fadeWay = FadeWays.Out;
        #endregion


        public static int LevelIndex { get { return levelIndex; } }
        //=================================================================================================================================
        public static void Init(NinjaGame _game)
        {
            // Every bullet and impact object is allocated once here and reused afterwards, so
            // firing never allocates.
            game = _game;

            Bullets = new Entity_Bullet[MAXBULLETS];
            spriteImpacts = new SpriteAnimated[MAXBULLETS];
            for (int i = 0; i < MAXBULLETS; i++)
            {
                Bullets[i] = new Entity_Bullet();
                spriteImpacts[i] = new SpriteAnimated();
            }

            // Setting index 0 and then reloading loads level 0: ReloadCurrentLevel steps back to
            // -1 and LoadNextLevel steps forward to 0. Players is still null at this point, so
            // LoadNextLevel skips its per-player start.
            SetCurrentLevelIndex(0);
            ReloadCurrentLevel(true);

            Players = new Entity_Player[1];
            for (int i = 0; i < Players.Length; i++)
            {
                Players[i] = new Entity_Player(i, new Point(96, 174));
            }

            // Copying the state into LastGameState right after the switch means both read Logo, so
            // no stale previous state is left over.
            SetGameState = GState.Logo;
            LastGameState = GameState;

            SaveManager.Load();
            RenderingManager.ApplyChanges(SaveManager.Data.Resolution, 2);
        }
        public static void Update(GameTime _gameTime)
        {
            // Seconds since the last frame, used to run down the state, flash and fade timers.
            float deltaTime = (float)_gameTime.ElapsedGameTime.TotalSeconds;
            StateTimer += deltaTime;
            if (flashTimer > 0) flashTimer -= deltaTime;
            if (fadeTimer > 0) fadeTimer -= deltaTime;

            // Covers Briefing, GameArcade, GameTraining and Frozen; Pause (51) and the menu states
            // leave the level, bullets and scores untouched.
            if (GameState >= GState.Briefing)
            {
                // Once the freeze has lasted FrozenTimer seconds the previous state is restored;
                // that assignment in turn records Frozen as the last state.
                if (GetGameState == GState.Frozen)
                    if (StateTimer >= FrozenTimer) SetGameState = GetLastGameState;
                Level.Update(_gameTime);

                UpdateBullets(_gameTime);

                for (int i = 0; i < Players.Length; i++)
                {
                    // The high score follows the best player score live, every frame.
                    if (Players[i].Score > HiScore) HiScore = Players[i].Score;

                }
            }
        }
        /// <summary>
        /// Moves every live bullet, removes it on a wall or once it leaves the expanded camera
        /// area, and otherwise tests it against targets chosen by its owner.
        /// </summary>
        private static void UpdateBullets(GameTime _gameTime)
        {
            for (int i = 0; i < MAXBULLETS; i++)
            {
                if (Bullets[i].IsAlive)
                {
                    Bullets[i].Update(_gameTime);
                    bool isOffBounds = !Camera.GetExpandedBounds().Contains(Bullets[i].Position);
                    if (Level.CheckForWorldCollisions(Bullets[i].GetWorldBoundingBox()) || isOffBounds)
                    {
                        Bullets[i].IsAlive = false;
                        // Bullets that only left the screen vanish without an impact animation or
                        // sound; wall hits play both. A wall hit also kills invincible bullets,
                        // because IsAlive is cleared directly instead of through KillBullet.
                        if (!isOffBounds)
                        {
                            spriteImpacts[i].PlayAnimation(Bullets[i].AnimImpact, RenderingManager.GameSheets[Bullets[i].SheetID], true, Bullets[i].Position, Bullets[i].GetSpriteEffects());
                            AudioManager.Play(AudioManager.Sounds.Sound_Kunai);
                        }
                    }
                    else
                    {
                        // OwnerID -1 marks a bullet that hurts players; any other owner hurts
                        // level entities instead.
                        if (Bullets[i].OwnerID == -1)
                        {
                            for (int player = 0; player < Players.Length; player++)
                            {
                                // Only players inside the strict camera bounds can be hit, and
                                // break stops at the first player hit.
                                if (Players[player].IsActive && Players[player].IsAlive && Camera.GetStrictBounds().Contains(Players[player].Position))
                                {
                                    if (Bullets[i].GetWorldBoundingBox().Intersects(Players[player].BoundingRectangle))
                                    {
                                        KillBullet(i);
                                        Players[player].KilledBy(true);
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            for (int ent = 0; ent < Level.Entities.Count; ent++)
                            {
                                // Entities whose box neither lies inside nor touches the expanded
                                // camera bounds are skipped.
                                if (!Camera.GetExpandedBounds().Contains(Level.Entities[ent].BoundingRectangle) && !Camera.GetExpandedBounds().Intersects(Level.Entities[ent].BoundingRectangle)) continue;

                                // Animation entities are decoration and never stop bullets. The
                                // loop keeps running after a hit, so an invincible bullet can
                                // touch several entities in one frame.
                                if (Level.Entities[ent].IsAlive && Level.Entities[ent].IsActive && Level.Entities[ent].Type != EntityType.Animation)
                                {
                                    if (Bullets[i].GetWorldBoundingBox().Intersects(Level.Entities[ent].BoundingRectangle))
                                    {
                                        KillBullet(i);
                                    }
                                }
                            }
                        }
                    }
                }

            }
        }
        /// <summary>
        /// Ends bullet x unless it is invincible, and plays its impact animation in the paired slot
        /// either way.
        /// </summary>
        public static void KillBullet(int x)
        {
            if (!Bullets[x].Invincible) Bullets[x].IsAlive = false;
            spriteImpacts[x].PlayAnimation(Bullets[x].AnimImpact, RenderingManager.GameSheets[Bullets[x].SheetID], true, Bullets[x].Position, Bullets[x].GetSpriteEffects());

        }
        /// <summary>
        /// Menu states draw only their screen. Gameplay states draw the level and bullets first,
        /// then the flash overlay, then the screen on top (HUD or pause layer). The flash alpha
        /// falls linearly with flashTimer / flashTotal; for example, a 0.5 s flash with 0.25 s left
        /// is drawn at half strength.
        /// </summary>
        public static void Draw(GameTime _gameTime)
        {
            if (GameState < GState.Pause)
                ScreenManager.DrawScreen(_gameTime);
            else
            {
                Level.Draw(_gameTime);
                DrawBulletsAndImpacts(_gameTime);

            }
            //Draw Flash screen
            if (flashTimer > 0)
                RenderingManager.SpriteBatchDraw(RenderingManager.BlendMode.Blend, RenderingManager.ShaderMode.None, RenderingManager.TextureBlank, RenderingManager.ScreenBounds, flashColor * (flashTimer / flashTotal));


            //Draw The Screen over the level; menu screens were drawn above
            if (GameState >= GState.Pause)
                ScreenManager.DrawScreen(_gameTime);

        }
        /// <summary>
        /// Bullets with WaitTime above zero are still delayed and stay hidden. Impact sprites are
        /// drawn whether or not their bullet is alive, so an impact keeps playing after the bullet
        /// is gone.
        /// </summary>
        private static void DrawBulletsAndImpacts(GameTime _gameTime)
        {
            for (int i = 0; i < MAXBULLETS; i++)
            {
                if (Bullets[i].IsAlive && Bullets[i].WaitTime <= 0)
                {
                    // FollowAngle bullets rotate to face their velocity; the others are only
                    // mirrored when moving left. Both are shifted by the camera position into
                    // screen space.
                    if (Bullets[i].FollowAngle)
                        Bullets[i].SpriteBullet.Draw(_gameTime, new Vector2(Bullets[i].Position.X - Camera.Position.X, Bullets[i].Position.Y - Camera.Position.Y), (float)Bullets[i].Velocity.GetAngle(), SpriteEffects.None, RenderingManager.ColorHud0);
                    else
                    {
                        Bullets[i].SpriteBullet.Draw(_gameTime, new Vector2(Bullets[i].Position.X - Camera.Position.X, Bullets[i].Position.Y - Camera.Position.Y), 0, Bullets[i].Velocity.X < 0 ? SpriteEffects.FlipHorizontally : SpriteEffects.None, RenderingManager.ColorHud0);

                    }
                }

                if (!spriteImpacts[i].IsOver && spriteImpacts[i].Animation != null)
                {
                    spriteImpacts[i].Draw(_gameTime, Camera.Position.X, Camera.Position.Y);
                }
            }
        }
        /// <summary>
        /// Takes the first free slot; if all 256 bullets are alive the shot is silently dropped.
        /// </summary>
        public static void FireBullet(Point _pos, Vector2 _vel, float _waitTime, float _timeToLive, bool _followAngle, bool _followCam, SpriteAnimation _animBullet, SpriteAnimation _animImpact, int _sheetID, BulletType _type, bool _useBC, float _BCRadius, Rectangle _BBox, int _damage, bool _invincible, int _ownerID)
        {
            for (int i = 0; i < MAXBULLETS; i++)
            {
                if (!Bullets[i].IsAlive)
                {
                    Bullets[i].Fire(_animBullet, _animImpact, _sheetID, _waitTime, _timeToLive, _pos, _vel, _followAngle, _followCam, _type, _useBC, _BCRadius, _BBox, _damage, _invincible, _ownerID); return;
                }
            }
        }
        /// <summary>
        /// Picks which player an entity should aim at: always 0 with a single player, a random one
        /// when asked and player 1 is active, the only active one if just one is active, and
        /// otherwise the nearer one, with ties going to player 0.
        /// </summary>
        public static int GetTargetPlayer(Vector2 _entPos, bool _rand)
        {
            if (Players.Length == 1) return 0;

            if (_rand && Players[1].IsActive)
            {
                // Next(0, 2) returns 0 or 1, since its upper bound is exclusive.
                return Randomizer.Next(0, 2);
            }
            if (Players[0].IsActive && !Players[1].IsActive) return 0;
            if (!Players[0].IsActive && Players[1].IsActive) return 1;

            Vector2.Distance(ref Players[0].Position, ref _entPos, out float distance0);
            Vector2.Distance(ref Players[1].Position, ref _entPos, out float distance1);

            if (distance0 > distance1) return 1;

            return 0;
        }

        /// <summary>
        /// Advances to the next level. For example, from index 30 the increment gives 31, which
        /// equals numberOfLevels, so the state becomes EndGame and the modulo wraps the index to 0.
        /// </summary>
        public static void LoadNextLevel()
        {
            AudioManager.StopMusic();
            levelIndex++;
            if (levelIndex == numberOfLevels)
                SetGameState = GState.EndGame;
            StateTimer = 0;
            levelIndex %= numberOfLevels;
            // Entering any level but the first during arcade or training play starts with a short
            // Frozen pause.
            if (levelIndex != 0)
            {
                if (GetGameState == GState.GameArcade || GetGameState == GState.GameTraining)
                    SetGameState = GState.Frozen;
            }

            // The finished level's time is added before Level is replaced, because replacing it
            // loses TimeLapsed; returning to level 0 restarts the total.
            if (levelIndex > 0)
            {
                TimerTotal = TimerTotal.Add(Level.TimeLapsed);
            }
            else TimerTotal = TimeSpan.Zero;

            Level = new Level(levelIndex);
            // Each player is placed at the new level's start, then player 0 is switched on.
            if (Players != null)
            {
                for (int i = 0; i < Players.Length; i++) { Level.StartNewLife(i, true); }
                Players[0].TurnOn();
            }
            // Bullets and impacts from the previous level would otherwise keep flying in the new
            // map.
            ResetBulletsAndImpacts();

            flashTimer = fadeTimer = 0;
        }
        /// <summary>
        /// Clears every bullet and stops every impact animation in one pass.
        /// </summary>
        public static void ResetBulletsAndImpacts()
        {
            for (int i = 0; i < MAXBULLETS; i++)
            {
                Bullets[i].IsAlive = false;
                spriteImpacts[i].EndAnimation();
            }
        }
        /// <summary>
        /// Out-of-range values are ignored. -1 is accepted so that a following LoadNextLevel lands
        /// on level 0.
        /// </summary>
        public static void SetCurrentLevelIndex(int _index)
        {
            if (_index >= -1 && _index < numberOfLevels) levelIndex = _index;
        }
        /// <summary>
        /// Reloads the same level by stepping the index back one so that LoadNextLevel steps it
        /// forward again. Monster and secret counters always restart, while death counters restart
        /// only on request.
        /// </summary>
        public static void ReloadCurrentLevel(bool _resetScoreCounters)
        {
            levelIndex--;
            LoadNextLevel();

            if (_resetScoreCounters) countP1Deaths = countP2Deaths = 0;

            countMonsters = countSecrets = 0;
        }

        /// <summary>
        /// Starts or restarts a full-screen flash that fades out over _time seconds; the total is
        /// kept to compute the fade ratio.
        /// </summary>
        public static void FlashScreen(Color _flashCol, float _time)
        {
            flashColor = _flashCol;
            flashTimer = flashTotal = _time;
        }

        //=================================================================================================================================

        public static void ExitGame()
        {
            // Ends the process at once with exit code 0; nothing after this call runs.
            Environment.Exit(0);
        }
    }
}
