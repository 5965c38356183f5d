using System.Collections;
using UnityEngine;

/// <summary>
/// Base of the child node runnables that run as a coroutine of their caller and can be aborted.
/// </summary>
public abstract class AbortableRunnableBase : MonoBehaviour
{
    public abstract IEnumerator Run();

    public abstract void Stop();

    public abstract void Abort();
}
