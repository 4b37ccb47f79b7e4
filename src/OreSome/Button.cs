using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace OreSome
{
    /// <summary>
    /// Clickable button driven by a three-state machine. It polls the mouse each Update and
    /// compares against the previous frame to find press and release edges.
    /// </summary>
    public class Button
    {

        public enum ButtonStates
        {
            Up,
            MouseOver,
            MouseDown
        }

        #region delegates

        /// <summary>
        /// Delegates from http://msdn.microsoft.com/en-us/library/system.windows.forms.button_events.aspx
        /// I don't really understand them and all I want to do is have the ability to point a button click to an event
        /// </summary>
        
        public delegate void Click(Button sender);      // Delegate for calling the click event
        public delegate void MouseDown(Button sender);  // Delegate for pressing the mouse down
        public delegate void RightClick(Button sender);
        public delegate void RightHeld(Button sender);

        public event Click OnClick;
        public event MouseDown OnMouseDown;
        public event RightClick OnRightClick;
        public event RightHeld OnRightHeld;

        #endregion
        private Texture2D _upTexture;
        private Texture2D _mouseOverTexture;
        private Texture2D _mouseDownTexture;
        private Texture2D _disabledTexture;

        private int _width;
        private int _height;
        private int _x;
        private int _y;

        private string _name;

        private bool _enabled;
       

        private Rectangle _drawRectangle;

        private ButtonStates _state;

        private KeyboardState _prevKeyState;
        private MouseState _prevMouseState;

        /// <summary>
        /// The mouse position is divided by Global.zoom, then these offsets are subtracted, so the
        /// hit test matches a rectangle in world coordinates.
        /// </summary>
        public int cameraPositionX = 0;      // so it's centered on camera location
        public int cameraPositionY = 0;


        #region Properties

        public bool Enabled
        {
            
            get { return _enabled; }
            set { _enabled = value; }
        }

        public string Name
        {
            get {return _name;}
            set {_name = value;}
        }
        

        public int Width
        {
            get { return _width; }
            // Each setter rebuilds the draw rectangle, which is both the hit area and the drawn
            // area.
            set { _width = value; UpdateRectangle(); }
        }


        public int Height
        {
            get { return _height; }
            set { _height = value; UpdateRectangle(); }
        }


        public int Left
        {
            get { return _x; }
            set { _x = value; UpdateRectangle(); }
        }


        public int Top
        {
            get { return _y; }
            set { _y = value; UpdateRectangle(); }
        }

        #endregion


        /// <summary>
        /// Update the rectangle
        /// </summary>
        private void UpdateRectangle()
        {
            _drawRectangle.X = _x;
            _drawRectangle.Y = _y;
            _drawRectangle.Width = _width;
            _drawRectangle.Height = _height;
        }


        /// <summary>
        /// Create a new button object.
        /// </summary>
        /// <param name="up">texture to use when released</param>
        /// <param name="mouseOver">texture to use when hovering over</param>
        /// <param name="mouseDown">texture to use when pressed</param>
        /// <param name="disabled">texture to use when disabled</param>
        public Button(Texture2D up, Texture2D mouseOver, Texture2D mouseDown, Texture2D disabled)
        {
            // Copy the textures
            _upTexture = up;
            _mouseOverTexture = mouseOver;
            _mouseDownTexture = mouseDown;
            _disabledTexture = disabled;

            // Defaults
            _height = _width = 50;
            // The rectangle stays empty until a size or position setter runs, so the button can be
            // neither hit nor seen until one is set.
            _y = _x = 0;
            _enabled = true;

            // Setup the draw rectangle
            _drawRectangle = new Rectangle();

            _state = ButtonStates.Up;
        }


        /// <summary>
        /// Update the button instance
        /// </summary>
        public void Update()
        {

            KeyboardState keyState;
            MouseState mouseState;

                keyState = Keyboard.GetState();
                mouseState = Mouse.GetState();

            
                // Check if enabled
                if (_enabled == true)
                {
                    // Handle state
                    switch (_state)
                    {
                        // No mouse interaction
                        #region No mouse interaction
                        case ButtonStates.Up:
                            {
                                // If the mouse is over the button then change state
                                if (this._drawRectangle.Contains((int)(mouseState.X / Global.zoom) - cameraPositionX, (int)(mouseState.Y / Global.zoom) - cameraPositionY) == true)
                                {
                                    
                                    // Check if the mouse has clicked
                                    if (mouseState.LeftButton == ButtonState.Pressed &&
                                        _prevMouseState.LeftButton != ButtonState.Pressed)
                                    {
                                        // Entering MouseDown straight from Up does not raise
                                        // OnMouseDown. Only the MouseOver path raises it.
                                        _state = ButtonStates.MouseDown;
                                    }
                                    else if(mouseState.RightButton == ButtonState.Pressed &&
                                        _prevMouseState.RightButton != ButtonState.Pressed)
                                    {
                                        _state = ButtonStates.MouseDown;
                                    
                                    
                                    }
                                    else
                                    {
                                        _state = ButtonStates.MouseOver;
                                    }
                                }
                            }
                            break;
                        #endregion
                        // Mouse overing
                        #region Mouse overing
                        case ButtonStates.MouseOver:
                            {

                                // If mouse not in button region then go back to up
                                if (this._drawRectangle.Contains((int)(mouseState.X / Global.zoom) - cameraPositionX, (int)(mouseState.Y / Global.zoom) - cameraPositionY) == true)
                                {
                                    // Check if the mouse has clicked
                                    if (mouseState.LeftButton == ButtonState.Pressed &&
                                        _prevMouseState.LeftButton != ButtonState.Pressed)
                                    {
                                        _state = ButtonStates.MouseDown;
                                        if (OnMouseDown != null)
                                        {
                                            OnMouseDown(this);
                                        }
                                    
                                    }
                                    else if (mouseState.RightButton == ButtonState.Pressed &&
                                        _prevMouseState.RightButton != ButtonState.Pressed)
                                    {
                                        _state = ButtonStates.MouseDown;
                                        if (OnMouseDown != null)
                                        {
                                            OnMouseDown(this);
                                        }
                                    }
                               
                                }
                                else
                                {
                                    // Go back to the up state
                                    _state = ButtonStates.Up;
                                }
                            }
                            break;
                        #endregion
                        // Mouse held down
                        #region Mouse held down
                        case ButtonStates.MouseDown:
                            {
                                // If mouse not in button region then go back to up
                                if (this._drawRectangle.Contains((int)(mouseState.X / Global.zoom) - cameraPositionX, (int)(mouseState.Y / Global.zoom) - cameraPositionY) == true)
                                {
                                    // Check if the mouse has let go
                                    if (mouseState.LeftButton != ButtonState.Pressed &&
                                        _prevMouseState.LeftButton == ButtonState.Pressed)
                                    {
                                        _state = ButtonStates.Up;
                                        // Call OnClick delegate
                                        if (OnClick != null)
                                        {
                                            OnClick(this);
                                        }
                                    }

                                    // This check is not an else of the left-release check. The
                                    // OnRightHeld branch only runs while the right button is held.
                                    if (mouseState.RightButton != ButtonState.Pressed &&
                                        _prevMouseState.RightButton == ButtonState.Pressed)
                                    {
                                        _state = ButtonStates.Up;
                                        // Call OnRightClick delegate
                                        if (OnRightClick != null)
                                        {
                                            OnRightClick(this);
                                        }
                                    
                                    
                                    
                                    }
                                    else if (mouseState.RightButton == ButtonState.Pressed)
                                    {
                                        // Raised on every frame in MouseDown over the button
                                        // while the right button is held.
                                        if (OnRightHeld != null)
                                        {
                                            OnRightHeld(this);
                                        
                                        
                                        }
                                    
                                    
                                    
                                    
                                    }



                                }
                                else
                                {
                                    
                                    
                                    // Go back to the up state because mouse moved off button
                                    // but the left-button is still held
                                    if (mouseState.LeftButton != ButtonState.Pressed &&
                                        _prevMouseState.LeftButton == ButtonState.Pressed)
                                    {
                                        _state = ButtonStates.Up;
                                    }
                                    // Releasing the right button off the button also goes back up
                                    if (mouseState.RightButton != ButtonState.Pressed &&
                                        _prevMouseState.RightButton == ButtonState.Pressed)
                                    {
                                        _state = ButtonStates.Up;
                                    }
                                }

                            }
                            break;
#endregion
                    }
                }
          

                // Store states
                _prevKeyState = keyState;
                _prevMouseState = mouseState;
            
        }

        /// <summary>
        /// And draw simple as.
        /// </summary>
        /// <param name="spriteBatch">for drawing</param>
        public void Draw(SpriteBatch spriteBatch)
        {
            // When disabled, the disabled texture is drawn whatever the state; a null texture for
            // any state means nothing is drawn.
            if (_enabled == true)
            {
                // Draw approiate texture
                switch (_state)
                {
                    case ButtonStates.Up:
                        if (_upTexture != null)
                        {
                            spriteBatch.Draw(_upTexture, _drawRectangle, Color.White);
                        }
                        break;
                    case ButtonStates.MouseOver:
                        if (_mouseOverTexture != null)
                        {
                            spriteBatch.Draw(_mouseOverTexture, _drawRectangle, Color.White);
                        }
                        break;
                    case ButtonStates.MouseDown:
                        if (_mouseDownTexture != null)
                        {
                            spriteBatch.Draw(_mouseDownTexture, _drawRectangle, Color.White);
                        }
                        break;
                }
            }
            else
            {
                // Draw disabled if we have one
                if (_disabledTexture != null)
                {
                    spriteBatch.Draw(_disabledTexture, _drawRectangle, Color.White);
                }
            }

        }
    }


}
