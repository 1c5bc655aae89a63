/*
 * Tests for a cell simulation's orbiting camera, which is turned by mouse drags, zoomed by a side
 * slider and two-finger pinches, flown to organelles by clicks and taps, and turned each frame by
 * a joypad. Each test builds a scene through CellScene and drives it with scripted commands
 * (click, drag, wait, pinch), or with raw touches and events fed one frame at a time through
 * Engine.Frame. It then checks the Main Camera, the Joypad Test object or the OrbitCameraUser
 * state.
 */
using System;
using UnityEngine;
using Xunit;

public class TurnZoomPickTests
{
    /// <summary>
    /// Uses a 0.01 tolerance because the expected positions and angles come from trigonometry, so
    /// exact float equality would fail.
    /// </summary>
    static void Near(float expected, float actual) => Assert.True(Math.Abs(expected - actual) < 0.01f, $"expected {expected}, got {actual}");
    internal static void Near(float x, float y, float z, Vector3 actual) { Near(x, actual.x); Near(y, actual.y); Near(z, actual.z); }

    static OrbitCameraUser Animal(bool touch = false)
    {
        // The touch flag builds the scene for touch input, and each test that passes it feeds
        // taps, pinches or raw touches.
        Simulation sim = CellScene.Build(touch);
        // Every test built through this helper has already taken this click at 100,300 before its
        // own input.
        CellScene.Run("click 100 300");
        return (OrbitCameraUser)sim.GetCameraUser(null);
    }

    // The animal cell after a click at X,Y and the second it takes the camera to fly there.
    static OrbitCameraUser Picked(string x, string y)
    {
        OrbitCameraUser orbitCam = Animal();
        CellScene.Run($"click {x} {y}");
        CellScene.Run("wait 1");
        return orbitCam;
    }

    [Fact]
    public void DragOrbitsHalfADegreeAPixelAtTenUnitsAndAClickTurnsNothing()
    {
        OrbitCameraUser orbitCam = Animal();
        Transform cam = GameObject.Find("Main Camera").transform;

        CellScene.Run("drag 300 400 400 400");
        // A 100-pixel drag at half a degree a pixel orbits 50 degrees at distance 10, which puts
        // the camera at about (-7.66, 0, -6.43).
        Near(-10f * MathF.Sin(50f * Mathf.Deg2Rad), 0f, -10f * MathF.Cos(50f * Mathf.Deg2Rad), cam.position);
        Quaternion turned = cam.rotation;

        CellScene.Run("click 100 100");
        CellScene.Run("wait 0.1");
        // Exact equality shows that a click followed by a short wait leaves the rotation
        // untouched.
        Assert.Equal(turned, cam.rotation);
    }

    [Fact]
    public void SliderDragZoomsBetweenSixAndSeventyWithoutTurning()
    {
        Animal();
        Camera cam = GameObject.Find("Main Camera").GetComponent<Camera>();

        CellScene.Run("drag 950 300 950 450");
        // The slider maps height linearly onto field of view, as 6 + (y - 218) / 300 * 64. Ending
        // the drag at 450 gives about 55.49.
        Near(6f + (450f - 218f) / 300f * 64f, cam.fieldOfView);
        // Zooming changes only the field of view, so the rotation stays at identity.
        Assert.Equal(Quaternion.identity, cam.transform.rotation);
    }

    // One frame of fingers, each a phase and a place (y upward).
    static void Touches(params (TouchPhase phase, float x, float y)[] fingers)
    {
        // Input.touches is replaced wholesale, so the frame sees exactly these fingers. Calling
        // with no arguments clears all touches.
        Input.touches = Array.ConvertAll(fingers, f => new Touch { phase = f.phase, position = new Vector2(f.x, f.y) });
        Engine.Frame();
    }

    // A finger held at X,Y, then a second that joins it and moves for a pinch, then both lifted.
    static void PinchFrom(float x, float y)
    {
        // Two frames of a single finger make the press a held one before the second finger joins.
        Touches((TouchPhase.Began, x, y));
        Touches((TouchPhase.Moved, x, y));
        Touches((TouchPhase.Moved, x, y), (TouchPhase.Began, 400f, 300f));
        Touches((TouchPhase.Moved, x, y), (TouchPhase.Moved, 300f, 300f));
        Touches((TouchPhase.Ended, x, y), (TouchPhase.Ended, 300f, 300f));
        Touches();
    }

    [Fact]
    public void PinchZoomsByAQuarterOfTheFingersGrowthKeptWithinSixAndSeventy()
    {
        OrbitCameraUser orbitCam = Animal(touch: true);
        Camera cam = GameObject.Find("Main Camera").GetComponent<Camera>();

        CellScene.Run("pinch 100 300");
        Assert.Equal(10f, cam.fieldOfView);
        CellScene.Run("pinch 300 100");
        CellScene.Run("pinch 300 100");
        // Two more pinches stop at the upper limit of 70 rather than going past it.
        Assert.Equal(70f, cam.fieldOfView);

        // A pinch that a held finger began ends that press as the fingers lift: it picks nothing, and the joypad rests.
        PinchFrom(562f, 397f);
        Assert.Equal(48f, cam.fieldOfView);
        Assert.Null(orbitCam.targetEntity);
        PinchFrom(850f, 740f);
        // A pinch begun by a finger on the joypad leaves the pad at its resting rotation of 180
        // degrees about y.
        Assert.Equal(Quaternion.Euler(0f, 180f, 0f), GameObject.Find("Joypad Test").transform.localRotation);
    }

    [Fact]
    public void TouchTapsChooseThenPickAndATouchDragOrbits()
    {
        Simulation sim = CellScene.Build(touch: true);
        OrbitCameraUser orbitCam = (OrbitCameraUser)sim.GetCameraUser(null);

        // Under touch input, the first tap at the centre opens no menu and picks nothing. Only a
        // later tap, after the one-second wait, picks an entity.
        CellScene.Run("click 512 384");
        Assert.False(((CellScreenMouseHandler)sim.GetMouseHandler(null)).isMenuVisible);
        Assert.Null(orbitCam.targetEntity);

        CellScene.Run("wait 1");
        CellScene.Run("click 512 384");
        Assert.Equal("Nucleoid", orbitCam.targetEntity.GetName());

        CellScene.Run("drag 300 400 400 400");
        // A touch drag turns the camera just as a mouse drag does.
        Assert.NotEqual(Quaternion.identity, sim.mainCamera.transform.rotation);
    }

    [Fact]
    public void PickFliesToTheOrganelleAndAgainFliesHomeWithinTheChosenCellOnly()
    {
        OrbitCameraUser orbitCam = Picked("562", "371");
        Camera cam = GameObject.Find("Main Camera").GetComponent<Camera>();
        Assert.Equal("Nucleus", orbitCam.targetEntity.GetName());
        Near(0.3f, 0.2f, -10f, cam.transform.position);
        // Field of view frames the picked organelle as its angular size plus 5 degrees, here
        // atan(1.2 / 10) of about 6.84 plus 5, so about 11.84.
        Near(MathF.Atan2(1.2f, 10f) * Mathf.Rad2Deg + 5f, cam.fieldOfView);
        Assert.Equal("Nucleus", GameObject.Find("Cell").GetComponent<CellAnnotations>().hoverOrganelle.hoverText);

        // Clicking away from any organelle flies back to (0, 0, -10) with a field of view of 60.
        CellScene.Run("click 662 384");
        CellScene.Run("wait 1");
        Assert.Null(orbitCam.targetEntity);
        Near(0f, 0f, -10f, cam.transform.position);
        Assert.Equal(60f, cam.fieldOfView);

        CellScene.Run("click 900 100");
        // A click at 900,100 starts no flight.
        Assert.False(orbitCam.isRetargeting);

        CellScene.Run("click 30 30");
        CellScene.Run("click 800 300");
        // The same point that picks the Nucleolus in the animal cell picks the Vacuole here, so
        // picks depend on which cell the earlier clicks chose.
        CellScene.Run("click 532 371");
        Assert.Equal("Vacuole", orbitCam.targetEntity.GetName());
    }

    [Fact]
    public void PickPrefersTheNucleolusAndSpecialCasesRibosomeGolgiAndMembrane()
    {
        Assert.Equal("Nucleolus", Picked("532", "371").targetEntity.GetName());

        Assert.Equal("Ribosome", Picked("592", "444").targetEntity.GetName());
        // A Ribosome pick zooms to a fixed field of view of 7.
        Assert.Equal(7f, GameObject.Find("Main Camera").GetComponent<Camera>().fieldOfView);

        Near(-0.9f, 0.9f, 0f, Picked("452", "324").targetPos);

        OrbitCameraUser membrane = Picked("612", "284");
        Assert.Equal("Cell Membrane", membrane.targetEntity.GetName());
        // The membrane pick aims at the origin with a zoom of 60 instead of at the point clicked.
        Near(0f, 0f, 0f, membrane.targetPos);
        Assert.Equal(60f, membrane.zoomValue);
    }

    [Fact]
    public void OnlyAQuickSecondPressIsADoubleClickWhichSkipsTheLowerGuiCheck()
    {
        OrbitCameraUser orbitCam = Animal();
        CellScene.Run("drag 950 250 950 284"); // zoom in until the membrane reaches the lower 200 pixels
        CellScene.Run("wait 1");

        CellScene.Run("click 512 700");
        CellScene.Run("wait 1");
        CellScene.Run("click 512 700");
        // Presses a second apart are separate clicks, and near the bottom edge neither of them
        // picks.
        Assert.Null(orbitCam.targetEntity);

        CellScene.Run("click 512 700");
        // This press comes right after the previous one, so it counts as a double click and picks
        // the membrane despite its low position.
        Assert.Equal("Cell Membrane", orbitCam.targetEntity.GetName());
    }

    [Fact]
    public void JoypadTurnsTheCameraEachFrameByItsDirectionAndRestsOnRelease()
    {
        OrbitCameraUser orbitCam = Animal();
        Transform cam = GameObject.Find("Main Camera").transform;
        Transform test = GameObject.Find("Joypad Test").transform;

        // Held past the pad's top-right corner: direction (1, 1).
        Engine.Frame(new Event { type = EventType.MouseDown, mousePosition = new Vector2(755f, 130f) });
        Engine.Frame(new Event { type = EventType.MouseDrag, mousePosition = new Vector2(1000f, 10f) });
        // The drag end is clamped to direction (1, 1), so the test object tilts 10 degrees on each
        // axis from its rest of (0, 180, 0).
        Assert.Equal(Quaternion.Euler(-10f, 170f, 0f), test.localRotation);
        Quaternion before = cam.rotation;
        Engine.Frame();
        // Each frame with the pad held turns the camera by one degree per direction unit, applied
        // in its own local frame by right multiplication.
        Assert.Equal(before * Quaternion.Euler(-1f, 1f, 0f), cam.rotation);

        Engine.Frame(new Event { type = EventType.MouseUp, mousePosition = new Vector2(1000f, 10f) });
        Assert.Equal(Quaternion.Euler(0f, 180f, 0f), test.localRotation);
    }
}
