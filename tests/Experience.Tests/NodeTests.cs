/*
 * Tests the gaze-driven node components. Each test attaches handlers to nodes, points the gaze at
 * a node with Look, advances time with Host.Run or Host.Frame, and then checks scale, position,
 * colour, sprite, audio or alpha with Near and Assert. xUnit builds a new instance for every test,
 * so each test starts with the constructor's gaze handler and two fresh nodes. Moving the gaze
 * from _node1 to _node2 and back is how every test switches focus. Most tests end with
 * LookAfterDestroying to show that destroyed handlers leave their last values unchanged.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class NodeTests : Scene
{
    /// <summary>
    /// Focus target in every test; its position is treated as the origin by the assertions below.
    /// </summary>
    private readonly ReportGazeOnBaseNode _node1;
    /// <summary>
    /// The assertions below treat the number given to Node as the x position, so this node sits at
    /// x 20; looking at it takes focus away from _node1.
    /// </summary>
    private readonly ReportGazeOnBaseNode _node2;

    public NodeTests()
    {
        // Default gaze handler; GazeIsIgnoredUntilTheTransitionScreenHasFadedOut finds this one,
        // destroys it and swaps in a configured copy.
        Add<HandleReportedGaze>("Gaze");
        _node1 = Node("Node1");
        _node2 = Node("Node2", 20);
    }

    /// <summary>Destroys the parts, then the eye tracker looks at the node for a while: destroyed parts no longer react to gaze.</summary>
    private static void LookAfterDestroying(Component target, params Component[] parts)
    {
        foreach (var part in parts)
        {
            Object.Destroy(part);
        }
        // Unity's Object.Destroy only takes effect at the end of the frame, so one frame must pass
        // before the gaze moves, or the parts would still react.
        Host.Frame(Dt);
        Look(target);
        // 1.1 seconds is longer than the one-second animations in these tests, so any reaction
        // would be finished and visible.
        Host.Run(1.1f);
    }

    [Fact]
    public void GazeIsIgnoredUntilTheTransitionScreenHasFadedOut()
    {
        // Unity's Object.Destroy takes effect at the end of the frame, so the frame below removes
        // the default handler before its replacement is added; without this, two handlers would
        // report the gaze.
        Object.Destroy(Object.FindObjectsOfType<HandleReportedGaze>()[0].gameObject);
        Host.Frame(Dt);
        // With __ignoreTransition set to false, the gaze handler waits on the transition screen
        // instead of skipping it.
        Add<HandleReportedGaze>("Gaze", "__ignoreTransition", false);
        var screen = new GameObject("Transition").AddComponent<CanvasGroup>();
        Add<TransitionScreenBehavior>(screen.gameObject, "_fadeDuration", 1f);
        var scale = _node1.gameObject.AddComponent<HandleNodeScale>();

        // At 0.5 seconds the one-second fade is still running, so focusing _node1 leaves its scale
        // at one.
        Look(_node1);
        Host.Run(0.5f);
        Near(Vector3.one, scale.transform.localScale);
        // Another 0.6 seconds brings the total to 1.1, past the fade duration, so alpha reaches 0.
        Look(_node2);
        Host.Run(0.6f);
        Near(0, screen.alpha);

        // Once the screen has faded, the same gaze scales the node to 2.
        Look(_node1);
        Host.Run(1.1f);
        Near(Vector3.one * 2, scale.transform.localScale);
    }

    [Fact]
    public void NodeColourFollowsTheFocus()
    {
        // The node's own colour, the ring and the label all turn cyan on focus and back to white
        // when focus leaves.
        var color = _node1.gameObject.AddComponent<MeshRenderer>().material;
        var nodeColor = _node1.gameObject.AddComponent<HandleNodeColor>();
        var bezier = Add<HandleNodeColorBezier>(new GameObject("Ring"), "_nodeController", _node1.gameObject);
        var bezierColor = bezier.gameObject.AddComponent<MeshRenderer>().material;
        var text = Add<HandleTextColorBezier>(new GameObject("Label"), "_nodeController", _node1.gameObject);
        var textMesh = text.gameObject.AddComponent<TextMesh>();

        Look(_node1);
        Host.Run(1.1f);
        Near(Color.cyan, color.color);
        Near(Color.cyan, bezierColor.color);
        Near(Color.cyan, textMesh.color);

        Look(_node2);
        Host.Run(1.1f);
        Near(Color.white, color.color);
        Near(Color.white, bezierColor.color);
        Near(Color.white, textMesh.color);

        // After the three colour handlers are destroyed, focusing _node1 again leaves all three
        // colours white.
        LookAfterDestroying(_node1, nodeColor, bezier, text);
        Near(Color.white, color.color);
        Near(Color.white, bezierColor.color);
        Near(Color.white, textMesh.color);
    }

    [Fact]
    public void NodeScaleDoublesOnFocus()
    {
        // Starting at 3 shows the handler doubles the current scale: 3 becomes 6, while the ring
        // goes from 1 to 2.
        _node1.transform.localScale = Vector3.one * 3;
        var scale = _node1.gameObject.AddComponent<HandleNodeScale>();
        var bezier = Add<HandleNodeScaleBezier>(new GameObject("Ring"), "_nodeController", _node1.gameObject);

        Look(_node1);
        Host.Run(1.1f);
        Near(Vector3.one * 6, _node1.transform.localScale);
        Near(Vector3.one * 2, bezier.transform.localScale);

        Look(_node2);
        Host.Run(1.1f);
        Near(Vector3.one * 3, _node1.transform.localScale);
        Near(Vector3.one, bezier.transform.localScale);

        LookAfterDestroying(_node1, scale, bezier);
        Near(Vector3.one * 3, _node1.transform.localScale);
        Near(Vector3.one, bezier.transform.localScale);
    }

    [Fact]
    public void FocusedNodeComesForwardAndPushesTheOthersAway()
    {
        // _node1 moves to z -5 when focused. The others are pushed outward along x by 1 times
        // their DistanceMultiplier: Node2 goes from 20 to 23 with multiplier 3, and Node3 goes
        // from 5 to 6 with the default multiplier.
        var position = Add<HandleNodePosition>(_node1.gameObject, "Z", -5f);
        Add<HandleNodePosition>(_node2.gameObject, "DistanceMultiplier", 3f);
        var near = Add<HandleNodePosition>(Node("Node3", 5).gameObject);

        Look(_node1);
        Host.Run(1.1f);
        Near(new Vector3(0, 0, -5), _node1.transform.position);
        Near(new Vector3(23, 0, 0), _node2.transform.position);
        Near(new Vector3(6, 0, 0), near.transform.position);

        // With its position handler destroyed, _node1 stays at z -5 even while _node2 has the
        // focus.
        LookAfterDestroying(_node2, position);
        Near(new Vector3(0, 0, -5), _node1.transform.position);
    }

    [Fact]
    public void CameraMovesToNode6AndBack()
    {
        var camera = Add<HandleMoveCamera>("Camera");
        // The camera keeps y 1 and z -10 throughout, and only its x follows the focused node.
        camera.transform.position = new Vector3(0, 1, -10);
        var node6 = Node("Node6", 30);
        var node7 = Node("Node7", 40);
        var bezier = Add<HandleMoveCameraBezier>("BezierCamera", "_startNodeTransform", _node2.transform);
        // One frame runs before the first gaze, so the newly added components have had a frame to
        // start up.
        Host.Frame(Dt);

        Look(node6);
        Host.Run(1.1f);
        Near(new Vector3(30, 1, -10), camera.transform.position);
        Near(30, bezier.transform.position.x);
        // Focusing Node7 moves the bezier to x 40, but the camera stays at Node6's x 30.
        Look(node7);
        Host.Run(1.1f);
        Near(new Vector3(30, 1, -10), camera.transform.position);
        Near(40, bezier.transform.position.x);
        // Focusing the start node brings the camera back to x 0 and the bezier to Node2's x 20.
        Look(_node2);
        Host.Run(1.1f);
        Near(new Vector3(0, 1, -10), camera.transform.position);
        Near(20, bezier.transform.position.x);

        LookAfterDestroying(node6, camera, bezier);
        Near(new Vector3(0, 1, -10), camera.transform.position);
        Near(20, bezier.transform.position.x);
    }

    /// <summary>
    /// Builds alternating field-name and value pairs for Add: both durations are 0.5, followed by
    /// five new parts, each given scale (2,1,1). The parts are appended to the caller's list in
    /// name order, so index 0 is ImageObj1 and index 4 is Text3.
    /// </summary>
    private static object[] DescriptionParts(List<GameObject> parts)
    {
        var fields = new List<object> { "ScaleDownDuration", 0.5f, "ScaleUpDuration", 0.5f };
        foreach (var name in new[] { "ImageObj1", "ImageObj2", "Text1", "Text2", "Text3" })
        {
            parts.Add(new GameObject(name));
            parts[parts.Count - 1].transform.localScale = new Vector3(2, 1, 1);
            fields.AddRange(new object[] { name, parts[parts.Count - 1] });
        }
        return fields.ToArray();
    }

    [Fact]
    public void AnimatedDescriptionShowsItsPartsInTurnAndHidesThem()
    {
        var parts = new List<GameObject>();
        // The node-bound description reacts to gaze, while the bezier variant is driven by calling
        // HandleFocused and HandleNotFocused directly; each loop pass checks one of the two part
        // sets.
        var description = Add<HandleShowingAnimatedDescription>(Child(_node1.gameObject, "Description"), DescriptionParts(parts));
        var bezierParts = new List<GameObject>();
        var bezier = Add<HandleShowingAnimatedDescriptionBezier>("Bezier", DescriptionParts(bezierParts));

        foreach (var set in new[] { parts, bezierParts })
        {
            Host.Frame(Dt);
            Look(_node1);
            bezier.HandleFocused();
            Host.Run(1.1f);
            // At 1.1 seconds the first part is shown and the fourth is not yet shown. By 2.6
            // seconds the fifth is shown. By 3.7 seconds the first has been hidden again and the
            // second is shown.
            Near(new Vector3(2, 1, 1), set[0].transform.localScale);
            Near(Vector3.zero, set[3].transform.localScale);
            Host.Run(1.5f);
            Near(new Vector3(2, 1, 1), set[4].transform.localScale);
            Host.Run(1.1f);
            Near(Vector3.zero, set[0].transform.localScale);
            Near(new Vector3(2, 1, 1), set[1].transform.localScale);

            Look(_node2);
            bezier.HandleNotFocused();
            // Three seconds after focus is lost, every part in the set is back to scale zero.
            Host.Run(3f);
            set.ForEach(p => Near(Vector3.zero, p.transform.localScale));
        }

        LookAfterDestroying(_node1, description);
        Near(Vector3.zero, parts[0].transform.localScale);
    }

    [Fact]
    public void CirclesShowAndTurnWhileTheirNodeIsFocused()
    {
        var start = new Sprite();
        var activated = new Sprite();
        var inner = new GameObject("Inner");
        var renderer = inner.AddComponent<SpriteRenderer>();
        renderer.sprite = start;
        // The inner circle swaps to the activated sprite and turns to z -10 while focused. The
        // outer circle is activated and turns to z +10. Angles are checked within 0.2.
        var innerCircle = Add<HandleNodeInnerCircle>(inner, "_nodeController", _node1.gameObject, "_activatedSprite", activated, "_circle", inner, "_spriteRenderer", renderer);
        var outer = new GameObject("Outer");
        outer.SetActive(false);
        var outerCircle = Add<HandleNodeOuterCircle>("OuterController", "_nodeController", _node1.gameObject, "_circle", outer);

        Look(_node1);
        Host.Run(1f);
        Assert.Same(activated, renderer.sprite);
        Near(new Vector3(0, 0, -10), inner.transform.eulerAngles, 0.2f);
        Assert.True(outer.activeSelf);
        Near(new Vector3(0, 0, 10), outer.transform.eulerAngles, 0.2f);

        // Losing focus restores the start sprite and hides the outer circle, but both angles stay
        // where they stopped.
        Look(_node2);
        Host.Run(1f);
        Assert.Same(start, renderer.sprite);
        Near(new Vector3(0, 0, -10), inner.transform.eulerAngles, 0.2f);
        Assert.False(outer.activeSelf);
        Near(new Vector3(0, 0, 10), outer.transform.eulerAngles, 0.2f);

        LookAfterDestroying(_node1, innerCircle, outerCircle);
        Assert.Same(start, renderer.sprite);
        Assert.False(outer.activeSelf);
    }

    [Fact]
    public void SoundPlaysWhenItsNodeGainsFocus()
    {
        var audio = new GameObject("Sound").AddComponent<AudioSource>();
        Add<HandlePlayingAudioSourceOnActivation>(audio.gameObject, "_nodeController", _node1.gameObject);
        var destroyed = new GameObject("Destroyed").AddComponent<AudioSource>();
        // This handler is destroyed straight after being added, and its source must stay silent
        // when Node1 gains focus.
        Object.Destroy(Add<HandlePlayingAudioSourceOnActivation>(destroyed.gameObject, "_nodeController", _node1.gameObject));

        // Playback is checked right after each Look with no time advanced, and focusing Node2 does
        // not start the source.
        Look(_node2);
        Assert.False(audio.isPlaying);
        Look(_node1);
        Assert.True(audio.isPlaying);
        Assert.False(destroyed.isPlaying);
    }

    [Fact]
    public void LineFollowsTheMovingNodes()
    {
        Add<HandleNodePosition>(_node1.gameObject, "Z", -5f);
        Add<HandleNodePosition>(_node2.gameObject);
        var line = Add<DrawLineBetweenNodes>("Line", "Node1", _node1.gameObject, "Node2", _node2.gameObject);
        var renderer = line.GetComponent<LineRenderer>();

        Look(_node1);
        Host.Run(0.5f);
        // Halfway through the move, Node1 is between z -4 and -1, and the line's endpoints already
        // match the nodes' current positions.
        Assert.InRange(_node1.transform.position.z, -4f, -1f);
        Near(_node1.transform.position, renderer.GetPosition(0));
        Near(_node2.transform.position, renderer.GetPosition(1));
        Host.Run(0.6f);
        Near(new Vector3(0, 0, -5), renderer.GetPosition(0));
        // After the move finishes, the endpoints sit at Node1's z -5 and at Node2 pushed from x 20
        // to 21.
        Near(new Vector3(21, 0, 0), renderer.GetPosition(1));

        LookAfterDestroying(_node2, line);
        Near(new Vector3(0, 0, -5), renderer.GetPosition(0));
    }

    /// <summary>
    /// Builds a child node at (5,5,0) with a sprite, a colour runnable, three texts (headline,
    /// label, action label), audio and a sun whose in-position is (0,3,0). All of these are wired
    /// into a ChildNodeBehavior that Node1 controls. A non-null abortable takes the colour
    /// runnable's place. The separate OtherChild gives the gaze somewhere to go when looking away.
    /// </summary>
    private (GameObject child, GameObject other, SpriteRenderer renderer, TextMesh[] texts, AudioSource audio, SunEnterExit sun) ChildNode(AbortableRunnableBase abortable)
    {
        var child = new GameObject("Child");
        child.transform.position = new Vector3(5, 5, 0);
        var renderer = child.AddComponent<SpriteRenderer>();
        var color = abortable ?? child.AddComponent<HandleChildNodeColorBezier>();
        var texts = new TextMesh[3];
        var textColors = new HandleChildTextColorBezier[3];
        for (var i = 0; i < 3; i++)
        {
            texts[i] = Child(child, "Text" + i).AddComponent<TextMesh>();
            textColors[i] = texts[i].gameObject.AddComponent<HandleChildTextColorBezier>();
        }
        var audio = Child(child, "Sound").AddComponent<AudioSource>();
        var sun = Add<SunEnterExit>(Child(child, "Sun"), "_inPosition", new Vector3(0, 3, 0));
        Add<ReportGazeOnChildNode>(child);
        Add<ChildNodeBehavior>(child, "_nodeController", _node1.gameObject, "_movementDuration", 0.5f, "_showTextDelay", 0.5f,
            "_nodeColor", color, "_nodeSprite", Add<HandleChildNodeSprite>(child, "_activatedSprite", new Sprite()),
            "_headlineTextColor", textColors[0], "_labelTextColor", textColors[1], "_actionLabelTextColor", textColors[2],
            "_interaction", sun, "_audioSource", audio.gameObject.AddComponent<HandlePlayingAudioSourceOnActivatingChild>());
        var other = Add<ReportGazeOnChildNode>("OtherChild").gameObject;
        // After this frame, callers see the child collapsed to zero at scale 0.01.
        Host.Frame(Dt);
        return (child, other, renderer, texts, audio, sun);
    }

    [Fact]
    public void ChildNodeFliesOutAndRunsItsPartsWhileLookedAt()
    {
        var (child, other, renderer, texts, audio, sun) = ChildNode(null);
        Near(Vector3.zero, child.transform.position);
        Near(Vector3.one * 0.01f, child.transform.localScale);

        Look(_node1);
        // 0.6 seconds is past the 0.5-second movement, so the child has flown out to (5,5,0) at
        // full scale.
        Host.Run(0.6f);
        Near(new Vector3(5, 5, 0), child.transform.position);
        Near(Vector3.one, child.transform.localScale);

        Look(child.transform);
        Host.Run(0.3f);
        Assert.NotNull(renderer.sprite);
        Assert.True(audio.isPlaying);
        Assert.True(sun.transform.localPosition.y > 0);
        // At 0.3 seconds the label is still white because of the 0.5-second text delay. By 0.9
        // seconds its red channel differs from 1, while the action label is still white.
        Near(Color.white, texts[1].color);
        Host.Run(0.6f);
        Assert.NotEqual(Color.white.b, texts[1].color.r);
        Near(Color.white, texts[2].color);
        Host.Run(1.6f);
        Near(Color.cyan, renderer.material.color);
        Near(Color.cyan, texts[0].color);
        Near(Color.cyan, texts[2].color);

        // Looking at the other child clears the sprite, whitens the node and the action label, and
        // returns the sun to its start.
        Look(other.transform);
        Host.Run(1.6f);
        Assert.Null(renderer.sprite);
        Near(Color.white, renderer.material.color);
        Near(Color.white, texts[2].color);
        Near(Vector3.zero, sun.transform.localPosition);

        Look(child.transform);
        Host.Run(0.5f);
        // Focusing Node2 while the child is looked at pulls the child back to zero and scale 0.01.
        Look(_node2);
        Host.Run(1.1f);
        Assert.Null(renderer.sprite);
        Near(Color.white, renderer.material.color);
        Near(Vector3.zero, child.transform.position);
        Near(Vector3.one * 0.01f, child.transform.localScale);
    }

    [Fact]
    public void CenteringRunnableMovesToTheControllerAndBack()
    {
        var centering = Add<HandleChildNodeCenteringPosition>("Panel", "_nodeController", _node1.gameObject, "_movementDuration", 0.5f);
        // The panel moves in x to the controller's 0 and keeps its y of 2 while the child is
        // looked at; looking away returns it to x 8.
        centering.transform.position = new Vector3(8, 2, 0);
        var (child, other, _, _, _, _) = ChildNode(centering);

        Look(_node1);
        Host.Run(0.6f);
        Look(child.transform);
        Host.Run(0.6f);
        Near(new Vector3(0, 2, 0), centering.transform.position);
        Look(other.transform);
        Host.Run(0.6f);
        Near(new Vector3(8, 2, 0), centering.transform.position);
    }

    [Fact]
    public void GetStartedNodeShowsAndRunsItsContentWhileFocused()
    {
        var canvas = new GameObject("Canvas").AddComponent<CanvasGroup>();
        canvas.alpha = 0;
        var circle = Add<GetStartedCircle>("Circle", "_duration", 1f, "_pauseDuration", 1f);
        circle.gameObject.AddComponent<Image>();
        // Focus fades the canvas from 0 to 1 and scales the circle to 1.3; losing focus returns
        // alpha to 0 and the scale to 1.
        var getStarted = Add<GetStartedNodeBehavior>(_node1.gameObject, "_canvasGroup", canvas, "_runnableNodeItems", new List<RunnableBase> { circle });

        Look(_node1);
        Host.Run(1.1f);
        Near(1, canvas.alpha);
        Near(Vector3.one * 1.3f, circle.transform.localScale);

        Look(_node2);
        Host.Run(1.1f);
        Near(0, canvas.alpha);
        Near(Vector3.one, circle.transform.localScale);

        LookAfterDestroying(_node1, getStarted);
        Near(0, canvas.alpha);
    }
}
