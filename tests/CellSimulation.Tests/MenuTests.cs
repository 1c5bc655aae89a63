/*
 * Tests drive the built scene through the same text commands as the console and check the drawn
 * screen text and how the simulation wires its users and handlers. Each test begins with
 * CellScene.Build, which starts a new scene at 1024×768 unless a "screen" command changes it.
 * Clicks are in top-left pixels; the menu covers the screen at start, so the first click lands on
 * one of its areas, such as a cell, help or a link.
 */
using UnityEngine;
using Xunit;

// The engine's world is one static scene: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MenuTests
{
    // What the main camera shows and drew, apart from the background camera's part of the screen.
    internal static string MainCamera(string screen) => screen.Substring(0, screen.IndexOf("Background Camera:"));
    /// <summary>
    /// Everything from the background camera's header to the end; it relies on Draw listing that
    /// camera after the main one.
    /// </summary>
    internal static string BackgroundCamera(string screen) => screen.Substring(screen.IndexOf("Background Camera:"));

    [Fact]
    public void StartLogsInEnablesTheCamerasAndShowsTheMenuForTheScreensShape()
    {
        Simulation sim = CellScene.Build();

        // The one mouse user must be reached from the simulation and from each of the three mouse
        // handlers.
        MouseUser mouseUser = sim.GetMouseUser(null);
        Assert.Same(sim, mouseUser.GetUser().GetSimulation());
        Assert.Same(mouseUser, sim.GetMouseHandler(null).GetMouseUser());
        Assert.Same(mouseUser, GameObject.Find("Orbit Mouse Handler").GetComponent<OrbitMouseHandler>().GetMouseUser());
        Assert.Same(mouseUser, GameObject.Find("Rotator Mouse Handler").GetComponent<RotatorMouseHandler>().GetMouseUser());
        Assert.Same(sim.GetCameraUser(null), sim.GetCameraHandler(null).GetCameraUser());
        Assert.True(sim.mainCamera.enabled && sim.backgroundCamera.enabled);
        // "wait 0" runs no frame, so this is the screen left by Build's first frame.
        Assert.Contains("gui texture Menu_Screen: landscapeMenu (0, 0, 1024, 768)", CellScene.Run("wait 0"));

        // The menu texture and its buttons follow the screen's shape and size: 768×1024 takes the
        // portrait menu, 480×320 the small landscape one, with the button rects scaled to match.
        string portrait = CellScene.Run("screen 768 1024");
        Assert.Contains("gui texture Menu_Screen: portraitMenu (0, 0, 768, 1024)", portrait);
        Assert.Contains("button \"\" button.button (40, 105, 690, 245)", portrait);

        string small = CellScene.Run("screen 480 320");
        Assert.Contains("gui texture Menu_Screen: smallLandscapeMenu (0, 0, 480, 320)", small);
        Assert.Contains("button \"\" button.button (3, 42, 158, 198)", small);
    }

    [Fact]
    public void ChoosingACellShowsThatCellAloneWithItsTitleBackgroundAndOptions()
    {
        Simulation sim = CellScene.Build();

        // The bacteria area of the menu lies over the cell: the release that chose it picks nothing.
        string screen = CellScene.Run("click 512 384");

        string main = MainCamera(screen);
        Assert.DoesNotContain("Menu_Screen", main);
        Assert.Contains("shows Bacteria Nucleoid", main);
        Assert.Contains("gui texture Bacteria Title", main);
        Assert.Contains("gui texture Title Bar", main);
        Assert.Contains("gui texture Title Back", main);
        // No other cell's organelles or title appear in the main camera's part.
        Assert.DoesNotContain("Animal", main);
        Assert.DoesNotContain("Plant", main);
        Assert.Contains("shows Bacteria Background", BackgroundCamera(screen));
        Assert.DoesNotContain("Animal Background", BackgroundCamera(screen));
        Assert.Contains("button \"Basic\"", screen);
        Assert.Contains("button \"Lock the Cell\"", screen);
        Assert.Contains("button \"Hide Annotations\"", screen);
        OrbitCameraUser orbitCam = (OrbitCameraUser)sim.GetCameraUser(null);
        Assert.Null(orbitCam.targetEntity);

        // The menu's release was spent there, so the next click picks.
        CellScene.Run("wait 1");
        CellScene.Run("click 512 384");
        Assert.Equal("Nucleoid", orbitCam.targetEntity.GetName());
    }

    [Fact]
    public void HelpTogglesTheHelpTextureAndTheBackButtonReturnsToTheMenu()
    {
        Simulation sim = CellScene.Build();

        // The same click at 512 715 swaps menu and help both ways.
        Assert.Contains("Menu_Screen: landscapeHelp", CellScene.Run("click 512 715"));
        Assert.Contains("Menu_Screen: landscapeMenu", CellScene.Run("click 512 715"));

        // A click at 100 300 chooses a cell and hides the menu; the back button at 30 30 brings it
        // back and sets isMenuVisible.
        Assert.DoesNotContain("Menu_Screen", CellScene.Run("click 100 300"));
        Assert.Contains("Menu_Screen: landscapeMenu", CellScene.Run("click 30 30"));
        Assert.True(((CellScreenMouseHandler)sim.GetMouseHandler(null)).isMenuVisible);
    }

    [Fact]
    public void LinksOpenTheSponsorAndStudioAndInPortraitRateAndFeedback()
    {
        CellScene.Build();

        // A followed link appears as an "opened <url>" line in the screen text.
        Assert.Contains("opened http://www.sponsor.example\n", CellScene.Run("click 150 700"));
        string landscape = CellScene.Run("click 900 700");
        Assert.Contains("opened http://www.studio.example\n", landscape);
        // In landscape one button sits off screen at (-10, -10) with size 1, where no click
        // reaches it.
        Assert.Contains("button \"\" button.button (-10, -10, 1, 1)", landscape);

        // In portrait two more links, rate and feedback, lie low on the menu.
        CellScene.Run("screen 768 1024");
        Assert.Contains("opened http://itunes.apple.com/us/app/sample-app/id000000000?mt=8", CellScene.Run("click 240 920"));
        Assert.Contains("opened http://www.sponsor.example/education/feedback/form", CellScene.Run("click 520 920"));
    }
}
