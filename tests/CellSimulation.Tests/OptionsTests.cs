/*
 * Tests cover the options that appear once a cell is chosen (description level, lock, annotations
 * and cell wall) and then smaller parts on their own: the scrolling backgrounds, the drawn line,
 * entity highlighting, the entity user's time stamps and the orbit camera. Everything goes through
 * CellScene commands on a 1024×768 screen unless resized; the option buttons lie at x 933 and the
 * level buttons at x 90. A "wait 1" separates clicks that are each meant to take effect.
 */
using UnityEngine;
using Xunit;

public class OptionsTests
{
    /// <summary>
    /// Builds a new scene and runs one command, usually the menu click that chooses a cell: 100 300
    /// the animal, 800 300 the plant.
    /// </summary>
    static Simulation Chosen(string click)
    {
        Simulation sim = CellScene.Build();
        CellScene.Run(click);
        return sim;
    }

    /// <summary>
    /// Matches GUI.Record's text for a label: the quoted text, then the skin's name with ".label".
    /// </summary>
    static string Label(string text, string skin) => $"label \"{text}\" {skin}.label";

    [Fact]
    public void DescriptionShowsTheOrganellesTextAtTheChosenLevelUnderAHoverBox()
    {
        // Before any pick the description label is empty, in the large font.
        Chosen("click 100 300");
        Assert.Contains(Label("", "largeFont"), CellScene.Run("wait 0"));

        // 439 444 lands on the animal's lysosome, whose hover box reads "Lysosome".
        CellScene.Run("click 439 444");
        string basic = CellScene.Run("wait 1");
        // At Basic the large font is used and the entry matched is 10, while Intermediate and
        // Advanced match entry 8, the lysosome's organelleIndex.
        Assert.Contains(Label(Database.AnimalBasic[10], "largeFont"), basic);
        Assert.Contains("button \"Basic\" smallFontSelected.button", basic);
        Assert.Contains("box \"Lysosome\" smallFont.box (480, 234, 94, 24)", basic);

        // Each level button marks itself with the selected skin and returns the others to the
        // plain one; the font shrinks to medium at Intermediate and small at Advanced.
        string intermediate = CellScene.Run("click 90 678");
        Assert.Contains(Label(Database.AnimalIntermediate[8], "mediumFont"), intermediate);
        Assert.Contains("button \"Intermediate\" smallFontSelected.button", intermediate);
        Assert.Contains("button \"Basic\" smallFont.button", intermediate);
        CellScene.Run("wait 1");
        Assert.Contains(Label(Database.AnimalAdvanced[8], "smallFont"), CellScene.Run("click 90 723"));

        // On a small screen the lysosome's Basic text is its own.
        Chosen("screen 320 480");
        CellScene.Run("click 160 90");
        CellScene.Run("click 114 277");
        // The small screen's label uses its own font skin, iPhoneFont.
        Assert.Contains(Label(Database.AnimalBasic[8], "iPhoneFont"), CellScene.Run("wait 1"));
    }

    [Fact]
    public void LockedTheCellIgnoresDragJoypadPickAndSliderUntilUnlocked()
    {
        Simulation sim = Chosen("click 100 300");
        OrbitCameraUser orbitCam = (OrbitCameraUser)sim.GetCameraUser(null);
        Transform cam = sim.mainCamera.transform;

        // While locked, a body drag, a joypad drag inside its rect (x 647.6 to 862.6, y 22 to
        // 237), a slider drag and a pick all follow, and none turns the camera, changes the field
        // of view or picks.
        Assert.Contains("button \"Unlock the Cell\"", CellScene.Run("click 933 678"));
        CellScene.Run("wait 1");
        CellScene.Run("drag 300 400 400 400");
        CellScene.Run("drag 755 130 1000 10");
        CellScene.Run("drag 950 300 950 450");
        CellScene.Run("click 562 371");
        CellScene.Run("wait 1");
        Assert.Equal(Quaternion.identity, cam.rotation);
        Assert.Equal(60f, sim.mainCamera.fieldOfView);
        Assert.Null(orbitCam.targetEntity);

        Assert.Contains("button \"Lock the Cell\"", CellScene.Run("click 933 678"));
        CellScene.Run("wait 1");
        CellScene.Run("drag 300 400 400 400");
        // Unlocked, the same first drag turns the camera again.
        Assert.NotEqual(Quaternion.identity, cam.rotation);
    }

    [Fact]
    public void HiddenAnnotationsEmptyTheDescriptionAndRemoveTheHoverBox()
    {
        Chosen("click 100 300");
        CellScene.Run("click 439 444");
        CellScene.Run("wait 1");

        // Hiding empties the description and drops the hover box; showing brings both back for the
        // lysosome that is still picked.
        string hidden = CellScene.Run("click 933 723");
        Assert.Contains("button \"Show Annotations\"", hidden);
        Assert.Contains(Label("", "largeFont"), hidden);
        Assert.DoesNotContain("box \"Lysosome\"", hidden);

        CellScene.Run("wait 1");
        string shown = CellScene.Run("click 933 723");
        Assert.Contains(Label(Database.AnimalBasic[10], "largeFont"), shown);
        Assert.Contains("box \"Lysosome\"", shown);
    }

    [Fact]
    public void CellWallShowsInThePlantAndThenTakesTheMembranesPicksOnly()
    {
        Simulation sim = Chosen("click 800 300");
        OrbitCameraUser orbitCam = (OrbitCameraUser)sim.GetCameraUser(null);

        // 933 633 shows the wall, listed as "Cell Wall" in the main camera's part.
        Assert.Contains("shows Cell Wall", MenuTests.MainCamera(CellScene.Run("click 933 633")));
        CellScene.Run("wait 1");
        CellScene.Run("click 559 404");
        Assert.Equal("Vacuole", orbitCam.targetEntity.GetName());
        CellScene.Run("wait 1");
        CellScene.Run("click 559 404");
        CellScene.Run("wait 1");
        CellScene.Run("click 612 284");
        // The wall has no collider, so its name can only come through another part's pick, here
        // the one at 612 284.
        Assert.Equal("Cell Wall", orbitCam.targetEntity.GetName());

        CellScene.Run("wait 1");
        string hidden = CellScene.Run("click 933 633");
        // A second press of the same button hides the wall and relabels the button.
        Assert.Contains("button \"Show Cell Wall\"", hidden);
        Assert.DoesNotContain("Cell Wall", MenuTests.MainCamera(hidden));
    }

    [Fact]
    public void BackgroundsScrollTheirTexturesWithTime()
    {
        CellScene.Build();
        CellScene.Run("wait 5");
        Material background = GameObject.Find("Plant Background").GetComponent<Renderer>().material;

        // After 5 seconds the offset is 5 × 0.02 = 0.1 on both axes, as the animal background's
        // line shows once that cell is chosen.
        Assert.Equal(new Vector2(Time.time * 0.02f, Time.time * 0.02f), (Vector2)background.properties["_MainTex"]);
        Assert.Equal(background.properties["_MainTex"], background.properties["_BumpMap"]);
        Assert.Contains("shows Animal Background texture offset (0.1, 0.1)", CellScene.Run("click 100 300"));
    }

    [Fact]
    public void MainCameraDrawsOneHalfBlackLineAfterEachRenderWithOneMaterial()
    {
        CellScene.Build();
        // Build's first frame has already made the material; the same object must still be there
        // after a second of frames.
        Material material = LineRender.lineMaterial;
        string screen = CellScene.Run("wait 1");

        Assert.Single(System.Text.RegularExpressions.Regex.Matches(screen, "  line "));
        // Only one line appears in the screen text: the two points set in Build, in black at half
        // alpha.
        Assert.Contains("line (16, 16, 0) to (200, 100, 0) RGBA(0, 0, 0, 0.5)", screen);
        Assert.Same(material, LineRender.lineMaterial);
        Assert.Equal(HideFlags.HideAndDontSave, material.hideFlags);
    }

    [Fact]
    public void EntityHighlightsSelectsAndNamesThroughItsMaterial()
    {
        CellScene.Build();
        Entity nucleus = GameObject.Find("Animal Nucleus").GetComponent<Entity>();
        Material material = nucleus.renderer.material;

        // Highlighting switches _Color between white and gray; selection switches _Outline between
        // 0.01 and 0.
        nucleus.SetHighlighted(true);
        Assert.Equal(Color.white, material.properties["_Color"]);
        nucleus.SetHighlighted(false);
        Assert.Equal(Color.gray, material.properties["_Color"]);
        nucleus.SetSelected(true);
        Assert.Equal(0.01f, material.properties["_Outline"]);
        nucleus.SetSelected(false);
        Assert.Equal(0f, material.properties["_Outline"]);
        nucleus.SetName("Core");
        Assert.Equal("Core", nucleus.GetName());
    }

    [Fact]
    public void EntityUserStampsTheIntendedEntityOnlyWhenItChanges()
    {
        CellScene.Build();
        EntityUser entityUser = new GameObject("Entity User").AddComponent<EntityUser>();
        Entity nucleus = GameObject.Find("Animal Nucleus").GetComponent<Entity>();
        Entity lysosome = GameObject.Find("Animal Lysosome").GetComponent<Entity>();

        // Before any intent the time is 0; setting the same entity again keeps the first stamp, a
        // different entity stamps the current time, and clearing resets it to 0.
        Assert.Equal(0f, entityUser.GetTimeEntityWasIntended());
        entityUser.SetIntendedEntity(nucleus);
        float first = Time.time;
        // Time moves on here, so an unchanged stamp shows that the repeated set was ignored.
        CellScene.Run("wait 0.5");
        entityUser.SetIntendedEntity(nucleus);
        Assert.Equal(first, entityUser.GetTimeEntityWasIntended());
        entityUser.SetIntendedEntity(lysosome);
        Assert.Equal(Time.time, entityUser.GetTimeEntityWasIntended());
        Assert.NotEqual(first, Time.time);
        entityUser.ClearIntendedEntity();
        Assert.Null(entityUser.GetIntendedEntity());
        Assert.Equal(0f, entityUser.GetTimeEntityWasIntended());

        // Selection is held apart from intent.
        entityUser.SetSelectedEntity(nucleus);
        Assert.Same(nucleus, entityUser.GetSelectedEntity());
        entityUser.DeselectAllEntities();
        Assert.Null(entityUser.GetSelectedEntity());
    }

    [Fact]
    public void OrbitCameraTurnsAroundItsTargetAt250AddingEachRotation()
    {
        CellScene.Build();
        OrbitCamera orbit = new GameObject("Orbit Camera").AddComponent<OrbitCamera>();

        // Rotations add up, and the positions match rotation × (0, 0, −250): 90° gives (−250, 0,
        // 0) and 180° gives (0, 0, 250).
        orbit.DeltaRotation(Quaternion.Euler(0f, 90f, 0f));
        TurnZoomPickTests.Near(-250f, 0f, 0f, orbit.transform.position);
        orbit.DeltaRotation(Quaternion.Euler(0f, 90f, 0f));
        TurnZoomPickTests.Near(0f, 0f, 250f, orbit.transform.position);
    }
}
