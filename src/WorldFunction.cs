/*
 * Converts between screen pixels, a 960 by 640 standard space and world coordinates. InitScreenDip
 * must run first: it sets screenDip to 3.2 * 2 / 640 = 0.01 world units per standard pixel and
 * sets the horizontal offset. Below a 1.5 aspect it enlarges the camera and scales input by
 * 1.3125. Tap input goes through ScreenPointToStandardV3 and then StandardV3WithOffset.
 */
using UnityEngine;

public class WorldFunction{
	public const float StandardWidth = 960.0f;
	public const float StandardHeight = 640.0f;
	public const float StandardCameraHeight = 3.2f;
	public const float StandardCameraWidth = 4.8f;
    private static float screenDip;
    public static float cameraSizeHeight;
    public static float cameraSizeWidth;

    public static float pixelOffsetWidth;
    public static float pixelOffsetHeight;
	private static float ratex=1.0f;
	private static float ratey=1.0f;
    public static float screenAspect;
    public static void InitScreenDip()
    {
		screenAspect = Screen.width / (float)Screen.height;
        cameraSizeHeight = StandardCameraHeight;
        cameraSizeWidth=screenAspect*cameraSizeHeight;
        screenDip = cameraSizeHeight * 2 / StandardHeight;
		// Half the extra standard width: at 16:9, 1.778 * 640 - 960 = 178, so 89 pixels on each
		// side.
		pixelOffsetWidth = (screenAspect * StandardHeight - StandardWidth) * 0.5f;
        if (screenAspect < 1.5f)
        {
			Camera.main.orthographicSize = 4.2f;
			PubData.VerticleOffset = 100;
			ratex = 1.3125f;
			ratey = 1.3125f;
			// 840 is 640 * 1.3125 and 4.2 is 3.2 * 1.3125; at 4:3, (1.333 * 840 - 960) * 0.5 = 80.
			pixelOffsetWidth = (screenAspect * 840 - StandardWidth) * 0.5f;
			pixelOffsetHeight = 100;
        }
    }

    public static Vector3 ScreenPointToWorld(Vector3 position)
    {
        return new Vector3(screenDip * position.x - StandardCameraWidth, screenDip * position.y - cameraSizeHeight, 0);
    }
    public static Vector3 WorldToScreenPoint(Vector3 position)
    {
        return new Vector3((position.x + StandardCameraWidth) / screenDip, (position.y + cameraSizeHeight) / screenDip, 0);
    }

    public static Vector3  ScreenPointToStandardV3(Vector3 point)
    {
        return point * StandardHeight / Screen.height;
    }
    public static Vector2  ScreenPointToStandardV2(Vector2 point)
    {
        return point * StandardHeight / Screen.height;
    }
    public static Vector3 StandardV3WithOffset(Vector3 point)
    {
        return new Vector3(point.x * ratex - pixelOffsetWidth, point.y*ratey - pixelOffsetHeight, point.z);
    }
}
