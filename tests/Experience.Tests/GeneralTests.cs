using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GeneralTests : Scene
{
    [Fact]
    public void ApplicationSetupHidesTheCursorAndQuitsOnEscape()
    {
        Add<ApplicationSetup>("Setup");
        Host.Frame(Dt);
        Assert.False(Cursor.visible);
        Assert.False(Host.QuitCalled);

        Host.PressKey(KeyCode.Escape);
        Host.Frame(Dt);
        Assert.True(Host.QuitCalled);
    }

    [Fact]
    public void PlayerPrefsAreClearedWhenTheObjectIsDestroyed()
    {
        var setup = new GameObject("Setup");
        Add<ClearRegistryFromPlayerPrefs>(setup);
        PlayerPrefs.SetString("Visited", "yes");
        Host.Frame(Dt);
        Assert.True(PlayerPrefs.HasKey("Visited"));

        Object.Destroy(setup);
        Host.Frame(Dt);
        Assert.False(PlayerPrefs.HasKey("Visited"));
    }

    [Fact]
    public void ExponentialSmoothingFilterFollowsItsFormula()
    {
        var filter = new ExponentialSmoothingFilter(0.25f);
        filter.Restart(new Vector2(4, 4));
        filter.AddUnfilteredGazePoint(1, new Vector2(8, 0));
        Near(new Vector3(4, 4), filter.Current);
        filter.AddUnfilteredGazePoint(2, new Vector2(0, 8));

        // 0.25 * (8, 0) + 0.75 * (4, 4)
        Near(new Vector3(5, 3), filter.Current);
        Assert.Equal(2, filter.LastUpdated);
    }

    [Fact]
    public void GetStartedCirclePulsesWhileRunAndResetsOnStop()
    {
        var circle = Add<GetStartedCircle>("Circle", "_duration", 1f, "_pauseDuration", 0.5f);
        var image = circle.gameObject.AddComponent<Image>();
        circle.transform.localScale = new Vector3(2, 2, 2);
        Host.Frame(Dt);

        circle.Run();
        Host.Run(0.5f);
        Assert.InRange(circle.transform.localScale.x, 2.1f, 2.5f);
        Host.Run(0.5f);
        Near(2.6f, circle.transform.localScale.x);
        Near(0.1f, image.color.a);
        Host.Run(1.5f);
        Near(2f, circle.transform.localScale.x);
        Near(1f, image.color.a);

        Host.Run(1f);
        circle.Stop();
        Near(1f, image.color.a);
        Host.Run(3f);
        Near(2f, circle.transform.localScale.x);
        Near(1f, image.color.a);
    }

    [Fact]
    public void DetectionOnAnotherMonitorOnlyAdaptsTheFontsBelow1080()
    {
        foreach (var height in new[] { 900, 1080 })
        {
            Host.Clear();
            Screen.SetResolution(height * 16 / 9, height, true);
            QualitySettings.SetQualityLevel(3, true);
            EyeXHost.GetInstance().ScreenBounds = new Rect(height * 16 / 9, 0, 1920, 1080);
            var done = 0;
            Add<MonitorSelector>("Monitor");
            Add<AutoDetectScreenResolutionAndQuality>("Detector");
            Add<AdaptFontSize>("Fonts");
            var sized = Add<TextMesh>("Sized", "fontSize", 40);
            var fromFont = Add<TextMesh>("FromFont", "font", new Font { fontSize = 30 });
            AutoDetectScreenResolutionAndQuality.OnDetectionIsDone += (sender, e) => done++;

            Host.Run(0.5f);
            Assert.Equal(1, done);
            Assert.Equal(height, Screen.height);
            Assert.Equal(3, QualitySettings.GetQualityLevel());
            Assert.Equal(height < 1080 ? 20 : 40, sized.fontSize);
            Assert.Equal(height < 1080 ? 15 : 0, fromFont.fontSize);
            Assert.Equal(height < 1080 ? 2f : 1f, fromFont.characterSize);
        }
    }

    [Fact]
    public void DetectionStepsDownWhileFramesAreSlow()
    {
        foreach (var frameTime in new[] { 0.025f, 0.01f })
        {
            Host.Clear();
            QualitySettings.SetQualityLevel(5, true);
            EyeXHost.GetInstance().ScreenBounds = new Rect(0, 0, 1920, 1080);
            var done = 0;
            Add<MonitorSelector>("Monitor");
            Add<AutoDetectScreenResolutionAndQuality>("Detector");
            AutoDetectScreenResolutionAndQuality.OnDetectionIsDone += (sender, e) => done++;

            Host.Run(frameTime * 15, frameTime);
            Assert.Equal(frameTime > 0.02f ? 0 : 1, done);
            Assert.Equal(frameTime > 0.02f ? 1280 : 1920, Screen.currentResolution.width);
            Assert.Equal(frameTime > 0.02f ? 720 : 1080, Screen.height);
            Host.Run(frameTime * 15, frameTime);
            Assert.Equal(1, done);
        }
    }

    [Fact]
    public void DetectionStartsFromTheStepOfTheCurrentResolutionAndQuality()
    {
        // Above the highest step it starts past it; at a step with another quality level, one step lower.
        foreach (var (height, quality, steppedHeight) in new[] { (1440, 5, 1200), (1080, 3, 1080) })
        {
            Host.Clear();
            Screen.SetResolution(height * 16 / 9, height, true);
            QualitySettings.SetQualityLevel(quality, true);
            EyeXHost.GetInstance().ScreenBounds = new Rect(0, 0, height * 16 / 9, height);
            var done = 0;
            Add<MonitorSelector>("Monitor");
            Add<AutoDetectScreenResolutionAndQuality>("Detector");
            AutoDetectScreenResolutionAndQuality.OnDetectionIsDone += (sender, e) => done++;

            Host.Run(0.025f * 15, 0.025f);
            Assert.Equal(steppedHeight, Screen.height);
            Assert.Equal(height == steppedHeight ? 1 : 0, done);
        }
    }
}
