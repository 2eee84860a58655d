using UnityEngine;

public class CausticsProjector : MonoBehaviour
{
    private Light spotLight;

    public Texture[] causticsTextures;  // A texture array to specify a set of frame textures to animate in sequence order. 

    /// <summary>
    /// At 0 the animation stays on the first texture.
    /// </summary>
    public int FramesPerSecond = 30; // The animation frame rate; the number of texture frames to display each second. 

    // Use this for initialization  
    void Start()
    {
        // Expects a Light on the same object.
        spotLight = GetComponent<Light>();
    }

    // Update is called once per frame  
    void Update()
    {
        // Ensure there are at least some textures  
        if (causticsTextures != null && causticsTextures.Length >= 1)
        {
            // Select a caustic texture from the array based on the frame rate and total number of textures  
            int textureIndex = (int)(Time.time * FramesPerSecond) % causticsTextures.Length;

            // Example: 30 fps, 16 textures, Time.time 1.0 gives 30 % 16 = 14. The sequence loops.
            spotLight.cookie = causticsTextures[textureIndex];
        }
    }
}
