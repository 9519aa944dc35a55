// The host's part of the "Level" scene: the objects and prefabs that the Unity editor's scene and
// prefab files would hold, with the inspector values the scripts need. No game behaviour here.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Level
{
    /// <summary>
    /// Prefab transforms that Register makes and Build hands out. Because they are static, every
    /// later load of the scene gets the same prefabs until Register runs again.
    /// </summary>
    static Transform heroFrog, heroHorseWoman, heroMagician, audioController, historyScore;
    static Transform[] floors, clouds, monsters, princesses, golds;

    // Makes the prefabs and registers the scene; call again after Engine.Reset().
    public static void Register()
    {
        heroFrog = Hero("frog", PlayerController.HeroType.frog);
        heroHorseWoman = Hero("horseWoman", PlayerController.HeroType.horseWoman);
        heroMagician = Hero("magician", PlayerController.HeroType.magician);
        // The AudioController component goes on the prefab itself, and Build passes this prefab's
        // transform to RunWithEveryWhere. As an asset it is out of the scene, so Engine.Awaken
        // never wakes this object.
        audioController = Asset("AudioController", "Untagged").transform;
        audioController.gameObject.AddComponent<AudioController>();
        historyScore = Sprite(Asset("historyScore", "Untagged"));

        // Unlike the other map pieces, the floor's box is solid rather than a trigger, and it sits
        // on the Floor layer.
        GameObject floor = Asset("floor", "floor");
        floor.layer = LayerMask.NameToLayer("Floor");
        Box(floor, 5.625f, 0.2f, false);
        floors = new[] { Sprite(floor) };
        clouds = new[] { Sprite(Asset("cloud", "Untagged")) };
        monsters = new[] { Monster(MonsterController.MonsterType.shieldSoldier), Monster(MonsterController.MonsterType.master), Monster(MonsterController.MonsterType.throwSoldier) };
        princesses = new[] { Pickup("princess_lovely", "princess"), Pickup("princess_seductive", "princess"), Pickup("princess_fat", "princess") };
        // The pick-ups that EndLessMap scatters: gold and flowers, which PlayerController collects.
        golds = new[] { Pickup("gold", "gold"), Pickup("flower", "flower") };

        // Tips is registered as a resource, so Resources.Load("ui/tips/Tips") returns this asset
        // before it looks for any file. Its bg and Text children are parented under it, so they
        // leave the scene along with it.
        GameObject tips = Engine.MakeAsset(new GameObject("Tips", typeof(RectTransform)));
        GameObject bg = new GameObject("bg", typeof(RectTransform), typeof(Image));
        bg.transform.parent = tips.transform;
        new GameObject("Text", typeof(RectTransform), typeof(Text)).transform.parent = bg.transform;
        Engine.RegisterResource("ui/tips/Tips", tips);

        // The second argument of Attack becomes DestroyObject.time. Only the thrown attack gets a
        // Rigidbody2D, and the body is added before registering, so the registered object already
        // carries it.
        GameObject bomb = Attack("effect_throwSoldierAttack", 5);
        bomb.AddComponent<Rigidbody2D>();
        Engine.RegisterResource("effect/effect_throwSoldierAttack", bomb);
        Engine.RegisterResource("effect/effect_masterAttack", Attack("effect_masterAttack", 3));

        // Build is only stored here. Engine.LoadScene runs it on every load of "Level", after
        // destroying the previous scene's root objects that are not DontDestroyOnLoad, and wakes
        // the new objects only after Build returns.
        Engine.RegisterScene("Level", Build);
    }

    static void Build()
    {
        // Build runs on every load, so each load makes a new RunWithEveryWhere along with the rest
        // of the scene.
        new GameObject("RunWithEveryWhere").AddComponent<RunWithEveryWhere>().theAudioController = audioController;

        GameObject cam = new GameObject("Main Camera", typeof(Camera), typeof(CameraFollow));
        // Camera.main looks for the MainCamera tag, and so does the visibility pass that sends
        // OnBecameVisible.
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        GameObject deadLine = Trigger("DeadLine", "deadLine", 20, 0.5f);
        // As a child of the camera, the dead line follows it at 7 units below the camera's centre.
        // With the default orthographicSize of 5 the view's bottom edge is 5 below, so the line
        // stays 2 units under the visible area.
        deadLine.transform.parent = cam.transform;
        deadLine.transform.localPosition = new Vector3(0, -7, 0);
        deadLine.AddComponent<DeadLine>();

        // Passing component types to the GameObject constructor adds them at once, so TipsManager
        // and IOS_GameCenter share the LevelManager's object.
        LevelManager manager = new GameObject("LevelManager", typeof(TipsManager), typeof(IOS_GameCenter)).AddComponent<LevelManager>();
        manager.HeroFrog = heroFrog;
        manager.HeroHorseWoman = heroHorseWoman;
        manager.HeroMagician = heroMagician;

        EndLessMap map = new GameObject("Map").AddComponent<EndLessMap>();
        map.mapParent = map.transform;
        map.floor = floors;
        map.clouds = clouds;
        map.monsters = monsters;
        map.princess = princesses;
        map.golds = golds;
        map.historyScore = historyScore;
        map.generateInterval = 2.5f;
        map.generateDistance = 15;
        map.destroyDistance = 10;
        map.nextPosition_floor = Vector3.zero;
        map.nextPosition_cloud = new Vector3(0, 0, 1);
        map.nextPosition_monster = new Vector3(0, 7.9f, 0);
        map.nextPosition_princess = new Vector3(1.5f, 5.5f, 0);
        map.nextPositon_gold = new Vector3(-1, 3.6f, 0);

        // The corner triggers are tall enough to stand beside the hero and the monsters at every height.
        Corner corner = new GameObject("Corner").AddComponent<Corner>();
        corner.LeftCorner = Trigger("LeftCorner", "corner", 0.2f, 100000).transform;
        corner.RightCorner = Trigger("RightCorner", "corner", 0.2f, 100000).transform;

        // Every UI class gets its object and child fields before any of them wakes. LoadScene
        // holds back Awake until Build returns, so the Text swap below is in place when Money and
        // PrincessUI first run.
        foreach (Type type in new[] { typeof(LevelUI), typeof(HeroUI), typeof(PrincessUI), typeof(ShopUI), typeof(Money), typeof(SoundSetup), typeof(UnityADs) })
        {
            UI(type);
        }
        // The princess panel's flower count is one Text, which Money and PrincessUI both fill.
        Money money = UnityEngine.Object.FindObjectOfType<Money>();
        // Drops the placeholder Text that UI made for Money's own field, then points that field at
        // PrincessUI's FlowerValueText.
        UnityEngine.Object.Destroy(money.PrincessPanelFlowerText.gameObject);
        money.PrincessPanelFlowerText = UnityEngine.Object.FindObjectOfType<PrincessUI>().FlowerValueText;
        // InputController is made last; Program's tap command finds it by this name and sends it a
        // pointer-down.
        new GameObject("InputController", typeof(RectTransform), typeof(InputController));
    }

    // A UI object whose public UI fields are filled with child objects named after the fields.
    static void UI(Type type)
    {
        // The root is named after the class, so its field children have paths such as
        // LevelUI/FieldName, which Program's click and show commands pass to GameObject.Find.
        GameObject root = new GameObject(type.Name, typeof(RectTransform));
        Component ui = root.AddComponent(type);
        foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            // Only fields whose type is a Component get a child; GameObject, value and string
            // fields keep their defaults.
            if (!typeof(Component).IsAssignableFrom(f.FieldType)) continue;
            GameObject child = new GameObject(f.Name, typeof(RectTransform));
            child.transform.parent = root.transform;
            // The tip panels are hidden until a tip scales them up.
            if (f.Name == "TipsPanel") child.transform.localScale = Vector3.zero;
            // A RectTransform field takes the child's own transform, which the constructor already
            // made a RectTransform. Any other Component type is added to the child, so a Text
            // field becomes a child of the same name carrying a Text.
            f.SetValue(ui, f.FieldType == typeof(RectTransform) ? child.transform : child.AddComponent(f.FieldType));
            if (f.FieldType == typeof(Toggle)) child.AddComponent<PlaySound>().audioName = "click";
        }
    }

    // A trigger on a kinematic body, so that it meets objects that have no body of their own.
    static GameObject Trigger(string name, string tag, float width, float height)
    {
        // Triggers stay in the scene, unlike the prefabs made through Asset.
        GameObject go = new GameObject(name);
        go.tag = tag;
        go.AddComponent<Rigidbody2D>().isKinematic = true;
        Box(go, width, height, true);
        return go;
    }

    static GameObject Asset(string name, string tag)
    {
        // Every prefab passes through here, so each is out of the scene and carries the given tag;
        // "Untagged" is passed where no tag is needed.
        GameObject go = Engine.MakeAsset(new GameObject(name));
        go.tag = tag;
        return go;
    }

    static Transform Sprite(GameObject go)
    {
        go.AddComponent<SpriteRenderer>();
        return go.transform;
    }

    static void Box(GameObject go, float width, float height, bool trigger)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
    }

    /// <summary>
    /// Adds an empty named child at a height above or below the object's origin. For example, the
    /// hero's v_foot at -0.55 sits just under its 1-unit-tall box, whose bottom edge is at -0.5.
    /// </summary>
    static Transform Mark(GameObject parent, string name, float y)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(0, y, 0);
        return go.transform;
    }

    static Transform Hero(string name, PlayerController.HeroType type)
    {
        GameObject go = Asset("hero_" + name, "Player");
        go.AddComponent<PlayerController>().heroType = type;
        // Unlike the monsters and pick-ups, which have only trigger boxes and no body, the hero
        // has a dynamic Rigidbody2D and a solid 0.8 by 1 box.
        go.AddComponent<Rigidbody2D>();
        Box(go, 0.8f, 1, false);
        Mark(go, "v_foot", -0.55f);
        return Sprite(go);
    }

    static Transform Monster(MonsterController.MonsterType type)
    {
        // The name takes the enum member's name, e.g. monster_shieldSoldier.
        GameObject go = Asset("monster_" + type, "monster");
        go.AddComponent<MonsterController>().monsterType = type;
        Box(go, 0.8f, 0.8f, true);
        // v_head at 0 is the box's centre and v_attack lies 0.3 above it, still inside the
        // 0.8-tall box, whose top is at 0.4.
        Mark(go, "v_head", 0);
        Mark(go, "v_attack", 0.3f);
        return Sprite(go);
    }

    static Transform Pickup(string name, string tag)
    {
        GameObject go = Asset(name, tag);
        // Pick-ups are trigger boxes tagged by the caller, e.g. princess, gold or flower.
        Box(go, 0.6f, 0.8f, true);
        return Sprite(go);
    }

    static GameObject Attack(string name, float life)
    {
        // Attacks return the GameObject rather than its transform, since Register adds a body to
        // one of them and registers both as resources.
        GameObject go = Asset(name, "monsterAttack");
        Box(go, 0.4f, 0.4f, true);
        go.AddComponent<DestroyObject>().time = life;
        Sprite(go);
        return go;
    }
}
