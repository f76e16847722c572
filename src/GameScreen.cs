using Microsoft.Xna.Framework;

namespace Ninja_Desktop
{
    /// <summary>
    /// Base of the screens that ScreenManager updates and draws every frame. Each screen acts
    /// only while the game is in its own state.
    /// </summary>
    public abstract class GameScreen
    {
        #region Declarations
        protected bool start1Pressed, backPressed;
        /// <summary>
        /// Start as held, as ResetState leaves them, so a button still down when a screen is
        /// first entered must be released before it acts there.
        /// </summary>
        protected bool wasStart1Pressed = true, wasBackPressed = true;
        protected string hudString;
        protected Vector2 hudStringSize;
        #endregion

        public abstract void Update(GameTime _gameTime);
        public abstract void Draw();
        public abstract void ResetState();
        public abstract void ChangeGameState(GameManager.GState _gState);
    }
}
