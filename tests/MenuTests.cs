/*
 * Drives the menus and level screen through host commands. It covers moving between scenes and the
 * saved level, tab and help-page switching with their colours, confirmation pop-ups, tutorial
 * steps, tile hover info and the camera's letterboxing.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Play;

public class MenuTests
{
    [Fact]
    public void MainMenuPlaysContinuesTheSavedLevelAndQuits()
    {
        var host = Menu();
        // Before any level has been opened, Continue stays on the main menu.
        host.Do("click Continue");
        Assert.Equal("Main Menu", SceneManager.GetActiveScene().name);

        host.Do("click Play");
        Assert.Equal("Level Selector", SceneManager.GetActiveScene().name);
        host.Do("click Level 2");
        host.Do("click Main Menu");
        host.Do("click Main Menu Yes");
        host.Do("click Continue");
        // Opening Level 2 stored it, so Continue goes back there.
        Assert.Equal("Level 2", SceneManager.GetActiveScene().name);

        host.Do("click Main Menu");
        host.Do("click Main Menu Yes");
        host.Do("click Quit");
        // Quit only sets the engine's flag here.
        Assert.True(Engine.quitRequested);
    }

    [Fact]
    public void LevelSelectorLoadsEachLevelAndGoesBack()
    {
        var host = Menu();
        host.Do("click Play");
        host.Do("hover Level 3");
        // Hovering a level button turns its label black, and hovering elsewhere turns it white
        // again.
        Assert.Equal(Color.black, GameObject.Find("Level 3 Label").GetComponent<TextMeshProUGUI>().color);
        host.Do("hover Back");
        Assert.Equal(Color.white, GameObject.Find("Level 3 Label").GetComponent<TextMeshProUGUI>().color);

        host.Do("click Level 3");
        Assert.Equal("Level 3", Text("Level"));
        host.Do("click Main Menu");
        host.Do("click Main Menu Yes");
        host.Do("click Play");
        host.Do("click Back");
        Assert.Equal("Main Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void LeftPanelShowsOnlyTheClickedTabsDisplay()
    {
        var host = Level(2);
        var displays = new[] { "Code Display", "Hints Display", "Haskell Display", "Advanced Display", "Errors Display" };
        var tabs = new[] { "Code", "Hints", "Haskell", "Advanced", "Errors" };
        for (int i = 0; i < tabs.Length; i++)
        {
            host.Do("click " + tabs[i]);
            // Exactly the clicked tab's display is shown, and every other display is hidden.
            Assert.Equal(new[] { displays[i] }, displays.Where(Shown));
            Assert.Equal(Color.blue, GameObject.Find(tabs[i]).GetComponent<Button>().colors.normalColor);
            Assert.Equal(Color.white, GameObject.Find(tabs[i] + " Label").GetComponent<TextMeshProUGUI>().color);
        }
        // The Code label went back to black once another tab was selected.
        Assert.Equal(Color.black, GameObject.Find("Code Label").GetComponent<TextMeshProUGUI>().color);

        host.Do("click Game");
        // The Game tab hides every display.
        Assert.DoesNotContain(displays, Shown);
    }

    [Fact]
    public void HelpPanelShowsOnePageAtATime()
    {
        var host = Level(2);
        host.Do("click Haskell");
        Assert.False(Shown("Variables Page"));

        host.Do("click Guards");
        host.Do("click Recursion");
        Assert.True(Shown("Recursion Page"));
        Assert.False(Shown("Guards Page"));
        Assert.Equal(Color.white, GameObject.Find("Recursion Label").GetComponent<TextMeshProUGUI>().color);
        Assert.Equal(Color.black, GameObject.Find("Guards Label").GetComponent<TextMeshProUGUI>().color);
    }

    [Fact]
    public void PopUpsAskBeforeRestartingOrLeaving()
    {
        var host = Level(2);
        // The Yes button is not found while the pop-up is closed, and the host answers with a
        // message instead.
        Assert.StartsWith("No button", host.Do("click Restart Yes"));
        Place("alex", 3, 1);
        host.Do("click Restart");
        host.Do("click Restart No");
        Assert.False(Shown("Restart Panel"));
        // No closes the pop-up without reloading, so the placed position remains.
        Assert.Equal((3, 1), At("alex"));

        host.Do("click Restart");
        host.Do("click Restart Yes");
        Assert.Equal("Level 2", SceneManager.GetActiveScene().name);
        // Yes reloads the level, which puts alex back at his start of (1,1).
        Assert.Equal((1, 1), At("alex"));

        host.Do("click Main Menu");
        host.Do("click Main Menu No");
        Assert.Equal("Level 2", SceneManager.GetActiveScene().name);
        host.Do("click Main Menu");
        host.Do("click Main Menu Yes");
        Assert.Equal("Main Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TutorialFollowsCodeTypesGameAndCodeTabs()
    {
        var host = Level(1);
        host.Do("key space");
        Assert.Equal("Welcome! Your hero alex must reach the goal tile G.", Text("Tutorial Text"));
        host.Do("key space");
        host.Do("wait 2");
        host.Do("key space");
        // The third press of space, after the wait, closes the tutorial.
        Assert.False(Shown("Tutorial Text"));

        host.Do("click Advanced");
        // A tab that is not the next tutorial step shows nothing.
        Assert.False(Shown("Tutorial Text"));
        host.Do("click Code");
        Assert.StartsWith("Write your code here", Text("Tutorial Text"));
        host.Do("click Game");
        host.Do("wait 3");
        Assert.StartsWith("moves = [Move alex North]", Text("Tutorial Text"));
        host.Do("click Advanced");
        Assert.StartsWith("A Unit is a record", Text("Tutorial Text"));
        host.Do("click Game");
        Assert.StartsWith("alex stands on grass", Text("Tutorial Text"));
        host.Do("click Code");
        Assert.StartsWith("Write your moves", Text("Tutorial Text"));
    }

    [Fact]
    public void HoveringATileHighlightsItAndShowsItsNameAndUnit()
    {
        var host = Level(2);
        host.Do("hover Tile 1 1");
        Assert.Equal("Grass: alex", Text("Tile Info"));
        // The tile's first child is its highlight, turned on while hovered.
        Assert.True(GameObject.Find("Tile 1 1").transform.GetChild(0).gameObject.activeSelf);

        host.Do("hover Tile 2 4");
        Assert.Equal("Water", Text("Tile Info"));
        // Moving to another tile turns the first tile's highlight off.
        Assert.False(GameObject.Find("Tile 1 1").transform.GetChild(0).gameObject.activeSelf);

        host.Do("hover Level");
        // Hovering something that is not a tile hides the info.
        Assert.False(Shown("Tile Info"));
    }

    [Fact]
    public void CameraKeepsSixteenByNine()
    {
        Screen.width = 1000;
        Screen.height = 1000;
        Level(1);
        var camera = Object.FindObjectsOfType<Camera>().Single();
        // A square 1000 by 1000 screen is narrower than 16:9, so the height is 9/16 = 0.5625 and
        // the view is centred at y = (1 - 0.5625) / 2 = 0.21875.
        Assert.Equal(0.5625f, camera.rect.height, 4);
        Assert.Equal(0.21875f, camera.rect.y, 4);

        Screen.width = 3200;
        Screen.height = 900;
        camera.GetComponent<MaintainAspectRatio>().Adjust();
        // The screen is reset before asserting, so later tests get 1920x1080 even if an assert
        // fails. The rect was already computed from 3200x900.
        Screen.width = 1920;
        Screen.height = 1080;
        Assert.Equal(0.5f, camera.rect.width, 4);
        // At 3200x900 the ratio is 3.56, twice 16:9, so the width is 0.5 and x = (1 - 0.5) / 2 =
        // 0.25 at full height.
        Assert.Equal(0.25f, camera.rect.x, 4);
        Assert.Equal(1f, camera.rect.height);
    }
}
