using System.Collections.Generic;
using System.Linq;
using Tobii.EyeX.Framework;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class InteractionTests : Scene
{
    /// <summary>A demo object with a faded sprite, a gaze-aware component, an animator and a hidden box collider.</summary>
    private static GameObject Demo(string name, out SpriteRenderer sprite, out Animator animator, out BoxCollider collider)
    {
        var demo = new GameObject(name);
        sprite = demo.AddComponent<SpriteRenderer>();
        sprite.color = new Color(1, 1, 1, 0.2f);
        demo.AddComponent<GazeAwareComponent>();
        animator = demo.AddComponent<Animator>();
        collider = demo.AddComponent<BoxCollider>();
        collider.center = new Vector3(0, 0, 0.5f);
        return demo;
    }

    [Fact]
    public void PresenceDemoAnimatesTheSunAndDimsWhileTheUserIsAway()
    {
        var dim = new GameObject("Dim").AddComponent<SpriteRenderer>();
        dim.color = Color.clear;
        var dimmer = Add<PresenceDimScreen>(dim.gameObject, "_dimSpriteRenderer", dim);
        dimmer.enabled = false;
        var sun = Demo("Sun", out var sprite, out var animator, out var collider);
        var presence = Add<PresenceInteraction>(sun, "_gazeLeaveDuration", 0.5f, "_fadeDuration", 0.5f, "_boxCollider", collider,
            "_boxColliderZOnHide", 0.5f, "_dimScreenScript", dimmer);
        EyeXHost.GetInstance().IsUserPresent = false;
        Host.Run(0.5f);
        Near(0, dim.color.a);

        EyeXHost.GetInstance().IsUserPresent = true;
        presence.Run();
        Host.Run(0.6f);
        Near(-0.1f, collider.center.z);
        Near(1, sprite.color.a);
        Look(presence);
        Assert.True(animator.GetBool("Appear"));
        Assert.False(animator.GetBool("Away"));
        LookAway();
        Host.Run(0.6f);
        Assert.False(animator.GetBool("Appear"));
        Assert.True(animator.GetBool("Away"));

        EyeXHost.GetInstance().IsUserPresent = false;
        Host.Run(3f);
        Near(0.8f, dim.color.a);
        EyeXHost.GetInstance().IsUserPresent = true;
        Host.Run(3f);
        Near(0, dim.color.a);

        Look(presence);
        presence.Stop();
        Host.Run(0.6f);
        Near(0.5f, collider.center.z);
        Near(0.2f, sprite.color.a);
        Assert.True(animator.GetBool("Away"));
    }

    private static SpriteRenderer Sprite(string name, float alpha, float x = 0)
    {
        var sprite = new GameObject(name).AddComponent<SpriteRenderer>();
        sprite.color = new Color(1, 1, 1, alpha);
        sprite.transform.position = new Vector3(x, 0, 0);
        return sprite;
    }

    [Fact]
    public void NaturalTargetingShootsTheGazedAsteroid()
    {
        var crosshair = new GameObject("Crosshair");
        crosshair.AddComponent<RectTransform>();
        crosshair.SetActive(false);
        var canvas = new GameObject("Canvas").AddComponent<CanvasGroup>();
        canvas.alpha = 0.3f;
        var asteroids = new List<GameObject>();
        var colliders = new List<BoxCollider>();
        for (var i = 0; i < 2; i++)
        {
            asteroids.Add(new GameObject("Asteroid" + i));
            asteroids[i].AddComponent<RectTransform>().position = new Vector3(i * 5, 2, 0);
            asteroids[i].AddComponent<GazeAwareComponent>();
            colliders.Add(asteroids[i].AddComponent<BoxCollider>());
            asteroids[i].SetActive(false);
        }
        var audio = new GameObject("Targeting").AddComponent<AudioSource>();
        var targeting = Add<NaturalTargetingInteraction>(audio.gameObject, "_gazeLeaveDuration", 1f, "_crosshair", crosshair, "_canvas", canvas.gameObject,
            "_particles", new GameObject("Particles"), "_fadeDuration", 0.5f, "_asteroids", asteroids, "_boxColliders", colliders, "_boxColliderZOnHide", 0.5f);
        Host.Frame(Dt);

        targeting.Run();
        Host.Run(0.6f);
        Assert.True(asteroids.All(a => a.activeSelf));
        Assert.True(colliders.All(c => c.center.z == -0.2f));
        Near(1, canvas.alpha);
        for (var i = 0; i < 2; i++)
        {
            Look(asteroids[i].transform);
            Host.Run(0.1f);
            Assert.True(crosshair.activeSelf);
            Near(new Vector3(i * 5, 2, -0.01f), crosshair.transform.position, 0.001f);
            Host.PressKey(KeyCode.Space);
            Host.Frame(Dt);
            Assert.False(asteroids[i].activeSelf);
            Assert.False(crosshair.activeSelf);
        }
        Assert.True(audio.isPlaying);
        Assert.Equal(2, Object.FindObjectsOfType<Transform>().Count(t => t.name == "Particles(Clone)"));
        Host.Run(1.1f);
        Assert.DoesNotContain(Object.FindObjectsOfType<Transform>(), t => t.name == "Particles(Clone)");
        Assert.True(asteroids.All(a => a.activeSelf));

        Look(asteroids[0].transform);
        Host.Run(0.1f);
        targeting.Stop();
        Host.Run(0.6f);
        Assert.False(crosshair.activeSelf);
        Near(0.3f, canvas.alpha);
        Assert.True(colliders.All(c => c.center.z == 0.5f));
    }

    [Fact]
    public void NavigationFocusesTheGazedZoneAndHidesTheOthersOnSelect()
    {
        var navigation = Demo("Navigation", out _, out _, out var collider);
        var zones = new List<Animator>();
        for (var i = 0; i < 2; i++)
        {
            zones.Add(Demo("Zone" + i, out _, out _, out _).GetComponent<Animator>());
        }
        var demo = Add<NavigationInteraction>(navigation, "_navigationZones", zones.Select(z => z.GetComponent<GazeAwareComponent>()).ToList(),
            "_navigationZoneAnimators", zones, "_fadeDuration", 0.25f, "_boxCollider", collider, "_boxColliders", new List<BoxCollider>(), "_hideOthersOnSelect", true);
        Host.Frame(Dt);

        demo.Run();
        Look(zones[1]);
        Assert.True(zones[1].GetBool("HasFocus"));
        Assert.Equal(1, zones[1].GetComponent<SpriteRenderer>().sortingOrder);
        Look(zones[0]);
        Assert.True(zones[0].GetBool("HasFocus"));
        Assert.Equal(1, zones[0].GetComponent<SpriteRenderer>().sortingOrder);
        Assert.False(zones[1].GetBool("HasFocus"));
        Assert.Equal(0, zones[1].GetComponent<SpriteRenderer>().sortingOrder);

        Host.PressKey(KeyCode.Return);
        Host.Frame(Dt);
        Assert.True(zones[0].GetBool("PressEnter"));
        Host.Run(0.8f);
        Near(0, zones[1].GetComponent<SpriteRenderer>().color.a);
        Near(1, zones[0].GetComponent<SpriteRenderer>().color.a);
        Host.Run(2f);
        Near(1, zones[1].GetComponent<SpriteRenderer>().color.a);
    }

    [Fact]
    public void RetailTrayFadesItsGamesInOneAfterAnother()
    {
        var games = new[] { Sprite("Game0", 0.1f), Sprite("Game1", 0.1f), Sprite("Game2", 0.1f) };
        var tray = Add<RetailTrayInteraction>("Tray", "_gameSpriteRenderers", games);
        Host.Frame(Dt);

        tray.Run();
        Host.Run(1f);
        Near(0.1f, games[0].color.a);
        Host.Run(0.55f);
        Near(1, games[0].color.a);
        Near(0.1f, games[2].color.a);
        Host.Run(1.1f);
        Assert.All(games, g => Near(1, g.color.a));

        tray.Stop();
        Host.Run(1.1f);
        Assert.All(games, g => Near(0.1f, g.color.a));
    }

    [Fact]
    public void ScrollDemoScrollsOnceAndResetsOnStop()
    {
        var scrollbar = new GameObject("Scrollbar").AddComponent<Scrollbar>();
        scrollbar.value = 1;
        var scrollRect = new GameObject("Scroll").AddComponent<ScrollRect>();
        scrollRect.verticalScrollbar = scrollbar;
        var canvas = new GameObject("Canvas").AddComponent<CanvasGroup>();
        var second = new GameObject("Second").AddComponent<CanvasGroup>();
        Demo("Fingers", out var fingersSprite, out var animator, out _);
        var scroll = Add<ScrollInteraction>("ScrollDemo", "_fadeDuration", 0.5f, "_scrollComponent", scrollRect, "_scrollCanvas", canvas,
            "_secondScrollCanvas", second, "_fingersAnimator", animator);
        Host.Frame(Dt);

        scroll.Run();
        Host.Run(0.6f);
        Near(0.3f, canvas.alpha);
        Assert.True(animator.GetBool("Start"));
        Host.Run(2.8f);
        Assert.InRange(scrollbar.value, 0.81f, 0.99f);
        Assert.True(scrollbar.interactable);
        Host.Run(0.6f);
        Near(0.8f, scrollbar.value);
        Assert.False(scrollbar.interactable);

        scroll.Stop();
        Host.Run(0.6f);
        Assert.Equal(1, scrollbar.value);
        Assert.True(animator.GetBool("Reset"));
        Near(1, canvas.alpha);
        Near(0, second.alpha);
        Near(1, fingersSprite.color.a);
    }

    [Fact]
    public void ScrollViewScrollsWithTheWheelOnlyWhileGazed()
    {
        var view = Add<ScrollViewAtGaze>("View");
        var scrollRect = view.gameObject.AddComponent<ScrollRect>();
        scrollRect.verticalScrollbar = new GameObject("Scrollbar").AddComponent<Scrollbar>();
        scrollRect.verticalScrollbar.value = 0.5f;
        Host.Frame(Dt);

        view.Run();
        Host.SetAxis("Mouse ScrollWheel", 0.5f);
        Host.Frame(Dt);
        Near(0.5f, scrollRect.verticalScrollbar.value, 0.001f);
        Look(view);
        Near(0.6f, scrollRect.verticalScrollbar.value, 0.001f);
    }

    [Fact]
    public void SunEntersToItsLocalPositionAndExitsWhereItStarted()
    {
        var sun = Add<SunEnterExit>(Child(new GameObject("Sky"), "Sun", new Vector3(0, 5, 0)), "_inPosition", new Vector3(0, 1, 0));
        sun.transform.parent.position = new Vector3(10, 0, 0);
        Host.Frame(Dt);

        sun.Run();
        Host.Run(1.4f);
        Assert.True(sun.transform.localPosition.y > 1.01f);
        Host.Run(0.2f);
        Near(new Vector3(0, 1, 0), sun.transform.localPosition);
        sun.Stop();
        Host.Run(1.1f);
        Near(new Vector3(10, 5, 0), sun.transform.position);
    }

    [Fact]
    public void TrayFadesItsMenuInAndOut()
    {
        var arrow = Sprite("Arrow", 0.11f);
        var texts = new[] { new GameObject("Text0").AddComponent<TextMesh>(), new GameObject("Text1").AddComponent<TextMesh>() };
        var meshes = texts.Select(t => t.gameObject.AddComponent<MeshRenderer>()).ToArray();
        var icons = new[] { Sprite("Icon0", 0.11f) };
        var tray = Add<TrayInteraction>("Tray", "_arrowSpriteRenderer", arrow, "_menuItemRenderers", texts, "_menuItemIconRenderers", icons);
        Host.Frame(Dt);
        Assert.True(meshes.All(m => m.sortingOrder == 1));

        tray.Run();
        Host.Run(1.1f);
        Assert.All(new[] { arrow.color.a, texts[0].color.a, texts[1].color.a, icons[0].color.a }, a => Near(1, a));
        tray.Stop();
        Host.Run(1.1f);
        Assert.All(new[] { arrow.color.a, texts[0].color.a, texts[1].color.a, icons[0].color.a }, a => Near(0.11f, a));
    }

    [Fact]
    public void WindowsHelloOpensTheLockWhileGazed()
    {
        var demo = Demo("Hello", out _, out var animator, out var collider);
        var hello = Add<WinHelloInteraction>(demo, "_gazeLeaveDuration", 0.5f, "_fadeDuration", 0.25f, "_boxCollider", collider);
        Host.Frame(Dt);

        hello.Run();
        Host.Run(0.3f);
        Look(hello);
        Assert.True(animator.GetBool("OpenLock"));
        Assert.False(animator.GetBool("CloseLock"));
        LookAway();
        Host.Run(0.4f);
        Assert.True(animator.GetBool("OpenLock"));
        Host.Run(0.2f);
        Assert.False(animator.GetBool("OpenLock"));
        Assert.True(animator.GetBool("CloseLock"));
    }

    [Fact]
    public void ZoomScalesTheObjectAfterTheFingersAndUndoesItOnStop()
    {
        var canvas = new GameObject("Canvas").AddComponent<CanvasGroup>();
        canvas.alpha = 0;
        Demo("Fingers", out var fingersSprite, out var animator, out _);
        var zoomed = new GameObject("Zoomed");
        var zoom = Add<ZoomInteraction>("Zoom", "_fadeDuration", 0.5f, "_zoomCanvas", canvas, "_fingersAnimator", animator, "_zoomObject", zoomed);
        Host.Frame(Dt);

        zoom.Run();
        Host.Run(0.6f);
        Near(1, canvas.alpha);
        Assert.True(animator.GetBool("Start"));
        Host.Run(2.8f);
        Near(Vector3.one, zoomed.transform.localScale);
        Host.Run(1.2f);
        Near(Vector3.one * 2, zoomed.transform.localScale);

        zoom.Stop();
        Host.Run(1.1f);
        Near(0, canvas.alpha);
        Near(1, fingersSprite.color.a);
        Near(Vector3.one, zoomed.transform.localScale);
        Assert.True(animator.GetBool("Reset"));
    }

    [Fact]
    public void GazeResponsiveCharacterTurnsAndLooksAtTheCamera()
    {
        var character = Demo("Character", out _, out var animator, out var collider);
        var mesh = character.AddComponent<SkinnedMeshRenderer>();
        var light = new GameObject("Light").AddComponent<Light>();
        var responsiveness = Add<GazeResponsivenessInteraction>(character, "_boxCollider", collider, "_animator", animator, "_meshRenderer", mesh, "_light", light);
        var cameraTarget = new GameObject("CameraTarget");
        cameraTarget.transform.position = new Vector3(0, 0, -10);
        var away = new GameObject("Away");
        away.transform.position = new Vector3(10, 0, 0);
        var eye = Add<EyeLookAt>("Eye", "_lookAtTransformCamera", cameraTarget.transform, "_lookAtTransformAway", away.transform, "_animator", animator);
        Host.Frame(Dt);
        Near(0.75f, light.intensity);

        responsiveness.Run();
        Assert.True(animator.GetBool("TurnLeft"));
        Assert.False(animator.GetBool("TurnRight"));
        Near(1, light.intensity);
        Assert.Equal(new[] { 10f, 45f, 45f }, new[] { 35, 41, 42 }.Select(mesh.GetBlendShapeWeight));
        animator.CurrentStateName = "LeftTurn";
        Host.Frame(Dt);
        Near(Vector3.back, eye.transform.forward);

        responsiveness.Stop();
        Assert.True(animator.GetBool("TurnRight"));
        Assert.False(animator.GetBool("TurnLeft"));
        Near(0.75f, light.intensity);
        Assert.Equal(new[] { 0f, 0f, 0f }, new[] { 35, 41, 42 }.Select(mesh.GetBlendShapeWeight));
        animator.CurrentStateName = "RightTurn";
        Host.Frame(Dt);
        Near(new Vector3(1, 0, 0), eye.transform.forward);
    }

    [Fact]
    public void ImmersiveDemoBringsTheSunAndShowsTheSecondImageWhileGazed()
    {
        var sun = Add<SunEnterExit>(new GameObject("Sun"), "_inPosition", new Vector3(0, 1, 0));
        sun.transform.position = new Vector3(0, 5, 0);
        var second = Sprite("Second", 0.2f);
        var demo = Demo("Immersive", out var sprite, out _, out var collider);
        var immersive = Add<ImmersiveGraphicsAndSoundInteraction>(demo, "_secondImageRenderer", second, "_gazeLeaveDuration", 0.5f,
            "_fadeDuration", 0.5f, "_boxCollider", collider, "_boxColliderZOnHide", 0.5f, "_theSun", sun);
        Host.Frame(Dt);

        immersive.Run();
        Host.Run(0.6f);
        Near(1, sprite.color.a);
        Near(0.2f, second.color.a);
        Look(immersive);
        Host.Run(1.1f);
        Near(1, second.color.a);
        Near(new Vector3(0, 1, 0), sun.transform.position);
        LookAway();
        Host.Run(1.6f);
        Near(0, second.color.a);

        immersive.Stop();
        Host.Run(1.1f);
        Near(new Vector3(0, 5, 0), sun.transform.position);
        Near(0.2f, sprite.color.a);
        Near(0.2f, second.color.a);
        Near(0.5f, collider.center.z);
    }

    [Fact]
    public void InputBehaviourFadesTheSoundAndQuits()
    {
        var audio = new GameObject("Music").AddComponent<AudioSource>();
        var input = Add<InputBehavior>("Input");
        Host.Frame(Dt);

        input.Run();
        Host.PressKey(KeyCode.Space);
        Host.Run(0.25f);
        Assert.InRange(audio.volume, 0.5f, 0.99f);
        Assert.False(Host.QuitCalled);
        Host.Run(0.3f);
        Assert.True(audio.volume < 0.5f);
        Assert.True(Host.QuitCalled);
    }

    /// <summary>A pointer demo seen by a main camera 38 units away, with two targets 20 units left and right.</summary>
    private static GameObject PointerDemo(out object[] fields, out SpriteRenderer pointer, out LineRenderer trail, out List<SpriteRenderer> targets)
    {
        new GameObject("MainCamera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -38);
        var demo = new GameObject("Demo");
        pointer = Child(demo, "Pointer").AddComponent<SpriteRenderer>();
        pointer.color = new Color(1, 1, 1, 0.3f);
        trail = new GameObject("Trail").AddComponent<LineRenderer>();
        targets = new List<SpriteRenderer> { Sprite("Target0", 1, 20), Sprite("Target1", 1, -20) };
        var linear = AnimationCurve.Linear(0, 0, 1, 1);
        fields = new object[] { "_mousePointerSpriteRenderer", pointer, "_mousePointerWarpAnimationCurve", linear, "_pointerStartColorAnimationCurve", linear,
            "_pointerEndColorAnimationCurve", linear, "_fadeDuration", 0.25f, "_boxCollider", demo.AddComponent<BoxCollider>(), "_pointerTrail", trail, "_targets", targets };
        return demo;
    }

    private static void MoveMouseWithFixationAt(float x)
    {
        EyeXHost.GetInstance().GetFixationDataProvider(FixationDataMode.Sensitive).Last = new EyeXFixationPoint(Camera.main.WorldToScreenPoint(new Vector3(x, 0, 0)));
        Host.SetAxis("Mouse X", 1);
        Host.Frame(Dt);
        Host.SetAxis("Mouse X", 0);
    }

    [Fact]
    public void MousePointerWarpsToTheGazeAndLightsTheNextTarget()
    {
        var mouse = Add<MouseAndTouchpadInteraction>(PointerDemo(out var fields, out var pointer, out var trail, out var targets), fields);
        var fixations = EyeXHost.GetInstance().GetFixationDataProvider(FixationDataMode.Sensitive);
        Host.Frame(Dt);

        mouse.Run();
        Host.Run(0.3f);
        Assert.True(fixations.IsStarted);
        MoveMouseWithFixationAt(2);
        Near(new Vector3(1, 0, 0), pointer.transform.position);
        Host.Run(1f);
        Near(1, targets[0].color.a);
        Near(0, targets[1].color.a);

        MoveMouseWithFixationAt(20);
        Host.Run(0.3f);
        Near(new Vector3(20, 0, 0), pointer.transform.position);
        Near(new Vector3(0.5f, -0.5f, 0), trail.GetPosition(0));
        Near(new Vector3(19.5f, -0.5f, 0), trail.GetPosition(1));
        Host.Run(1.2f);
        Near(0, targets[0].color.a);
        Near(1, targets[1].color.a);

        mouse.Stop();
        Host.Run(0.3f);
        Assert.False(fixations.IsStarted);
        Near(Vector3.zero, pointer.transform.localPosition);
        Near(0.3f, pointer.color.a);
    }

    [Fact]
    public void MaverickPointerWarpsToTheLitTargetEveryTwoSeconds()
    {
        var maverick = Add<MaverickMouseAndTouchpadInteraction>(PointerDemo(out var fields, out var pointer, out _, out var targets), fields);
        Host.Frame(Dt);

        maverick.Run();
        Host.Run(1.9f);
        Near(Vector3.zero, pointer.transform.position);
        Near(1, targets[0].color.a);
        Host.Run(0.6f);
        Near(new Vector3(20, 0, 0), pointer.transform.position);
        Host.Run(1.2f);
        Near(0, targets[0].color.a);
        Near(1, targets[1].color.a);
        Host.Run(1.3f);
        Near(new Vector3(-20, 0, 0), pointer.transform.position);
    }

    [Fact]
    public void InfiniteScreenMovesTheBackgroundTowardTheGazedEdge()
    {
        var background = Sprite("Background", 0.2f);
        background.transform.localPosition = new Vector3(0, 0.166f, 0);
        var zones = Enumerable.Range(0, 4).Select(i => new GameObject("Zone" + i).AddComponent<GazeAwareComponent>()).ToArray();
        var screen = Add<InfiniteScreenInteraction>(Sprite("Screen", 0.2f).gameObject, "_gazeAwareLeft", zones[0], "_gazeAwareRight", zones[1], "_gazeAwareUp", zones[2],
            "_gazeAwareDown", zones[3], "_backgroundImageObject", background.gameObject, "_fadeDuration", 0.25f, "_boxColliders", new BoxCollider[0]);
        Host.Frame(Dt);

        screen.Run();
        Host.Run(0.3f);
        var expected = new[] { new Vector3(0.38f, 0.166f), new Vector3(-0.38f, 0.166f), new Vector3(-0.38f, -0.04f), new Vector3(-0.38f, 0.32f) };
        for (var i = 0; i < 4; i++)
        {
            Look(zones[i]);
            Host.Run(1.1f);
            LookAway();
            Host.Run(1.1f);
            Near(expected[i], background.transform.localPosition, 0.001f);
        }

        screen.Stop();
        Host.Run(1.1f);
        Near(new Vector3(0, 0.166f), background.transform.localPosition, 0.001f);
    }

    [Fact]
    public void MaverickNavigationFocusesOneZoneEachSecond()
    {
        var navigation = Demo("Navigation", out _, out _, out var collider);
        var zones = Enumerable.Range(0, 3).Select(i => Demo("Zone" + i, out _, out _, out _).GetComponent<Animator>()).ToList();
        var demo = Add<MaverickNavigationInteraction>(navigation, "_fadeDuration", 0.25f, "_boxCollider", collider, "_boxColliders", new List<BoxCollider>(),
            "_navigationZoneAnimators", zones);
        Host.Frame(Dt);

        demo.Run();
        Host.Run(0.9f);
        Assert.DoesNotContain(zones, z => z.GetBool("HasFocus"));
        var focused = new HashSet<Animator>();
        for (var second = 0; second < 8; second++)
        {
            Host.Run(1f);
            var zone = Assert.Single(zones, z => z.GetBool("HasFocus"));
            Assert.All(zones, z => Assert.Equal(z == zone ? 1 : 0, z.GetComponent<SpriteRenderer>().sortingOrder));
            focused.Add(zone);
        }
        Assert.True(focused.Count > 1);
    }

    [Fact]
    public void MenuItemsHighlightWhileGazedAndKeepTheirAlpha()
    {
        var text = new GameObject("Item").AddComponent<TextMesh>();
        Add<MenuItemHighlight>(text.gameObject, "_inactiveColor", Color.grey, "_activeColor", new Color(1, 0, 0));
        var icon = new GameObject("Icon").AddComponent<SpriteRenderer>();
        Add<MenuItemIconHighlight>(icon.gameObject, "_inactiveColor", Color.grey, "_activeColor", new Color(1, 0, 0));
        Host.Frame(Dt);
        Near(Color.grey, text.color);
        text.color = icon.color = new Color(0.5f, 0.5f, 0.5f, 0.4f);

        Look(text);
        Host.Run(2f);
        Near(new Color(1, 0, 0, 0.4f), text.color);
        Near(new Color(0.5f, 0.5f, 0.5f, 0.4f), icon.color);
        Look(icon);
        Host.Run(2f);
        Near(new Color(0.5f, 0.5f, 0.5f, 0.4f), text.color);
        Near(new Color(1, 0, 0, 0.4f), icon.color);
    }

    [Fact]
    public void InsetCameraFollowsTheObjectAndShowsOnlyWhenItIsLarge()
    {
        new GameObject("MainCamera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
        var followed = new GameObject("Followed");
        followed.AddComponent<MeshRenderer>();
        var placeholder = new GameObject("Placeholder").AddComponent<SpriteRenderer>();
        var inset = new GameObject("Inset").AddComponent<Camera>();
        inset.rect = new Rect(0, 0, 0.2f, 0.2f);
        Add<InsetCameraFollowObject>(inset.gameObject, "_followObject", followed, "_placeholder", placeholder);

        // (0, 2, 0) seen from 10 units away with a 60 degree field of view: viewport (0.5, 0.5 + 2 / (20 tan 30))
        Host.Frame(Dt);
        Near(new Vector3(0.4f, 0.5732f), inset.rect.position, 0.001f);
        Near(new Vector3(0.2f, 0.2f), inset.rect.size, 0.001f);
        Assert.False(inset.enabled);
        Assert.True(placeholder.enabled);

        followed.transform.localScale = Vector3.one * 3;
        Host.Frame(Dt);
        Near(new Vector3(0.2f, 0.3732f), inset.rect.position, 0.001f);
        Near(new Vector3(0.6f, 0.6f), inset.rect.size, 0.001f);
        Assert.True(inset.enabled);
        Assert.False(placeholder.enabled);
    }

    /// <summary>A curve whose anchors stand at (0, 0, 0), (5, 5, 0) and (10, 0, 0).</summary>
    private static BezierCurve Curve(out GameObject[] anchors)
    {
        var curve = new GameObject("Curve").AddComponent<BezierCurve>();
        anchors = Enumerable.Range(0, 3).Select(i => Child(curve.gameObject, "Anchor" + i, new Vector3(i * 5, i == 1 ? 5 : 0, 0))).ToArray();
        foreach (var anchor in anchors)
        {
            anchor.AddComponent<BezierPoint>();
        }
        return curve;
    }

    [Fact]
    public void CurveFollowsItsNodesAndCarriesTheLineAndSegments()
    {
        var curve = Curve(out var anchors);
        var node1 = new GameObject("Node1");
        node1.transform.position = new Vector3(0, 0, -0.1f);
        var node2 = new GameObject("Node2");
        node2.transform.position = new Vector3(20, 0, -0.1f);
        Add<HandleFollowingNodesForBezier>(curve.gameObject, "_node1", node1, "_node2", node2, "_updatesPerSecond", 10);
        var line = curve.gameObject.AddComponent<LineRenderer>();
        Add<DrawLineWithBezier>(curve.gameObject, "_numberOfSegments", 4);
        var drawer = Add<DrawGameObjectsWithBezier>(curve.gameObject, "_numberOfSegments", 4, "_objectSegment", Sprite("Segment", 1).gameObject, "_endPercent", 1f);
        Host.Run(0.2f);

        Near(Vector3.zero, anchors[0].transform.position);
        Near(new Vector3(20, 0, 0), anchors[2].transform.position);
        Assert.Equal(5, line.positionCount);
        Near(Vector3.zero, line.GetPosition(0));
        Near(new Vector3(7.5f, 2.5f, 0), line.GetPosition(2));
        Near(new Vector3(20, 0, 0), line.GetPosition(4));
        var segments = curve.GetComponentsInChildren<SpriteRenderer>();
        Assert.Equal(5, segments.Length);
        Near(new Vector3(7.5f, 2.5f, 0), segments[2].transform.position);

        drawer.DoFlash = true;
        Host.Run(0.5f);
        Assert.Contains(segments, s => s.color.r < 0.9f);
        drawer.DoFlash = false;
        Assert.All(segments, s => Near(Color.white, s.color));
    }

    [Fact]
    public void SeekAttentionFlashesUntilGazedThenHandsOn()
    {
        var drawer = Add<DrawGameObjectsWithBezier>(Curve(out _).gameObject, "_numberOfSegments", 2, "_objectSegment", Sprite("Segment", 1).gameObject, "_endPercent", 1f);
        var next = Add<SeekAttention>("NextSeeker");
        next.enabled = false;
        var seeker = Add<SeekAttention>("Seeker", "_attentionSpanTimer", 1f, "_bezierScript", drawer, "_nextAttentionSeeker", next);

        Host.Run(0.9f);
        Assert.False(drawer.DoFlash);
        Host.Run(0.2f);
        Assert.True(drawer.DoFlash);
        Look(seeker);
        Assert.False(drawer.DoFlash);
        Assert.False(seeker.enabled);
        Assert.True(next.enabled);
    }
}
