// The host: what the scene and prefab files would hold. Builds scene1, scene2 and test with their objects
// and fields (private [SerializeField] ones too, as Unity's loader sets them); prefabs under an inactive root.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Scenes
{
    /// <summary>
    /// Program treats an argument as a scene only if it is one of these names.
    /// </summary>
    public static readonly string[] names = { "scene1", "scene2", "test" };
    /// <summary>
    /// The number of level thumbnails loaded for scene2, SuoLueTu1 to SuoLueTu5.
    /// </summary>
    const int levelCount = 5;

    /// <summary>
    /// Hands SceneManager one builder per name; the test builder captures level, so the value given
    /// here is the one TestGame gets.
    /// </summary>
    public static void Register(int level) {
        SceneManager.Register("scene1", () => {
            Camera();
            DataBase();
            var logo = Make("logo", null, true).AddComponent<Image>();
            // White at 10% opacity; the same Image is handed to BeginGame.
            logo.color = new Color(1, 1, 1, 0.1f);
            logo.gameObject.AddComponent<BeginGame>().logo = logo;
        });
        SceneManager.Register("scene2", () => {
            Common();
            new GameObject("AdsControl").AddComponent<AdsControl>();
            var canvas = Make("Canvas", null, true).transform;
            // The canvas is a root, so this sets its world position, and main and the controls
            // made under it start there too.
            canvas.position = new Vector3(960, 540);
            var main = Make("main", canvas, true);
            var mgc = main.AddComponent<MainGameController>();
            mgc.JingliText = Label("jingli", main.transform, "");
            mgc.JingliCoolTimeText = Label("jingliCoolTime", main.transform, "");
            mgc.ZuanshiText = Label("zuanshi", main.transform, "");
            var addDiamond = Make("addDiamond", main.transform, true);
            addDiamond.AddComponent<Image>();
            // Deactivated after its image is added, so it starts hidden while MainGameController
            // still holds its RectTransform.
            addDiamond.SetActive(false);
            mgc.addDiamondAni = (RectTransform)addDiamond.transform;

            var select = Make("SelectLevel", main.transform, true).AddComponent<SelectLevel>();
            select.suoluetuData = new SuoLueTuList { suoluetu = Enumerable.Range(1, levelCount).Select(i => Resources.Load<Sprite>("SuoLueTu" + i)).ToList() };
            // Three groups of four slots each, for left, center and right.
            select.leftGroup = Group(select.transform);
            select.centerGroup = Group(select.transform);
            select.rightGroup = Group(select.transform);
            // Gets the toggles handle, pause and assist and the buttons start and back, each named
            // after its field, and starts inactive.
            select.grv = Controls<GameReadyView>("GameReadyView", main.transform);
            Make("ADSUIController", main.transform, true).AddComponent<ADSUIController>().m_Button = Button("ad", main.transform, "ad");
            Level(main);
        });
        SceneManager.Register("test", () => {
            DataBase();
            Common();
            // This scene has no canvas, so Level gets no main object.
            Level(null);
            var test = new GameObject("TestGame").AddComponent<TestGame>();
            test.level = level;
            test.isShowLine = true;
        });
    }

    static void Camera() {
        new GameObject("Main Camera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
    }

    static void DataBase() {
        // Reflection sets the private path field; Set throws a NullReferenceException if no field
        // of that name exists.
        Set(new GameObject("DataBase").AddComponent<DataBase>(), "path", "gsz.db");
    }

    static void Common() {
        Camera();
        new GameObject("EventSystem").AddComponent<EventSystem>();
        // The constructor adds the two AudioSource components before AudioController is added.
        var audio = new GameObject("AudioController", typeof(AudioSource), typeof(AudioSource));
        var ac = audio.AddComponent<AudioController>();
        // Every AudioType but none needs a field of the same name, which gets the clip loaded
        // under that name.
        foreach (AudioController.AudioType type in Enum.GetValues(typeof(AudioController.AudioType)))
            if (type != AudioController.AudioType.none) Set(ac, type.ToString(), Resources.Load<AudioClip>(type.ToString()));
    }

    static void Level(GameObject main) {
        var level = new GameObject("Level").AddComponent<Level>();
        level.mainActivity = main;
        var prefabs = new GameObject("prefabs");
        // The prefab root is inactive before anything goes under it, so behaviours added to these
        // prefabs get no Awake or OnEnable; only copies made with Instantiate wake.
        prefabs.SetActive(false);
        var p = prefabs.transform;

        var background = Make("background", p);
        background.AddComponent<SpriteRenderer>();
        background.AddComponent<TotalScreenSprite>();
        // Objects that take part in collisions get a named layer; background, bombImage and baozha
        // stay on Default.
        var heart = Make("heart", p, false, GameSetting.BossLayer);
        heart.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("HongXin");
        heart.AddComponent<Boss>();
        heart.AddComponent<CircleCollider2D>();
        var bombImage = Make("bombImage", p);
        bombImage.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("ZuoYongTuPian");
        var baozha = Make("baozha", p);
        baozha.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("BaoZha");

        // The net is a UI object with no sprite or collider, unlike circle and cube.
        var net = Make("net", p, true);
        net.AddComponent<Barrier_Net>().barrierType = BarrierType.net;
        var circle = Make("circle", p, false, GameSetting.BarrierLayer);
        circle.AddComponent<SpriteRenderer>();
        circle.AddComponent<Barrier_Normal>().barrierType = BarrierType.circle;
        circle.AddComponent<CircleCollider2D>();
        var cube = Make("cube", p, false, GameSetting.BarrierLayer);
        cube.AddComponent<SpriteRenderer>();
        cube.AddComponent<Barrier_Normal>().barrierType = BarrierType.cube;
        cube.AddComponent<BoxCollider2D>();

        var levelUI = Make("LevelUI", p, true).AddComponent<LevelUI>();
        levelUI.waitTimeText = Label("waitTime", levelUI.transform, "3");
        // Clicking this button by its text needs "slow", while its object name stays pause.
        levelUI.pause = Button("pause", levelUI.transform, "slow");
        levelUI.menu = Button("menu", levelUI.transform, "menu");
        levelUI.adjustPanel = Make("adjust", levelUI.transform, true);
        levelUI.left = Button("left", levelUI.adjustPanel.transform, "<");
        levelUI.right = Button("right", levelUI.adjustPanel.transform, ">");
        levelUI.handleCountText = Label("handleCount", levelUI.adjustPanel.transform, "");

        // One weapon prefab per Weapon value, in the enum's order, all sharing the one bomb image.
        level.modelData = new ModelReference {
            backGround = background,
            boss = heart,
            weapons = Enum.GetValues(typeof(Weapon)).Cast<Weapon>().Select(w => Weapon(p, w, bombImage)).ToList(),
            netCanvas = Make("netCanvas", p, true),
            barriers = new[] { net, circle, cube }.ToList(),
            levelUI = levelUI.gameObject,
            baozhaModel = baozha,
        };
        // The three views are scene roots built inactive by Controls; firstClear goes under the
        // success view after it is hidden, so it appears together with that view.
        level.successCanvas = Controls<GameSuccess>("GameSuccess", null);
        level.successCanvas.show = Label("firstClear", level.successCanvas.transform, "first clear").gameObject;
        level.failCanvas = Controls<GameFail>("GameFail", null);
        level.pauseCanvas = Controls<GamePause>("GamePause", null);
    }

    /// <summary>Straight weapons fly as arrows, the others spin as axes; the bomb blasts.</summary>
    static GameObject Weapon(Transform prefabs, Weapon type, GameObject bombImage) {
        // Every weapon gets its sprite by its enum name and the same base values; only the branch
        // below picks its behaviour and collider.
        var go = Make(type.ToString(), prefabs, false, GameSetting.WeaponLayer);
        go.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(type.ToString());
        var data = go.AddComponent<WeaponData>();
        data.weaponType = type;
        data.WuQiYiSu = 3;
        data.WuQiZhiLiang = 1;
        data.XianXingZuLi = 5;
        data.XuanZhuanZuLi = 5;
        // global:: is needed because inside Scenes the name Weapon means this method, not the
        // enum.
        if (type == global::Weapon.ZhaDan) {
            go.AddComponent<Weapon_Bomb>();
            go.AddComponent<CircleCollider2D>().radius = 0.4f;
            data.ZuoYongTuPian = bombImage;
            data.ZuoYongShiJian = 2;
            data.ZuoYongBanJing = 2;
            data.ZuoYongLi = 1;
        } else if (type == global::Weapon.Caidao || type == global::Weapon.Jian || type == global::Weapon.Zidan) {
            go.AddComponent<Weapon_Arrow>();
            go.AddComponent<BoxCollider2D>().size = new Vector2(1, 0.3f);
        } else {
            go.AddComponent<Weapon_Axe>();
            go.AddComponent<CircleCollider2D>().radius = 0.4f;
            data.XuanZhuanJiaoDu = 450;
        }
        go.AddComponent<Rigidbody2D>();
        // Each weapon also gets a child on WeaponSonLayer with a trigger circle of radius 1,
        // larger than the body's 0.4 circle or 1 by 0.3 box.
        var touch = Make("touch", go.transform, false, GameSetting.WeaponSonLayer).AddComponent<CircleCollider2D>();
        touch.isTrigger = true;
        touch.radius = 1;
        return go;
    }

    static SingleSelectLevelsUI Group(Transform parent) {
        var group = Make("group", parent, true).AddComponent<SingleSelectLevelsUI>();
        group.group = Enumerable.Range(0, 4).Select(i => {
            var slot = Make("slot", group.transform, true).AddComponent<SingleSelectLevelUI>();
            // Slots sit 300 apart around the group's center: i = 0 to 3 gives x = -450, -150, 150
            // and 450.
            slot.transform.localPosition = new Vector3((i - 1.5f) * 300, 0);
            slot.frameUI = slot.gameObject.AddComponent<Image>();
            slot.suoluetuUI = Make("suoluetu", slot.transform, true).AddComponent<Image>();
            slot.idText = Label("id", slot.transform, "");
            slot.lockBG = Make("lock", slot.transform, true);
            slot.lockBG.AddComponent<Image>();
            return slot;
        }).ToList();
        return group;
    }

    /// <summary>A view, inactive, with a button or toggle for each such field of its behaviour, named after it.</summary>
    static T Controls<T>(string name, Transform parent) where T : MonoBehaviour {
        var view = Make(name, parent, true).AddComponent<T>();
        // GetFields without flags sees only public fields, so a private Button or Toggle field
        // stays empty.
        foreach (var f in typeof(T).GetFields()) {
            if (f.FieldType == typeof(Button)) f.SetValue(view, Button(f.Name, view.transform, f.Name));
            if (f.FieldType == typeof(Toggle)) f.SetValue(view, Make(f.Name, view.transform, true).AddComponent<Toggle>());
        }
        // Hidden only after its controls exist, so the view and all its children start inactive.
        view.gameObject.SetActive(false);
        return view;
    }

    static Button Button(string name, Transform parent, string label) {
        var button = Make(name, parent, true).AddComponent<Button>();
        button.gameObject.AddComponent<Image>();
        // The text sits on a child named label, so Program can click the button by that text.
        Label("label", button.transform, label);
        return button;
    }

    static Text Label(string name, Transform parent, string text) {
        var label = Make(name, parent, true).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static GameObject Make(string name, Transform parent, bool ui = false, string layer = "Default") {
        // A UI object gets a RectTransform in place of the plain Transform.
        var go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        go.layer = LayerMask.NameToLayer(layer);
        // SetParent keeps the world position, so a fresh object at the origin would end up offset;
        // zeroing localPosition right after places it at the parent's position, such as (960, 540)
        // under the canvas.
        if (parent != null) go.transform.SetParent(parent);
        go.transform.localPosition = Vector3.zero;
        return go;
    }

    static void Set(object target, string field, object value) {
        // Finds the field, public or private, on the target's runtime type; a private field
        // declared in a base class is not found this way.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }
}
