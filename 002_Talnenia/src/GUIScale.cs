/*
 * Converts between fractions of the pixel rectangle of the scene object named "Camera" and pixel
 * values. The rectangle is cached statically. Every conversion calls Initialize until that object
 * is found, and after that it does not read the rectangle again unless Initialize is called
 * directly.
 */
using UnityEngine;

public class GUIScale
{
    private static Rect cameraPixelRect;
    private static bool initialized = false;

    public static void Initialize()
    {
        // If no such camera exists yet, the rect stays zero and initialized stays unset, so the
        // next conversion looks the camera up again.
        GameObject cameraObject = GameObject.Find("Camera");
        if (cameraObject != null)
        {
            cameraPixelRect = cameraObject.camera.pixelRect;
        }
        initialized = cameraObject != null;
    }

    /// <summary>
    /// Example: a 1280x720 camera and a rect of (0.5, 0.25, 0.1, 0.1) give (640, 180, 128, 72).
    /// </summary>
    public static Rect ConvertRectFromPercent(Rect percentRect)
    {
        if (!initialized)
        {
            Initialize();
        }
        Rect rect = new Rect(cameraPixelRect.width * percentRect.x, cameraPixelRect.height * percentRect.y,
                             cameraPixelRect.width * percentRect.width, cameraPixelRect.height * percentRect.height);
        return rect;
    }

    public static float ConvertWidthFromPercent(float percentWidth)
    {
        if (!initialized)
        {
            Initialize();
        }
        return cameraPixelRect.width * percentWidth;
    }

    /// <summary>
    /// This is the from-percent counterpart to ConvertWidthFromPercent, despite the shorter name.
    /// </summary>
    public static float ConvertHeight(float percentHeight)
    {
        if (!initialized)
        {
            Initialize();
        }
        return cameraPixelRect.height * percentHeight;
    }

    /// <summary>
    /// This is the inverse of ConvertRectFromPercent. While no camera has been found the cached
    /// size is zero, and these float divisions give infinity or NaN.
    /// </summary>
    public static Rect ConvertRectToPercent(Rect pixelRect)
    {
        if (!initialized)
        {
            Initialize();
        }
        Rect rect = new Rect(pixelRect.x / cameraPixelRect.width, pixelRect.y / cameraPixelRect.height,
                             pixelRect.width / cameraPixelRect.width, pixelRect.height / cameraPixelRect.height);
        return rect;
    }

    public static float ConvertWidthToPercent(float pixelWidth)
    {
        if (!initialized)
        {
            Initialize();
        }
        return pixelWidth / cameraPixelRect.width;
    }

    public static float ConvertHeightToPercent(float pixelHeight)
    {
        if (!initialized)
        {
            Initialize();
        }
        return pixelHeight / cameraPixelRect.height;
    }
}
