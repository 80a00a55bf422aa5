/*
 * Drives the Tweens, Uma and Play scenes through text commands and fixed time steps. It checks the
 * positions, scales, colours, sorting and camera rects that the scenes' extra components leave
 * behind. Each test starts a scene, advances time with "wait" commands or single Host.Step frames,
 * and reads state back through GameObject.Find and Find. Build.Set sets a named field on a
 * component partway through a test to reach its other mode. Times in the assertions add up from
 * the scene start, so each later check depends on every wait before it.
 */
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The components placed in the scenes beside the two parts' jobs, reached as Unity reaches them.</summary>
public class SceneExtrasTests : GameTest
{
    [Fact]
    public void TweenSamplesYoyoMoveAndVisitTheCorners()
    {
        Start("Tweens");
        Run("wait 1");
        // After one second the two cubes stand at their first marks; the next second brings CubeA
        // back to the origin, so its move runs out and back.
        Assert.Equal(new Vector3(-2, 2, 0), GameObject.Find("CubeA").transform.position);
        Assert.Equal(new Vector3(0, 2, 0), GameObject.Find("CubeB").transform.position);
        Run("wait 1");
        Assert.Equal(Vector3.zero, GameObject.Find("CubeA").transform.position);
        var cube = GameObject.Find("Cube").transform;
        // At two seconds the corner-visiting cube is at (4, 2, 0), squashed to 0.2 in y and turned
        // to 135 degrees.
        Assert.Equal(new Vector3(4, 2, 0), cube.position);
        Assert.Equal(0.2f, cube.localScale.y, 3);
        Assert.Equal(135f, cube.eulerAngles.y, 1);
        Assert.Equal(new Vector3(1, 1, 0), GameObject.Find("TweenRect").transform.position);
        // 5.6 more seconds make 7.6 from the start, when TweenRect has gone from (1, 1, 0) to (1,
        // -1, 0); at 8.1 s the cube is back at the origin with full height.
        Run("wait 5.6");
        Assert.Equal(new Vector3(1, -1, 0), GameObject.Find("TweenRect").transform.position);
        Run("wait 0.5");
        Assert.Equal(Vector3.zero, cube.position);
        Assert.Equal(1f, cube.localScale.y, 3);
    }

    [Fact]
    public void CameraFollowsItsTargetAStepAFrameOnItsFreeAxes()
    {
        Start("Uma");
        Run("wait 0.1");
        var camera = GameObject.Find("FollowCamera").transform;
        Assert.Same(GameObject.Find("Uma"), camera.GetComponent<CameraFollow>().TargetObject);
        // A fresh object replaces the scene's target, so its position can be set exactly with
        // nothing else moving it.
        var uma = new GameObject("Target").transform;
        camera.GetComponent<CameraFollow>().TargetObject = uma.gameObject;
        camera.position = new Vector3(0, 0, -10);
        uma.position = new Vector3(3, 2, 0);
        // One 60th of a second with the target at (3, 2, 0) moves the camera 0.1 in x while y and
        // z stay put, so only x follows in this setup.
        Host.Step(1f / 60f);
        Assert.Equal(new Vector3(0.1f, 0, -10), camera.position);
        // With forwardOnly_X on, moving the target back to x = -3 leaves the camera at 0.1, so it
        // takes no step toward negative x.
        Build.Set(camera.GetComponent<CameraFollow>(), "forwardOnly_X", true);
        uma.position = new Vector3(-3, 2, 0);
        Host.Step(1f / 60f);
        Assert.Equal(new Vector3(0.1f, 0, -10), camera.position);
    }

    [Fact]
    public void SpriteButtonPressesToggleOrSpringBack()
    {
        Start("Uma");
        var button = Find<SpriteRenderer>("SpriteButton");
        Assert.Contains("sound: se_button", Run("press SpriteButton"));
        // A press plays the button sound, greys the sprite, shrinks it to 0.95 and shows the
        // pressed sprite.
        Assert.Equal(Color.gray, button.color);
        Assert.Equal(0.95f, button.transform.localScale.x, 3);
        Assert.Equal("sprite_button_pressed", button.sprite.name);
        // Release restores the colour but keeps the pressed sprite, so by default the button
        // toggles; the tap after it toggles back.
        Run("release SpriteButton");
        Assert.Equal(Color.white, button.color);
        Assert.Equal("sprite_button_pressed", button.sprite.name);
        Run("tap SpriteButton");
        Assert.Equal("sprite_button", button.sprite.name);
        // As a momentary switch the press still sets IsPressed, and release springs the sprite
        // back to the unpressed one.
        Build.Set(button.GetComponent<MyButton>(), "isMomentarySwitch", true);
        Run("press SpriteButton");
        Assert.True(button.GetComponent<MyButton>().IsPressed);
        Run("release SpriteButton");
        Assert.Equal("sprite_button", button.sprite.name);
    }

    [Fact]
    public void PopScalesThroughItsStepsAndLoops()
    {
        Start("Uma");
        var pop = GameObject.Find("Pop").transform;
        // The waits add up to give scale 0 at 0.45 s, 1.2 at 0.85 s, 0 again at 1.45 s, and a
        // value in between at 2.15 s once the steps loop.
        Run("wait 0.45");
        Assert.Equal(0f, pop.localScale.x);
        Run("wait 0.4");
        Assert.Equal(1.2f, pop.localScale.x, 3);
        Run("wait 0.6");
        Assert.Equal(0f, pop.localScale.x, 3);
        Run("wait 0.7");
        Assert.InRange(pop.localScale.x, 0.1f, 1.2f);
    }

    [Fact]
    public void EffectsRunTheirAnimationEventsAndLifetimes()
    {
        Start("Uma");
        Assert.Null(GameObject.Find("EditorGuide"));
        Run("wait 1.1");
        Assert.NotNull(GameObject.Find("EvolveEffect(Clone)"));
        // The sparkle's Animator stays off until its button is tapped, and by 1.3 s the evolve
        // effect clone has removed itself.
        Assert.False(Find<Animator>("Sparkle").enabled);
        Run("tap SparkleButton");
        Assert.True(Find<Animator>("Sparkle").enabled);
        Run("wait 0.2");
        Assert.Null(GameObject.Find("EvolveEffect(Clone)"));
        // Played again, the sparkle stops again at its end.
        Run("wait 1");
        Assert.False(Find<Animator>("Sparkle").enabled);

        // In the Play scene, a turn and an open make a NewEffect clone that is still there at 1.5
        // s and gone by 3 s.
        StartPlay();
        Turn();
        Open();
        Run("wait 1.5");
        Assert.NotNull(GameObject.Find("NewEffect(Clone)"));
        Run("wait 1.5");
        Assert.Null(GameObject.Find("NewEffect(Clone)"));
    }

    [Fact]
    public void SortingLayerRainCloudAndFlashLight()
    {
        Start("Uma");
        var backdrop = Find<SpriteRenderer>("Backdrop");
        Assert.Equal("Background", backdrop.sortingLayerName);
        Assert.Equal(-100, backdrop.sortingOrder);
        // One second after rain starts, the cloud sits at its local origin and its y scale stays
        // between 1 and 1.05.
        Run("tap RainButton", "wait 1");
        var cloud = GameObject.Find("RainCloud").transform;
        Assert.Equal(Vector3.zero, cloud.localPosition);
        Assert.InRange(cloud.localScale.y, 1f, 1.05f);
        // Four seconds after the sun button, the cloud is at y = 200 with y scale 1.
        Run("tap SunButton", "wait 4");
        Assert.Equal(200f, cloud.localPosition.y, 3);
        Assert.Equal(1f, cloud.localScale.y, 3);
        Run("tap FlashButton", "wait 1.2");
        var flash = Find<Image>("FrashLight");
        // The flash is near full alpha 1.2 s after the tap, is turned to 5 degrees in z at 2 s and
        // is fully transparent at 3 s.
        Assert.InRange(flash.color.a, 0.9f, 1f);
        Run("wait 0.8");
        Assert.Equal(5f, flash.transform.eulerAngles.z, 1);
        Run("wait 1");
        Assert.Equal(0f, flash.color.a);
    }

    [Fact]
    public void CameraAspectKeepsTheViewAboveTheAdArea()
    {
        StartPlay();
        // 2:3 on a 640x1136 screen: 960 of 1136 pixels high, centred, no ad area here.
        Assert.Equal(88f / 1136f, Find<Camera>("MainCamera").rect.y, 4);
        Assert.Equal(960f / 1136f, Find<Camera>("MainCamera").rect.height, 4);
        // On Android at 320 dpi the view's bottom edge rises to 0.121 of the screen, up from
        // 88/1136.
        Application.platform = RuntimePlatform.Android;
        // Application.platform is shared by every test, so finally puts LinuxPlayer back even if
        // Start throws.
        try { Start("Play"); }
        finally { Application.platform = RuntimePlatform.LinuxPlayer; }
        Assert.Equal(0.121f, Find<Camera>("MainCamera").rect.y, 3);
        // 480 dpi takes the 480 bucket: a 150 px ad area.
        Application.platform = RuntimePlatform.Android;
        Screen.dpi = 480;
        try { Start("Play"); }
        finally { Application.platform = RuntimePlatform.LinuxPlayer; Screen.dpi = 320; }
        Assert.Equal(0.143f, Find<Camera>("MainCamera").rect.y, 3);
    }
}
