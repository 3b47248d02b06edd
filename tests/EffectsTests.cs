/*
 * Checks the scene effects by stepping the host's clock: a texture scroll, a constant spin, a TV
 * that cycles images, two screen fades, and a camera fade that also drives AudioListener volume.
 * It then checks lightmap, LOD and triangle-count setup. The assertions read the state the
 * components leave on shared Unity globals such as GUI.color, AudioListener.volume and
 * LightmapSettings.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class EffectsTests : GameTest
{
    [Fact]
    public void EffectsAnimateOverTime()
    {
        AnimatedOffset scroll = Add<AnimatedOffset>("Water");
        scroll.onY = false;
        scroll.gameObject.AddComponent<MeshRenderer>();
        ConstantRotation spin = Add<ConstantRotation>("Sign");
        TV tv = Add<TV>("TV");
        tv.material = new Material((Shader)null);
        tv.images = new Texture[] { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
        tv.time = 0.5f;
        ScreenFade fade = Add<ScreenFade>("Fade");
        fade.EnableFade = true; fade.FadeTime = 2;
        ScreenFade curve = Add<ScreenFade>("CurveFade");
        curve.FadeTime = 2; curve.UseCurveForFade = true; curve.FadeCurve = AnimationCurve.Linear(0, 0, 1, 0.4f);
        CameraFade cam = Add<CameraFade>("Camera");
        Host.EndScene();
        // The camera fade silences audio as soon as the scene wakes, before any frame has run.
        Assert.Equal(0, AudioListener.volume);

        Host.Frame();
        // With a 2 s fade, alpha starts just under 1 and reaches 0.5 after about 1 s, which is
        // half the fade time.
        Assert.Equal(0.99f, GUI.color.a, 3);
        Host.Run(0.98f);
        Assert.Equal(0.5f, GUI.color.a, 3);
        Assert.Equal(new Vector2(Time.time * 0.5f, 0), scroll.renderer.material.GetTextureOffset("_MainTex"));
        Assert.Equal(30, spin.transform.eulerAngles.y, 2);
        // The TV changes image every 0.5 s and, after another second, has wrapped back to the
        // first image.
        Assert.Same(tv.images[1], tv.material.mainTexture);
        spin.Restart();
        Assert.Equal(Quaternion.identity, spin.transform.rotation);

        Host.Run(1);
        Assert.Same(tv.images[0], tv.material.mainTexture);
        curve.EnableFade = true;
        Host.Run(1);
        // The linear curve rises from 0 to 0.4 over the 0..1 curve range, so 1 s into a 2 s fade
        // gives 0.2.
        Assert.Equal(0.2f, GUI.color.a, 3);
        Host.Run(1.1f);
        Assert.Equal(0, AudioListener.volume);
        Assert.True(cam);

        // FadeIn raises the volume to 0.5 halfway through. At the end the component is destroyed,
        // so the Unity null check reads false, and the volume is back to 1.
        cam.FadeIn();
        Host.Run(2.5f);
        Assert.Equal(0.5f, AudioListener.volume, 2);
        Host.Run(2.6f);
        Assert.False(cam);
        Assert.Equal(1, AudioListener.volume);
    }

    [Fact]
    public void LightmapsLodAndPolyCountSetUpTheScene()
    {
        LightMapSetter maps = Add<LightMapSetter>("Lightmaps");
        maps.lightmapsFar = new[] { new Texture2D(1, 1), new Texture2D(1, 1) };
        maps.lightmapsNear = new[] { new Texture2D(1, 1), new Texture2D(1, 1) };
        Camera cam = Add<Camera>("Camera");
        cam.tag = "MainCamera";
        GameObject near = new GameObject("Near"), far = new GameObject("Far");
        Renderer nearMesh = Add<MeshRenderer>("NearMesh");
        Add<LodSystem>("Building").ranges = new[] {
            new LODRange { distance = 10, gameObjectItems = new[] { near }, rendererItems = new[] { nearMesh } },
            new LODRange { distance = 50, gameObjectItems = new[] { far }, rendererItems = new Renderer[0] } };
        PolyCount poly = Add<PolyCount>("Car");
        MeshFilter body = Add<MeshFilter>("Body", poly);
        body.mesh = new Mesh { triangles = new int[6] };
        Add<MeshFilter>("Wheel", body).mesh = new Mesh { triangles = new int[3] };
        cam.transform.position = new Vector3(0, 0, 5);
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try { Host.EndScene(); Host.Frame(); }
        finally { Console.SetOut(console); }

        // The count is indices divided by three across the whole hierarchy: (6 + 3) / 3 gives 3.
        Assert.Contains("Triangulos Car: 3", log.ToString());
        Assert.Equal(2, LightmapSettings.lightmaps.Length);
        Assert.Same(maps.lightmapsFar[1], LightmapSettings.lightmaps[1].lightmapFar);
        Assert.Same(maps.lightmapsNear[1], LightmapSettings.lightmaps[1].lightmapNear);

        // Each step gives camera z, then near on, then far on. z 5 lies within 10 and shows the
        // near set, 30 lies within 50 and shows only far, 100 shows neither, and returning to 5
        // brings the near set back.
        foreach (var step in new[] { new[] { 5, 1, 0 }, new[] { 30, 0, 1 }, new[] { 100, 0, 0 }, new[] { 5, 1, 0 } })
        {
            cam.transform.position = new Vector3(0, 0, step[0]);
            Host.Frame();
            Assert.Equal(new[] { step[1] == 1, step[1] == 1, step[2] == 1 }, new[] { near.activeSelf, nearMesh.enabled, far.activeSelf });
        }
    }
}
