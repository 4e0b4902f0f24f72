using System;
using UnityEngine.InputSystem;

/// <summary>
/// The game's input actions: one Player map of seven actions bound to keyboard and mouse controls.
/// </summary>
public class MInputSystem
{
    private readonly InputAction[] m_Player;

    public MInputSystem()
    {
        var movement = new InputAction("Movement");
        movement.AddCompositeBinding("2DVector")
            .With("Up", "<Keyboard>/w")
            .With("Down", "<Keyboard>/s")
            .With("Left", "<Keyboard>/a")
            .With("Right", "<Keyboard>/d");

        m_Player = new[]
        {
            movement,
            new InputAction("Shoot", binding: "<Mouse>/leftButton"),
            new InputAction("ShootRadial", binding: "<Mouse>/rightButton"),
            new InputAction("SteamWave", binding: "<Keyboard>/e"),
            new InputAction("DoubleSpeed", binding: "<Keyboard>/leftShift"),
            new InputAction("BlockArrowDirection", binding: "<Keyboard>/space"),
            new InputAction("LifeRefill", binding: "<Keyboard>/r"),
        };
    }

    public PlayerActions Player => new PlayerActions(this);

    public InputAction FindAction(string actionNameOrId)
    {
        return Array.Find(m_Player, action => action.name == actionNameOrId);
    }

    public void Enable()
    {
        foreach (var action in m_Player)
        {
            action.Enable();
        }
    }

    public void Disable()
    {
        foreach (var action in m_Player)
        {
            action.Disable();
        }
    }

    public readonly struct PlayerActions
    {
        private readonly MInputSystem m_Wrapper;

        public PlayerActions(MInputSystem wrapper)
        {
            m_Wrapper = wrapper;
        }

        public InputAction Movement => m_Wrapper.m_Player[0];
        public InputAction Shoot => m_Wrapper.m_Player[1];
        public InputAction ShootRadial => m_Wrapper.m_Player[2];
        public InputAction SteamWave => m_Wrapper.m_Player[3];
        public InputAction DoubleSpeed => m_Wrapper.m_Player[4];
        public InputAction BlockArrowDirection => m_Wrapper.m_Player[5];
        public InputAction LifeRefill => m_Wrapper.m_Player[6];
    }
}
