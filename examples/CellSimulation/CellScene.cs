// The start: no scene file exists, so this does in code what Unity's scene would do (the objects that the
// scripts find by name, with the components and inspector fields that they read; art is blank placeholders),
// then runs the stand-in engine's frames on typed commands and prints its screen after each.
using System;
using System.Globalization;
using UnityEngine;

public static class CellScene
{
    /// <summary>
    /// Printed at start, and returned by Run for an unknown or empty command or for a missing or
    /// unparsable number, so a bad line shows the help instead of a screen.
    /// </summary>
    public const string Usage =
        "click X Y          press and release at pixel X,Y (origin top-left)\n" +
        "drag X1 Y1 X2 Y2   press at X1,Y1, move to X2,Y2 over several frames, release\n" +
        "pinch D1 D2        two fingers, D1 then D2 pixels apart (touch mode)\n" +
        "wait S             run frames for S seconds\n" +
        "screen W H         set the screen's size\n" +
        "quit               (or end of input)\n";

    /// <summary>
    /// A drag sends this many Moved frames between press and release; for "drag 300 400 400 400"
    /// they fall at x = 310, 320 … 400, all at y 400.
    /// </summary>
    const int DragSteps = 10;
    /// <summary>
    /// Set by each Build and read by Pointer; while it is true, every pointer frame also carries
    /// one touch, and it stays in force for all Run calls until the next Build.
    /// </summary>
    static bool touchMode;

    /// <summary>
    /// Passing --touch anywhere among the arguments builds in touch mode; the loop then prints one
    /// screen per input line until quit or end of input.
    /// </summary>
    public static void Main(string[] args)
    {
        Build(Array.IndexOf(args, "--touch") >= 0);
        // The first screen is the one left by Build's opening frame, printed under the command
        // list.
        Console.Write(Usage + Engine.Draw());
        for (string line; (line = Console.ReadLine()) != null;)
        {
            string screen = Run(line);
            // Only "quit" makes Run return null; a bad command still prints the help and the loop
            // goes on.
            if (screen == null)
                break;
            Console.Write(screen);
        }
    }

    // Builds the scene, Simulation last (its Awake builds the handlers that look the others up), and runs the first frame.
    public static Simulation Build(bool touch = false, int width = 1024, int height = 768)
    {
        // Starts from a new scene, so each Build, and each test that calls it, sees none of the
        // objects from an earlier one.
        Engine.NewScene();
        touchMode = touch;
        // The touch build also reports a handheld platform value, so scripts that branch on the
        // platform follow the touch path.
        Application.platform = touch ? RuntimePlatform.IPhonePlayer : RuntimePlatform.WindowsPlayer;
        Screen.width = width;
        Screen.height = height;
        Input.deviceOrientation = DeviceOrientation.Unknown;
        // Layers are handed out by name from 8 and kept for the process, so every later lookup of
        // "GUI" returns this same number.
        int gui = LayerMask.NameToLayer("GUI");

        GuiTexture("Menu_Screen", gui, "landscapeMenu", Vector3.zero);
        // The joypad sits at 0.9 and 1 of the screen, moved in by its inset; on 1024×768 its rect
        // is x 647.6 to 862.6 and, y upward, 531 to 746, which in the commands' top-left pixels is
        // y 22 to 237.
        GUITexture padTex = GuiTexture("Joypad", gui, "joypad", new Vector3(0.9f, 1f, 0f));
        padTex.pixelInset = new Rect(-274f, -237f, 215f, 215f);
        Joypad joypad = padTex.gameObject.AddComponent<Joypad>();
        joypad.test = Shown("Joypad Test", gui, new Vector3(3f, 3f, 0f));
        GuiTexture("Description_Level_Box", 0, "descriptionLevelBox", Vector3.zero);

        // The skins' names become style names such as "largeFont.label" or
        // "smallFontSelected.button" in drawn controls, which is what the tests match.
        CellAnnotations annotations = new GameObject("Cell").AddComponent<CellAnnotations>();
        annotations.smallFontGuiSkin = new GUISkin("smallFont");
        annotations.smallFontGuiSkinSelected = new GUISkin("smallFontSelected");
        annotations.mediumFontGuiSkin = new GUISkin("mediumFont");
        annotations.largeFontGuiSkin = new GUISkin("largeFont");
        annotations.labelGuiSkin = new GUISkin("label");
        annotations.iPhoneFontGuiSkin = new GUISkin("iPhoneFont");
        annotations.descripBoxGUITex = GuiTexture("Description_Box", 0, "descriptionBox", Vector3.zero);

        // The main camera starts seeing only the GUI layer and the background camera nothing; the
        // cells sit at z 0 and the backgrounds at z 20, beyond both cameras.
        Camera mainCamera = NewCamera("Main Camera", 1 << gui);
        // Its two pixel points give the one line that the main camera draws after each render.
        LineRender line = mainCamera.gameObject.AddComponent<LineRender>();
        line.beginPos = new Vector3(16f, 16f, 0f);
        line.endPos = new Vector3(200f, 100f, 0f);
        Camera backgroundCamera = NewCamera("Background Camera", 0);
        Light light = new GameObject("Main Light").AddComponent<Light>();

        // Each cell's background has its own layer, so a camera mask can show one without the
        // others, and a UVScroller that moves its texture offset with time.
        foreach (string cell in new[] { "Animal", "Plant", "Bacteria" })
            Shown(cell + " Background", LayerMask.NameToLayer(cell + "_Background"), new Vector3(0f, 0f, 20f)).AddComponent<UVScroller>();

        // Organelle.cellType: 2 animal, 1 plant, 0 bacteria; organelleIndex into Database's arrays.
        Part("Animal", 2, "Cell Membrane", 0, new Vector3(0f, 0f, 0f), new Vector3(4f, 4f, 4f));
        // Only the Golgi body gets a capsule collider, its box shifted 0.3 along x from the
        // object's position.
        Part("Animal", 2, "Golgi Body", 1, new Vector3(-1.2f, 0.9f, 0f), new Vector3(1f, 0.5f, 0.5f), new Vector3(0.3f, 0f, 0f));
        Part("Animal", 2, "Ribosome", 4, new Vector3(1.2f, -0.9f, 0f), new Vector3(0.2f, 0.2f, 0.2f));
        Part("Animal", 2, "Nucleus", 5, new Vector3(0.3f, 0.2f, 0f), new Vector3(1.2f, 1.2f, 1.2f));
        Part("Animal", 2, "Nucleolus", 7, new Vector3(0.3f, 0.2f, 0f), new Vector3(0.4f, 0.4f, 0.4f));
        Part("Animal", 2, "Lysosome", 8, new Vector3(-1.1f, -0.9f, 0f), new Vector3(0.5f, 0.5f, 0.5f));
        Part("Plant", 1, "Cell Membrane", 0, new Vector3(0f, 0f, 0f), new Vector3(4f, 4f, 4f));
        Part("Plant", 1, "Vacuole", 2, new Vector3(0.7f, -0.3f, 0f), new Vector3(1.6f, 1.8f, 1.6f));
        Part("Plant", 1, "Nucleus", 7, new Vector3(-1f, 0.8f, 0f), new Vector3(1f, 1f, 1f));
        Part("Plant", 1, "Chloroplast", 8, new Vector3(-1f, -1f, 0f), new Vector3(0.8f, 0.5f, 0.5f));
        Part("Plant", 1, "Nucleolus", 9, new Vector3(-1f, 0.8f, 0f), new Vector3(0.3f, 0.3f, 0.3f));
        // The wall takes no collider and is renamed from "Plant Cell Wall" to plain "Cell Wall",
        // the name it is drawn under.
        Part("Plant", 1, "Cell Wall", 1, new Vector3(0f, 0f, 0f), new Vector3(4.4f, 4.4f, 4.4f), picked: false).name = "Cell Wall";
        Part("Bacteria", 0, "Cell Membrane", 0, new Vector3(0f, 0f, 0f), new Vector3(4f, 2f, 2f));
        Part("Bacteria", 0, "Nucleoid", 1, new Vector3(0f, 0f, 0f), new Vector3(1.4f, 0.8f, 0.8f));
        Part("Bacteria", 0, "Flagellum", 3, new Vector3(2.5f, 0f, 0f), new Vector3(1f, 0.2f, 0.2f));
        Part("Bacteria", 0, "Plasmid", 4, new Vector3(-1.3f, 0.5f, 0f), new Vector3(0.3f, 0.3f, 0.3f));

        // The eight menu and help textures cover landscape and portrait at full and small size; a
        // 480×320 screen shows smallLandscapeMenu.
        Simulation sim = new GameObject("Simulation").AddComponent<Simulation>();
        sim.mainCamera = mainCamera;
        sim.backgroundCamera = backgroundCamera;
        sim.mainLight = light;
        sim.landscapeMenuTex = new Texture { name = "landscapeMenu" };
        sim.portraitMenuTex = new Texture { name = "portraitMenu" };
        sim.landscapeHelpTex = new Texture { name = "landscapeHelp" };
        sim.portraitHelpTex = new Texture { name = "portraitHelp" };
        sim.smallLandscapeMenuTex = new Texture { name = "smallLandscapeMenu" };
        sim.smallPortraitMenuTex = new Texture { name = "smallPortraitMenu" };
        sim.smallLandscapeHelpTex = new Texture { name = "smallLandscapeHelp" };
        sim.smallPortraitHelpTex = new Texture { name = "smallPortraitHelp" };
        // Each title is on its cell's "_Cell" layer, the layer of that cell's organelles, so it is
        // culled together with them.
        sim.animalTitleText = GuiTexture("Animal Title", LayerMask.NameToLayer("Animal_Cell"), "animalTitle", Vector3.zero);
        sim.plantTitleText = GuiTexture("Plant Title", LayerMask.NameToLayer("Plant_Cell"), "plantTitle", Vector3.zero);
        sim.bacteriaTitleText = GuiTexture("Bacteria Title", LayerMask.NameToLayer("Bacteria_Cell"), "bacteriaTitle", Vector3.zero);
        sim.titleBar = GuiTexture("Title Bar", gui, "titleBar", Vector3.zero);
        sim.titleBack = GuiTexture("Title Back", gui, "titleBack", Vector3.zero);
        sim.buttonGuiSkin = new GUISkin("button");

        Engine.Frame();
        return sim;
    }

    /// <summary>
    /// A blank GUI texture whose position is a fraction of the screen; Draw lists it by object and
    /// texture name, as in "Menu_Screen: landscapeMenu".
    /// </summary>
    static GUITexture GuiTexture(string name, int layer, string texture, Vector3 position)
    {
        var obj = new GameObject(name) { layer = layer };
        obj.transform.position = position;
        GUITexture guiTex = obj.AddComponent<GUITexture>();
        guiTex.texture = new Texture { name = texture };
        return guiTex;
    }

    /// <summary>
    /// The material takes the object's name, so drawn lines such as "shows Bacteria Nucleoid" name
    /// the object directly.
    /// </summary>
    static GameObject Shown(string name, int layer, Vector3 position)
    {
        var obj = new GameObject(name) { layer = layer };
        obj.transform.position = position;
        obj.AddComponent<Renderer>().material = new Material(name);
        return obj;
    }

    static Camera NewCamera(string name, int cullingMask)
    {
        Camera cam = new GameObject(name).AddComponent<Camera>();
        cam.transform.position = new Vector3(0f, 0f, -10f);
        cam.cullingMask = cullingMask;
        return cam;
    }

    // An organelle of a cell, shown in a box of the given size around it. Its collider is that box (a capsule's, offset
    // by capsuleCenter); one that takes no picks has none, as the cell wall, for which a pick of the membrane stands.
    static GameObject Part(string cell, int cellType, string name, int index, Vector3 position, Vector3 size, Vector3? capsuleCenter = null, bool picked = true)
    {
        // Objects are named "<cell> <part>" and put on "<cell>_Cell", so GameObject.Find("Animal
        // Nucleus") finds one cell's nucleus.
        GameObject obj = Shown(cell + " " + name, LayerMask.NameToLayer(cell + "_Cell"), position);
        obj.renderer.bounds = new Bounds(position, size);
        if (capsuleCenter is Vector3 center)
        {
            CapsuleCollider capsule = obj.AddComponent<CapsuleCollider>();
            capsule.center = center;
            capsule.size = size;
        }
        else if (picked)
            obj.AddComponent<Collider>().size = size;
        // The entity keeps the bare part name, so a pick reports "Nucleoid" rather than "Bacteria
        // Nucleoid".
        obj.AddComponent<Entity>().SetName(name);
        Organelle organelle = obj.AddComponent<Organelle>();
        organelle.hoverText = name;
        organelle.cellType = cellType;
        organelle.organelleIndex = index;
        return obj;
    }

    // One typed command; returns the screen after it, or null to quit.
    public static string Run(string command)
    {
        // Runs of spaces are dropped, so an empty or blank line leaves no words and falls to the
        // default case.
        string[] w = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Invariant culture makes "0.5" parse the same under any locale.
        float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
        try
        {
            switch (w.Length == 0 ? "" : w[0])
            {
                // A click is two frames, press then release at one point.
                case "click":
                    Pointer(TouchPhase.Began, EventType.MouseDown, F(1), F(2));
                    Pointer(TouchPhase.Ended, EventType.MouseUp, F(1), F(2));
                    break;
                case "drag":
                    // Numbers are parsed as each call needs them, so "drag 1 2 3" has already run
                    // its press frame before the missing fourth number returns Usage; frames run
                    // before a failure stay in effect.
                    Pointer(TouchPhase.Began, EventType.MouseDown, F(1), F(2));
                    for (int i = 1; i <= DragSteps; i++)
                        Pointer(TouchPhase.Moved, EventType.MouseDrag, F(1) + (F(3) - F(1)) * i / DragSteps, F(2) + (F(4) - F(2)) * i / DragSteps);
                    Pointer(TouchPhase.Ended, EventType.MouseUp, F(3), F(4));
                    break;
                case "pinch":
                    Fingers(TouchPhase.Began, F(1));
                    Fingers(TouchPhase.Moved, F(2));
                    Fingers(TouchPhase.Ended, F(2));
                    Engine.Frame(); // no fingers on the screen before the next touch
                    break;
                case "wait":
                    // The count is the seconds over the frame step, rounded, so "wait 0" runs no
                    // frame and only redraws, and a negative time does the same.
                    for (int frames = (int)MathF.Round(F(1) / Time.deltaTime); frames > 0; frames--)
                        Engine.Frame();
                    break;
                case "screen":
                    // Sizes are cut to whole pixels; the frame after lets the scene react to the
                    // new shape before drawing.
                    Screen.width = (int)F(1);
                    Screen.height = (int)F(2);
                    Engine.Frame();
                    break;
                case "quit":
                    return null;
                default:
                    return Usage;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            return Usage;
        }
        return Engine.Draw();
    }

    // One frame of a pointer: a GUI mouse event at the place, and in touch mode also one finger's touch there (y upward).
    static void Pointer(TouchPhase phase, EventType type, float x, float y)
    {
        // Touches use y upward, so a click at y 100 on a 768-high screen gives a touch at y 668.
        if (touchMode)
            Input.touches = new[] { new Touch { phase = phase, position = new Vector2(x, Screen.height - y) } };
        Engine.Frame(new Event { type = type, mousePosition = new Vector2(x, y) });
        // Cleared after the frame, so a finger counts for that frame only.
        Input.touches = new Touch[0];
    }

    // One frame of two fingers, distance pixels apart across the screen's centre.
    static void Fingers(TouchPhase phase, float distance)
    {
        // For "pinch 100 200" on 1024×768 the fingers start at x 462 and 562 and end at 412 and
        // 612, both at y 384.
        Vector2 centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
        Input.touches = new[] {
            new Touch { phase = phase, position = new Vector2(centre.x - distance / 2f, centre.y) },
            new Touch { phase = phase, position = new Vector2(centre.x + distance / 2f, centre.y) } };
        Engine.Frame();
        Input.touches = new Touch[0];
    }
}
