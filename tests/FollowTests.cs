/*
 * Checks scripts that track the player or the camera. The caustics object sits at height 218 under
 * the player while its light steps through the textures at FramesPerSecond. FollowPlayer copies
 * the player's x and z and keeps its own height, lookAtCam points its forward along the line from
 * the main camera, and a decal goes lifeTime seconds after it starts.
 */
using UnityEngine;
using Xunit;

public class FollowTests : SceneTest {
    [Fact]
    public void CausticsStayAtHeight218UnderThePlayerAndStepThroughTheirTextures() {
        SimRVR_Character player = Add<SimRVR_Character>("Player", new Vector3(5, 1, 7));
        Caustics caustics = Add<Caustics>("Caustics");
        caustics.player = player.transform;
        CausticsProjector projector = caustics.gameObject.AddComponent<CausticsProjector>();
        Light light = caustics.gameObject.AddComponent<Light>();
        projector.causticsTextures = new[] { new Texture(), new Texture(), new Texture(), new Texture() };
        projector.FramesPerSecond = 30;

        for (int i = 0; i < 10; i++) {
            Engine.Step();
            // The texture index is the time in frames at 30 per second, wrapped over four
            // textures: at Time.time 0.1 it is (int)3 % 4 = 3.
            Assert.Same(projector.causticsTextures[(int)(Time.time * 30) % 4], light.cookie);
        }
        // The player's y of 1 is ignored and only x and z are taken.
        Near(new Vector3(5, 218, 7), caustics.transform.position);
    }

    [Fact]
    public void FollowPlayerFollowsOnXAndZAndKeepsItsHeight() {
        SimRVR_Character player = Add<SimRVR_Character>("Player", new Vector3(3, 0, 4));
        FollowPlayer follower = Add<FollowPlayer>("Follower", new Vector3(0, 50, 0));
        Engine.Step();
        Near(new Vector3(3, 50, 4), follower.transform.position);
        // The player's new height of 20 is not followed; the follower stays at 50.
        player.transform.position = new Vector3(-8, 20, 2);
        Engine.Step();
        Near(new Vector3(-8, 50, 2), follower.transform.position);
    }

    [Fact]
    public void LookAtCamFacesAlongTheCameraToObjectLine() {
        Camera camera = Add<Camera>("Camera", new Vector3(0, 10, -10));
        camera.gameObject.tag = "MainCamera";
        lookAtCam sign = Add<lookAtCam>("Sign", new Vector3(4, 0, 3));
        Engine.Step();
        // Forward is the unit vector from the camera to the sign, here along (4, -10, 13)
        // normalized.
        Near((sign.transform.position - camera.transform.position).normalized, sign.transform.forward);
    }

    [Fact]
    public void DecalIsDestroyedLifeTimeSecondsAfterStart() {
        DecalDestroyer decal = Add<DecalDestroyer>("Decal");
        decal.lifeTime = 1;
        // The test expects 45 steps to stay short of one second and 55 to pass it, leaving a frame
        // for the Destroy, which takes effect at the end of that frame.
        Steps(45);
        // A destroyed object converts to false through Object's bool operator.
        Assert.True(decal.gameObject);
        Steps(10);
        Assert.False(decal.gameObject);
    }
}
