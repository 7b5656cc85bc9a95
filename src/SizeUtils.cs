/*
 * Scales a size by Screen.height / 2048, so 100 becomes 50 on a screen 1024 pixels high.
 */
using UnityEngine;

internal static class SizeUtils
{
    private const int ScreenHeight = 2048;
    public static float GetSize(float size)
    {
        float ratio = Screen.height / (float)ScreenHeight;
        return size * ratio;
    }
}
