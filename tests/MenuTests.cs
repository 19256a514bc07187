/*
 * Plays the main menu scene through its panel switches and its quit and start buttons. It also
 * checks the upgrade defaults the scene saves. Every outcome is read from the console text or the
 * engine stub's state.
 */
using System.IO;
using UnityStub;
using Xunit;

public class MenuTests : Game
{
    [Fact]
    public void MenuShowsTheAmmoSwitchesPanelsExitsAndStarts()
    {
        Load(0);
        Assert.Contains("Ammo: 150", Screen);

        MainMenuManager.Instance.GoToStore();
        Assert.Contains("hide Main Menu", Screen);
        Assert.Contains("show Store", Screen);
        MainMenuManager.Instance.GoToMenu();
        Assert.Contains("show Main Menu", Screen);
        Assert.Contains("hide Store", Screen);

        MainMenuManager.Instance.Exit();
        Assert.True(Engine.quit);
        MainMenuManager.Instance.StartGame();
        Assert.Contains("sound Click", Screen);
        Assert.Contains("scene 1 loaded", Screen);
        Assert.True(GameManager.Instance != null);
    }

    [Fact]
    public void UpgradesAreSavedWithTheirDefaultsAndReadBackOnTheNextLoad()
    {
        Load(0);
        Assert.Equal(new[] { "health=3", "healthReceived=1", "kalashBash=2", "pistolWhip=2", "bullets=3" }, File.ReadAllLines(UnityEngine.PlayerPrefs.path));

        SaveManager.Instance.SetPref("bullets", 5);
        // SetPref writes the new value but leaves currBullets at the 3 read on load. Only
        // reloading scene 0 picks up 5, and the shown ammo then goes from 150 to 250.
        Assert.Equal(3, SaveManager.Instance.currBullets);

        Load(0);
        Assert.Equal(5, SaveManager.Instance.currBullets);
        Assert.Contains("Ammo: 250", Screen);
    }
}
