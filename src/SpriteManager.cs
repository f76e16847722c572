/*
 * Draws sprites cut from texture atlases: SpriteSheet reads an XML atlas description and its
 * texture through RenderingManager's content manager and keys each sprite rectangle by name,
 * SpriteAnimation is a named list of frame names with a frame time and a loop flag, and
 * SpriteAnimated plays one animation from one sheet. Sprites stored turned by 90 degrees in the
 * atlas are drawn with a compensating quarter turn and a moved pivot. Every draw ends in
 * RenderingManager.SpriteBatchDraw, and SpriteAnimated advances its frames inside Draw from
 * elapsed game time unless the game is paused.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Ninja_Desktop.Helpers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace Ninja_Desktop
{
    /// <summary>
    /// Bounds is the sprite's rectangle in pixels on the atlas texture; Origin is a pivot given as
    /// fractions of that rectangle, which SpriteAnimated.Draw multiplies by the rectangle's size;
    /// Rotated marks a sprite stored turned by 90 degrees.
    /// </summary>
    public class Sprite
    {
        public string Name;
        public Rectangle Bounds;
        public Vector2 Origin;
        public bool Rotated;

        public Sprite(string _name, int _x, int _y, int _width, int _height, float _originX, float _originY)
        {
            Name = _name;
            Bounds = new Rectangle(_x, _y, _width, _height);
            Origin = new Vector2(_originX, _originY);
        }

        public Sprite() { }
    }

    /// <summary>
    /// Being a struct, all playback state lives in the value: it must be kept in a field or local
    /// and used there, because calling PlayAnimation or Draw on a copy, such as one returned by a
    /// property, changes the copy and leaves the stored value as it was.
    /// </summary>
    public struct SpriteAnimated
    {
        #region Properties

        public SpriteAnimation Animation { get; private set; }

        public int FrameIndex { get; private set; }
        private float time;

        public Vector2 Origin { get; private set; }

        public bool IsOver { get; private set; }
        #endregion

        private SpriteSheet sheet;

        /// <summary>
        /// Set only by the overloads that take them; the camera-offset Draw draws at
        /// forcedPosition, and a forcedSpriteEffect other than None overrides the effect passed to
        /// Draw.
        /// </summary>
        private Vector2 forcedPosition;
        private SpriteEffects forcedSpriteEffect;

        /// <summary>
        /// Compares by reference, so passing the same animation and sheet again keeps the current
        /// frame and time; unlike the overloads below, this one leaves any forced position and
        /// effect from an earlier call in place.
        /// </summary>
        public void PlayAnimation(SpriteAnimation _animation, SpriteSheet _sheet)
        {
            // If this animation is already running, dont restart.
            if (Animation == _animation && sheet == _sheet)
                return;

            if (sheet != _sheet)
                sheet = _sheet;

            // Start the new animation.
            Animation = _animation;
            IsOver = false;

            FrameIndex = 0;
            time = 0.0f;
        }

        /// <summary>
        /// With _forceRestart true, replaying the same animation rewinds it to frame 0; any restart
        /// through this overload also clears the forced position and effect.
        /// </summary>
        public void PlayAnimation(SpriteAnimation _animation, SpriteSheet _sheet, bool _forceRestart)
        {
            // If this animation is already running, dont restart.
            if (Animation == _animation && sheet == _sheet && !_forceRestart)
            {
                return;
            }

            if (sheet != _sheet)
                sheet = _sheet;

            // Start the new animation.
            Animation = _animation;
            IsOver = false;

            FrameIndex = 0;
            time = 0.0f;

            forcedPosition = Vector2.Zero;
            forcedSpriteEffect = SpriteEffects.None;
        }

        public void PlayAnimation(SpriteAnimation _animation, SpriteSheet _sheet, bool _forceRestart, Vector2 _forcedPosition, SpriteEffects _forcedSpriteEffect)
        {
            // If this animation is already running, dont restart.
            if (Animation == _animation && sheet == _sheet && !_forceRestart)
            {
                return;
            }

            if (sheet != _sheet)
                sheet = _sheet;

            // Start the new animation.
            Animation = _animation;
            IsOver = false;

            FrameIndex = 0;
            time = 0.0f;

            forcedPosition = _forcedPosition;
            forcedSpriteEffect = _forcedSpriteEffect;
        }

        public void PlayAnimation(SpriteAnimation _animation, SpriteSheet _sheet, bool _forceRestart, Point _forcedPosition)
        {
            PlayAnimation(_animation, _sheet, _forceRestart, new Vector2(_forcedPosition.X, _forcedPosition.Y), SpriteEffects.None);
        }

        /// <summary>
        /// Keeps the current sheet, so an overload that takes a sheet must have run before, or Draw
        /// throws.
        /// </summary>
        public void PlayAnimation(SpriteAnimation _animation, bool _forceRestart)
        {
            // If this animation is already running, dont restart.
            if (Animation == _animation && !_forceRestart)
                return;

            // Start the new animation.
            Animation = _animation;
            IsOver = false;

            FrameIndex = 0;
            time = 0.0f;

            forcedPosition = Vector2.Zero;
            forcedSpriteEffect = SpriteEffects.None;
        }

        public void PlayAnimation(SpriteAnimation _animation)
        {
            PlayAnimation(_animation, false);
        }

        public void EndAnimation()
        {
            // Rests on the last frame, which the next Draw can still look up.
            IsOver = true;
            if (Animation != null)
                FrameIndex = Animation.FrameNames.Length - 1;
        }

        public void Draw(GameTime _gameTime, Vector2 _position, Vector2 _zoom, float _angle, SpriteEffects _spriteEffects, Color _color)
        {
            if (Animation == null)
            {
                throw new NotSupportedException("No animation is currently playing.");
            }

            if (sheet == null)
            {
                throw new NotSupportedException("No sheet defined.");
            }

            // Process passed time.
            if (!GameManager.GamePaused)
                time += (float)_gameTime.ElapsedGameTime.TotalSeconds;

            // Mark a non-looping animation as ended once its last frame has been shown long enough.
            if (!Animation.Loop && FrameIndex >= Animation.FrameNames.Length - 1 && time >= Animation.FrameTime)
            {
                IsOver = true;
            }

            // Advance the frames by the passed time.
            while (time > Animation.FrameTime)
            {
                // Each pass moves one frame and keeps the remainder; e.g. with FrameTime 0.1 and
                // 0.25 s gathered, two frames pass and 0.05 s is kept. Looping wraps from the last
                // frame to 0, otherwise the index stays on the last frame. As the end check above
                // runs before this advance, a non-looping animation reports IsOver on a later Draw
                // than the one that first shows its last frame.
                time -= Animation.FrameTime;

                if (Animation.Loop == true)
                {
                    FrameIndex = (FrameIndex + 1) % Animation.FrameNames.Length;
                }
                else
                {
                    FrameIndex = Math.Min(FrameIndex + 1, Animation.FrameNames.Length - 1);
                }
            }

            // Frames are looked up in the sheet's dictionary directly, so frame names must match
            // the stored names exactly, case included, or the lookup throws.
            Rectangle _source = sheet.Sprites[Animation.FrameNames[FrameIndex]].Bounds;

            if (forcedSpriteEffect != SpriteEffects.None)
                _spriteEffects = forcedSpriteEffect;

            // Turns the fractional pivot into source pixels, mirrored on the flipped axes and
            // rounding halves away from zero; e.g. unflipped and unrotated, Origin (0.5, 1) on a
            // 15 by 24 frame gives (8, 24), 7.5 rounding up. A rotated frame's stored rectangle is
            // turned, so the angle gets a quarter turn and the pivot's axes are swapped to match
            // it.
            if (_spriteEffects == SpriteEffects.FlipHorizontally)
            {
                if (sheet.Sprites[Animation.FrameNames[FrameIndex]].Rotated)
                {
                    _angle += MathHelper.ToRadians(90);
                    Origin = new Vector2((float)Math.Round(sheet.Sprites[Animation.FrameNames[FrameIndex]].Origin.Y * _source.Width, MidpointRounding.AwayFromZero), (float)Math.Round(sheet.Sprites[Animation.FrameNames[FrameIndex]].Origin.X * _source.Height, MidpointRounding.AwayFromZero));
                }
                else
                {
                    Origin = new Vector2((float)Math.Round((1.0f - sheet.Sprites[Animation.FrameNames[FrameIndex]].Origin.X) * _source.Width, MidpointRounding.AwayFromZero), (float)Math.Round(sheet.Sprites[Animation.FrameNames[FrameIndex]].Origin.Y * _source.Height, MidpointRounding.AwayFromZero));
                }
            }
            else if (_spriteEffects == SpriteEffects.FlipVertically)
            {
                if (sheet.Sprites[Animation.FrameNames[FrameIndex]].Rotated)
                {
                    _angle += MathHelper.ToRadians(90);
                    Origin = new Vector2((float)Math.Round((1.0f - sheet.Sprites[Animation.FrameNames[FrameIndex]].Origin.Y) * _source.Width, MidpointRounding.AwayFromZero), (float)Math.Round((1.0f - sheet.Sprites[Animation.FrameNames[FrameIndex]].Origin.X) * _source.Height, MidpointRounding.AwayFromZero));
                }
                else
                {
                    Origin = new Vector2((float)Math.Round(sheet.Sprites[Animation.FrameNames[FrameIndex]].Origin.X * _source.Width, MidpointRounding.AwayFromZero), (float)Math.Round((1.0f - sheet.Sprites[Animation.FrameNames[FrameIndex]].Origin.Y) * _source.Height, MidpointRounding.AwayFromZero));
                }
            }
            else if (_spriteEffects == (SpriteEffects.FlipHorizontally | SpriteEffects.FlipVertically))
            {
                if (sheet.Sprites[Animation.FrameNames[FrameIndex]].Rotated)
                {
                    _angle += MathHelper.ToRadians(-90);
                    Origin = new Vector2((float)Math.Round(sheet.Sprites[Animation.FrameNames[FrameIndex]].Origin.Y * _source.Width, MidpointRounding.AwayFromZero), (float)Math.Round((1.0f - sheet.Sprites[Animation.FrameNames[FrameIndex]].Origin.X) * _source.Height, MidpointRounding.AwayFromZero));
                }
                else
                {
                    Origin = new Vector2((float)Math.Round((1.0f - sheet.Sprites[Animation.FrameNames[FrameIndex]].Origin.X) * _source.Width, MidpointRounding.AwayFromZero), (float)Math.Round((1.0f - sheet.Sprites[Animation.FrameNames[FrameIndex]].Origin.Y) * _source.Height, MidpointRounding.AwayFromZero));
                }
            }
            else  // SpriteEffects.None
            {
                if (sheet.Sprites[Animation.FrameNames[FrameIndex]].Rotated)
                {
                    _angle += MathHelper.ToRadians(-90);
                    Origin = new Vector2((float)Math.Round((1.0f - sheet.Sprites[Animation.FrameNames[FrameIndex]].Origin.Y) * _source.Width, MidpointRounding.AwayFromZero), (float)Math.Round(sheet.Sprites[Animation.FrameNames[FrameIndex]].Origin.X * _source.Height, MidpointRounding.AwayFromZero));
                }
                else
                {
                    Origin = new Vector2((float)Math.Round(sheet.Sprites[Animation.FrameNames[FrameIndex]].Origin.X * _source.Width, MidpointRounding.AwayFromZero), (float)Math.Round(sheet.Sprites[Animation.FrameNames[FrameIndex]].Origin.Y * _source.Height, MidpointRounding.AwayFromZero));
                }
            }

            // Snaps the position to half pixels, truncating toward zero: X 10.74 becomes 0.5 ×
            // (int)21.48 = 10.5, and -0.3 becomes 0.5 × (int)-0.6 = 0.
            _position = new Vector2(0.5f * (int)(_position.X * 2.0), 0.5f * (int)(_position.Y * 2.0));
            RenderingManager.SpriteBatchDraw(RenderingManager.BlendMode.Blend, RenderingManager.ShaderMode.None, sheet.Texture, _position, _source, _color, _angle, Origin, _zoom, _spriteEffects, 0.0f);
        }

        public void Draw(GameTime _gameTime, Vector2 _position, float _angle, SpriteEffects _spriteEffects, Color _color)
        {
            Draw(_gameTime, _position, Vector2.One, _angle, _spriteEffects, _color);
        }

        public void Draw(GameTime _gameTime, Vector2 _position, SpriteEffects _spriteEffects, Color _color)
        {
            Draw(_gameTime, _position, 0, _spriteEffects, _color);
        }

        public void Draw(GameTime _gameTime, Vector2 _position)
        {
            Draw(_gameTime, _position, SpriteEffects.None, Color.White);
        }

        public void Draw(GameTime _gameTime, float _cameraOffsetX, float _cameraOffsetY)
        {
            // Draws at the forced position less the camera offset, e.g. forced (320, 200) with
            // offsets (300, 180) draws at (20, 20); the effect passed is None, so only
            // forcedSpriteEffect can flip it.
            Draw(_gameTime, new Vector2(forcedPosition.X - _cameraOffsetX, forcedPosition.Y - _cameraOffsetY), SpriteEffects.None, Color.White);
        }

        public void SetExplicitFrame(int _frameID)
        {
            // The modulo wraps large ids, e.g. 7 on a five-frame animation gives 2; ids must be 0
            // or more, since a negative remainder is no valid frame index. Time is not reset, so
            // the frame can still advance on the next Draw.
            FrameIndex = _frameID % Animation.FrameNames.Length;
        }
    }

    public class SpriteAnimation
    {
        public string Name;
        public bool Loop;
        public float FrameTime;
        public string[] FrameNames { get; set; }

        /// <summary>
        /// One pass through all frames in seconds, e.g. 6 frames at 0.1 give 0.6.
        /// </summary>
        public float TotalLength { get { return FrameTime * FrameNames.Length; } }

        public SpriteAnimation(string name, bool loop, float frametime, string[] framenames)
        {
            Name = name;
            Loop = loop;
            FrameTime = frametime;
            FrameNames = framenames;
        }
    }

    public class SpriteSheet : IDisposable
    {
        protected Texture2D texture;
        protected Dictionary<string, Sprite> sprites;

        public Texture2D Texture { get { return texture; } }
        public Dictionary<string, Sprite> Sprites { get { return sprites; } }

        /// <summary>
        /// Lower-cases the key before the lookup while names are stored as read from the atlas, so
        /// only sprites whose names are already lower case are found here; the DrawSprite methods
        /// use the exact name.
        /// </summary>
        public Sprite this[string index]
        {
            get { return sprites[index.ToLowerInvariant()]; }
        }

        public SpriteSheet() { }

        /// <summary>
        /// The XML description and the texture share _sheetName: the XML is read as a file in the
        /// content root folder, and the texture is loaded through the content manager under the
        /// same name.
        /// </summary>
        public SpriteSheet(string _sheetName)
        {
            sprites = new Dictionary<string, Sprite>();

            XDocument _doc = XDocument.Load(RenderingManager.Content.RootDirectory + "/" + _sheetName + ".xml");
            texture = RenderingManager.Content.Load<Texture2D>(_sheetName);

            XElement _root = _doc.Element("TextureAtlas");
            string _filePath = _root.Attribute("imagePath").Value;

            foreach (var _spriteElement in _root.Elements("sprite"))
            {
                Sprite _sprite = new Sprite();
                string path = _spriteElement.Attribute("n").Value;
                // Keys are the file name without folder or extension, e.g. "a/run_01.png" becomes
                // "run_01", so two entries with one base name in different folders make
                // Dictionary.Add throw. Only the presence of the r attribute marks a sprite as
                // rotated; its value is not read.
                _sprite.Name = Path.GetFileNameWithoutExtension(path);

                _sprite.Bounds = new Rectangle(_spriteElement.GetIntFromAttribute("x"), _spriteElement.GetIntFromAttribute("y"), _spriteElement.GetIntFromAttribute("w"), _spriteElement.GetIntFromAttribute("h"));

                _sprite.Origin = new Vector2(_spriteElement.GetFloatFromAttribute("pX"), _spriteElement.GetFloatFromAttribute("pY"));


                if (_spriteElement.Attribute("r") != null)
                    _sprite.Rotated = true;

                sprites.Add(_sprite.Name, _sprite);
            }
        }

        /// <summary>
        /// Swaps the texture but keeps the sprite rectangles, so the new texture must follow the
        /// same layout.
        /// </summary>
        public void SetTextureSheet(Texture2D _texture)
        {
            texture = _texture;
        }

        public void DrawSprite(string _spriteName, Vector2 _position, Color _color)
        {
            DrawSprite(_spriteName, _position, _color, SpriteEffects.None);
        }

        /// <summary>
        /// This overload has no existence check, so an unknown name throws KeyNotFoundException.
        /// For a rotated sprite it also swaps the rectangle's width with its height, since the
        /// sprite is drawn turned by 90 degrees from the same top-left corner.
        /// </summary>
        public void DrawSprite(string _spriteName, Rectangle _dest, Color _color)
        {
            if (sprites[_spriteName].Rotated)
                _dest = new Rectangle(_dest.X, _dest.Y, _dest.Height, _dest.Width);

            DrawSprite(_spriteName, _dest, _color, SpriteEffects.None);
        }

        public void DrawSprite(string _spriteName, Vector2 _position, Color _color, SpriteEffects _effect)
        {
            if (!sprites.ContainsKey(_spriteName))
                return;

            // Centres the sprite on _position with integer halves: a 15 by 10 sprite at (100, 50)
            // gets the rectangle (93, 45, 15, 10). A rotated sprite covers its stored height
            // across and its width down on screen, so the halves are swapped while the size stays
            // as stored.
            Rectangle _dest = new Rectangle((int)(_position.X - sprites[_spriteName].Bounds.Width / 2), (int)(_position.Y - sprites[_spriteName].Bounds.Height / 2), sprites[_spriteName].Bounds.Width, sprites[_spriteName].Bounds.Height);

            if (sprites[_spriteName].Rotated)
                _dest = new Rectangle((int)(_position.X - sprites[_spriteName].Bounds.Height / 2), (int)(_position.Y - sprites[_spriteName].Bounds.Width / 2), sprites[_spriteName].Bounds.Width, sprites[_spriteName].Bounds.Height);

            DrawSprite(_spriteName, _dest, _color, _effect);
        }

        /// <summary>
        /// Unknown names are skipped without drawing. The destination rectangle sizes the sprite
        /// before rotation, and the rotation turns it about _origin, a point in source pixels that
        /// is placed at the rectangle's top-left.
        /// </summary>
        public void DrawSprite(string _spriteName, Rectangle _dest, Color _color, SpriteEffects _effect)
        {
            if (!sprites.ContainsKey(_spriteName))
                return;

            Rectangle _source = sprites[_spriteName].Bounds;
            Vector2 _origin = Vector2.Zero;
            float _rotation = 0;

            if (_effect == SpriteEffects.FlipHorizontally)
            {
                if (sprites[_spriteName].Rotated)
                {
                    _rotation += MathHelper.ToRadians(90);
                    _origin = new Vector2(0.0f, _source.Height);
                }
                else
                {
                    _origin = new Vector2(0.0f, 0.0f);
                }
            }
            else if (_effect == SpriteEffects.FlipVertically)
            {
                if (sprites[_spriteName].Rotated)
                {
                    _rotation += MathHelper.ToRadians(90);
                    _origin = new Vector2(0.0f, _source.Height);
                }
                else
                {
                    _origin = new Vector2(0.0f, 0.0f);
                }
            }
            else if (_effect == (SpriteEffects.FlipHorizontally | SpriteEffects.FlipVertically))
            {
                if (sprites[_spriteName].Rotated)
                {
                    _rotation += MathHelper.ToRadians(-90);
                    _origin = new Vector2(_source.Width, 0.0f);
                }
                else
                {
                    _origin = new Vector2(0.0f, 0.0f);
                }
            }
            else  // SpriteEffects.None
            {
                if (sprites[_spriteName].Rotated)
                {
                    _rotation += MathHelper.ToRadians(-90);
                    // For an unflipped rotated sprite the pivot is the source's top-right corner;
                    // turned by -90 degrees that corner becomes the visible top-left, so the
                    // sprite fills the area right of and below the destination's top-left.
                    _origin = new Vector2(_source.Width, 0.0f);
                }
                else
                {
                    _origin = new Vector2(0.0f, 0.0f);
                }
            }

            RenderingManager.SpriteBatchDraw(RenderingManager.BlendMode.Blend, RenderingManager.ShaderMode.None, texture, _dest, sprites[_spriteName].Bounds, _color, _rotation, _origin, _effect, 1.0f);
        }

        /// <summary>
        /// Lets go of the texture. It belongs to the shared ContentManager, which disposes it when
        /// unloaded, so other users of that asset keep it.
        /// </summary>
        public void Dispose()
        {
            texture = null;
        }
    }
}
