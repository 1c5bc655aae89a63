/*
 * Draws the organelle description panel along the bottom of the screen and a floating label near
 * the hovered organelle. Other code sets hoverOrganelle through SetActiveOrganelle, and sets
 * annotationPos, textLevel and the layout flags. OnGUI then sizes the panel, draws the floating
 * label, and fills the panel. The panel text comes from Database tables chosen by the organelle's
 * cellType and by textLevel, indexed by organelleIndex.
 */
using System;
using UnityEngine;

[Serializable]
public class CellAnnotations : MonoBehaviour
{
    private bool isComputer = true;

    public GUISkin smallFontGuiSkin;

    public GUISkin smallFontGuiSkinSelected;

    public GUISkin mediumFontGuiSkin;

    public GUISkin largeFontGuiSkin;

    public GUISkin labelGuiSkin;

    public GUISkin iPhoneFontGuiSkin;

    public GUITexture descripBoxGUITex;

    public bool showAnnotations = true;

    public Organelle hoverOrganelle;

    private Rect descriptionWindowRect;

    public bool isConfigWindowVisible;

    /// <summary>
    /// 0, 1 or 2. Picks both the font skin and which of the basic, intermediate or advanced tables
    /// supplies the text.
    /// </summary>
    public int textLevel;

    /// <summary>
    /// Screen position with y counted up from the bottom, as DrawHoverText flips it. Vector3.zero
    /// suppresses the floating label.
    /// </summary>
    public Vector3 annotationPos;

    private int baseScreenHeight = 1080;

    private int baseScreenWidth = 1920;

    private Rect texRect;

    public float scaleX;

    public float scaleY;

    public LineRender lineRenderer;

    public bool isSimpleGUI;

    public bool isSmallGUI;

    public bool isRetinaDisplay;

    public virtual void SetActiveOrganelle(Organelle organelle)
    {
        hoverOrganelle = organelle;
    }

    public virtual void Start()
    {
        scaleX = 1f;
        scaleY = 1f;
        // Nothing is drawn until other code sets this flag to false, because OnGUI returns early
        // while it is true.
        isConfigWindowVisible = true;
    }

    public virtual void OnGUI()
    {
        if (isConfigWindowVisible) return;
        GUI.matrix = Matrix4x4.Scale(new Vector3(1f, 1f, 1f));
        var stepSkipX = isSimpleGUI
            ? 0
            : 175;
        var labelpad = 16;
        // Example at 1920x1080 with the full GUI on a computer: width is 1920-175-32=1713, then
        // 1538. Height is 200*1080/1024, truncated to 210, so the rect is (191, 854, 1538, 210).
        var width = Screen.width - stepSkipX - 2 * labelpad;
        var height = 175;
        if (isComputer)
        {
            width = width - 175;
            height = height + 25;
        }
        height = (int) (Screen.height / 1024f * height);
        var rect = new Rect(stepSkipX + labelpad, Screen.height - height - labelpad, width, height);
        // Drawn before the panel, so the panel paints over any part of the label it overlaps.
        if (hoverOrganelle != null && showAnnotations) this.DrawHoverText(hoverOrganelle, annotationPos);
        texRect.width = rect.width;
        texRect.height = rect.height;
        texRect.x = rect.x;
        texRect.y = rect.y;
        GUI.color = new Color(1f, 1f, 1f, 0.5f);
        GUI.DrawTexture(texRect, descripBoxGUITex.texture);
        // Reset so the label text below is not drawn at half alpha.
        GUI.color = Color.white;
        GUILayout.BeginArea(rect);
        GUILayout.BeginVertical();
        GUISkin skin = null;
        if (textLevel == 0)
        {
            skin = largeFontGuiSkin;
        }
        else if (textLevel == 1)
        {
            skin = mediumFontGuiSkin;
        }
        else if (textLevel == 2)
        {
            skin = smallFontGuiSkin;
        }
        // The simple-GUI cases override the textLevel skin. The simple small layout uses the large
        // skin on retina displays and the iPhone skin otherwise.
        if (isSimpleGUI && isSmallGUI)
        {
            skin = isRetinaDisplay
                ? largeFontGuiSkin
                : iPhoneFontGuiSkin;
        }
        else if (isSimpleGUI)
        {
            skin = largeFontGuiSkin;
        }
        if (hoverOrganelle != null && showAnnotations)
        {
            if (hoverOrganelle.cellType == 0)
            {
                if (textLevel == 0)
                {
                    GUILayout.Label(Database.BacteriaBasic[hoverOrganelle.organelleIndex], skin.label, GUILayout.Width(width), GUILayout.Height(height));
                }
                else if (textLevel == 1)
                {
                    GUILayout.Label(Database.BacteriaIntermediate[hoverOrganelle.organelleIndex], skin.label, GUILayout.Width(width), GUILayout.Height(height));
                }
                else if (textLevel == 2)
                {
                    GUILayout.Label(Database.BacteriaAdvanced[hoverOrganelle.organelleIndex], skin.label, GUILayout.Width(width), GUILayout.Height(height));
                }
            }
            else if (hoverOrganelle.cellType == 1)
            {
                if (textLevel == 0)
                {
                    GUILayout.Label(Database.PlantBasic[hoverOrganelle.organelleIndex], skin.label, GUILayout.Width(width), GUILayout.Height(height));
                }
                else if (textLevel == 1)
                {
                    GUILayout.Label(Database.PlantIntermediate[hoverOrganelle.organelleIndex], skin.label, GUILayout.Width(width), GUILayout.Height(height));
                }
                else if (textLevel == 2)
                {
                    GUILayout.Label(Database.PlantAdvanced[hoverOrganelle.organelleIndex], skin.label, GUILayout.Width(width), GUILayout.Height(height));
                }
            }
            else if (hoverOrganelle.cellType == 2)
            {
                if (textLevel == 0)
                {
                    // Outside the small GUI, animal organelles 8 and 9 read entries 10 and 11 of
                    // the basic table instead.
                    if (!isSmallGUI && (hoverOrganelle.organelleIndex == 8 || hoverOrganelle.organelleIndex == 9))
                    {
                        GUILayout.Label(Database.AnimalBasic[hoverOrganelle.organelleIndex + 2], skin.label, GUILayout.Width(width), GUILayout.Height(height));
                    }
                    else
                    {
                        GUILayout.Label(Database.AnimalBasic[hoverOrganelle.organelleIndex], skin.label, GUILayout.Width(width), GUILayout.Height(height));
                    }
                }
                else if (textLevel == 1)
                {
                    GUILayout.Label(Database.AnimalIntermediate[hoverOrganelle.organelleIndex], skin.label, GUILayout.Width(width), GUILayout.Height(height));
                }
                else if (textLevel == 2)
                {
                    GUILayout.Label(Database.AnimalAdvanced[hoverOrganelle.organelleIndex], skin.label, GUILayout.Width(width), GUILayout.Height(height));
                }
            }
        }
        else
        {
            // An empty label still fills the panel area when no organelle is shown.
            GUILayout.Label(String.Empty, skin.label, GUILayout.Width(width), GUILayout.Height(height));
        }
        GUILayout.EndVertical();
        GUILayout.EndArea();
    }

    private void DrawHoverText(Organelle organelle, Vector3 textPos)
    {
        if (organelle == null) return;
        if (textPos == Vector3.zero) return;
        var textHeight = 150;
        const int leftRightPad = 15;
        const int centerPad = 2;
        Vector2 size = new Vector2();
        Vector3 coord = new Vector3();
        Rect rect = new Rect();
        var screenPos = new Vector2();
        if (isSimpleGUI) textHeight = 100;
        screenPos.x = textPos.x;
        // Flips y from bottom-origin screen coordinates to GUI coordinates, whose origin is at the
        // top.
        screenPos.y = Screen.height - textPos.y;
        if (isRetinaDisplay)
        {
            size = largeFontGuiSkin.box.CalcSize(new GUIContent(organelle.hoverText.ToString()));
        }
        else
        {
            size = smallFontGuiSkin.box.CalcSize(new GUIContent(organelle.hoverText.ToString()));
        }
        // The left edge is half the measured text width left of the point, and textHeight pixels
        // above it. Example: point (500, 300) on a 1080-high screen with text measuring 120x20
        // gives (440, 630). The box is 150 wide and 24 high.
        coord = new Vector2(screenPos.x - size.x / 2, screenPos.y - textHeight);
        rect = new Rect(coord.x, coord.y, size.x + 2 * leftRightPad, size.y + 2 * centerPad);
        // A plain box first, then the styled box with the text drawn over it at half-alpha
        // background.
        GUI.Box(rect, String.Empty);
        GUI.backgroundColor = new Color(1f, 1f, 1f, 0.5f);
        if (isRetinaDisplay)
        {
            GUI.Box(rect, organelle.hoverText, largeFontGuiSkin.box);
        }
        else
        {
            GUI.Box(rect, organelle.hoverText, smallFontGuiSkin.box);
        }
        GUI.backgroundColor = Color.white;
    }
}
