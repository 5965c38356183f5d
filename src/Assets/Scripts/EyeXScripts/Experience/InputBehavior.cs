/*
 * While running, checks each frame for Space or Return. On a press, it fades every AudioSource in
 * the scene for about half a second and then calls UtilityGeneral.Quit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

class InputBehavior : RunnableBase
{
    public override void Run()
    {
        StopAllCoroutines();
        StartCoroutine(LookForInput());
    }

    public override void Stop()
    {
        StopAllCoroutines();
    }

    private IEnumerator LookForInput()
    {
        while (true)
        {
            if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return))
            {
                // quit

                var elapsedTime = 0f;
                var duration = 0.5f;
                while (elapsedTime <= duration)
                {
                    elapsedTime += Time.deltaTime;

                    var audioSources = FindObjectsOfType<AudioSource>();
                    foreach (var audioSource in audioSources)
                    {
                        // Each frame moves the volume a deltaTime*2 fraction of the way to zero,
                        // so it never quite reaches zero. At 60 fps that is about 3.3% per frame,
                        // which leaves roughly a third of the volume after 0.5 s.
                        audioSource.volume = Mathf.Lerp(audioSource.volume, 0, Time.deltaTime * 2);
                    }
                    yield return null;
                }
                
                UtilityGeneral.Quit();
            }
            yield return null;
        }
    }
}
