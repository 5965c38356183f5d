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
        Look(dimmer);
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
}
