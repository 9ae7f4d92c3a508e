/*
 * Lazily created singleton that maps action names to keyboard KeyCodes taken from the game
 * settings, tracks whether the player is on keyboard or gamepad, and answers button and axis
 * queries. Init must run first; it fills the key map and subscribes to applied-setting changes so
 * rebinding a key updates the map. On PC, Update switches the source to gamepad when a joystick
 * button is pressed or a trigger, d-pad or stick passes 0.2, and back to keyboard on a click,
 * Escape, Return or a mapped key, raising OnChangeInputSource on each switch. Gamepad queries read
 * zero or false while the game is out of focus.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using com.lordazo.DRAROLOR.Core;
using com.lordazo.DRAROLOR.Platform;
using Events;
using com.lordazo.DRAROLOR.RDS;
using com.lordazo.DRAROLOR.RSS;

namespace com.lordazo.DRAROLOR.RIS {
    public sealed class InputManager
    {
        static InputManager _instance = null;
        /// <summary>
        /// Action name to keyboard key; null until Init runs, so GetKeyCode and the PC branch of
        /// Update need Init first.
        /// </summary>
        private Dictionary<string, KeyCode> _keyMap = null;
        private bool _initialized;
        /// <summary>
        /// Starts as KEYBOARD on PC and GAMEPAD elsewhere, set by Init without raising the event.
        /// </summary>
        private INPUT_SOURCE _currentInputSource;

        /// <summary>
        /// Mouse position snapshot taken in Init and refreshed each LateUpdate.
        /// </summary>
        private Vector3 _prevMousePosition;

        /// <summary>
        /// Each axis maps to its positive action first and its negative action second, the order
        /// GetKeyboardAxis reads them in.
        /// </summary>
        Dictionary<string, string[]> _cachedAxis = new Dictionary<string, string[]>() {
        {"Vertical" , new string[]{"VerticalPositive", "VerticalNegative"}},
        {"Horizontal" , new string[]{"HorizontalPositive", "HorizontalNegative"}}
        };

        public InputManager()
        {

        }

        /// <summary>
        /// Created on first access; the public constructor still allows other instances besides
        /// this one.
        /// </summary>
        public static InputManager Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new InputManager();
                return _instance;
            }
        }

        public event Action<INPUT_SOURCE> OnChangeInputSource;

        public INPUT_SOURCE currentInputSource
        {
            get
            {
                return _currentInputSource;
            }
            // Raises OnChangeInputSource only when the value actually changes.
            private set
            {
                if (_currentInputSource != value)
                {
                    _currentInputSource = value;
                    OnChangeInputSource(_currentInputSource);
                }
            }
        }

        /// <summary>
        /// True on Xbox and PlayStation whatever the tracked source is; on PC only while the source
        /// is gamepad.
        /// </summary>
        public bool IsInputFromGamepad
        {
            get
            {
                return ((currentInputSource == INPUT_SOURCE.GAMEPAD && shaqfu.Core.ShaqFuGame.Instance.currentPlatform == shaqfu.Core.PLATFORM.PC)
                    || shaqfu.Core.ShaqFuGame.Instance.currentPlatform == shaqfu.Core.PLATFORM.XBOX
                    || shaqfu.Core.ShaqFuGame.Instance.currentPlatform == shaqfu.Core.PLATFORM.PLAY_STATION);
            }
        }

        public void Init()
        {
            // Repeated calls return at once, so the map is built and the delegates registered only
            // once.
            if (_initialized)
                return;

            _keyMap = new Dictionary<string, KeyCode>();
            // Each of these names must exist in the settings with a value naming a KeyCode member,
            // otherwise Enum.Parse throws and Init stops before _initialized is set.
            string [] actionNames = { "HorizontalPositive", "HorizontalNegative", "VerticalPositive", "VerticalNegative", "Attack", "SuperAttack", "PowerAttack", "Dash", "Jump", "ContextAttack", "Cheat1", "Cheat2", "CheatKillAll", "CheatDamage", "CheatEnergy", "CheatKillPlayer" };
            foreach(string actionName in actionNames)
            {

                KeyCode keycode = (KeyCode)System.Enum.Parse(typeof(KeyCode), Game.Instance.CurrentGameSettings.GetParamValue<string>(actionName));
                if (_keyMap.ContainsKey(actionName))
                    _keyMap[actionName] = keycode;
                else
                    _keyMap.Add(actionName, keycode);

                // Subscribes to applied values (changed false), so the map follows applied
                // settings and ignores staged edits.
                Game.Instance.CurrentGameSettings.AddParamDelegate(actionName, OnActionSettingsChange, false);
            }

            if (shaqfu.Core.ShaqFuGame.Instance.currentPlatform == shaqfu.Core.PLATFORM.PC)
            {
                _currentInputSource = INPUT_SOURCE.KEYBOARD;
            }
            else
            {
                _currentInputSource = INPUT_SOURCE.GAMEPAD;
            }

            _prevMousePosition = Input.mousePosition;

            _initialized = true;

        }

        /// <summary>
        /// Parses the applied value by KeyCode member name, for example "Space" becomes
        /// KeyCode.Space, and adds or replaces that action's entry.
        /// </summary>
        private void OnActionSettingsChange(object sender, SettingsEventArgs settingsParamArgs)
        {
            string actionName = settingsParamArgs.SettingsParam.name;
            KeyCode keycode = (KeyCode)System.Enum.Parse(typeof(KeyCode), settingsParamArgs.SettingsParam.value);
            if (_keyMap.ContainsKey(actionName))
                _keyMap[actionName] = keycode;
            else
                _keyMap.Add(actionName, keycode);
        }

        /// <summary>
        /// Only PC switches sources; elsewhere the source stays as Init set it. Each branch returns
        /// after the first switch, so one call changes the source at most once.
        /// </summary>
        public void Update(float delta)
        {
            if (shaqfu.Core.ShaqFuGame.Instance.currentPlatform == shaqfu.Core.PLATFORM.PC)
            {
                if (currentInputSource != INPUT_SOURCE.GAMEPAD)
                {
                    // Walks JoystickButton0 through JoystickButton19 by their enum values.
                    for (int i = (int)KeyCode.JoystickButton0; i <= (int)KeyCode.JoystickButton19; i++)
                    {
                        if (Input.GetKeyDown((KeyCode)i))
                        {
                            currentInputSource = INPUT_SOURCE.GAMEPAD;
                            return;
                        }
                    }

                    // Triggers are checked one-sided against 0.2, the d-pad and sticks by absolute
                    // value in either direction; out of focus these reads are zero and never
                    // switch.
                    if (GetGamepadAxisRaw("Left Trigger") > 0.2f || GetGamepadAxisRaw("Right Trigger") > 0.2f)
                    {
                        currentInputSource = INPUT_SOURCE.GAMEPAD;
                        return;
                    }
                    else if (Mathf.Abs(GetGamepadAxisRaw("D-Pad Horizontal")) > 0.2f || Mathf.Abs(GetGamepadAxisRaw("D-Pad Vertical")) > 0.2f)
                    {
                        currentInputSource = INPUT_SOURCE.GAMEPAD;
                        return;
                    }
                    else if (Mathf.Abs(GetGamepadAxisRaw("Left Stick Horizontal")) > 0.2f || Mathf.Abs(GetGamepadAxisRaw("Left Stick Vertical")) > 0.2f)
                    {
                        currentInputSource = INPUT_SOURCE.GAMEPAD;
                        return;
                    }
                    else if (Mathf.Abs(GetGamepadAxisRaw("Right Stick Horizontal")) > 0.2f || Mathf.Abs(GetGamepadAxisRaw("Right Stick Vertical")) > 0.2f)
                    {
                        currentInputSource = INPUT_SOURCE.GAMEPAD;
                        return;
                    }
                }
                else
                {
                    // specific buttons to check
                    if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Return))
                    {
                        // Any click, Escape or Return counts as keyboard even when it is not bound
                        // to an action.
                        currentInputSource = INPUT_SOURCE.KEYBOARD;
                        return;
                    }

                    // Any bound action key, cheat bindings included, switches back to keyboard.
                    foreach (KeyValuePair<string, KeyCode> kp in _keyMap)
                    {
                        if (Input.GetKeyDown(kp.Value))
                        {
                            currentInputSource = INPUT_SOURCE.KEYBOARD;
                            return;
                        }
                    }
                }
            }
        }

        public void LateUpdate()
        {
            _prevMousePosition = Input.mousePosition;
        }

        public void OnEvent(Event pEvent)
        {
            if (pEvent != null)
            {
                if (pEvent.isKey)
                {
                }

                if (pEvent.isMouse)
                {

                }
            }
        }

        /// <summary>
        /// With gamePad true and a gamepad active, each action gets a fixed joystick button,
        /// "Horizontal" and "Vertical" both give JoystickButton5, and unknown names give None
        /// without trying the key map. Otherwise, including gamePad true while the keyboard is
        /// active, the keyboard binding is returned, or None if unbound.
        /// </summary>
        public KeyCode GetKeyCode(string buttonName, bool gamePad = false)
        {
            if (gamePad)
            {
                if (shaqfu.Core.ShaqFuGame.Instance.currentPlatform == shaqfu.Core.PLATFORM.XBOX || shaqfu.Core.ShaqFuGame.Instance.currentPlatform == shaqfu.Core.PLATFORM.PLAY_STATION
                || (shaqfu.Core.ShaqFuGame.Instance.currentPlatform == shaqfu.Core.PLATFORM.PC && currentInputSource == INPUT_SOURCE.GAMEPAD))
                {
                    switch (buttonName)
                    {
                        case "HorizontalPositive":
                            return KeyCode.JoystickButton9;
                        case "HorizontalNegative":
                            return KeyCode.JoystickButton10;
                        case "VerticalPositive":
                            return KeyCode.JoystickButton7;
                        case "VerticalNegative":
                            return KeyCode.JoystickButton8;
                        case "Attack":
                            return KeyCode.JoystickButton2;
                        case "SuperAttack":
                            return KeyCode.JoystickButton3;
                        case "PowerAttack":
                            return KeyCode.JoystickButton1;
                        case "Dash":
                            return KeyCode.JoystickButton4;
                        case "Jump":
                            return KeyCode.JoystickButton0;
                        case "ContextAttack":
                            return KeyCode.JoystickButton6;
                        case "Horizontal":
                            return KeyCode.JoystickButton5;
                        case "Vertical":
                            return KeyCode.JoystickButton5;
                        default:
                            return KeyCode.None;
                    }
                }
            }
            if (_keyMap.ContainsKey(buttonName))
                return _keyMap[buttonName];

            return KeyCode.None;
        }

        /// <summary>
        /// Positive key minus negative key: only the positive held gives 1, only the negative gives
        /// -1, both or neither give 0. Only "Vertical" and "Horizontal" are cached; any other name
        /// throws KeyNotFoundException.
        /// </summary>
        public float GetKeyboardAxis(string axisName)
        {
            return ((GetKeyboardButton(_cachedAxis[axisName][0])) ? 1f : 0f) - ((GetKeyboardButton(_cachedAxis[axisName][1])) ? 1f : 0f);
        }

        /// <summary>
        /// Input.GetAxis returns Unity's smoothed value, while GetGamepadAxisRaw below skips
        /// smoothing; both read 0 out of focus.
        /// </summary>
        public float GetGamepadAxis(string axisName)
        {
            return (Game.Instance.InFocus) ? Input.GetAxis(axisName) : 0f;
        }

        public float GetGamepadAxisRaw(string axisName)
        {
            return (Game.Instance.InFocus) ? Input.GetAxisRaw(axisName) : 0f;
        }

        /// <summary>
        /// Return and KeypadEnter count as one key, so an action bound to either accepts both;
        /// unlike the gamepad queries this ignores focus.
        /// </summary>
        public bool GetKeyboardButtonDown(string buttonName)
        {
            KeyCode keyCode = GetKeyCode(buttonName);
            if (keyCode == KeyCode.Return || keyCode == KeyCode.KeypadEnter)
            {
                return Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return);
            }

            return Input.GetKeyDown(keyCode);
        }

        public bool GetKeyboardButtonUp(string buttonName)
        {
            KeyCode keyCode = GetKeyCode(buttonName);
            if (keyCode == KeyCode.Return || keyCode == KeyCode.KeypadEnter)
            {
                return Input.GetKeyUp(KeyCode.KeypadEnter) || Input.GetKeyUp(KeyCode.Return);
            }

            return Input.GetKeyUp(keyCode);
        }

        public bool GetKeyboardButton(string buttonName)
        {
            KeyCode keyCode = GetKeyCode(buttonName); 
            if (keyCode == KeyCode.Return || keyCode == KeyCode.KeypadEnter)
            {
                return Input.GetKey(KeyCode.KeypadEnter) || Input.GetKey(KeyCode.Return);
            }

            return Input.GetKey(keyCode);
        }


        /// <summary>
        /// Queries Unity input buttons by name directly, not through the key map.
        /// </summary>
        public bool GetGamepadButtonDown(string buttonName)
        {
            return Game.Instance.InFocus && Input.GetButtonDown(buttonName);
        }

        public bool GetGamepadButtonUp(string buttonName)
        {
            return Game.Instance.InFocus && Input.GetButtonUp(buttonName);
        }

        public bool GetGamepadButton(string buttonName)
        {
            return Game.Instance.InFocus && Input.GetButton(buttonName);
        }

               

    }
}
