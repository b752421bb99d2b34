/*
 * The stage scenes and the bike prefab, built in code. Every stage number gets the same plain track:
 * GameController > Roads (OpeningAni) > StartPoint, Road (its child points are the ground), Flag (a
 * trigger tagged Flag) and, on stage 1, the guide triggers g2 and g3; a camera tagged MainCamera and
 * the background scripts the duel and history players look for. "Clear" is the camera alone.
 */
using System.Collections.Generic;
using UnityEngine;

public static class StageScene
{
    public const float FlagX = 75f;

    /// <summary>The ground: flat from x = -5 to 30, eight small bumps, flat again to x = 80.</summary>
    public static List<Vector2> Ground()
    {
        List<Vector2> points = new List<Vector2>();
        for (float x = -5; x < 30; x += 5) points.Add(new Vector2(x, 0));
        for (int k = 0; k < 8; k++)
        {
            float x0 = 30 + k * 5;
            points.Add(new Vector2(x0, 0));
            points.Add(new Vector2(x0 + 1.5f, 0.3f));
            points.Add(new Vector2(x0 + 3, 0));
        }
        points.Add(new Vector2(70, 0));
        points.Add(new Vector2(80, 0));
        return points;
    }

    public static void Build(string scene)
    {
        GameObject cam = MainScene.Root("Main Camera", typeof(Camera));
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        int stage;
        if (!int.TryParse(scene, out stage))
        {
            cam.SetActive(true);
            return;
        }

        // background that scrolls with the camera, and a sky that follows it
        GameObject back = MainScene.Root("Background");
        Child("bg", back.transform, Vector3.zero).AddComponent<SpriteRenderer>();
        back.AddComponent<SpriteCycle>().spriteRenderers.Add(back.GetComponentInChildren<SpriteRenderer>(true));
        back.AddComponent<SpriteCycleParallax>().factor = new Vector2(0.5f, 0);
        GameObject sky = MainScene.Root("Sky", typeof(SpriteRenderer));
        sky.AddComponent<Follow>().target = cam.transform;

        GameObject root = MainScene.Root("GameController");
        root.AddComponent<GameController>();
        Transform roads = Child("Roads", root.transform, Vector3.zero).transform;
        OpeningAni ani = roads.gameObject.AddComponent<OpeningAni>();
        // the opening shows the track from afar, then zooms to play size
        ani.startPoint = new Vector3(0, 0, 0);
        ani.startScale = new Vector3(0.5f, 0.5f, 1);
        ani.endPoint = Vector3.zero;
        ani.endScale = Vector3.one;
        Child("StartPoint", roads, new Vector3(0, 1, 0));
        GameObject road = Child("Road", roads, Vector3.zero);
        road.AddComponent<LineRenderer>();
        road.AddComponent<Road>();
        List<Vector2> ground = Ground();
        for (int i = 0; i < ground.Count; i++)
        {
            Child("p" + i, road.transform, ground[i]);
        }
        GameObject flag = Trigger("Flag", roads, FlagX, 6);
        flag.tag = "Flag";
        flag.AddComponent<SpriteRenderer>();
        if (stage == 1)
        {
            Trigger("g2", roads, 20, 20);
            Trigger("g3", roads, 45, 20);
        }

        cam.SetActive(true);
        back.SetActive(true);
        sky.SetActive(true);
        root.SetActive(true);
    }

    static GameObject Child(string name, Transform parent, Vector3 localPosition, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = localPosition;
        if (!active) go.SetActive(false);
        return go;
    }

    static GameObject Trigger(string name, Transform parent, float x, float height)
    {
        GameObject go = Child(name, parent, new Vector3(x, height / 2, 0));
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(0.5f, height);
        box.isTrigger = true;
        return go;
    }

    /// <summary>
    /// The bike prefab: BikeController on the root (the root is bodyTFM), a box collider around the
    /// chassis, the wheels where Bike.cs places them, and the rider, thrown off in a crash. Bike.cs's
    /// regular-bike values, the power scaled by the bike's top speed (60 for the first bike).
    /// </summary>
    public static GameObject BikePrefab(string name, float maxSpeed)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        SpriteRenderer render = go.AddComponent<SpriteRenderer>();
        Sprite sprite = Resources.Load<Sprite>("Icon/" + name);
        render.sprite = sprite;
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(1.6f, 1.2f);
        go.AddComponent<Rigidbody2D>();
        TweenSprite anim = go.AddComponent<TweenSprite>();
        anim.render = render;
        anim.sprites = new[] { sprite, sprite };
        BikeController bike = go.AddComponent<BikeController>();
        bike.maxPower = 176 * maxSpeed / 60;
        bike.maxAcceleration = 32;
        bike.maxBreaking = 48;
        bike.c = 40;
        bike.bodyTFM = go.transform;
        bike.frontWheelTFM = Child("frontWheel", go.transform, new Vector3(0.598f, -0.6f, 0)).transform;
        bike.backWheelTFM = Child("backWheel", go.transform, new Vector3(-0.534f, -0.6f, 0)).transform;
        bike.frontWheelTFM.gameObject.AddComponent<SpriteRenderer>();
        bike.backWheelTFM.gameObject.AddComponent<SpriteRenderer>();
        GameObject man = Child("man", go.transform, new Vector3(0, 0.6f, 0), false);
        man.AddComponent<SpriteRenderer>();
        bike.man = man.AddComponent<Rigidbody2D>();
        Resources.Register("Prefab/" + name, go);
        go.SetActive(true);
        return go;
    }
}
