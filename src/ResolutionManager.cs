using UnityEngine;

// Handles scalling of the game in accordance to the device rendering resolution;
// Should be attached to the camera;
public class ResolutionManager : MonoBehaviour 
{
	public Transform[] toScale;							//Game elements that should be Scalled; 
	public Transform[] toReposition;					//Game elements that should be Repositioned;
	public Renderer[] scrollingLayers;					//Background elements that should be re-texture mapped to avoid stretching;

	public float scale5x4;								// scaleFactor for an 5:4 aspect ratio;
	public float scale4x3;								// scaleFactor for an 4:3 aspect ratio;
	public float scale3x2;								// scaleFactor for an 3:2 aspect ratio;
	public float scale15x9;								// scaleFactor for an 15:9 aspect ratio;
	public float scale16x10;							// scaleFactor for an 16:10 aspect ratio;
	public float scale16x9;								// scaleFactor for an 16:9 aspect ratio;
	public float scale5x3;								// scaleFactor for an 5:3 aspect ratio;
	public float scale8x5;								// scaleFactor for an 8:5 aspect ratio;

	private float scaleFactor;
	
	void Start ()
	{
		// Must run before the loops; until then scaleFactor is 0.
		CalculateAspectRatio();							// aspect ratio calculation;

        // Only x scale and x position are multiplied; y and z stay as they are.
        foreach (Transform element in toScale)			// all non-ui scaling;
			element.localScale = new Vector3(element.localScale.x * scaleFactor, element.localScale.y, element.localScale.z);
	
		foreach (Transform element in toReposition)
			element.position = new Vector3(element.position.x * scaleFactor, element.position.y, element.position.z);
		
		// The texture repeats scaleFactor times across, so a wider view tiles instead of
		// stretching.
		for (int i = 0; i < scrollingLayers.Length; i++)
			scrollingLayers[i].material.mainTextureScale = new Vector2(scaleFactor, 1.0f);
	}
	
	void CalculateAspectRatio()
	{        
		// Each ratio matches within ±0.01. 1024x768 gives 1.333 and matches 1.33; 1280x720 gives
		// 1.778 and matches 1.77.
		if (Mathf.Abs(Camera.main.aspect - 1.25f) < 0.01f)
			scaleFactor = scale5x4;
		else if (Mathf.Abs(Camera.main.aspect - 1.33f) < 0.01f)
			scaleFactor = scale4x3;
		else if (Mathf.Abs(Camera.main.aspect - 1.5f) < 0.01f)
			scaleFactor = scale3x2;
		else if (Mathf.Abs(Camera.main.aspect - 1.6f) < 0.01f)
			scaleFactor = scale16x10;
		else if (Mathf.Abs(Camera.main.aspect - 1.77f) < 0.01f)
			scaleFactor= scale16x9;
        else if (Mathf.Abs(Camera.main.aspect - 1.66f) < 0.01f) // 15:9
            scaleFactor = scale5x3;
		else
		{
			// Unmatched ratios use 1, so nothing is rescaled.
			print ("Aspect Ratio not found");
			scaleFactor = 1.0f;
			
		}
	}
}
