// Input
namespace Ninja_Desktop
{ 
	/// <summary>
	/// Keeps two frames of ten digital inputs per source: row 0 is the keyboard and rows 1 to 4 are
	/// game pads 0 to 3, so every query turns its _id into a row with _id + 1. Columns follow the
	/// method names: 0 Up, 1 Down, 2 Left, 3 Right, 4 A, 5 B, 6 X, 7 Y, 8 Start, 9 Back. Init must
	/// run once before Update or any query, and Update once per frame, because a press is detected
	/// by comparing the current row with the one from the previous Update.
	/// </summary>
	public static class InputManager
	{
        // Input Mapper
        public class InputMapper
        {
            // Gamepad Inptut Definition
            private struct PadDef
            {
                public int[] Pinput;
                /// <summary>
                /// Ids below 4 get the first table and all others the second. The constructor only
                /// builds ids 0 to PadToTest - 1, so with PadToTest at 4 each pad gets the first
                /// table.
                /// </summary>
                public PadDef(int _id)
                {
                    // 0 - Ninja Pad
                    if(_id < 4)
                    {
                        Pinput = new int[] { 1, 1, 0, 0, 0, 1, 2, 3, 7, 6 };
                    }
                    // 1 - Default 360
                    else
                    {
                        Pinput = new int[] { 4, 4, 0, 0, 0, 1, 2, 3, 4, 5 };
                    }
                }
            }
            /// <summary>
            /// All of these are static, so every InputMapper instance shares one snapshot and one
            /// result buffer.
            /// </summary>
            private static Microsoft.Xna.Framework.Input.KeyboardState KeyboardState;
            private static Microsoft.Xna.Framework.Input.Keys[] inputKeyboard = new Microsoft.Xna.Framework.Input.Keys[10];
            private static PadDef[] inputGamePads = new PadDef[PadToTest];
            private static Microsoft.Xna.Framework.Input.GamePadState[] GamePadStates = new Microsoft.Xna.Framework.Input.GamePadState[PadToTest];
            /// <summary>
            /// GetMappedInputs fills and returns this same array on every call, so a caller must
            /// read it before asking for another source. A kept reference would see its values
            /// change.
            /// </summary>
            private static bool[] inputs = new bool[10];
            // Constructor
            public InputMapper()
            {
                for (int i = 0; i < PadToTest; i++)
                {
                    inputGamePads[i] = new PadDef(i);
                }
                // Keyboard bindings in column order: the arrows for the directions, then X, V, C
                // and B for the A, B, X and Y columns, Enter for Start and Escape for Back.
                inputKeyboard = new Microsoft.Xna.Framework.Input.Keys[] { Microsoft.Xna.Framework.Input.Keys.Up, Microsoft.Xna.Framework.Input.Keys.Down, Microsoft.Xna.Framework.Input.Keys.Left, Microsoft.Xna.Framework.Input.Keys.Right, Microsoft.Xna.Framework.Input.Keys.X, Microsoft.Xna.Framework.Input.Keys.V, Microsoft.Xna.Framework.Input.Keys.C, Microsoft.Xna.Framework.Input.Keys.B, Microsoft.Xna.Framework.Input.Keys.Enter, Microsoft.Xna.Framework.Input.Keys.Escape };
            }
            // Update
            public void Update()
            {
                // Takes one snapshot per frame so every later GetMappedInputs call in the same
                // frame reads the same state.
                KeyboardState = Microsoft.Xna.Framework.Input.Keyboard.GetState();
                for (int i = 0; i < GamePadStates.Length; i++)
                {
                    // Array index i is cast straight to PlayerIndex, whose values One to Four are
                    // 0 to 3, so slot 0 is the first player.
                    GamePadStates[i] = Microsoft.Xna.Framework.Input.GamePad.GetState((Microsoft.Xna.Framework.PlayerIndex)i);
                }
            }
            // Get Mapped Inputs
            public bool[] GetMappedInputs(int _id)
            {
                // Clears the buffer first, so an id that matches neither branch returns all false
                // rather than the previous source's values.
                for (int i = 0; i < inputs.Length; i++)
                {
                    inputs[i] = false;
                }
                // -1 selects the keyboard, while pad ids from 0 to PadToTest - 1 read the snapshot
                // taken in Update.
                if (_id == -1)
                {
                    inputs[0] = KeyboardState.IsKeyDown(inputKeyboard[0]);
                    inputs[1] = KeyboardState.IsKeyDown(inputKeyboard[1]);
                    inputs[2] = KeyboardState.IsKeyDown(inputKeyboard[2]);
                    inputs[3] = KeyboardState.IsKeyDown(inputKeyboard[3]);

                    inputs[4] = KeyboardState.IsKeyDown(inputKeyboard[4]);
                    inputs[5] = KeyboardState.IsKeyDown(inputKeyboard[5]);
                    inputs[6] = KeyboardState.IsKeyDown(inputKeyboard[6]);
                    inputs[7] = KeyboardState.IsKeyDown(inputKeyboard[7]);

                    inputs[8] = KeyboardState.IsKeyDown(inputKeyboard[8]);
                    inputs[9] = KeyboardState.IsKeyDown(inputKeyboard[9]);
                }
                else if (_id >= 0 && _id < PadToTest)
                {
                    // A direction counts if the D-pad is held or the left stick passes 0.2 that
                    // way. A stick Y of 0.15 is not Up, but 0.2 is; stick Y is positive upward in
                    // XNA.
                    inputs[0] = GamePadStates[_id].IsButtonDown(Microsoft.Xna.Framework.Input.Buttons.DPadUp) || GamePadStates[_id].ThumbSticks.Left.Y >= 0.2f;
                    inputs[1] = GamePadStates[_id].IsButtonDown(Microsoft.Xna.Framework.Input.Buttons.DPadDown) || GamePadStates[_id].ThumbSticks.Left.Y <= -0.2f;
                    inputs[2] = GamePadStates[_id].IsButtonDown(Microsoft.Xna.Framework.Input.Buttons.DPadLeft) || GamePadStates[_id].ThumbSticks.Left.X <= -0.2f;
                    inputs[3] = GamePadStates[_id].IsButtonDown(Microsoft.Xna.Framework.Input.Buttons.DPadRight) || GamePadStates[_id].ThumbSticks.Left.X >= 0.2f;

                    inputs[4] = GamePadStates[_id].IsButtonDown(Microsoft.Xna.Framework.Input.Buttons.A);
                    inputs[5] = GamePadStates[_id].IsButtonDown(Microsoft.Xna.Framework.Input.Buttons.B);
                    inputs[6] = GamePadStates[_id].IsButtonDown(Microsoft.Xna.Framework.Input.Buttons.X);
                    inputs[7] = GamePadStates[_id].IsButtonDown(Microsoft.Xna.Framework.Input.Buttons.Y);

                    inputs[8] = GamePadStates[_id].IsButtonDown(Microsoft.Xna.Framework.Input.Buttons.Start);
                    inputs[9] = GamePadStates[_id].IsButtonDown(Microsoft.Xna.Framework.Input.Buttons.Back);
                }
                return inputs;
            }
        }
        // Private
        private static InputMapper inputMapper;
        /// <summary>
        /// Number of game pads polled. Rows in the state arrays are this plus one for the keyboard.
        /// </summary>
        public const int PadToTest = 4;
        /// <summary>
        /// inputs holds the current frame and lastInputs the previous one, both shaped [source row,
        /// column].
        /// </summary>
        private static bool[,] inputs, lastInputs;
        // Init
        public static void Init()
        {
            inputMapper = new InputMapper();
            inputs = new bool[PadToTest + 1, 10];
            lastInputs = new bool[PadToTest + 1, 10];
        }
        // Update
        public static void Update(Microsoft.Xna.Framework.GameTime _gameTime)
        {
            // The copy must come before the mapper refresh. Done after it, both arrays would hold
            // the same frame, and every edge check with _canHold false would return false.
            for (int i = 0; i < inputs.GetLength(0); i++)
            {
                for (int j = 0; j < inputs.GetLength(1); j++)
                {
                    lastInputs[i, j] = inputs[i, j];
                }
            }
            inputMapper.Update();
            for (int i = 0; i < inputs.GetLength(0); i++)
            {
                for (int j = 0; j < inputs.GetLength(1); j++)
                {
                    // Row i reads source i - 1, so row 0 asks for the keyboard (-1) and row 1 for
                    // pad 0. GetMappedInputs rebuilds the whole buffer for each of the ten
                    // columns, and only element j is kept each time.
                    inputs.SetValue(inputMapper.GetMappedInputs(i - 1)[j], i, j);
                }
            }
        }
        // Is Any Pad Pressing Input
        public static bool IsAnyPressingUp(bool _canHold = true)
        {
            // Checks the keyboard and then each pad, returning on the first source that reports
            // the press.
            for (int i = -1; i < PadToTest; i++)
            {
                if (IsPressingUp(i, _canHold) == true) return true;
            }
            return false;
        }
        public static bool IsAnyPressingDown(bool _canHold = true)
        {
            for (int i = -1; i < PadToTest; i++)
            {
                if (IsPressingDown(i, _canHold) == true) return true;
            }
            return false;
        }
        public static bool IsAnyPressingLeft(bool _canHold = true)
        {
            for (int i = -1; i < PadToTest; i++)
            {
                if (IsPressingLeft(i, _canHold) == true) return true;
            }
            return false;
        }
        public static bool IsAnyPressingRight(bool _canHold = true)
        {
            for (int i = -1; i < PadToTest; i++)
            {
                if (IsPressingRight(i, _canHold) == true) return true;
            }
            return false;
        }
        public static bool IsAnyPressingA(bool _canHold = true)
        {
            for (int i = -1; i < PadToTest; i++)
            {
                if (IsPressingA(i, _canHold) == true) return true;
            }
            return false;
        }
        public static bool IsAnyPressingB(bool _canHold = true)
        {
            for (int i = -1; i < PadToTest; i++)
            {
                if (IsPressingB(i, _canHold) == true) return true;
            }
            return false;
        }
        /// <summary>
        /// Unlike most IsAny methods, this one and IsAnyPressingY have no default, so _canHold must
        /// always be given.
        /// </summary>
        public static bool IsAnyPressingX(bool _canHold)
        {
            for (int i = -1; i < PadToTest; i++)
            {
                if (IsPressingX(i, _canHold) == true) return true;
            }
            return false;
        }
        public static bool IsAnyPressingY(bool _canHold)
        {
            for (int i = -1; i < PadToTest; i++)
            {
                if (IsPressingY(i, _canHold) == true) return true;
            }
            return false;
        }
        public static bool IsAnyPressingStart(bool _canHold = true)
        {
            for (int i = -1; i < PadToTest; i++)
            {
                if (IsPressingStart(i, _canHold) == true) return true;
            }
            return false;
        }
        public static bool IsAnyPressingBack(bool _canHold = true)
        {
            for (int i = -1; i < PadToTest; i++)
            {
                if (IsPressingBack(i, _canHold) == true) return true;
            }
            return false;
        }
        // Is Pad Pressing
        public static bool IsPressingUp(int _id, bool _canHold)
        {
            // With _canHold true this is true on every frame the input is down; with false it is
            // true only on the frame it goes down. Example: Up held across three updates gives
            // true, true, true with holding allowed and true, false, false without. The same
            // pattern applies to every IsPressing method, each with its own column.
            return _id >= -1 && _id < inputs.Length - 1 && inputs[_id + 1, 0] && (!lastInputs[_id + 1, 0] || _canHold);
        }
		public static bool IsPressingDown(int _id, bool _canHold)
        {
            return _id >= -1 && _id < inputs.Length - 1 && inputs[_id + 1, 1] && (!lastInputs[_id + 1, 1] || _canHold);
        }
		public static bool IsPressingLeft(int _id, bool _canHold)
        {
            return _id >= -1 && _id < inputs.Length - 1 && inputs[_id + 1, 2] && (!lastInputs[_id + 1, 2] || _canHold);
        }
		public static bool IsPressingRight(int _id, bool _canHold)
        {
            return _id >= -1 && _id < inputs.Length - 1 && inputs[_id + 1, 3] && (!lastInputs[_id + 1, 3] || _canHold);
        }
		public static bool IsPressingA(int _id, bool _canHold)
        {
            return _id >= -1 && _id < inputs.Length - 1 && inputs[_id + 1, 4] && (!lastInputs[_id + 1, 4] || _canHold);
        }
		public static bool IsPressingB(int _id, bool _canHold)
        {
            return _id >= -1 && _id < inputs.Length - 1 && inputs[_id + 1, 5] && (!lastInputs[_id + 1, 5] || _canHold);
        }
		public static bool IsPressingX(int _id, bool _canHold)
        {
            return _id >= -1 && _id < inputs.Length - 1 && inputs[_id + 1, 6] && (!lastInputs[_id + 1, 6] || _canHold);
        }
		public static bool IsPressingY(int _id, bool _canHold)
        {
            return _id >= -1 && _id < inputs.Length - 1 && inputs[_id + 1, 7] && (!lastInputs[_id + 1, 7] || _canHold);
        }
		public static bool IsPressingStart(int _id, bool _canHold)
        {
            return _id >= -1 && _id < inputs.Length - 1 && inputs[_id + 1, 8] && (!lastInputs[_id + 1, 8] || _canHold);
        }
		public static bool IsPressingBack(int _id, bool _canHold)
        {
            return _id >= -1 && _id < inputs.Length - 1 && inputs[_id + 1, 9] && (!lastInputs[_id + 1, 9] || _canHold);
        }
        /// <summary>
        /// Reads only the previous frame, so together with IsPressing it lets a caller detect
        /// release. Example: WasPressingUp true while IsPressingUp(id, true) is false means Up was
        /// let go since the last Update.
        /// </summary>
        public static bool WasPressingUp(int _id)
        {
            return _id >= -1 && _id < inputs.Length - 1 && lastInputs[_id + 1, 0];
        }
        public static bool WasPressingDown(int _id)
        {
            return _id >= -1 && _id < inputs.Length - 1 && lastInputs[_id + 1, 1];
        }
        public static bool WasPressingLeft(int _id)
        {
            return _id >= -1 && _id < inputs.Length - 1 && lastInputs[_id + 1, 2];
        }
        public static bool WasPressingRight(int _id)
        {
            return _id >= -1 && _id < inputs.Length - 1 && lastInputs[_id + 1, 3];
        }
        public static bool WasPressingA(int _id)
        {
            return _id >= -1 && _id < inputs.Length - 1 && lastInputs[_id + 1, 4];
        }
        public static bool WasPressingB(int _id)
        {
            return _id >= -1 && _id < inputs.Length - 1 && lastInputs[_id + 1, 5];
        }
        public static bool WasPressingX(int _id)
        {
            return _id >= -1 && _id < inputs.Length - 1 && lastInputs[_id + 1, 6];
        }
        public static bool WasPressingY(int _id)
        {
            return _id >= -1 && _id < inputs.Length - 1 && lastInputs[_id + 1, 7];
        }
        public static bool WasPressingStart(int _id)
        {
            return _id >= -1 && _id < inputs.Length - 1 && lastInputs[_id + 1, 8];
        }
        public static bool WasPressingBack(int _id)
        {
            return _id >= -1 && _id < inputs.Length - 1 && lastInputs[_id + 1, 9];
        }
	}
}
