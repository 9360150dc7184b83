/*
 * Builds a level from JSON map files in Resources and spawns the effects and pickups that gameplay
 * asks for. LoadTiles runs LoadBackground to choose a sprite sheet (tiledMap) and a background
 * from the current state and level, then fills TilesImg. LoadLevel must come after it, because
 * LoadLevel and CreateMap index into TilesImg. LoadLevel recycles the old level's children and
 * passes every cell's id in each layer to CreateMap, CreateItem and CreateMonster, which share
 * _center and the scratch position _pos. Object layers become polygon colliders and ChuiOng
 * objects, and the other Create methods spawn pooled objects and update GameController's score.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using SimpleJSON;
using Random = UnityEngine.Random;

public class GameData : Singleton<GameData>
{
    /// <summary>
    /// Break effect prefabs; LoadBackground assigns the first entry to Break in each branch that
    /// sets it.
    /// </summary>
    public List<GameObject> LstBreak;
    public List<GameObject> MonsterMay;
    /// <summary>
    /// Filled by CreateChuiOng: OngRas holds scripts whose Level property contains "ra" (OngRa
    /// true), and OnVaos holds those containing "toi". LoadLevel clears both before each rebuild.
    /// </summary>
    public List<ChuiOng> OngRas;
    public List<ChuiOng> OnVaos;

    /// <summary>
    /// Sprites of the sheet Maps/map{tiledMap}; tile id n is drawn with TilesImg[n - 1], so id "1"
    /// uses index 0.
    /// </summary>
    public Sprite[] TilesImg;
    /// <summary>
    /// Taken from fixed sheet indices 4, 6 and 5 in LoadTiles; HiddenBox shows Stone3Sprite once
    /// revealed.
    /// </summary>
    public Sprite Stone1Sprite { get; set; }
    public Sprite Stone2Sprite { get; set; }
    public Sprite Stone3Sprite { get; set; }

    /// <summary>
    /// Read from sheet indices 12, 24 and 11 in LoadLevel.
    /// </summary>
    public Sprite NamTo, NamDan, NamMang;

    /// <summary>
    /// Map size in tiles, read from the JSON "width" and "height"; a cell's index in a layer's data
    /// is r * Width + c.
    /// </summary>
    public int Width, Height;
    public Transform Finish;
    public Transform Key;
    public Transform Boss;
    public Transform May;

    public GameObject MapTile, Coin, Stone1, SecretBox, HiddenBox, Mushroom, CoinUp;
    public GameObject Monster1, Monster2, Monster3, Monster4;
    public GameObject Break;
    public GameObject Fire1, BarUpDown, MLimit, CenterUp, PlayerBullet, EnemyBullet;
    public GameObject Gun, Fish, SpawnFish, Bird2;
    public GameObject Collider;
    public GameObject Fire2, Loxo, ChuiOng, NamAn, TienAn;
    public GameObject Bird, Sao, ScoreUp;
    public GameObject Firework, EnemyBullet2, BayChong;

    /// <summary>
    /// Scratch position reused by CreateMap, CreateItem and CreateMonster; each recomputes it from
    /// row and column, and some cases shift it before spawning.
    /// </summary>
    private Vector2 _pos;
    /// <summary>
    /// World position of the centre of the top-left tile, set in LoadLevel before any cell is
    /// created.
    /// </summary>
    private Vector2 _center;

	public int GachVo = 50;
	public int FishScore = 200, TienBox=200, Bird1Score = 200,KeoScore = 200;
	public int Monster1Score = 100, Monster2Score = 100, Monster3Score = 100;

    public MeshRenderer bg1, bg2;
    public int background;
    public List<Material> BgLayer1;
    public List<Material> BgLayer2;

    /// <summary>
    /// World size of one tile; the hard-coded 0.28 and 0.56 offsets elsewhere equal half a tile and
    /// one tile at this default.
    /// </summary>
    public float TiledSize = 0.56f;

    [HideInInspector]
    public Vector2 ScaleLeft = new Vector3(-1, 1, 1);
    [HideInInspector]
    public Vector2 ScaleRight = new Vector3(1, 1, 1);

    /// <summary>
    /// Number n of the sprite sheet folder Maps/map{n}, chosen in LoadBackground.
    /// </summary>
    public int tiledMap = 1;

    public void LoadBackground()
    {
        bg1.sortingLayerName = "Background";
        // Concatenates the state and level numbers, e.g. state 3 and level 1 give "31".
        var str = Singleton<GameController>.Instance.CurState + string.Empty + Singleton<GameController>.Instance.CurLevel;
        // The sheet is chosen by substring: "31" matches this first list, so tiledMap is 1, while
        // "13" matches the third list and gives 3. A key matching no list keeps the previous
        // tiledMap.
        if (str.Contains("11") || str.Contains("21") || str.Contains("22") || str.Contains("31") || str.Contains("32") || str.Contains("41") || str.Contains("52")
            || str.Contains("61") || str.Contains("62") || str.Contains("71") || str.Contains("72") || str.Contains("81") || str.Contains("82") || str.Contains("83") || str.Contains("51"))
        {
            tiledMap = 1;
            Break = LstBreak[0];
        }
        else if (str.Contains("12") || str.Contains("42"))
        {
            tiledMap = 2;
            Break = LstBreak[0];
        }
        else if (str.Contains("13") || str.Contains("23") || str.Contains("33") || str.Contains("43") || str.Contains("53")
            || str.Contains("63") || str.Contains("73"))
        {
            tiledMap = 3;
            Break = LstBreak[0];
        }
        // The background index into BgLayer1 is chosen the same way: "31" gives 1 and "13" gives
        // 2; an unmatched key keeps the previous value.
        if (str.Contains("11") || str.Contains("21") || str.Contains("22") || str.Contains("41") || str.Contains("51") || str.Contains("52") || str.Contains("71") || str.Contains("72")
            || str.Contains("81") || str.Contains("82") || str.Contains("83"))
        {
            background = 0;
        }
        else if (str.Contains("31") || str.Contains("12") || str.Contains("32") || str.Contains("42") || str.Contains("61") || str.Contains("62"))
        {
            background = 1;
        }
        else if (str.Contains("13") || str.Contains("23") || str.Contains("33") || str.Contains("43") || str.Contains("53")
                 || str.Contains("63") || str.Contains("73"))
        {
            background = 2;
        }
        // A second character of "4" overrides both choices. For example, "24" matches none of the
        // lists above and ends with sheet 4 and background 3.
        if (str[1].ToString() == "4")
        {
            Break = LstBreak[0];
            tiledMap = 4;
            background = 3;
        }
        // IsTroll always uses the first background material, whatever background was chosen.
        if (GameController.IsTroll)
            bg1.sharedMaterial = BgLayer1[0];
        else
            bg1.sharedMaterial = BgLayer1[background];

        // Texture offsets of both background layers return to zero on every load.
        bg1.material.SetTextureOffset("_MainTex", Vector2.zero);

        bg2.material.SetTextureOffset("_MainTex", Vector2.zero);
    }

    public void LoadTiles(int map)
    {
        // Runs first so that tiledMap names the sheet for the current state and level.
        LoadBackground();
        var path = "Maps/map" + tiledMap;
        TilesImg = Resources.LoadAll<Sprite>(path);
        // Fixed indices into the loaded sheet; LoadLevel later also reads index 24, so the sheet
        // needs at least 25 sprites.
        Stone1Sprite = TilesImg[4];
        Stone2Sprite = TilesImg[6];
        Stone3Sprite = TilesImg[5];
    }

    private void RemoveAllChild()
    {
        // Always takes child 0; detaching it lowers childCount, so the loop reaches zero.
        while (transform.childCount > 0)
        {
            var child = transform.GetChild(0);
            child.SetParent(null);
            ObjectPoolExtensions.Recycle(child);
        }
    }

    public void LoadLevel(int map, int level)
    {
        // Default asset is Maps/level{map}_{level}, e.g. map 2 and level 3 give "Maps/level2_3";
        // when ChuiVao is set, MapVao names the asset instead.
        string path = "Maps/level" + map + "_" + level;
        if (Singleton<GameController>.Instance.ChuiVao)
        {
            path = "Maps/" + Singleton<GameController>.Instance.MapVao;
        }
        // Needs TilesImg from LoadTiles to be filled already.
        NamTo = TilesImg[12];
        NamMang = TilesImg[11];
        NamDan = TilesImg[24];

        // Cleared before rebuilding, since CreateChuiOng only appends.
        OngRas.Clear();
        OnVaos.Clear();
        RemoveAllChild();
        // If no asset exists at path, the cast gives null and this line throws.
        string text = (Resources.Load(path) as TextAsset).text;
        JSONNode json = JSON.Parse(text);

        Width = Convert.ToInt32(json["width"].Value);
        Height = Convert.ToInt32(json["height"].Value);

        // Map width in world units minus the camera's visible width. With Width 200,
        // orthographicSize 5 and aspect 16/9, this is 112 - 17.78 = 94.22.
        Singleton<GameController>.Instance.MaxLeng = (Width * TiledSize) - (2 * Camera.main.orthographicSize * Camera.main.aspect);

        var layers = json["layers"];
        // x is the view's left edge plus half a tile; y places the top row so the bottom row ends
        // at the view's lower edge. With Height 15 and size 5, y is 8.4 - 5 - 0.28 = 3.12, so row
        // 14 is centred at -4.72 and ends at -5.
        _center = new Vector2(-(Camera.main.aspect * (Camera.main.orthographicSize)) + (TiledSize / 2), Height * TiledSize - Camera.main.orthographicSize - TiledSize / 2);
        // Layer order is fixed: 0 tiles, 1 items, 2 monsters, 3 collider objects, 4 ChuiOng
        // objects (only with more than four layers), 5 a second tile layer (only with more than
        // five).
        var c = layers.Count;
        for (int r = 0; r < Height; r++)
        {
            for (int c1 = 0; c1 < Width; c1++)
            {
                // Ids are read as strings; "0" means an empty cell in each Create method.
                CreateMap(r, c1, layers[0]["data"][r * Width + c1].Value);
                CreateItem(r, c1, layers[1]["data"][r * Width + c1].Value);
                CreateMonster(r, c1, layers[2]["data"][r * Width + c1].Value);
                if (c > 5)
                {
                    CreateMap(r, c1, layers[5]["data"][r * Width + c1].Value);
                }
            }
        }
        CreateCollider(layers[3]["objects"]);
        if (c > 4) CreateChuiOng(layers[4]["objects"]);
    }


    //Tao ong di chuyen
    public void CreateChuiOng(JSONNode objects)
    {
        foreach (JSONNode data in objects.Childs)
        {
            // Object coordinates are in pixels and are divided by 100 to get world units.
            var x = Convert.ToSingle(data["x"].Value);
            var y = Convert.ToSingle(data["y"].Value);
            var width = Convert.ToSingle(data["width"].Value);
            var height = Convert.ToSingle(data["height"].Value);

            var obj = ChuiOng.Spawn();
            obj.transform.SetParent(transform);
            // A 64 by 128 object gives a 0.64 by 1.28 collider.
            obj.GetComponent<BoxCollider2D>().size = new Vector3(width / 100, height / 100);
            obj.name = "ChuiOng";
            // x/100 - 0.28 + _center.x is the object's left edge in the world. Adding half the
            // width and subtracting half the height moves the origin to the box centre. With x 320
            // and width 64, the centre is 3.52 right of the view's left edge.
            obj.transform.localPosition = new Vector3(x / 100 - 0.28f + _center.x + width / 100 / 2,
                -y / 100 + 0.28f + _center.y - height / 100 / 2);

            obj.layer = LayerMask.NameToLayer("Monster");
            obj.tag = "Ong";

            var script = obj.GetComponent<ChuiOng>();
            // "toi" is tested first: a Level containing it loses the "toi_" prefix and joins
            // OnVaos. One containing "ra" joins OngRas. Any other value leaves Map unset and joins
            // neither list.
            var rs = data["properties"]["Level"].Value;
            if (rs.Contains("toi"))
            {
                rs = rs.Replace("toi_", string.Empty);
                script.Map = rs;
                script.OngRa = false;
                OnVaos.Add(script);
                if (rs.Contains("_"))
                {
                    // The label on the first child takes the part before the first underscore with
                    // "level" removed: "toi_level3_2" leaves "level3_2" and shows "3".
                    var trans = obj.transform.GetChild(0);
                    trans.GetComponent<TextMesh>().text = rs.Replace("level", string.Empty).Split('_')[0];
                    trans.gameObject.SetActive(true);
                }
            }
            else if (rs.Contains("ra"))
            {
                rs = rs.Replace("ra_", string.Empty);
                script.Map = rs;
                script.OngRa = true;
                OngRas.Add(script);
            }
            script.OngNgang = false;
            // OngNgang is true whenever a Ngang property exists, whatever its value.
            if (data["properties"]["Ngang"] != null)
            {
                script.OngNgang = true;
            }
        }
    }

    private void CreateCollider(JSONNode objects)
    {
        foreach (JSONNode data in objects.Childs)
        {
            // Only objects with a polygon become colliders; other objects in this layer are
            // ignored.
            if (data["polygon"] != null)
            {
                var an = Collider.Spawn();
                an.transform.SetParent(transform);
                List<Vector2> dataPoint = new List<Vector2>();
                var xx = Convert.ToSingle(data["x"].Value);
                var yy = Convert.ToSingle(data["y"].Value);
                an.name = "polygon";
                var collider = an.GetComponent<PolygonCollider2D>();
                foreach (JSONNode point in data["polygon"].Childs)
                {
                    // Points are pixel offsets from the object's position, scaled by 1/100, with y
                    // negated because map y grows downward.
                    dataPoint.Add(new Vector2(Convert.ToInt32(point["x"]) / 100f, -Convert.ToInt32(point["y"]) / 100f));
                }
                collider.points = dataPoint.ToArray();
                // Same corner mapping as CreateChuiOng but without centring, because polygon
                // points are relative to the object's origin.
                an.transform.localPosition = new Vector3(xx / 100 - 0.28f + _center.x, -yy / 100 + 0.28f + _center.y);
                an.layer = LayerMask.NameToLayer("Ground");
                an.tag = "Ground";
            }
        }
    }

    //Them map
    public void CreateMap(int r, int c, string id)
    {
        if (id != "0")
        {
            // Row r lies r tiles below _center.y and column c lies c tiles to its right; row 2 is
            // 1.12 lower at the default size.
            _pos.y = -r * TiledSize + _center.y;
            _pos.x = c * TiledSize + _center.x;
			var go = MapTile.Spawn(_pos);
            go.transform.SetParent(transform);
            var sprite = go.GetComponent<SpriteRenderer>();
            sprite.sprite = TilesImg[Convert.ToInt32(id) - 1];
            // These ids get sorting order 10 and draw above lower orders; all other tiles get
            // -100.
            if (id == "15" || id == "16" || id == "22" || id == "23" || id == "52" || id == "53" || id == "59" || id == "60" || id == "43")
            {
                sprite.sortingOrder = 10;
            }
            else
            {
                sprite.sortingOrder = -100;
            }
            go.name = "GroundImg";

        }
    }

    //Them Item
    public void CreateItem(int r, int c, string id)
    {
        if (id != "0")
        {
            _pos.y = -r * TiledSize + _center.y;
            _pos.x = c * TiledSize + _center.x;
            GameObject go = null;
            // Ids not listed spawn nothing.
            switch (id)
            {
                case "26":
                    go = Coin.Spawn(_pos);
                    go.name = "Coin";
                    break;
                case "5":
                    go = Stone1.Spawn(_pos);
                    go.GetComponentInChildren<SpriteRenderer>().sprite = Stone1Sprite;
                    go.name = "Brick";
                    break;
                case "7":
                    go = SecretBox.Spawn(_pos);
                    go.GetComponentInChildren<SpriteRenderer>().sprite = Stone2Sprite;
                    go.name = "CoinSecret";
                    go.GetComponent<SecretBox>().Type = 1;
                    break;

                case "24":
                    // Loxo is placed half a tile below the cell centre.
                    go = Loxo.Spawn(_pos - new Vector2(0, 0.28f));
                    go.name = "Loxo";
                    break;
                case "38":
                    go = SecretBox.Spawn(_pos);
                    go.GetComponentInChildren<SpriteRenderer>().sprite = Stone2Sprite;
                    go.name = "Mushroom";
                    go.GetComponent<SecretBox>().Type = 2;
                    break;
                case "36":
                    go = TienAn.Spawn(_pos);
                    go.GetComponentInChildren<SpriteRenderer>().sprite = Stone1Sprite;
                    go.name = "TienAn";
                    break;
                case "37":
                    go = NamAn.Spawn(_pos);
                    go.GetComponentInChildren<SpriteRenderer>().sprite = Stone1Sprite;
                    go.name = "NamMangAnGach";
                    go.GetComponent<NamAn>().NamMang = true;
                    break;
                case "50":
                    go = NamAn.Spawn(_pos);
                    go.GetComponentInChildren<SpriteRenderer>().sprite = Stone1Sprite;
                    go.name = "NamToAnGach";
                    go.GetComponent<NamAn>().NamMang = false;
                    break;
                case "33":
                    go = Gun.Spawn(_pos);
                    go.name = "Gun";
                    break;
                case "46":
                    // HiddenBox Type 1 gives a mushroom, 2 a coin and 3 a Sao when ShowBox runs.
                    go = HiddenBox.Spawn(_pos);
                    go.name = "HiddenBox_Mushroom";
                    go.GetComponent<HiddenBox>().Type = 1;
                    break;
                case "17":
                    go = HiddenBox.Spawn(_pos);
                    go.name = "HiddenBox_Coin";
                    go.GetComponent<HiddenBox>().Type = 2;
                    break;
                case "40":
                    go = HiddenBox.Spawn(_pos);
                    go.name = "HiddenBox_Sao";
                    go.GetComponent<HiddenBox>().Type = 3;
                    go.GetComponentInChildren<SpriteRenderer>().sprite = Stone1Sprite;
                    // Set after Spawn, so these replace the trigger and Monster layer that
                    // HiddenBox.OnEnable applies; this box is solid from the start.
                    go.GetComponent<BoxCollider2D>().isTrigger = false;
                    go.layer = LayerMask.NameToLayer("Ground");
                    break;
                case "18":
                    go = SecretBox.Spawn(_pos);
                    go.GetComponentInChildren<SpriteRenderer>().sprite = Stone2Sprite;
                    go.name = "Sao";
                    go.GetComponent<SecretBox>().Type = 3;
                    break;
                case "45":
                    // Id "45" marks the player's start; nothing is spawned for it.
                    Singleton<GameController>.Instance.Player.transform.position = _pos;
                    break;
                case "41":
                    go = MLimit.Spawn(_pos);
                    go.name = "MLimit";
                    break;
                case "58":
                    go = Fire2.Spawn(_pos);
                    go.name = "MLimit";
                    break;
                case "42":
                    go = MLimit.Spawn(_pos);
                    go.name = "MLimit";
                    break;
                case "32":
                    go = BarUpDown.Spawn(_pos);
                    go.name = "BarUpDown";
                    break;
                case "31":
                    // Finish and Key are single scene objects that are moved here, not spawned;
                    // Finish is lowered 0.84, one and a half default tiles.
                    Finish.gameObject.SetActive(true);
                    _pos.y -= 0.84f;
                    Finish.position = _pos;
                    break;
                case "34":
                    go = Fire1.Spawn(_pos);
                    go.name = "Fire1";
                    break;
                case "62":
                    Key.gameObject.SetActive(true);
                    Key.position = _pos;
                    break;
                case "48":
                    go = EnemyBullet2.Spawn(_pos);
                    go.name = "EnemyBullet2";
                    break;
                case "43":
                    go = BayChong.Spawn(_pos);
                    go.name = "BayChong";
                    break;
            }
            // Cases that only move existing objects leave go null and skip parenting.
            if (go != null)
            {
                go.transform.SetParent(transform);
            }
        }
    }

    //Them qui
    public void CreateMonster(int r, int c, string id)
    {
        if (id != "0")
        {
            _pos.y = -r * TiledSize + _center.y;
            _pos.x = c * TiledSize + _center.x;
            GameObject go = null;
            switch (id)
            {
                case "19":
                    go = Monster1.Spawn(_pos);
                    go.name = "Monster1";
                    break;
                case "20":
                    go = Bird.Spawn(_pos);
                    go.name = "Bird";
                    break;
                case "28":
                    go = Monster2.Spawn(_pos);
                    go.name = "Monster2";
                    break;
                case "27":
                    go = Monster3.Spawn(_pos);
                    go.name = "Monster3";
                    break;
                case "21":
                    // Monster4 is shifted half a tile right and one tile down from the cell
                    // centre.
                    _pos.x += 0.28f;
                    _pos.y -= 0.56f;
                    go = Monster4.Spawn(_pos);
                    go.name = "Monster4";
                    break;
                case "63":
                    go = SpawnFish.Spawn(_pos);
                    go.name = "Spawn";
                    break;
                case "55":
                    go = Bird2.Spawn(_pos);
                    go.name = "Bird2";
                    // Bird2 receives its starting position through Init.
                    go.GetComponent<Bird2>().Init(_pos);
                    break;
                case "57":
                    // Boss is moved here; May (id "14") is only activated and keeps its own
                    // position.
                    Boss.gameObject.SetActive(true);
                    Boss.position = _pos;
                    break;
                case "14":
                    May.gameObject.SetActive(true);
                    break;
            }
            if (go != null)
            {
                go.transform.SetParent(transform);
            }
        }
    }

    public void CreateMushroom(Vector2 pos, int type)
    {
        var go = Mushroom.Spawn(pos);
        go.GetComponent<Mushroom>().Init(type);
        // Parented to GameController rather than this object, so RemoveAllChild does not collect
        // it.
        go.transform.SetParent(Singleton<GameController>.Instance.transform);
    }
    public void CreateSao(Vector2 pos, int type)
    {
        // Sao appears one tile above pos.
        var go = Sao.Spawn(pos + new Vector2(0, TiledSize));
        go.transform.SetParent(transform);
    }
    public void CreateCoinUp(Vector2 pos)
    {
        var go = CoinUp.Spawn(pos);
        go.transform.SetParent(Singleton<GameController>.Instance.transform);
    }
    public void CreateBreak(Vector2 pos)
    {
        var go = Break.Spawn(pos);
        go.transform.SetParent(Singleton<GameController>.Instance.transform);
        // Each break also adds 50 points through CreateScoreUp.
        CreateScoreUp(pos, 50);
    }
    public void CreateCenterUp(Vector2 pos)
    {
        var go = CenterUp.Spawn(pos);
        go.GetComponent<CenterUp>().Active();
    }

	public void CreateScoreUp(Vector2 pos, int score, bool addCoin = false)
    {
        // Score is added before the popup; with addCoin, a coin pickup is also reported to
        // GameController.
        Singleton<GameController>.Instance.Score += score;
        Singleton<GameController>.Instance.SetScore();
        var go = ScoreUp.Spawn();
        go.GetComponent<ScoreUp>().Init(pos, score.ToString());
        if (addCoin)
            Singleton<GameController>.Instance.PlayerHitCoin();
    }

    public void CreateTextUp(Vector2 pos, string text)
    {
        // Same popup as CreateScoreUp but the score is left unchanged.
        var go = ScoreUp.Spawn();
        go.GetComponent<ScoreUp>().Init(pos, text);
    }


    public void CongDiem(int diem)
    {
    }
}
