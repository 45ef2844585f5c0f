/*
 * Holds shared constants: off-screen positions, a z step between panels, layer numbers, resource
 * path and extension strings, and screen sizing values.
 */
using UnityEngine;

public class GHConst
{
    /// <summary>
    /// This position moves only along x, unlike POSITION_OFF_SCREEN.
    /// </summary>
    public static Vector3 POS_OFF_SCREEN = Vector3.left * 1000;
    public const float PANEL_DELTA_Z = 5.0f;// fix so there is no reorder flicker
    public static Vector3 POSITION_OFF_SCREEN = new Vector3(1000, 1000, 1000);

    public const int LAYER_DEFAULT = 0;
    public const int LAYER_HUD = 8;

    public const string RESOURCES = "Resources/";
    public const string EXT_PNG = ".png";
    public const string EXT_BYTES = ".bytes";
    public const string EXT_TXT = ".txt";

    public const int SCREEN_TARGET_PIXELS = 1080;
    public const int PIXELS_PER_UNIT = 100;

}
