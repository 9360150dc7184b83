// The game's scene, built in code as the Unity scene holds it: objects, fields, children, tags, layers, colliders, wiring.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds the whole scene in one call to Build, and keeps the pages, texts and the three page roots
/// that Commands uses to find and report visible objects.
/// </summary>
public static class SceneBuilder
{
    /// <summary>
    /// Holds label and page pairs in the order they were created. Commands.Show prints the label of
    /// each visible page.
    /// </summary>
    public static readonly List<KeyValuePair<string, GameObject>> Pages = new List<KeyValuePair<string, GameObject>>();
    /// <summary>
    /// Holds every Text made by Txt, in creation order.
    /// </summary>
    public static readonly List<Text> Texts = new List<Text>();
    public static GameObject HomePage, GamePage, Board;
    /// <summary>
    /// These are layer numbers. Ground is 8, so the player's ground mask built later is 1 &lt;&lt;
    /// 8 = 256.
    /// </summary>
    const int Ground = 8, PlayerLayer = 9, MonsterLayer = 10;
    /// <summary>
    /// Made at the start of Build, before any Spr call. Spr uses it when no sprite is given.
    /// </summary>
    static Sprite blank;

    /// <summary>
    /// An object with no parent is created inactive, so its components don't run while it is being
    /// filled in. Build switches the chosen roots on at the end, and the roots it leaves off stay
    /// as inactive prefabs. An object with a parent keeps its own active flag and runs once its
    /// root is active. The position is local, and the layer defaults to 0.
    /// </summary>
    static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0, string tag = null, int layer = 0)
    {
        var g = new GameObject(name);
        if (parent == null)
            g.SetActive(false);
        else
            g.transform.SetParent(parent);
        g.transform.localPosition = new Vector3(x, y);
        if (tag != null)
            g.tag = tag;
        g.layer = layer;
        return g;
    }

    // AddComponent with Unity's serialized defaults: empty lists and arrays instead of null.
    static T Add<T>(GameObject g) where T : Component
    {
        // This goes through the public fields by reflection after the component is added.
        var c = g.AddComponent<T>();
        // Only fields that are null, writable and not const, and whose type implements IList, are
        // changed. Arrays get zero length and other lists get a new empty instance. This is why
        // calls like gd.BgLayer1.Add, sc.AudioSources.Add and gc.TrolsItem.Add below work without
        // creating the list first.
        foreach (var f in typeof(T).GetFields())
            if (f.GetValue(c) == null && !f.IsInitOnly && !f.IsLiteral && typeof(IList).IsAssignableFrom(f.FieldType))
                f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
        return c;
    }

    /// <summary>
    /// Adds a box of w by h with a vertical offset oy. Each call adds another collider, so one
    /// object can carry two, as HiddenBox does.
    /// </summary>
    static BoxCollider2D Col(GameObject g, float w, float h, bool trigger, float oy = 0)
    {
        var c = Add<BoxCollider2D>(g);
        c.size = new Vector2(w, h);
        c.offset = new Vector2(0, oy);
        c.isTrigger = trigger;
        return c;
    }

    static Rigidbody2D Body(GameObject g, bool kinematic, float gravity = 1)
    {
        var b = Add<Rigidbody2D>(g);
        b.isKinematic = kinematic;
        b.gravityScale = gravity;
        return b;
    }

    /// <summary>
    /// Sets the default state. A clip of the given length is added only when a state name is given.
    /// </summary>
    static Animator Anim(GameObject g, string state = null, float length = 0, bool loop = false)
    {
        var a = Add<Animator>(g);
        a.defaultState = state;
        if (state != null)
            a.AddClip(state, length, loop);
        return a;
    }

    static SpriteRenderer Spr(GameObject g, Sprite s = null)
    {
        var r = Add<SpriteRenderer>(g);
        r.sprite = s ?? blank;
        return r;
    }

    /// <summary>
    /// The texture is w by h pixels with a centred pivot at 100 pixels per unit. A 56 by 56 sprite
    /// is therefore 0.56 by 0.56 units, the size of the tile colliders below.
    /// </summary>
    static Sprite MakeSprite(string name, int w, int h)
    {
        var s = Sprite.Create(new Texture2D(w, h), new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f), 100);
        s.name = name;
        return s;
    }

    static Material Mat(string name)
    {
        return new Material { name = name };
    }

    /// <summary>
    /// The parent is never null here, so Go leaves the page active, and the explicit SetActive then
    /// sets its starting state. The page is also recorded in Pages under its label.
    /// </summary>
    static GameObject Page(string label, string name, Transform parent, bool active)
    {
        var g = Go(name, parent);
        g.SetActive(active);
        Pages.Add(new KeyValuePair<string, GameObject>(label, g));
        return g;
    }

    /// <summary>
    /// Returns the GameObject, not the Button. The click listener is optional.
    /// </summary>
    static GameObject Btn(GameObject parent, string name, UnityAction click = null)
    {
        var g = Go(name, parent.transform);
        Add<Image>(g);
        var b = Add<Button>(g);
        if (click != null)
            b.onClick.AddListener(click);
        return g;
    }

    static Text Txt(GameObject parent, string name, string text = "")
    {
        var t = Add<Text>(Go(name, parent.transform));
        t.text = text;
        Texts.Add(t);
        return t;
    }

    /// <summary>
    /// Commands "touch" calls Press, then Hold before each played frame, then Release. Here these
    /// map to the down, pressed and up callbacks.
    /// </summary>
    static void Touch(GameObject parent, string name, UnityAction down, UnityAction up = null, UnityAction pressed = null)
    {
        var g = Go(name, parent.transform);
        Add<Image>(g);
        var e = Add<ETCButton>(g);
        e.onDown = down;
        e.onUp = up;
        e.onPressed = pressed;
    }

    static void SetSort(GameObject g, string layer, int order, SetSortingLayer.SortingLayerType type)
    {
        var s = Add<SetSortingLayer>(g);
        s.sortingLayerName = layer;
        s.sortingOrder = order;
        s.type = type;
    }

    static void ChangeSort(GameObject g, string layer, int order)
    {
        var c = Add<ChangeSortLayer>(g);
        c.SortLayerName = layer;
        c.SortLayerIndex = order;
    }

    // A block hit from below: solid 0.56 box on the Ground layer, child sprite with Animator, child "S1" trigger under it.
    static GameObject Block<T>(string name) where T : Box
    {
        var g = Go(name, null, 0, 0, "Ground", Ground);
        Col(g, 0.56f, 0.56f, false);
        var s = Go("Sprite", g.transform);
        Spr(s);
        Anim(s);
        // Head's trigger is centred 0.3 below the block and is 0.12 tall, so it spans -0.36 to
        // -0.24. That overlaps the block's bottom edge at -0.28.
        Col(Go("Head", g.transform, 0, -0.3f, "S1"), 0.4f, 0.12f, true);
        Add<T>(g);
        return g;
    }

    // A walker: body, root trigger just above the feet (bullets rolling on the floor reach it), child "Animation" (Animator + sprite), solid circle feet.
    static GameObject Walker<T>(string name, string tag) where T : Component
    {
        var g = Go(name, null, 0, 0, tag, MonsterLayer);
        // Rotation is frozen so the walker stays upright, and gravity is 1.5 times normal.
        Body(g, false, 1.5f).constraints = RigidbodyConstraints2D.FreezeRotation;
        // The trigger is 0.5 tall with its centre at 0.05, so it spans -0.2 to 0.3. The feet
        // circle, centred at -0.03 with radius 0.25, reaches down to -0.28.
        Col(g, 0.6f, 0.5f, true, 0.05f);
        var a = Go("Animation", g.transform);
        Anim(a);
        Spr(Go("Sprite", a.transform));
        Add<CircleCollider2D>(Go("Feet", g.transform, 0, -0.03f)).radius = 0.25f;
        Add<T>(g);
        return g;
    }

    /// <summary>
    /// Makes a root trigger with a sprite and no rigidbody.
    /// </summary>
    static GameObject Trig(string name, string tag, float w, float h, float oy = 0)
    {
        var g = Go(name, null, 0, 0, tag);
        Col(g, w, h, true, oy);
        Spr(g);
        return g;
    }

    public static void Build()
    {
        // A rebuild starts from empty page and text lists. Commands.Clear also drops any keys or
        // touches still held.
        Pages.Clear();
        Texts.Clear();
        Commands.Clear();
        // This must come before the first Spr call, which falls back to blank.
        blank = MakeSprite("Blank", 56, 56);

        // Services
        var sound = Go("SoundController");
        var sc = Add<SoundController>(sound);
        // Three general sources are added, plus a separate looping source for background music.
        for (int i = 0; i < 3; i++)
            sc.AudioSources.Add(Add<AudioSource>(sound));
        sc.BackgroundSound = Add<AudioSource>(sound);
        sc.BackgroundSound.clip = new AudioClip("BackgroundMusic", 60);
        sc.BackgroundSound.loop = true;
        // Every public AudioClip field of SoundController gets its own clip, named after the
        // field.
        foreach (var f in typeof(SoundController).GetFields())
            if (f.FieldType == typeof(AudioClip))
                f.SetValue(sc, new AudioClip(f.Name, 0.2f));
        var ads = Go("ManagerAds");
        Add<ManagerAds>(ads);
        var fbGo = Go("FacebookController");
        var fb = Add<FacebookController>(fbGo);
        var grid = Go("Grid");

        // Camera with the view trigger and the bottom trigger; backgrounds behind it
        var camGo = Go("Main Camera", null, 0, 0, "MainCamera");
        // The camera sits at z -10 facing the z 0 plane. A size of 3.2 shows 6.4 units of height,
        // and at 16:9 about 11.4 units of width.
        camGo.transform.position = new Vector3(0, 0, -10);
        var cam = Add<Camera>(camGo);
        cam.orthographicSize = 3.2f;
        cam.aspect = 16f / 9f;
        // Active is 13 by 8, a little larger than the view. Bottom is 60 wide and centred 4.2
        // below the camera, under the view's lower edge at -3.2.
        Col(Go("Active", camGo.transform, 0, 0, "Active"), 13, 8, true);
        Col(Go("Bottom", camGo.transform, 0, -4.2f, "Bottom"), 60, 1, true);
        var bg1 = Add<MeshRenderer>(Go("Background1", camGo.transform));
        var bg2Go = Go("Background2", camGo.transform);
        var bg2 = Add<MeshRenderer>(bg2Go);
        SetSort(bg2Go, "Background", -1, SetSortingLayer.SortingLayerType.Mesh);
        // At local z 20 under a camera at z -10, both backgrounds sit at world z 10, behind the
        // play plane.
        bg1.transform.localPosition = bg2.transform.localPosition = new Vector3(0, 0, 20);

        // GameData and its prefabs (inactive: they never run, copies do)
        var dataGo = Go("GameData");
        var gd = Add<GameData>(dataGo);
        gd.bg1 = bg1;
        gd.bg2 = bg2;
        for (int i = 0; i < 4; i++)
        {
            gd.BgLayer1.Add(Mat("BgLayer1_" + i));
            gd.BgLayer2.Add(Mat("BgLayer2_" + i));
        }
        // The chained assignment gives both properties the first of the four materials.
        bg1.sharedMaterial = bg1.material = gd.BgLayer1[0];
        bg2.sharedMaterial = bg2.material = gd.BgLayer2[0];

        gd.MapTile = Go("MapTile");
        Spr(gd.MapTile);
        gd.Coin = Trig("Coin", "C", 0.4f, 0.4f);
        gd.Stone1 = Block<Stone>("Stone1");
        gd.SecretBox = Block<SecretBox>("SecretBox");
        gd.NamAn = Block<NamAn>("NamAn");
        gd.TienAn = Block<TienAn>("TienAn");
        // Both of its colliders are triggers, and it sits on MonsterLayer rather than Ground.
        gd.HiddenBox = Go("HiddenBox", null, 0, 0, "HideBox", MonsterLayer);
        Col(gd.HiddenBox, 0.56f, 0.56f, true);
        Col(gd.HiddenBox, 0.4f, 0.2f, true, -0.4f); // under it: a head rising into a solid one (tile 40) still shows it
        var hs = Go("Sprite", gd.HiddenBox.transform);
        Spr(hs);
        Anim(hs);
        Add<HiddenBox>(gd.HiddenBox);

        gd.Mushroom = Go("Mushroom", null, 0, 0, "MR");
        // Gravity is 0, so the mushroom only moves by its own velocity.
        Body(gd.Mushroom, false, 0);
        Col(gd.Mushroom, 0.6f, 0.4f, true, 0.05f);
        Spr(gd.Mushroom);
        Add<CircleCollider2D>(Go("Feet", gd.Mushroom.transform)).radius = 0.25f;
        Add<Mushroom>(gd.Mushroom);

        gd.CoinUp = Go("CoinUp");
        Spr(gd.CoinUp);
        // The Up clip is 0.6 seconds long and fires EndAnimation at 0.5 seconds.
        Anim(gd.CoinUp, "Up", 0.6f).AddEvent("Up", 0.5f, "EndAnimation");
        Add<CoinUp>(gd.CoinUp);

        gd.Monster1 = Walker<Monster1>("Monster1", "Mons");
        gd.Monster2 = Walker<Monster2>("Monster2", "Mons");
        gd.Monster3 = Walker<Monster3>("Monster3", "Mons");
        gd.Bird2 = Walker<Bird2>("Bird2", "Bird2");

        // Piranha (placed in the pipe's top row, the pipe top 0.28 above it): kinematic body; root trigger just over
        // the pipe top sees the player standing there; the "Keo" child above the pipe bites while shown.
        gd.Monster4 = Go("Monster4", null, 0, 0, null, MonsterLayer);
        Body(gd.Monster4, true);
        // The trigger is 0.3 tall and centred at 0.43, so it spans 0.28 to 0.58 and its lower edge
        // lies on the pipe top.
        Col(gd.Monster4, 1.0f, 0.3f, true, 0.43f);
        // Keo sits at 0.68, and its 0.8 tall box spans 0.28 to 1.08 above the piranha root.
        var keo = Go("Keo", gd.Monster4.transform, 0, 0.68f, "Keo");
        var m4 = Add<Monster4>(gd.Monster4);
        m4.Box = Col(keo, 0.4f, 0.8f, true);
        m4.Render = Spr(keo);
        m4.Ani = Anim(keo, "Up", 0.8f);

        var brk = Go("Break");
        Add<StoneBreak>(brk);
        for (int i = 0; i < 4; i++)
        {
            // Each piece is 0.14 from the centre on both axes. i 0 is upper left, 1 upper right, 2
            // lower right and 3 lower left.
            var piece = Go("Piece" + i, brk.transform, i == 0 || i == 3 ? -0.14f : 0.14f, i < 2 ? 0.14f : -0.14f);
            Body(piece, false);
            Spr(piece);
        }
        var dust = Go("BreakDust");
        Spr(dust);
        Add<EffectBrick>(dust);
        // Both break prefabs go in LstBreak, and Break also points at the stone pieces.
        gd.LstBreak.Add(brk);
        gd.LstBreak.Add(dust);
        gd.Break = brk;

        gd.Fire1 = Go("Fire1");
        // Run is a 2 second looping clip. It fires S at 0.01 seconds and E at 1 second.
        var fa = Anim(gd.Fire1, "Run", 2, true);
        fa.AddEvent("Run", 0.01f, "S");
        fa.AddEvent("Run", 1, "E");
        var fire = Go("Fire", gd.Fire1.transform, 0, 0, "Fire");
        Col(fire, 0.4f, 0.4f, true);
        Spr(fire);
        Add<Fire1>(gd.Fire1);
        gd.Fire2 = Trig("Fire2", "Fire", 0.4f, 0.4f);

        gd.BarUpDown = Go("BarUpDown", null, 0, 0, "BarUpDown", Ground);
        Col(gd.BarUpDown, 1.68f, 0.28f, false);
        Spr(gd.BarUpDown);
        gd.MLimit = Go("MLimit", null, 0, 0, "MLimit");
        Col(gd.MLimit, 0.56f, 0.56f, true);
        gd.CenterUp = Go("CenterUp", null, 0, 0, "CenterUp");
        Body(gd.CenterUp, true);
        Col(gd.CenterUp, 0.5f, 0.3f, true);
        Add<CenterUp>(gd.CenterUp);

        // Fireball: the solid ball rolls on floors, the wider flat trigger meets walls first (and monsters).
        gd.PlayerBullet = Trig("PlayerBullet", "PlayerBullet", 0.5f, 0.2f);
        // Gravity is 3. The 0.5 wide trigger extends past the ball, whose diameter is 0.4.
        Body(gd.PlayerBullet, false, 3);
        Add<CircleCollider2D>(Go("Ball", gd.PlayerBullet.transform)).radius = 0.2f;
        Add<TrailRenderer>(gd.PlayerBullet);
        SetSort(gd.PlayerBullet, "Effect", 2, SetSortingLayer.SortingLayerType.Trail);
        Add<PlayerBullet>(gd.PlayerBullet);
        gd.EnemyBullet = Trig("EnemyBullet", "EnemyBullet", 0.5f, 0.3f);
        Body(gd.EnemyBullet, false, 0);
        Add<EnemyBullet>(gd.EnemyBullet);
        gd.EnemyBullet2 = Trig("EnemyBullet2", "EnemyBullet2", 0.5f, 0.3f);
        Body(gd.EnemyBullet2, false, 0);
        Add<EnemyBullet2>(gd.EnemyBullet2);

        // Gun is a kinematic solid block on the Ground layer, with a child Ngoi at (-0.4, 0.1).
        gd.Gun = Go("Gun", null, 0, 0, "Gun", Ground);
        Body(gd.Gun, true);
        Col(gd.Gun, 0.56f, 0.56f, false);
        Spr(gd.Gun);
        Add<Gun>(gd.Gun).Ngoi = Go("Ngoi", gd.Gun.transform, -0.4f, 0.1f).transform;
        gd.Fish = Trig("Fish", "Fish", 0.4f, 0.4f);
        Body(gd.Fish, false);
        Add<Fish>(gd.Fish);
        gd.SpawnFish = Go("SpawnFish");
        Add<SpawnFish>(gd.SpawnFish);

        gd.Bird = Go("Bird", null, 0, 0, "Bird", MonsterLayer);
        Body(gd.Bird, false, 0);
        Col(gd.Bird, 0.5f, 0.5f, true, 0.05f);
        // The Feet box is solid, unlike the Bird's root trigger, and sits 0.13 below the root.
        Col(Go("Feet", gd.Bird.transform, 0, -0.13f), 0.4f, 0.3f, false);
        var ba = Go("Animation", gd.Bird.transform);
        Spr(ba);
        Add<Bird>(gd.Bird).Ani = Anim(ba);

        gd.Collider = Go("Collider", null, 0, 0, "Ground", Ground);
        Add<PolygonCollider2D>(gd.Collider);
        gd.Loxo = Trig("Loxo", null, 0.5f, 0.4f, 0.2f);
        Anim(gd.Loxo);
        Add<Loxo>(gd.Loxo);

        gd.ChuiOng = Go("ChuiOng");
        Col(gd.ChuiOng, 1.12f, 0.56f, true);
        // The Number text is 0.3 above the ChuiOng box. Commands.Show lists every TextMesh with
        // its world position.
        var num = Go("Number", gd.ChuiOng.transform, 0, 0.3f);
        Add<TextMesh>(num);
        Add<MeshRenderer>(num);
        ChangeSort(num, "Front", 10);
        Add<ChuiOng>(gd.ChuiOng);

        gd.Sao = Go("Sao", null, 0, 0, "Sao");
        Body(gd.Sao, false);
        Col(gd.Sao, 0.5f, 0.5f, true);
        Col(Go("Feet", gd.Sao.transform, 0, -0.13f), 0.4f, 0.3f, false);
        Spr(gd.Sao);
        Add<Sao>(gd.Sao);

        gd.ScoreUp = Go("ScoreUp");
        Add<TextMesh>(gd.ScoreUp);
        Add<MeshRenderer>(gd.ScoreUp);
        ChangeSort(gd.ScoreUp, "Front", 4);
        Add<ScoreUp>(gd.ScoreUp);
        gd.Firework = Go("Firework");
        Add<ParticleSystem>(gd.Firework);
        Add<MeshRenderer>(gd.Firework);
        SetSort(gd.Firework, "Effect", 5, SetSortingLayer.SortingLayerType.Particle);
        Add<DestroyParticle>(gd.Firework).TimeDelay = 1;
        gd.BayChong = Trig("BayChong", "BayChong", 0.5f, 0.3f, -0.13f);
        Add<baychong>(gd.BayChong);

        // Scene objects a level switches on: flag, key, boss, cloud
        var finish = Go("Finish", null, 0, 0, "Finish");
        // The trigger is 4.5 tall and centred at 2.25, so it spans 0 to 4.5 above the flag root.
        Col(finish, 0.3f, 4.5f, true, 2.25f);
        Anim(finish);
        // The pole sprite is 20 by 450 pixels, which at 100 pixels per unit is 0.2 by 4.5 units.
        // Its parent is centred at 2.25, the same as the flag trigger.
        Spr(Go("Coll", Go("Coll", finish.transform, 0, 2.25f).transform), MakeSprite("Pole", 20, 450));
        gd.Finish = finish.transform;
        var key = Trig("Key", "Key", 0.56f, 1.12f);
        // CongChua starts off and sits 1 unit to the right. KeyScript finds it by this exact name.
        Spr(Go("CongChua", key.transform, 1, 0)).gameObject.SetActive(false);
        Add<KeyScript>(key);
        gd.Key = key.transform;
        var bossBullet = Trig("BossBullet", "BossBullet", 0.5f, 0.3f);
        Body(bossBullet, true);
        Add<BossBullet>(bossBullet);
        var boss = Go("Boss", null, 0, 0, "Boss", MonsterLayer);
        Go("Mouth", boss.transform, -0.5f, 0.2f);
        Body(boss, true);
        Col(boss, 1, 1, true);
        Spr(boss);
        // The boss bullet is its own inactive root, handed to Boss rather than parented to it.
        Add<Boss>(boss).Bullet = bossBullet;
        gd.Boss = boss.transform;
        var may = Go("May");
        // The tag and collider are on the Cloud child, while May runs on the parent.
        var cloud = Go("Cloud", may.transform, 0, 0, "May");
        Col(cloud, 1, 0.6f, true);
        Spr(cloud);
        Add<May>(may);
        gd.May = may.transform;

        // Player: body on the root, solid checks as children, animated sprite child
        var pGo = Go("Player", null, 0, 0, "Player", PlayerLayer);
        // The root body has gravity 3, mass 2 and frozen rotation. The root has one Animator, and
        // the Body child has another, stored as _ani.
        var rb = Body(pGo, false, 3);
        rb.mass = 2;
        rb.constraints = RigidbodyConstraints2D.FreezeRotation;
        Anim(pGo);
        var p = Add<Player>(pGo);
        var bodyGo = Go("Body", pGo.transform);
        Spr(bodyGo);
        p._ani = Anim(bodyGo);
        p._aniTrans = bodyGo.transform;
        p.SmallCheck = Go("SmallCheck", pGo.transform, 0, 0, "Player", PlayerLayer);
        // SmallCheck is 0.56 tall and centred, spanning -0.28 to 0.28.
        Col(p.SmallCheck, 0.5f, 0.56f, false);
        p.BigCheck = Go("BigCheck", pGo.transform, 0, 0, "Player", PlayerLayer);
        // BigCheck is 1.0 tall and centred at 0.22, spanning -0.28 to 0.72. It keeps the same
        // bottom as SmallCheck.
        Col(p.BigCheck, 0.5f, 1.0f, false, 0.22f);
        // GroundCheck is 0.3 below the root, just under both checks' bottom edge at -0.28.
        p.GroundCheck = Go("GroundCheck", pGo.transform, 0, -0.3f).transform;
        p.Protect = Go("Protect", pGo.transform);
        Spr(p.Protect);
        p.Protect.SetActive(false);
        Add<TienProtect>(Go("TienProtect", pGo.transform));
        p.LayerMask = 1 << Ground;
        p.PlayerMaterial = Mat("PlayerMaterial");

        // GameController and the UI
        var gcGo = Go("GameController");
        var gc = Add<GameController>(gcGo);
        gc.Player = p;
        // The player starts with three lives.
        gc.Life = 3;
        var canvas = Go("Canvas");

        // HomePage, GamePage, Complete and Infor start active. While HomePage is active,
        // Commands.Visible treats everything under GamePage and Board as hidden.
        HomePage = Page("Home", "HomePage", canvas.transform, true);
        var bgImg = Add<Image>(Go("Background", HomePage.transform));
        bgImg.material = Mat("MenuBackground");
        var bgs = Add<BgScript>(bgImg.gameObject);
        bgs.BgMaterial = bgImg;
        bgs.Offest = 0.05f;
        var selectState = Page("SelectState", "SelectStatePage", canvas.transform, false);
        var trollPage = Page("TrollLevels", "SelectLevelTrollPage", canvas.transform, false);
        var levelPage = Page("LevelPage", "PageLevel", canvas.transform, false);
        var popup = Page("PopupReset", "PopupReset", canvas.transform, false);
        var settings = Page("Settings", "SettingBoard", canvas.transform, false);
        GamePage = Page("HUD", "GamePage", canvas.transform, true);
        // Board is stored for Commands.Visible as well as returned.
        var board = Board = Page("Board", "GameBoard", canvas.transform, false);
        var gameover = Page("Gameover", "Gameover", board.transform, false);
        var complete = Page("Complete", "Complete", board.transform, true);
        var pause = Page("Pause", "Pause", canvas.transform, false);
        var infor = Page("Story", "Infor", canvas.transform, true);

        Btn(HomePage, "Start", gc.ButtonStart);
        Btn(HomePage, "Reset", gc.ButtonReset);
        Btn(HomePage, "Quit", gc.ButtonQuitGameClick);
        var music = Btn(HomePage, "Music");
        var bm = Add<ButtonMusic>(music);
        bm.MusicOn = MakeSprite("MusicOn", 56, 56);
        bm.MusicOff = MakeSprite("MusicOff", 56, 56);
        Add<ButtonAbout>(Btn(HomePage, "About"));
        Add<ButtonFacebook>(Btn(HomePage, "Facebook"));
        Btn(HomePage, "Invite", fb.InviteFriend);
        Add<Moregame>(Btn(HomePage, "MoreGames"));
        Btn(HomePage, "Settings", () => settings.SetActive(true));
        // The scene's own wiring: these pages open over (or instead of) the menu.
        Btn(HomePage, "Level", () => { levelPage.SetActive(true); HomePage.SetActive(false); });

        Btn(selectState, "Classic", gc.ButtonStartClassic);
        Btn(selectState, "Troll", gc.ButtonStartTroll);
        Btn(selectState, "Back", gc.SelectStateBack);
        Btn(selectState, "Close", gc.ButtonQuitSeleteState);

        gc.TrollOn = MakeSprite("TrollOn", 56, 56);
        gc.TrollOff = MakeSprite("TrollOff", 56, 56);
        for (int i = 1; i <= 5; i++)
        {
            // Each loop pass copies i into n, so every lambda keeps its own number from 1 to 5
            // rather than the loop's final value.
            int n = i;
            gc.TrolsItem.Add(Add<TrollItem>(Btn(trollPage, "Troll" + i, () => gc.TrollLevelClick(n))));
        }
        Btn(trollPage, "TrollBack", gc.ButtonQuitSelectLevelTroll);

        gc.PageLevel = levelPage;
        gc.LevelInput = Add<InputField>(Go("LevelInput", levelPage.transform));
        Btn(levelPage, "Go", gc.ButtonGoClick);
        Btn(levelPage, "LevelBack", () => { levelPage.SetActive(false); HomePage.SetActive(true); });

        gc.PopupReset = popup;
        // Yes also closes the menu after the controller's reset handler.
        Btn(popup, "Yes", () => { gc.ButtonResetYesClick(); HomePage.SetActive(false); });
        Btn(popup, "No", gc.ButtonResetNoClick);

        Anim(settings);
        var setb = Add<SettingBoard>(settings);
        Btn(settings, "SettingsClose", setb.CloseBoard);
        Btn(settings, "SettingsLink", setb.ShowBoardSetting);

        // HUD: texts, timer, pause button, touch controls
        Anim(GamePage);
        gc.MapView = Txt(GamePage, "MapView");
        gc.ScoreView = Txt(GamePage, "ScoreView");
        gc.CoinView = Txt(GamePage, "CoinView");
        gc.LiveView = Txt(GamePage, "LiveView");
        var timer = Go("Timer", GamePage.transform);
        Add<TimeCountDown>(timer).TimeView = Txt(timer, "TimeView");
        Btn(GamePage, "Pause", gc.ButtonPause);
        gc.Control = Go("Control", GamePage.transform);
        // Left and Right have both down and up actions, while Down and Fire have only a down
        // action. Jump calls Jump on press and HigherJump on each held frame. For example, "touch
        // Jump 0.3" holds it for 18 frames.
        Touch(gc.Control, "Left", p.ButtonLeftEnter, p.ButtonLeftUp);
        Touch(gc.Control, "Right", p.ButtonRightEnter, p.ButtonRightUp);
        Touch(gc.Control, "Down", p.ButtonDownDown);
        Touch(gc.Control, "Jump", p.Jump, null, p.HigherJump);
        Touch(gc.Control, "Fire", p.Attack);

        var gb = Add<GameBoard>(board);
        gc.GameBoard = gb;
        gb.GamePage = GamePage;
        gb.WorldView = Txt(board, "BoardWorld");
        gb.LifeView = Txt(board, "BoardLives");
        gb.CoinView = Txt(board, "BoardCoins");
        gb.ScoreView = Txt(board, "BoardScore");
        gb.TimeView = Txt(board, "BoardTime");
        gb.Gameover = gameover;
        Txt(gameover, "GameOver", "GAME OVER");
        Btn(gameover, "Home", gb.GameoverToHome);
        gb.Complete = complete;
        gb.CompleteWorldView = Txt(complete, "CompleteWorld");
        // The Next and Reset buttons are stored as GameObjects.
        gb.ButtonNext = Btn(complete, "Play", gb.ButtonPlay);
        gb.ButtonReset = Btn(complete, "BoardReset", gc.ButtonReset);
        Btn(complete, "Back", gb.ButtonBack);

        Anim(pause);
        var bp = Add<BoardPause>(pause);
        gc.Pause = pause;
        Btn(pause, "Continue", bp.ButtonContinue);
        Btn(pause, "PauseHome", bp.ButtonHome);

        var inf = Add<Infor>(infor);
        inf.View = Txt(infor, "Story");
        inf.Home = Btn(infor, "StoryHome");
        inf.Newgame = Btn(infor, "NewGame");

        gc.HomePage = HomePage;
        gc.SelectStatePage = selectState;
        gc.SelectLevelTrollPage = trollPage;
        // The AutoSave object gets an Animator and starts off.
        gc.AutoSaveAnimation = Go("AutoSave", canvas.transform);
        Anim(gc.AutoSaveAnimation);
        gc.AutoSaveAnimation.SetActive(false);

        // These roots are switched on in this order. The prefab roots made above, such as Coin or
        // Monster1, are not in the list and stay inactive.
        foreach (var g in new[] { sound, ads, fbGo, grid, camGo, dataGo, gcGo, canvas, pGo })
            g.SetActive(true);
        // One engine frame runs before Build returns, so it runs before any command line is read.
        Engine.Frame();
    }
}
