/*
 * Runs navigation between full-screen windows using a stack of UIWindow. The indexer maps each
 * MenuState to its window. Setting State shows that window, which hides the current top and pushes
 * itself, and State reads the state of the top window. Back, also bound to Escape, hides the top
 * window, which pops it and shows the one beneath. IsBusy blocks both State changes and Back.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIManager : Singleton<UIManager>
{
    public UIWindow mainWindow;
    public UIWindow settingsWindow;
    public UIWindow gameWindow;
    public UIWindow gameOverWindow;
    public UIWindow shopWindow;
    public UIWindow screenShootWindow;
    public UIWindow openBonusWindow;
    public UIWindow newSkinWindow;
    /// <summary>
    /// Any state without its own case falls through default to mainWindow.
    /// </summary>
    public UIWindow this[MenuState state]
    {
        get
        {
            switch (state)
            {
                case MenuState.MAIN:
                default:
                    return mainWindow;
                case MenuState.SETTINGS:
                    return settingsWindow;
                case MenuState.GAME:
                    return gameWindow;
                case MenuState.GAME_OVER:
                    return gameOverWindow;
                case MenuState.SHOP:
                    return shopWindow;
                case MenuState.SCREENSHOOT:
                    return screenShootWindow;
                case MenuState.OPEN_BONUS:
                    return openBonusWindow;
                case  MenuState.NEW_SKIN:
                    return newSkinWindow;
            }
        }
    }
    public MenuState State
    {
        get
        {
            // Stack.Peek throws on an empty stack, so State can only be read while a window
            // remains on it.
            return this.UIStack.Peek().state;
        }
        set
        {
            if (IsBusy) return;
            this[value].Show();
        }
    }
    public Stack<UIWindow> UIStack { get; private set; }
    public int CurrentBonus { get; set; }
    public Sprite OpenedSkin { get; set; }
    public bool IsBusy { get; set; }
    private void Awake()
    {
        this.UIStack = new Stack<UIWindow>();
        // Main is pushed first so the Show on the next line finds it on top with the same state
        // and does not push a second copy; it only hides and reshows it.
        this.UIStack.Push(this[MenuState.MAIN]);
        State = MenuState.MAIN;
    }

    private bool isQuiting;
    private void Update()
    {
        if (isQuiting) return;

        if (Input.GetKeyUp(KeyCode.Escape))
            Back();
    }
    /// <summary>
    /// isMute only skips the tap sound; the window is hidden either way.
    /// </summary>
    public void Back(bool isMute = false)
    {
        if (IsBusy) return;
        if (!isMute) AudioManager.Instance.PlaySound("Tap");
        // Hiding the top window pops it and shows the next one, so Back on a lone main window
        // leaves the stack empty.
        UIStack.Peek().Hide();
    }
}
