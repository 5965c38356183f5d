// The start: does the host's part on the stand-in engine. It builds the node scene from the project's scripts,
// plays the eye tracker at 60 frames a second and prints the scene once per simulated second.
using System;
using UnityEngine;

internal static class Program
{
    /// <summary>
    /// Each simulated second is this many calls to Host.Frame with a step of 1/60 s, so Main prints
    /// one line after every 60 frames.
    /// </summary>
    private const int FramesPerSecond = 60;

    private static void Main()
    {
        Host.Clear();
        new GameObject("Gaze").AddComponent<HandleReportedGaze>();
        var camera = new GameObject("Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<HandleMoveCamera>();
        // At z −20 the camera looks along +z toward the nodes, which sit at z 0.
        camera.transform.position = new Vector3(0, 0, -20);
        new GameObject("Setup").AddComponent<ApplicationSetup>();
        var node1 = BaseNode("Node1", 0);
        var node6 = BaseNode("Node6", 30);
        // ChildNode hands back the child node through its out parameter and returns the WinHello
        // object's Animator, whose OpenLock bool is printed each second.
        var lockAnimator = ChildNode(node1, out var childNode);

        // gazeTargets and seconds are parallel arrays and must have the same length: phase i holds
        // gaze on gazeTargets[i] for seconds[i] simulated seconds, 3+3+2+3+2 = 13 seconds and 13
        // printed lines in all, ending with gaze back on Node1.
        var gazeTargets = new[] { node1, childNode, lockAnimator.gameObject, node6, node1 };
        var seconds = new[] { 3, 3, 2, 3, 2 };
        var elapsedSeconds = 0;
        for (var phase = 0; phase < gazeTargets.Length; phase++)
        {
            // Gaze is set once per phase and held for all of its frames: only the target's
            // GazeAwareComponent gets true and every other one found gets false, while components
            // on inactive objects are not found and keep their last value.
            foreach (var gazeAware in UnityEngine.Object.FindObjectsOfType<GazeAwareComponent>())
            {
                gazeAware.HasGaze = gazeAware.gameObject == gazeTargets[phase];
            }
            for (var second = 0; second < seconds[phase]; second++)
            {
                for (var frame = 0; frame < FramesPerSecond; frame++)
                {
                    Host.Frame(1f / FramesPerSecond);
                }
                // ++elapsedSeconds numbers the lines from 1, one for each simulated second.
                Console.WriteLine("{0,2}s gaze on {1,-9} camera x {2,5:F2} | {3} | {4} | child node at {5} | OpenLock {6}",
                    ++elapsedSeconds, gazeTargets[phase].name, camera.transform.position.x, Describe(node1), Describe(node6),
                    childNode.transform.position, lockAnimator.GetBool("OpenLock"));
            }
        }

        // After the last phase Escape is pressed, and frames then run with no limit until
        // QuitCalled is true, so Main returns only once something in the scene has quit.
        Host.PressKey(KeyCode.Escape);
        while (!Host.QuitCalled)
        {
            Host.Frame(1f / FramesPerSecond);
        }
        Console.WriteLine("Escape pressed: ApplicationSetup quit the application.");
    }

    private static GameObject BaseNode(string name, float x)
    {
        var node = new GameObject(name);
        node.transform.position = new Vector3(x, 0, 0);
        node.AddComponent<ReportGazeOnBaseNode>();
        node.AddComponent<MeshRenderer>();
        node.AddComponent<HandleNodeColor>();
        node.AddComponent<HandleNodeScale>();
        // Z is set after AddComponent has returned, so it still has its default while
        // HandleNodePosition's Awake runs.
        node.AddComponent<HandleNodePosition>().Z = -5;
        return node;
    }

    private static string Describe(GameObject node)
    {
        // GetComponent<Renderer>() finds the MeshRenderer added in BaseNode; a node with no
        // Renderer would throw here.
        return string.Format("{0} scale {1:F2} colour {2}", node.name, node.transform.localScale.x, node.GetComponent<Renderer>().material.color);
    }

    /// <summary>A child node of the base node, with its runnables and the Windows Hello demo as its interaction.</summary>
    private static Animator ChildNode(GameObject baseNode, out GameObject childNode)
    {
        // The child node is a root object, not parented to baseNode; it is tied to the base node
        // only through _nodeController.
        childNode = new GameObject("ChildNode");
        childNode.transform.position = new Vector3(5, 5, 0);
        childNode.AddComponent<SpriteRenderer>();
        childNode.AddComponent<ReportGazeOnChildNode>();
        var sprite = childNode.AddComponent<HandleChildNodeSprite>();
        // Field names are passed as strings, so a renamed field in a script is not caught by the
        // compiler.
        Host.SetField(sprite, "_activatedSprite", new Sprite { name = "Activated" });
        var behavior = childNode.AddComponent<ChildNodeBehavior>();
        Host.SetField(behavior, "_nodeController", baseNode);
        Host.SetField(behavior, "_movementDuration", 1f);
        Host.SetField(behavior, "_showTextDelay", 0.5f);
        Host.SetField(behavior, "_nodeSprite", sprite);
        Host.SetField(behavior, "_nodeColor", childNode.AddComponent<HandleChildNodeColorBezier>());
        // Each label becomes a child object named after the field it fills, holding a TextMesh and
        // the HandleChildTextColorBezier that is passed for that field.
        foreach (var label in new[] { "_labelTextColor", "_actionLabelTextColor" })
        {
            var text = new GameObject(label);
            text.transform.parent = childNode.transform;
            text.AddComponent<TextMesh>();
            Host.SetField(behavior, label, text.AddComponent<HandleChildTextColorBezier>());
        }
        var sound = new GameObject("Sound");
        sound.AddComponent<AudioSource>();
        Host.SetField(behavior, "_audioSource", sound.AddComponent<HandlePlayingAudioSourceOnActivatingChild>());

        // WinHello has its own GazeAwareComponent, which lets phase 2 of Main give gaze to this
        // object rather than to the child node.
        var winHello = new GameObject("WinHello");
        winHello.AddComponent<GazeAwareComponent>();
        winHello.AddComponent<SpriteRenderer>();
        var lockAnimator = winHello.AddComponent<Animator>();
        var interaction = winHello.AddComponent<WinHelloInteraction>();
        Host.SetField(interaction, "_gazeLeaveDuration", 0.5f);
        Host.SetField(interaction, "_fadeDuration", 0.5f);
        Host.SetField(interaction, "_boxCollider", winHello.AddComponent<BoxCollider>());
        behavior.Interaction = interaction;
        return lockAnimator;
    }
}
