/*
 * Integer ids for Rewired input actions, action categories, controller layouts and players, kept
 * as const fields so that code can name an action or player instead of writing the raw number. The
 * Rewired.Dev attributes on the Action and Player fields carry a category name and a friendly name
 * for each id. C# copies const values into every caller at compile time, so a changed number here
 * reaches only code that is rebuilt against it. The values are ids rather than positions: they are
 * not contiguous and not in declaration order, so code should not loop over a range of them.
 */
namespace RewiredConsts {
    /// <summary>
    /// Action ids are grouped by the categoryName on each attribute: Default for gameplay,
    /// UIActions for menus, and one cheat group each for joystick and keyboard. No two actions
    /// share an id, but some numbers are left out, for example 5, 10 to 23 and 53.
    /// </summary>
    public static class Action {
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "Moves Horizontally")]
        public const int Move_Horizontal = 0;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "Moves Vertically")]
        public const int Move_Vertical = 1;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "Jump")]
        public const int Jump = 2;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "Interaction with objects")]
        public const int Interact = 8;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "Cleans and fires cannon")]
        public const int CastleInteract = 9;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "Pauses the game")]
        public const int Pause = 26;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "Swap")]
        public const int Swap = 30;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "UIActions", friendlyName = "UIHorizontal")]
        public const int UIHorizontal = 3;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "UIActions", friendlyName = "UIVertical")]
        public const int UIVertical = 4;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "UIActions", friendlyName = "UISubmit")]
        public const int UISubmit = 6;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "UIActions", friendlyName = "UICancel")]
        public const int UICancel = 7;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "UIActions", friendlyName = "UIAltAction")]
        public const int UIAltAction = 27;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "UIActions", friendlyName = "Xb:Y, Switch:X, PS:triangle")]
        public const int UIUnlockAction = 29;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "UIActions", friendlyName = "UIMenu")]
        public const int UIMenu = 28;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "UIActions", friendlyName = "LeftBumper")]
        public const int LeftBumper = 24;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "UIActions", friendlyName = "RightBumper")]
        public const int RightBumper = 25;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Joystick Cheat Inputs", friendlyName = "A:XB, B:Switch, X:PS")]
        public const int A = 31;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Joystick Cheat Inputs", friendlyName = "B:XB,A:Switch,O:PS")]
        public const int B = 32;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Joystick Cheat Inputs", friendlyName = "X:XB,Y:Switch,SQR:PS")]
        public const int X = 33;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Joystick Cheat Inputs", friendlyName = "Y:XB, X:Switch,TRI:PS")]
        public const int Y = 34;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Joystick Cheat Inputs", friendlyName = "LB:XB, L:Switch, L1:PS")]
        public const int LB = 35;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Joystick Cheat Inputs", friendlyName = "RB:XB, R:Switch, R1:PS")]
        public const int RB = 36;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Joystick Cheat Inputs", friendlyName = "LT:XB, ZL:Switch, L2:PS")]
        public const int LT = 37;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Joystick Cheat Inputs", friendlyName = "RT:XB, ZR:Switch, R2:PS")]
        public const int RT = 38;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Joystick Cheat Inputs", friendlyName = "D-Pad left")]
        public const int PadLeft = 39;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Joystick Cheat Inputs", friendlyName = "D-Pad Right")]
        public const int PadRight = 40;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Joystick Cheat Inputs", friendlyName = "D-Pad Down")]
        public const int PadDown = 41;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Joystick Cheat Inputs", friendlyName = "D-Pad Up")]
        public const int PadUp = 42;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Keyboard Cheat Inputs", friendlyName = "F1")]
        public const int F1 = 43;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Keyboard Cheat Inputs", friendlyName = "F2")]
        public const int F2 = 44;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Keyboard Cheat Inputs", friendlyName = "F3")]
        public const int F3 = 45;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Keyboard Cheat Inputs", friendlyName = "F4")]
        public const int F4 = 46;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Keyboard Cheat Inputs", friendlyName = "F5")]
        public const int F5 = 47;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Keyboard Cheat Inputs", friendlyName = "F6")]
        public const int F6 = 48;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Keyboard Cheat Inputs", friendlyName = "F7")]
        public const int F7 = 49;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Keyboard Cheat Inputs", friendlyName = "F8")]
        public const int F8 = 50;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Keyboard Cheat Inputs", friendlyName = "F9")]
        public const int F9 = 51;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Keyboard Cheat Inputs", friendlyName = "F10")]
        public const int F10 = 52;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Keyboard Cheat Inputs", friendlyName = "Insert Key")]
        public const int Insert = 54;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Keyboard Cheat Inputs", friendlyName = "Home Key")]
        public const int Home = 55;
    }
    /// <summary>
    /// Category ids are 0, 1, 4 and 5, so they cannot be used as indexes into a four-element array.
    /// </summary>
    public static class Category {
        public const int Default = 0;
        public const int UIMappings = 1;
        public const int JoystickCheatMappings = 4;
        public const int KeyboardCheatMappings = 5;
    }
    /// <summary>
    /// Layout ids are numbered separately for each controller type. The same value means a
    /// different layout depending on the enclosing class: 1 is SplitLeft for both Joystick and
    /// Keyboard, and 0 is Default for every type.
    /// </summary>
    public static class Layout {
        public static class CustomController {
            public const int Default = 0;
        }
        /// <summary>
        /// Joystick has two split pairs, SplitLeft/SplitRight (1, 2) and SplitJoyLeft/SplitJoyRight
        /// (3, 4). Keyboard has only the first pair.
        /// </summary>
        public static class Joystick {
            public const int Default = 0;
            public const int SplitLeft = 1;
            public const int SplitRight = 2;
            public const int SplitJoyLeft = 3;
            public const int SplitJoyRight = 4;
        }
        public static class Keyboard {
            public const int Default = 0;
            public const int SplitLeft = 1;
            public const int SplitRight = 2;
        }
        public static class Mouse {
            public const int Default = 0;
        }
    }
    /// <summary>
    /// Ordinary player ids form the contiguous range 0 to 7, and the two system entries are
    /// numbered apart from that range in different ways.
    /// </summary>
    public static class Player {
        [Rewired.Dev.PlayerIdFieldInfo(friendlyName = "System")]
        public const int System = 9999999;
        [Rewired.Dev.PlayerIdFieldInfo(friendlyName = "Player0")]
        public const int Player0 = 0;
        [Rewired.Dev.PlayerIdFieldInfo(friendlyName = "Player1")]
        public const int Player1 = 1;
        [Rewired.Dev.PlayerIdFieldInfo(friendlyName = "Player2")]
        public const int Player2 = 2;
        [Rewired.Dev.PlayerIdFieldInfo(friendlyName = "Player3")]
        public const int Player3 = 3;
        [Rewired.Dev.PlayerIdFieldInfo(friendlyName = "Player4")]
        public const int Player4 = 4;
        [Rewired.Dev.PlayerIdFieldInfo(friendlyName = "Player5")]
        public const int Player5 = 5;
        [Rewired.Dev.PlayerIdFieldInfo(friendlyName = "Player6")]
        public const int Player6 = 6;
        [Rewired.Dev.PlayerIdFieldInfo(friendlyName = "Player7")]
        public const int Player7 = 7;
        [Rewired.Dev.PlayerIdFieldInfo(friendlyName = "System Keyboard 2")]
        public const int System2 = 8;
    }
}
