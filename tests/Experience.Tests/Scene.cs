using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds scenes on the stand-in engine as the scene loader would; each test starts on a cleared scene.</summary>
public abstract class Scene
{
    /// <summary>
    /// 64 frames per second, about 0.0156 s per frame.
    /// </summary>
    protected const float Dt = 1f / 64;

    protected Scene()
    {
        // Host is shared static state, which is why the assembly disables test parallelisation and
        // each test clears it first.
        Host.Clear();
    }

    /// <summary>Adds a component with its serialized fields (name, value pairs) set before its Awake.</summary>
    protected static T Add<T>(GameObject gameObject, params object[] fields) where T : Component
    {
        // While the object is inactive, Awake is held back until the fields below are set. The
        // object's previous state is restored, so an inactive object stays inactive.
        var wasActive = gameObject.activeSelf;
        gameObject.SetActive(false);
        var component = gameObject.AddComponent<T>();
        // Fields come in name/value pairs. The name must be a string, and an odd count throws.
        for (var i = 0; i < fields.Length; i += 2)
        {
            Host.SetField(component, (string)fields[i], fields[i + 1]);
        }
        gameObject.SetActive(wasActive);
        return component;
    }

    protected static T Add<T>(string name, params object[] fields) where T : Component
    {
        return Add<T>(new GameObject(name), fields);
    }

    protected static GameObject Child(GameObject parent, string name, Vector3 localPosition = new Vector3())
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.transform.localPosition = localPosition;
        return child;
    }

    /// <summary>The eye tracker: only this object has gaze, for one frame.</summary>
    protected static void Look(Component target)
    {
        foreach (var gazeAware in Object.FindObjectsOfType<GazeAwareComponent>())
        {
            // Matches on the game object, so any component of the target object will do.
            gazeAware.HasGaze = gazeAware.gameObject == target.gameObject;
        }
        Host.Frame(Dt);
    }

    /// <summary>The eye tracker: nothing has gaze, for one frame.</summary>
    protected static void LookAway()
    {
        // The new object has no gaze-aware component, so no object gets gaze. It stays in the
        // scene.
        Look(new GameObject("Away").transform);
    }

    /// <summary>A base node that reports gaze, at a position.</summary>
    protected static ReportGazeOnBaseNode Node(string name, float x = 0, float z = 0)
    {
        var node = new GameObject(name);
        node.transform.position = new Vector3(x, 0, z);
        return Add<ReportGazeOnBaseNode>(node);
    }

    protected static void Near(float expected, float actual, float tolerance = 0.02f)
    {
        Assert.InRange(actual, expected - tolerance, expected + tolerance);
    }

    protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.02f)
    {
        // Straight-line distance, so the tolerance covers all three axes together.
        Assert.True(Vector3.Distance(expected, actual) <= tolerance, "expected " + expected + ", was " + actual);
    }

    protected static void Near(Color expected, Color actual, float tolerance = 0.02f)
    {
        // Every channel, alpha included, must be within tolerance.
        Assert.True(System.Math.Abs(expected.r - actual.r) <= tolerance && System.Math.Abs(expected.g - actual.g) <= tolerance
            && System.Math.Abs(expected.b - actual.b) <= tolerance && System.Math.Abs(expected.a - actual.a) <= tolerance, "expected " + expected + ", was " + actual);
    }
}
