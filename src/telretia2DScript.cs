/*
 * Letterboxes the main camera to keep the gameWidth by gameHeight aspect ratio and records the
 * pixel scale factor and the size of the side or top bar. Other scripts call setScaling to resize
 * legacy GUI elements, getScale and the bar sizes to place IMGUI controls, and getTouchDown or
 * getTouchUp to hit-test the mouse against a GUITexture's pixelInset. A shared background camera
 * clears the whole screen black behind the bars.
 */
using UnityEngine;

public class telretia2DScript : MonoBehaviour 
{
	public  float gameWidth;
	public  float gameHeight;
	public  float spaceWidth;
	public  float spaceHeight;

    private static Camera _backgroundCamera;
    private float        scaling          = 1.0f;


	void Awake(){
		
		Camera camera = gameObject.GetComponent<Camera>();
		
		// Both ratios are height over width; e.g. a 320x480 game on a 1080x1920 screen gives 1.5
		// versus about 1.78, so the else branch adds top and bottom bars with scaling 3.375 and
		// spaceHeight 150.
		float scaleHeight = gameHeight / gameWidth;
		float scaleWidth = ((float)Screen.height/(float)Screen.width);
		
		if (scaleHeight > scaleWidth)
		{
			float inset = scaleWidth / scaleHeight;
			camera.rect = new Rect((1f - inset) * 0.5f, 0f, inset, 1.0f);
			scaling     = Screen.height / gameHeight;
			// Only one of spaceWidth or spaceHeight is set per branch; the other keeps its
			// inspector value.
			spaceWidth  = Screen.width * ((1f - inset) * 0.5f);
		}
		else
		{
			float inset = scaleHeight / scaleWidth;
			camera.rect = new Rect(0f, (1f - inset) * 0.5f, 1.0f, inset);
			scaling     = Screen.width / gameWidth;
			spaceHeight = Screen.height * ((1f - inset) * 0.5f);
		}

	}

    // Use this for initialization
    void Start () 
    {
        CreateBackgroundCamera();
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    void CreateBackgroundCamera()
    {
        // The field is static, so later instances skip creating a second camera while this one
        // exists.
        if (_backgroundCamera != null) return;

        var obj = new GameObject("Background Color Camera");
        _backgroundCamera = obj.AddComponent<Camera>();
        // Lowest depth and an empty culling mask: it draws nothing and only clears to black before
        // the game camera, filling the bars.
        _backgroundCamera.depth = -99;
        _backgroundCamera.fieldOfView = 1;
        _backgroundCamera.farClipPlane = 1.1f;
        _backgroundCamera.nearClipPlane = 1f;
        _backgroundCamera.cullingMask =  0;
        _backgroundCamera.depthTextureMode = DepthTextureMode.None;
        _backgroundCamera.backgroundColor = Color.black;
        _backgroundCamera.renderingPath = RenderingPath.Forward;
        _backgroundCamera.clearFlags = CameraClearFlags.SolidColor;
        _backgroundCamera.useOcclusionCulling = false;
        obj.hideFlags = HideFlags.HideAndDontSave;
    }

    // 画面の拡大率に可変に対応する
    public void setScaling(GameObject obj)
    {
		if(obj.GetComponent<GUITexture>() != null)
        {

			Rect  rect = obj.transform.GetComponent<GUITexture>().pixelInset;
			rect.x = rect.x * scaling;
			rect.y = rect.y * scaling;
			rect.width *= scaling;
			rect.height *= scaling;
			obj.transform.GetComponent<GUITexture>().pixelInset = rect;

        }

		if(obj.GetComponent<GUIText>() != null)
		{
			Vector2 offset = obj.transform.GetComponent<GUIText>().pixelOffset;
			offset.x *= scaling;
			offset.y *= scaling;
			obj.transform.GetComponent<GUIText>().pixelOffset = offset;

			float fontSize = obj.transform.GetComponent<GUIText>().fontSize;
			fontSize *= scaling;
			// The cast truncates: font size 14 at scaling 3.375 becomes 47.
			obj.transform.GetComponent<GUIText>().fontSize = (int)fontSize;

		}

    }

	public float getScale()
	{
		return scaling;
	}

	public bool getTouchUp( GameObject obj )
	{
		bool res = false;

		if( Input.GetMouseButtonUp(0) == true && obj.GetComponent<GUITexture>() != null )
		{

			Rect rect = obj.transform.GetComponent<GUITexture>().pixelInset;

			// Subtracting the bar converts the mouse position into the same space as the scaled
			// pixelInset; the strict comparisons exclude the edges.
			if( rect.x < Input.mousePosition.x - spaceWidth )
			{
				if( rect.x + rect.width > Input.mousePosition.x - spaceWidth)
				{
					if( rect.y < Input.mousePosition.y - spaceHeight )
					{
						if( rect.y + rect.height > Input.mousePosition.y - spaceHeight)
						{
							res = true;
						}
					}
				}
			}
		}

		return res;
	}

	public bool getTouchDown( GameObject obj )
	{
		bool res = false;
		
		if( Input.GetMouseButtonDown(0) == true && obj.GetComponent<GUITexture>() != null )
		{
			Rect rect = obj.transform.GetComponent<GUITexture>().pixelInset;
			
			if( rect.x < Input.mousePosition.x - spaceWidth )
			{
				if( rect.x + rect.width > Input.mousePosition.x - spaceWidth)
				{
					if( rect.y < Input.mousePosition.y - spaceHeight )
					{
						if( rect.y + rect.height > Input.mousePosition.y - spaceHeight)
						{
							res = true;
						}
					}
				}
			}
		}
		
		return res;
	}

}
