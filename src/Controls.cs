using UnityEngine.InputSystem;

namespace StarterAssets
{
    /// <summary>
    /// The input actions of the game. Unity generates this class from the input actions asset; here it is
    /// written by hand with the same shape.
    /// </summary>
    public class Controls
    {
        public readonly GameplayActions gameplay = new GameplayActions();

        public void Enable()
        {
            foreach (InputAction action in gameplay.All) action.Enable();
        }

        public void Disable()
        {
            foreach (InputAction action in gameplay.All) action.Disable();
        }

        public class GameplayActions
        {
            // Movement is a stick (Vector2), Look the pointer position on screen (Vector2).
            public readonly InputAction Movement = new InputAction("Movement");
            public readonly InputAction Look = new InputAction("Look");
            public readonly InputAction Primary = new InputAction("Primary");
            public readonly InputAction Menu = new InputAction("Menu");

            public InputAction[] All => new[] { Movement, Look, Primary, Menu };
        }
    }
}
