/*
 * Owns the graphics state and draws every frame through a fixed 426x240 virtual screen scaled by 3
 * into off-screen targets, then letterboxes that image onto whatever back buffer size is active.
 * Init must run first: it loads fonts, effects and sprite sheets, builds a flat texture-id table
 * over all sheets, and creates the render targets. Each frame runs PreDraw, which opens a batch on
 * RTScreen1, then game drawing through the SpriteBatchDraw wrappers, which restart the batch when
 * blend or shader mode changes, then EndDraw, which composites scene, optional boss layer, filters
 * and brightness into RTPostProcess and presents it. The optional boss pass
 * (PrepareDrawBossDeformShader, then EndDrawWithBossShader) must sit between PreDraw and EndDraw,
 * and ApplyChanges resizes the back buffer and RTPostProcess.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Ninja_Desktop.Helpers;

namespace Ninja_Desktop
{
    public static class RenderingManager
    {
        public static GraphicsDeviceManager GraphicsDeviceManager;
        public static ContentManager Content;
        private static GameWindow Window;
        private static SpriteBatch SpriteBatch;

        /// <summary>
        /// ScreenCenter derives from this as (213, 120) by integer halving, and ScreenBounds is the
        /// same 426x240 area at the origin.
        /// </summary>
        public static readonly Point ScreenSizeVirtual = new Point(426, 240);
        public static readonly Point ScreenCenter = new Point(ScreenSizeVirtual.X / 2, ScreenSizeVirtual.Y / 2);
        public static readonly Rectangle ScreenBounds = new Rectangle(0, 0, ScreenSizeVirtual.X, ScreenSizeVirtual.Y);
        /// <summary>
        /// With resMultiplicator 3 this is 1278x720, the size of RTScreen1, RTScreen2 and RTBoss
        /// and the base for EndDraw's display scale.
        /// </summary>
        private static readonly Point ScreenSize = new Point(ScreenSizeVirtual.X * resMultiplicator, ScreenSizeVirtual.Y * resMultiplicator);

        /// <summary>
        /// Scale from the virtual space to the screen targets; ScreenSize is built with it, so the
        /// scaled scene fills RTScreen1 exactly.
        /// </summary>
        private const int resMultiplicator = 3;

        /// <summary>
        /// Set in PreDraw every frame to a uniform scale by resMultiplicator; CheckDrawOptions and
        /// both boss methods pass it to Begin, so they depend on PreDraw having run that frame.
        /// </summary>
        public static Matrix MatrixResMult;


        public static SpriteFont[] HudFonts;


        /// <summary>
        /// Sheet order matters: a sheet's index is what TextureSheetIds stores, and EndDraw draws
        /// the CRT corners from sheet 0.
        /// </summary>
        public static SpriteSheet[] GameSheets;

        /// <summary>
        /// Parallel arrays indexed by a flat texture id: TextureIds holds the sprite name and
        /// TextureSheetIds the index of the GameSheets entry that holds it.
        /// </summary>
        private static string[] TextureIds;
        private static int[] TextureSheetIds;

        private static Texture2D CRTOverlay;

        /// <summary>
        /// A 1x1 white texture that EndDraw stretches over rectangles and tints for glow,
        /// darkening, frames and borders.
        /// </summary>
        public static Texture2D TextureBlank;


        //RenderTargets declarations
        public static readonly RenderTargetBinding[] RTBindingScreen1 = new RenderTargetBinding[1];
        private static readonly RenderTargetBinding[] RTBindingScreen2 = new RenderTargetBinding[1];
        private static readonly RenderTargetBinding[] RTBindingPostProcess = new RenderTargetBinding[1];
        public static readonly RenderTargetBinding[] RTBindingQuarter = new RenderTargetBinding[1]; //used by the background effect
        private static readonly RenderTargetBinding[] RTBindingBoss = new RenderTargetBinding[1];
                                                                                                    //RenderTargets
        private static RenderTarget2D RTScreen1;
        private static RenderTarget2D RTScreen2;
        private static RenderTarget2D RTPostProcess;
        /// <summary>
        /// A quarter of ScreenSize, which by integer division is 319x180.
        /// </summary>
        private static RenderTarget2D RTQuarter; 
        private static RenderTarget2D RTBoss;
        /// <summary>
        /// Reset to false in PreDraw and set by PrepareDrawBossDeformShader; EndDraw composites
        /// RTScreen2 only while this is true and the game is not paused.
        /// </summary>
        public static bool RTBossUsed = false;


        public static FrameCounter FrameCount = new FrameCounter();


        //Colors
        public static readonly Color ColorBackBlack = Color.Black;
        public static readonly Color ColorHud0 = Color.White;
        public static readonly Color ColorHud1 = Color.Gray;
        public static readonly Color ColorHud2 = Color.OrangeRed;
        public static readonly Color ColorHud3 = new Color(0.3f, 0.3f, 0.3f);
        public static readonly Color ColorHud4 = Color.Aqua;
        public static readonly Color ColorHud5 = Color.HotPink;
        public static readonly Color ColorHud6 = Color.YellowGreen;
        public static readonly Color ColorHud7 = Color.LimeGreen;
        public static readonly Color ColorHud8 = Color.Turquoise;
        public static readonly Color ColorHud9 = Color.IndianRed;
        public static readonly Color ColorHud10 = new Color(254, 210, 80);
        public static readonly Color ColorHudShadow1 = Color.DarkSlateBlue;
        public static readonly Color ColorHudShadow2 = Color.DarkGreen;
        public static readonly Color ColorHudShadow3 = Color.MediumVioletRed;
        public static readonly Color ColorHudShadow4 = Color.MonoGameOrange;
        public static readonly Color ColorHudFlash1 = Color.DarkRed;

        //New stuff related to res scaling
        public static Rectangle TitleSafeArea;


        /// <summary>
        /// CheckDrawOptions uses BlendState.Additive for Add and BlendState.NonPremultiplied for
        /// both Blend and Sub.
        /// </summary>
        public enum BlendMode
        {
            Blend = 0,
            Add = 1,
            Sub = 2
        }

        /// <summary>
        /// SpriteDeform and BossDeform have the same values as their positions in effectsShaders,
        /// while None uses -1 and draws with no effect.
        /// </summary>
        public enum ShaderMode
        {
            None = -1,
            SpriteDeform = 0,
            BossDeform = 1
        }

        /// <summary>
        /// Record the modes the open SpriteBatch was begun with; every place that calls Begin
        /// resets them so CheckDrawOptions can tell when a restart is needed.
        /// </summary>
        private static BlendMode SBBlendMode = BlendMode.Blend;
        private static ShaderMode SBShaderMode = ShaderMode.None;


        /// <summary>
        /// Back-buffer pixels per RTScreen1 pixel, recomputed by EndDraw each frame and kept to
        /// multiples of 0.25.
        /// </summary>
        private static float displayUpscaleMul;
        private static Point displayResolution;
        /// <summary>
        /// Set only by ApplyChanges; until then it is (0, 0), so EndDraw's filter scale falls back
        /// to its minimum of 1.
        /// </summary>
        private static Point desiredResolution;

        private static int changesApplied;
        private static bool letterBox;

        private static Effect effectCRT;
        private static Effect[] effectsShaders;

        /// <summary>
        /// Stores the device, window and content manager, then loads every asset and creates every
        /// target the draw methods use; no other method here works before this has run.
        /// </summary>
        public static void Init(GraphicsDeviceManager _gameGDM, GameWindow _window, ContentManager _content)
        {
            GraphicsDeviceManager = _gameGDM;
            Content = _content;
            Window = _window;

            //Get fullscreen resolution
            displayResolution = new Point(GraphicsDeviceManager.GraphicsDevice.Adapter.CurrentDisplayMode.Width,
                GraphicsDeviceManager.GraphicsDevice.Adapter.CurrentDisplayMode.Height);


            //For Config
            Point[] allRes = new Point[GraphicsAdapter.DefaultAdapter.SupportedDisplayModes.Count()];
            int resCount = 0;
            // A mode is added only when its width and height pair is not already in the array, so
            // modes that differ only in format or refresh take one slot; resCount ends as the
            // number of distinct sizes, and unused slots stay at (0, 0).
            foreach (DisplayMode dm in GraphicsAdapter.DefaultAdapter.SupportedDisplayModes)
            {
                bool listed = false;
                for (int i = 0; i < allRes.Length; i++)
                {
                    if (allRes[i].X == dm.Width)
                    {
                        if (allRes[i].Y == dm.Height)
                        {
                            listed = true;
                            break;
                        }
                    }
                }
                if (listed == false)
                {
                    allRes[resCount] = new Point(dm.Width, dm.Height);
                    resCount++;
                }
            }

            
            SpriteBatch = new SpriteBatch(GraphicsDeviceManager.GraphicsDevice);


            // Read once here, so it keeps the viewport's safe area as it was at Init even after
            // ApplyChanges resizes the back buffer.
            TitleSafeArea = GraphicsDeviceManager.GraphicsDevice.Viewport.TitleSafeArea;


            HudFonts = new SpriteFont[] 
            {
                Content.Load<SpriteFont>("Fonts/Hud"),
            };

            CRTOverlay = Content.Load<Texture2D>("Overlays/CRT");

            // SetData fills the single pixel with opaque white so tinting gives the exact draw
            // color.
            TextureBlank = new Texture2D(GraphicsDeviceManager.GraphicsDevice, 1, 1);
            TextureBlank.SetData(new[] { Color.White });



            GameSheets = new SpriteSheet[]
            {
                new SpriteSheet("Sprites/sheetG01"),
                new SpriteSheet("Sprites/sheetL01"),              
            };
            

            // Counts all sprites first so both id arrays are sized once to the total across
            // sheets.
            int spriteCount = 0;
            for (int i = 0; i < GameSheets.Length; i++)
            {
                spriteCount += GameSheets[i].Sprites.Count();
            }
            TextureIds = new string[spriteCount];
            TextureSheetIds = new int[spriteCount];

            // Ids run on across sheets in order: if sheet 0 holds 10 sprites, its sprites get ids
            // 0 to 9 and the first sprite of sheet 1 gets id 10 with TextureSheetIds[10] = 1.
            // Within a sheet the order is the enumeration order of Sprites.
            int t = 0;
            for (int j = 0; j < GameSheets.Length; j++)
            {
                for (int k = 0; k < GameSheets[j].Sprites.Count(); k++)
                {
                    TextureIds[t] = GameSheets[j].Sprites.ToArray()[k].Value.Name;
                    TextureSheetIds[t] = j;
                    t++;
                }
            }
            

            // Screen, boss and second screen targets are all 1278x720 so that virtual drawing
            // scaled by MatrixResMult fills them exactly.
            RTScreen1 = new RenderTarget2D(GraphicsDeviceManager.GraphicsDevice,
                ScreenSize.X, ScreenSize.Y);
            RTScreen2= new RenderTarget2D(GraphicsDeviceManager.GraphicsDevice,
                ScreenSize.X, ScreenSize.Y);

            // A fixed 1920x1080 size is kept only until ApplyChanges with a nonzero flag recreates
            // it at the back buffer size.
            RTPostProcess = new RenderTarget2D(GraphicsDeviceManager.GraphicsDevice,
                1920, 1080);

            RTQuarter = new RenderTarget2D(GraphicsDeviceManager.GraphicsDevice, ScreenSize.X / 4, ScreenSize.Y / 4);

            RTBoss= new RenderTarget2D(GraphicsDeviceManager.GraphicsDevice,
                ScreenSize.X, ScreenSize.Y);

            RTBindingScreen1[0] = new RenderTargetBinding(RTScreen1);
            RTBindingScreen2[0] = new RenderTargetBinding(RTScreen2);
            RTBindingPostProcess[0] = new RenderTargetBinding(RTPostProcess);
            RTBindingQuarter[0] = new RenderTargetBinding(RTQuarter);
            RTBindingBoss[0] = new RenderTargetBinding(RTBoss);


            effectCRT = Content.Load<Effect>("Shaders/CRT");
            // Kept in ShaderMode order: index 0 is used for SpriteDeform and index 1 for
            // BossDeform.
            effectsShaders = new Effect[]
            {
                Content.Load<Effect>("Shaders/SpriteDeform"),
                Content.Load<Effect>("Shaders/BossDeform")
            }; 

        }

        /// <summary>
        /// No range check: an id outside 0 to the sprite count minus one, including the -1 that
        /// GetTextureId returns for an unknown name, throws IndexOutOfRangeException here and in
        /// the getters below.
        /// </summary>
        public static int GetGameSheetId(int _textureId)
        {
            return TextureSheetIds[_textureId];
        }

        /// <summary>
        /// Linear search by exact name; returns the first matching id, or -1 when no sheet has the
        /// name.
        /// </summary>
        public static int GetTextureId(string _textureName)
        {
            for (int i = 0; i < TextureIds.Length; i++)
            {
                if (TextureIds[i].Equals(_textureName))
                    return i;
            }
            return -1;
        }

        public static Viewport GetGraphicsDeviceViewport()
        {
            return SpriteBatch.GraphicsDevice.Viewport;
        }
        

        /// <summary>
        /// Goes from the flat id to its sheet through TextureSheetIds, then looks up the sprite in
        /// that sheet by the name stored in TextureIds.
        /// </summary>
        public static Rectangle GetTextureBounds(int _textureId)
        {
            return GameSheets[TextureSheetIds[_textureId]].Sprites[TextureIds[_textureId]].Bounds;
        }

        public static Vector2 GetTextureOrigin(int _textureId)
        {
            return GameSheets[TextureSheetIds[_textureId]].Sprites[TextureIds[_textureId]].Origin;
        }

        public static bool GetTextureRotated(int _textureId)
        {
            return GameSheets[TextureSheetIds[_textureId]].Sprites[TextureIds[_textureId]].Rotated;
        }

        public static Texture2D GetGameSheetTexture(int _textureId)
        {
            return GameSheets[TextureSheetIds[_textureId]].Texture;
        }




        /// <summary>
        /// Ends and restarts the shared SpriteBatch only when the requested blend or shader mode
        /// differs from the recorded one, so a run of draws with equal options stays in one batch.
        /// It assumes a batch is open, which PreDraw guarantees.
        /// </summary>
        private static void CheckDrawOptions(BlendMode _blend, ShaderMode _shader, Vector2 _pos)
        {
            if (SBBlendMode != _blend || SBShaderMode != _shader)
            {
                //End the spritebatch
                SpriteBatch.End();

                BlendState curBs;
                // Only Add gets its own state; Blend and Sub both fall through to
                // NonPremultiplied.
                if (_blend == BlendMode.Add)
                {
                    curBs = BlendState.Additive;
                }
                else
                {
                    curBs = BlendState.NonPremultiplied;
                }

                //Start it again with the new value set, in the 426x240 space that PreDraw scales.
                // SpriteDeform is Immediate, so each sprite is drawn with the parameters set
                // for it below.
                if (_shader == ShaderMode.SpriteDeform)
                {
                    SpriteBatch.Begin(SpriteSortMode.Immediate, curBs, SamplerState.PointClamp, DepthStencilState.Default, RasterizerState.CullCounterClockwise,
                        effectsShaders[0], MatrixResMult);
                }
                else if(_shader == ShaderMode.BossDeform)
                {
                    SpriteBatch.Begin(SpriteSortMode.Deferred, curBs, SamplerState.PointClamp, DepthStencilState.Default, RasterizerState.CullCounterClockwise,
                        effectsShaders[1], MatrixResMult);
                }                    
                else
                {
                    SpriteBatch.Begin(SpriteSortMode.Deferred, curBs, SamplerState.PointClamp, DepthStencilState.Default, RasterizerState.CullCounterClockwise,
                        null, MatrixResMult);
                }
                    
            }

            
            // Set on every SpriteDeform call, even when the batch is not restarted, so each sprite
            // gets a value from its own position.
            if(_shader == ShaderMode.SpriteDeform)
            {
                effectsShaders[0].Parameters["DeformValueX"].SetValue(0.035f);
                // ScreenCenter.X / 2 is integer division, giving 106; for a sprite at x = 426 the
                // value is (426 - 106) / 1278, about 0.25, and at x = 106 it is 0.
                effectsShaders[0].Parameters["ScreenPosX"].SetValue(1f / ScreenSize.X * (_pos.X - ScreenCenter.X / 2));
            }

            // Recorded after any restart so the next call compares against the options now in
            // effect.
            SBBlendMode = _blend;
            SBShaderMode = _shader;
        }

        //Simplicity when the sprite is not in the game world. Sky, fx, dust...
        private static void CheckDrawOptions(BlendMode _blend, ShaderMode _shader)
        {
            // Passes position zero, so SpriteDeform draws through this overload all get the same
            // ScreenPosX of -106 / 1278.
            CheckDrawOptions(_blend, _shader, Vector2.Zero);
        }


        //Hide the real SpriteBatch, So I can easily manage blend/batch mode
        //ORIGINALS
        public static void SpriteBatchDraw(BlendMode _blend, ShaderMode _shader, Texture2D _tex, Vector2 _vec, Color _col)
        {
            // Each overload checks options before drawing, so callers never touch SpriteBatch
            // directly and mixed modes are batched correctly.
            CheckDrawOptions(_blend, _shader);
            SpriteBatch.Draw(_tex, _vec, _col);
        }

        public static void SpriteBatchDraw(BlendMode _blend, ShaderMode _shader, Texture2D _tex, Rectangle _rect, Color _col)
        {
            CheckDrawOptions(_blend, _shader);
            SpriteBatch.Draw(_tex, _rect, _col);
        }

        public static void SpriteBatchDraw(BlendMode _blend, ShaderMode _shader, Texture2D _tex, Vector2 _vec2Dest, Rectangle? _rectSource, Color _col)
        {
            CheckDrawOptions(_blend, _shader);
            SpriteBatch.Draw(_tex, _vec2Dest, _rectSource, _col);
        }

        //Textures from game gameSheet
        public static void SpriteBatchDraw(BlendMode _blend, ShaderMode _shader, int _texID, Vector2 _vec2Dest, Rectangle? _rectSource, Color _col)
        {
            // The only overload that passes the destination to CheckDrawOptions, so SpriteDeform
            // offsets follow the sprite; the texture comes from MaterialManager for the given id.
            CheckDrawOptions(_blend, _shader, _vec2Dest);
            SpriteBatch.Draw(MaterialManager.GetMaterialGameSheetTexture(_texID), _vec2Dest, _rectSource, _col);
        }

        //Use these with game values
        public static void SpriteBatchDraw(BlendMode _blend, ShaderMode _shader, Texture2D _tex, Rectangle _rectDest, Rectangle? _rectSource, Color _col)
        {
            CheckDrawOptions(_blend, _shader);
            SpriteBatch.Draw(_tex, _rectDest, _rectSource, _col);
        }

        //Use these with game values
        public static void SpriteBatchDraw(BlendMode _blend, ShaderMode _shader, Texture2D _tex, Vector2 _vec2Dest, Rectangle? _rectSource, Color _col, float _angle,
            Vector2 _origin, Vector2 _zoom, SpriteEffects _effect, float _depth)
        {
            CheckDrawOptions(_blend, _shader);
            SpriteBatch.Draw(_tex, _vec2Dest, _rectSource, _col, _angle, _origin, _zoom, _effect, _depth);
        }

        public static void SpriteBatchDraw(BlendMode _blend, ShaderMode _shader, Texture2D _tex, Rectangle _rectDest, Rectangle? _rectSource, Color _col, float _angle,
            Vector2 _origin, SpriteEffects _effect, float _depth)
        {
            CheckDrawOptions(_blend, _shader);
            SpriteBatch.Draw(_tex, _rectDest, _rectSource, _col, _angle, _origin, _effect, _depth);
        }   

        /// <summary>
        /// Starts a frame: clears the boss flag, advances the frame counter, targets RTScreen1
        /// cleared to black and opens the batch every later draw call uses until EndDraw.
        /// </summary>
        public static void PreDraw(GameTime _gameTime)
        {
            RTBossUsed = false;

            FrameCount.Update((float)_gameTime.ElapsedGameTime.TotalSeconds);

            GraphicsDeviceManager.GraphicsDevice.SetRenderTargets(RTBindingScreen1);
            GraphicsDeviceManager.GraphicsDevice.Clear(ColorBackBlack);

            // Scale only, no translation, so virtual (0, 0) maps to RTScreen1's top-left and
            // virtual (426, 240) to its bottom-right corner at (1278, 720).
            MatrixResMult = Matrix.CreateScale(resMultiplicator, resMultiplicator, 1);

            //From now everything i draw, It'll be in the low-res version
            SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.PointClamp, DepthStencilState.Default, RasterizerState.CullNone,
                null, MatrixResMult);
            // The batch was just begun with AlphaBlend and no effect, so the recorded modes are
            // set to match before any wrapper compares against them.
            SBBlendMode = BlendMode.Blend;
            SBShaderMode = ShaderMode.None;
        }

        /// <summary>
        /// Closes the frame batch, fits the 1278x720 scene into the back buffer as rectDraw,
        /// renders the chosen filter path into RTPostProcess and draws that to the back buffer.
        /// </summary>
        public static void EndDraw()
        {
            SpriteBatch.End();


            // Zero takes the plain path; 1 adds a soft glow copy, and 2 adds color-split copies, a
            // frame and the CRT effect; both nonzero values share the scanline and brightness
            // steps.
            int curFilter = SaveManager.Data.Filter;

            //to center the image
            int _screenWidth = GraphicsDeviceManager.GraphicsDevice.PresentationParameters.BackBufferWidth;
            int _screenHeight = GraphicsDeviceManager.GraphicsDevice.PresentationParameters.BackBufferHeight;
            Matrix matrix = Matrix.Identity;


            // A back buffer taller than 16:9 scales by width, so bars appear above and below; 16:9
            // or wider scales by height.
            letterBox = ((float)_screenHeight / _screenWidth) > 0.5625f;   //0.5625f standard ratio

            if (letterBox)
            {
                // Letterbox example at 1024x768: 1024 / 1278 is about 0.801, the 1.05 bump gives
                // 0.841, and trimming to a multiple of 0.25 gives 0.75.
                displayUpscaleMul = _screenWidth / (float)ScreenSize.X;
                // A scale already on a 0.25 step is kept as is; otherwise the 1.05 bump lets a
                // value within about 5% below the next step round up to it before the remainder is
                // cut off.
                if (displayUpscaleMul % 0.25f > 0)
                {
                    displayUpscaleMul *= 1.05f;
                    displayUpscaleMul = displayUpscaleMul - (displayUpscaleMul % 0.25f);
                }
            }
            else
            {
                // At 1920x1080 this is 1080 / 720 = 1.5, an exact step, so it is kept; at
                // 1680x1050 the letterbox branch gives 1680 / 1278, about 1.315, which becomes
                // 1.25.
                displayUpscaleMul = _screenHeight / (float)ScreenSize.Y;
                if (displayUpscaleMul % 0.25f > 0)
                {
                    displayUpscaleMul *= 1.05f;
                    displayUpscaleMul = displayUpscaleMul - (displayUpscaleMul % 0.25f);
                }
            }


            // Centers the scaled image: at 1920x1080 and scale 1.5 the image is 1917x1080, so the
            // offset is (1, 0); at 1024x768 and 0.75 it is 958x540 at (33, 114).
            Point centerResult = new Point(
                (int)Math.Floor((_screenWidth - (int)Math.Floor(ScreenSize.X * displayUpscaleMul)) / 2d),
                (int)Math.Floor((_screenHeight - (int)Math.Floor(ScreenSize.Y * displayUpscaleMul)) / 2d));

            Rectangle rectDraw = new Rectangle(
                centerResult,
                new Point((int)Math.Floor(ScreenSize.X * displayUpscaleMul), (int)Math.Floor(ScreenSize.Y * displayUpscaleMul)));




            // Filter path: the scene, scanlines and glow are composed into RTPostProcess, then
            // stretched to the full back buffer.
            if (curFilter > 0)
            {
                // Sizes scanlines and color-split offsets to the chosen resolution relative to 720
                // lines, never below 1, so 2160 lines gives 3.
                float scale = Math.Max(1, (desiredResolution.Y / 720f));


                GraphicsDeviceManager.GraphicsDevice.SetRenderTargets(RTBindingPostProcess);
                GraphicsDeviceManager.GraphicsDevice.Clear(ColorBackBlack);


                // A null blend state means AlphaBlend, and the identity matrix means rectDraw is
                // in back buffer pixels.
                SpriteBatch.Begin(SpriteSortMode.FrontToBack, null, SamplerState.LinearClamp, null, null, null, matrix);
                SpriteBatch.Draw(RTScreen1, rectDraw, Color.White);
                // The boss layer is drawn over the scene only on frames where the boss pass ran
                // and the game is not paused.
                if (RTBossUsed && !GameManager.GamePaused)
                {
                    SpriteBatch.Draw(RTScreen2, rectDraw, Color.White);
                }

                //Scanlines and Blackframe
                if (SaveManager.Data.Scanlines)
                {
                    // Tile size of the CRT overlay, 32 pixels times the scale and never less than
                    // 1.
                    int scanWidth = Math.Max(1, (int)(32 * scale));
                    // The inclusive loops add one extra column and row of tiles past rectDraw; the
                    // two black rectangles after them start at rectDraw's right and bottom edges,
                    // over the area where those last tiles spill out.
                    for (int i = 0; i <= (rectDraw.Width / scanWidth); i++)
                    {
                        for (int y = 0; y <= (rectDraw.Height / scanWidth); y++)
                        {
                            SpriteBatch.Draw(CRTOverlay, new Rectangle(rectDraw.X + i * scanWidth, rectDraw.Y + y * scanWidth, scanWidth, scanWidth), Color.White * 0.15f);
                        }
                    }

                    //Black frame
                    SpriteBatch.Draw(TextureBlank, new Rectangle(rectDraw.X + rectDraw.Width, rectDraw.Y, rectDraw.X + (int)(32 * scale), rectDraw.Height + (int)(32 * scale)), new Color(0f, 0f, 0f, 1f));
                    SpriteBatch.Draw(TextureBlank, new Rectangle(rectDraw.X, rectDraw.Y + rectDraw.Height, rectDraw.Width + (int)(32 * scale), rectDraw.Y + (int)(32 * scale)), new Color(0f, 0f, 0f, 1f));
                }

                SpriteBatch.End();

                //Glow
                SpriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.Additive, SamplerState.LinearClamp, null, null, null, matrix);
                // Brightness 4 adds one faint additive white wash over the image and 5 adds a
                // second; 3 adds none.
                if (SaveManager.Data.Brightness > 3)
                {
                    SpriteBatch.Draw(TextureBlank, rectDraw, new Color(0.035f, 0.035f, 0.035f));
                    if (SaveManager.Data.Brightness > 4)
                        SpriteBatch.Draw(TextureBlank, rectDraw, new Color(0.035f, 0.035f, 0.035f));
                }

                // Three extra additive copies, tinted red, green and blue and shifted by a few
                // scaled pixels, split the colors; the boss layer gets the same treatment when it
                // is shown.
                if (curFilter == 2)
                {
                    SpriteBatch.Draw(RTScreen1, new Rectangle(rectDraw.X - (int)(3.5 * scale), rectDraw.Y - (int)(1.5f * scale), rectDraw.Width, rectDraw.Height), new Color(1f, 0, 0, 0.25f));
                    SpriteBatch.Draw(RTScreen1, new Rectangle(rectDraw.X, rectDraw.Y + (int)(3 * scale), rectDraw.Width, rectDraw.Height), new Color(0, 1f, 0, 0.15f));
                    SpriteBatch.Draw(RTScreen1, new Rectangle(rectDraw.X + (int)(3.5 * scale), rectDraw.Y - (int)(1.5f * scale), rectDraw.Width, rectDraw.Height), new Color(0, 0, 1f, 0.4f));
                    if (RTBossUsed && !GameManager.GamePaused)
                    {
                        SpriteBatch.Draw(RTScreen2, new Rectangle(rectDraw.X - (int)(3.5 * scale), rectDraw.Y - (int)(1.5f * scale), rectDraw.Width, rectDraw.Height), new Color(1f, 0, 0, 0.25f));
                        SpriteBatch.Draw(RTScreen2, new Rectangle(rectDraw.X, rectDraw.Y + (int)(3 * scale), rectDraw.Width, rectDraw.Height), new Color(0, 1f, 0, 0.15f));
                        SpriteBatch.Draw(RTScreen2, new Rectangle(rectDraw.X + (int)(3.5 * scale), rectDraw.Y - (int)(1.5f * scale), rectDraw.Width, rectDraw.Height), new Color(0, 0, 1f, 0.4f));
                    }
                }
                    
                else if (curFilter == 1)
                {
                    // A faint additive copy of the scene at 0.2 alpha slightly brightens it.
                    SpriteBatch.Draw(RTScreen1, rectDraw, new Color(1, 1, 1, 0.2f));
                    if (RTBossUsed && !GameManager.GamePaused)
                    {
                        SpriteBatch.Draw(RTScreen2, rectDraw, new Color(1, 1, 1, 0.2f));
                    }

                }
                SpriteBatch.End();

                //Brightness setting
                if (SaveManager.Data.Brightness < 3)
                {
                    // Each level below 3 adds one black layer of 0.15 alpha over the whole
                    // viewport, so brightness 0 stacks three.
                    SpriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.NonPremultiplied, SamplerState.LinearClamp, null, null, null, matrix);
                    if (SaveManager.Data.Brightness < 3)
                        SpriteBatch.Draw(TextureBlank, GraphicsDeviceManager.GraphicsDevice.Viewport.Bounds, new Color(0f, 0f, 0f, 0.15f));
                    if (SaveManager.Data.Brightness < 2)
                        SpriteBatch.Draw(TextureBlank, GraphicsDeviceManager.GraphicsDevice.Viewport.Bounds, new Color(0f, 0f, 0f, 0.15f));
                    if (SaveManager.Data.Brightness < 1)
                        SpriteBatch.Draw(TextureBlank, GraphicsDeviceManager.GraphicsDevice.Viewport.Bounds, new Color(0f, 0f, 0f, 0.15f));
                    SpriteBatch.End();
                }

                if (curFilter == 2)
                {
                    // Draws 3-pixel dark strips along the four edges, stopping 32 pixels short of
                    // each corner, then fills each corner with the rounded-corner sprite from
                    // sheet 0 flipped to fit.
                    SpriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.NonPremultiplied, SamplerState.PointClamp, null, null, null, matrix);
                    //Borders
                    SpriteBatch.Draw(TextureBlank, new Rectangle(rectDraw.X, rectDraw.Y + 32, 3, rectDraw.Height - 64), new Color(0f, 0f, 0f, 0.65f));
                    SpriteBatch.Draw(TextureBlank, new Rectangle(rectDraw.X + rectDraw.Width - 3, rectDraw.Y + 32, 3, rectDraw.Height - 64), new Color(0f, 0f, 0f, 0.65f));
                    SpriteBatch.Draw(TextureBlank, new Rectangle(rectDraw.X + 32, rectDraw.Y, rectDraw.Width - 64, 3), new Color(0f, 0f, 0f, 0.65f));
                    SpriteBatch.Draw(TextureBlank, new Rectangle(rectDraw.X + 32, rectDraw.Y + rectDraw.Height - 3, rectDraw.Width - 64, 3), new Color(0f, 0f, 0f, 0.65f));
                    //Corners
                    GameSheets[0].DrawSprite("CRT_round_corner", new Rectangle(rectDraw.X, rectDraw.Y, 32, 32), new Color(0f, 0f, 0f, 1f));
                    GameSheets[0].DrawSprite("CRT_round_corner", new Rectangle(rectDraw.X + rectDraw.Width - 32, rectDraw.Y, 32, 32), new Color(0f, 0f, 0f, 1f),
                        SpriteEffects.FlipHorizontally);
                    GameSheets[0].DrawSprite("CRT_round_corner", new Rectangle(rectDraw.X, rectDraw.Y + rectDraw.Height - 32, 32, 32), new Color(0f, 0f, 0f, 1f),
                        SpriteEffects.FlipVertically);
                    GameSheets[0].DrawSprite("CRT_round_corner", new Rectangle(rectDraw.X + rectDraw.Width - 32, rectDraw.Y + rectDraw.Height - 32, 32, 32), new Color(0f, 0f, 0f, 1f),
                        SpriteEffects.FlipVertically | SpriteEffects.FlipHorizontally);

                    SpriteBatch.End();
                }

                //Final

                GraphicsDeviceManager.GraphicsDevice.SetRenderTargets(null);
                GraphicsDeviceManager.GraphicsDevice.Clear(Color.Black);
                // Only filter 2 runs the final draw through the CRT effect; filter 1 copies
                // RTPostProcess unchanged.
                if (curFilter == 2)
                    SpriteBatch.Begin(SpriteSortMode.FrontToBack, null, SamplerState.LinearClamp, null, null, effectCRT, matrix);
                else
                    SpriteBatch.Begin(SpriteSortMode.FrontToBack, null, SamplerState.LinearClamp, null, null, null, matrix);
                // Stretched to the back buffer, which matches RTPostProcess only after
                // ApplyChanges has recreated it at that size.
                SpriteBatch.Draw(RTPostProcess, new Rectangle(0, 0, _screenWidth, _screenHeight), Color.White);

                //finish

                SpriteBatch.End();
            }
            else
            {
                // Plain path: the same compositing into RTPostProcess with point sampling and no
                // scanlines or color split.
                GraphicsDeviceManager.GraphicsDevice.SetRenderTargets(RTBindingPostProcess);
                GraphicsDeviceManager.GraphicsDevice.Clear(ColorBackBlack);

                // Opaque blending is used because the scene fully covers its rectangle, with
                // nothing to blend under it.
                SpriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.Opaque, SamplerState.PointClamp, null, null, null, matrix);
                SpriteBatch.Draw(RTScreen1, rectDraw, Color.White);

                SpriteBatch.End();

                // The boss pass, on its transparent background, is laid over the scene.
                if (RTBossUsed && !GameManager.GamePaused)
                {
                    // AlphaBlend lets the cleared, transparent parts of RTScreen2 show the scene
                    // beneath.
                    SpriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.AlphaBlend, SamplerState.PointClamp, null, null, null, matrix);
                    SpriteBatch.Draw(RTScreen2, rectDraw, Color.White);
                    SpriteBatch.End();
                }

                //Glow
                if (SaveManager.Data.Brightness > 3)
                {
                    // The first glow layer here is 0.045, a little stronger than the 0.035 layers
                    // the filter path uses.
                    SpriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.Additive, SamplerState.LinearClamp, null, null, null, matrix);
                    SpriteBatch.Draw(TextureBlank, rectDraw, new Color(0.045f, 0.045f, 0.045f));
                    if (SaveManager.Data.Brightness > 4)
                        SpriteBatch.Draw(TextureBlank, rectDraw, new Color(0.035f, 0.035f, 0.035f));
                    SpriteBatch.End();
                }
                else if (SaveManager.Data.Brightness < 3)
                {
                    // Each level below 3 adds one 0.15-alpha black layer, as in the filter path.
                    SpriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.NonPremultiplied, SamplerState.LinearClamp, null, null, null, matrix);
                    if (SaveManager.Data.Brightness < 3)
                        SpriteBatch.Draw(TextureBlank, GraphicsDeviceManager.GraphicsDevice.Viewport.Bounds, new Color(0f, 0f, 0f, 0.15f));
                    if (SaveManager.Data.Brightness < 2)
                        SpriteBatch.Draw(TextureBlank, GraphicsDeviceManager.GraphicsDevice.Viewport.Bounds, new Color(0f, 0f, 0f, 0.15f));
                    if (SaveManager.Data.Brightness < 1)
                        SpriteBatch.Draw(TextureBlank, GraphicsDeviceManager.GraphicsDevice.Viewport.Bounds, new Color(0f, 0f, 0f, 0.15f));
                    SpriteBatch.End();
                }

                //Final
                GraphicsDeviceManager.GraphicsDevice.SetRenderTargets(null);
                GraphicsDeviceManager.GraphicsDevice.Clear(ColorBackBlack);

                SpriteBatch.Begin(SpriteSortMode.FrontToBack, null, SamplerState.PointClamp, null, null, null, matrix);
                // Drawn at the target's own size, one to one from the top-left, so the image lines
                // up with rectDraw only when RTPostProcess matches the back buffer.
                SpriteBatch.Draw(RTPostProcess, RTPostProcess.Bounds, Color.White);

                //finish

                SpriteBatch.End();
            }
        }

        //--------------------------------------BOSS DEFORM SHADER-------------------------------------
        public static void PrepareDrawBossDeformShader()
        {
            // Starts the boss pass: closes the frame batch, so PreDraw must already have run, and
            // redirects further drawing into RTBoss, cleared fully transparent, until
            // EndDrawWithBossShader.
            RTBossUsed = true;

            SpriteBatch.End();

            GraphicsDeviceManager.GraphicsDevice.SetRenderTargets(RTBindingBoss);
            GraphicsDeviceManager.GraphicsDevice.Clear(new Color(0f,0f,0f,0f));

            // The same virtual scale as the main batch, so boss sprites use the game's 426x240
            // coordinates.
            SpriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.AlphaBlend, SamplerState.PointClamp, DepthStencilState.Default, RasterizerState.CullNone,
                    null, MatrixResMult);
            SBBlendMode = BlendMode.Blend;
            SBShaderMode = ShaderMode.None;
        }

        /// <summary>
        /// Ends the boss batch, runs RTBoss through BossDeform into RTScreen2 with the given
        /// intensity and fade, and reopens a batch for further drawing.
        /// </summary>
        public static void EndDrawWithBossShader(float _waveIntensity, float _colorFade)
        {
            SpriteBatch.End();

            
            // RTScreen2 is cleared transparent so only the deformed boss pixels cover the scene
            // when EndDraw composites it.
            GraphicsDeviceManager.GraphicsDevice.SetRenderTargets(RTBindingScreen2);
            GraphicsDeviceManager.GraphicsDevice.Clear(new Color(0f, 0f, 0f, 0f));

            //Parameters
            effectsShaders[1].Parameters["Intensity"].SetValue(_waveIntensity);
            effectsShaders[1].Parameters["Fade"].SetValue(_colorFade);

            // Identity matrix because RTBoss is already full-size; drawing it scaled by
            // MatrixResMult would enlarge it three times.
            SpriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.NonPremultiplied, SamplerState.PointClamp, DepthStencilState.Default, RasterizerState.CullNone,
                effectsShaders[1], Matrix.Identity);
            SpriteBatch.Draw(RTBoss, RTScreen2.Bounds, Color.White);

            SpriteBatch.End();

            // The render target stays RTScreen2, so anything drawn after this call, until EndDraw,
            // lands on the boss layer rather than on RTScreen1.
            SpriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.AlphaBlend, SamplerState.PointClamp, DepthStencilState.Default, RasterizerState.CullNone,
                   null, MatrixResMult);
            SBBlendMode = BlendMode.Blend;
            SBShaderMode = ShaderMode.None;
        }

        //------------------------------------------------------------------------------------------

        public static void DrawShadowedString(SpriteFont _font, string _value, Vector2 _position, Color _color1, Color _color2)
        {
            // Forces plain blending with no shader, restarting the batch if needed, because text
            // is drawn straight through SpriteBatch.
            CheckDrawOptions(BlendMode.Blend, ShaderMode.None);
            // The shadow is drawn first, one virtual pixel down and right (three target pixels),
            // so the main text covers it.
            SpriteBatch.DrawString(_font, _value, _position + Vector2.One, _color2);
            SpriteBatch.DrawString(_font, _value, _position, _color1);
        }




        //For Ingame Config
        public static void ApplyChanges(int _resolution, int _needApplyChanges)
        {            
            // Indices 1 to 5 pick fixed back buffer sizes; 0 and any other value fall through to
            // 1280x720.
            if (_resolution == 5)
            {
                GraphicsDeviceManager.PreferredBackBufferWidth = 3840;
                GraphicsDeviceManager.PreferredBackBufferHeight = 2160;
                desiredResolution = new Point(3840, 2160);
            }
            else if (_resolution == 4)
            {
                GraphicsDeviceManager.PreferredBackBufferWidth = 2560;
                GraphicsDeviceManager.PreferredBackBufferHeight = 1440;
                desiredResolution = new Point(2560, 1440);
            }
            else if (_resolution == 3)
            {
                GraphicsDeviceManager.PreferredBackBufferWidth = 1920;
                GraphicsDeviceManager.PreferredBackBufferHeight = 1080;
                desiredResolution = new Point(1920, 1080);
            }
            else if (_resolution == 2)
            {
                GraphicsDeviceManager.PreferredBackBufferWidth = 1680;
                GraphicsDeviceManager.PreferredBackBufferHeight = 1050;
                desiredResolution = new Point(1680, 1050);
            }
            else if (_resolution == 1)
            {
                GraphicsDeviceManager.PreferredBackBufferWidth = 1024;
                GraphicsDeviceManager.PreferredBackBufferHeight = 768;
                desiredResolution = new Point(1024, 768);
            }
            else
            {
                GraphicsDeviceManager.PreferredBackBufferWidth = 1280;
                GraphicsDeviceManager.PreferredBackBufferHeight = 720;
                desiredResolution = new Point(1280, 720);
            }

            // Windowed mode follows the borderless setting here; fullscreen is handled below, and
            // the later chain sets the same value again.
            if (SaveManager.Data.BorderLess)
            {
                if (!SaveManager.Data.FullScreen)
                {
                    Window.IsBorderless = true;
                }
            }
            else
            {
                if (!SaveManager.Data.FullScreen)
                {
                    Window.IsBorderless = false;
                }
            }

            // Fullscreen is a borderless window at the current display mode's size, replacing
            // whatever size the index chose.
            if (SaveManager.Data.FullScreen)
            {
                Window.IsBorderless = true;
                GraphicsDeviceManager.PreferredBackBufferWidth = GraphicsDeviceManager.GraphicsDevice.Adapter.CurrentDisplayMode.Width;
                GraphicsDeviceManager.PreferredBackBufferHeight = GraphicsDeviceManager.GraphicsDevice.Adapter.CurrentDisplayMode.Height;
                desiredResolution = new Point(GraphicsDeviceManager.GraphicsDevice.Adapter.CurrentDisplayMode.Width,
                GraphicsDeviceManager.GraphicsDevice.Adapter.CurrentDisplayMode.Height);
            }
            else if (SaveManager.Data.BorderLess)
            {
                Window.IsBorderless = true;
            }
            else
            {
                Window.IsBorderless = false;
            }

            // With zero the preferred sizes and window style are set but the back buffer is not
            // resized, and RTPostProcess keeps its old size.
            if (_needApplyChanges > 0)
            {

                if (desiredResolution.X >= GraphicsDeviceManager.GraphicsDevice.Adapter.CurrentDisplayMode.Width)
                {
                    Window.Position = Point.Zero;
                }
                else
                {
                    // Centers the window on the display: a 1280x720 window on a 1920x1080 display
                    // goes to (320, 180); Math.Max keeps it from going to negative coordinates.
                    Window.Position = new Point(
                       Math.Max(0, GraphicsDeviceManager.GraphicsDevice.Adapter.CurrentDisplayMode.Width / 2 - (desiredResolution.X / 2)),
                                Math.Max(0, GraphicsDeviceManager.GraphicsDevice.Adapter.CurrentDisplayMode.Height / 2 - (desiredResolution.Y / 2)
                        ));
                }

                changesApplied = 0;

                // The old target is disposed before its replacement is made at the new back buffer
                // size, and the binding array is updated to point at it.
                RTPostProcess.Dispose();
                RTPostProcess = new RenderTarget2D(GraphicsDeviceManager.GraphicsDevice,
                    GraphicsDeviceManager.PreferredBackBufferWidth, GraphicsDeviceManager.PreferredBackBufferHeight);

                RTBindingPostProcess[0] = new RenderTargetBinding(RTPostProcess);

                // Nothing set above changes the back buffer until this call.
                GraphicsDeviceManager.ApplyChanges();
            }
        }




        /// <summary>
        /// 
        /// --------ORIGINAL RESOLUTION SCALING FUNCTIONS - NOT USED IN THIS GAME FOR NOW
        /// 
        /// </summary>

        private static Matrix GetScreenMatrix()
        {
            // Translates the viewport center to the origin, rotates about Z, then translates back;
            // with the angle fixed at 0 the rotation matrix is the identity.
            Matrix first = Matrix.CreateTranslation(
                -GraphicsDeviceManager.GraphicsDevice.Viewport.Width / 2,       //center of the screen
                -GraphicsDeviceManager.GraphicsDevice.Viewport.Height / 2,      //center of the screen
                0);
            Matrix second = Matrix.CreateRotationZ(MathHelper.ToRadians(0));            //adds rotation, 0 for now
            Matrix third = Matrix.CreateTranslation(
                GraphicsDeviceManager.GraphicsDevice.Viewport.Width / 2,     //adds center offset
                GraphicsDeviceManager.GraphicsDevice.Viewport.Height / 2,    //adds center offset
                0);

            // Matrices multiply left to right here, so points are translated, then rotated, then
            // moved back, the order that makes the rotation turn about the screen center.
            return first * second * third;
        }
    }
}
