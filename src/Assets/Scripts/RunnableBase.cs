using UnityEngine;

/// <summary>
/// Base of the parts that a node starts and ends: the runnables of child nodes and the interaction demos.
/// </summary>
public abstract class RunnableBase : MonoBehaviour
{
    public abstract void Run();

    public abstract void Stop();
}
