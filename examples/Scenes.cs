// The host's scene builders: each makes the objects that a scene's scripts look up by name or
// hold in public fields, adds the scripts and sets their fields, as Unity's scene files do.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Host
{
    /// <summary>
    /// Names of the plain objects each level gets. Kit makes them with no script.
    /// </summary>
    private static readonly string[] FRUITS = {
        "fruit_01_cherry", "fruit_02_strawberry", "fruit_03_pear", "fruit_04_red_apple", "fruit_05_green_apple",
        "fruit_06_mango", "fruit_07_coconut", "fruit_08_banana", "fruit_09_orange", "fruit_10_green_lime",
        "fruit_11_yellow_lime", "fruit_12_watermelon", "fruit_13_pineapple", "fruit_14_blueberry", "fruit_15_grape"
    };

    /// <summary>
    /// Builds a scene by name: the picker "SelectIdiom" first, then those that the scripts load.
    /// </summary>
    public static void Build(string scene)
    {
        // Printed for every scene built, so a transcript shows each load in order.
        output.WriteLine("scene " + scene);
        switch (scene)
        {
            case "SelectIdiom":
                // Fill makes an object for each public GameObject or Transform field the script
                // leaves empty, named after that field.
                Fill(Kit("select_idiom").AddComponent<SelectIdiom>());
                break;
            case "Intro":
                IntroScene intro = Fill(Kit("intro").AddComponent<IntroScene>());
                intro.mainCamera.position = new Vector3(0f, 6f, -5f);
                // The skip button starts hidden. Find still reaches its Text child as
                // skipButton/Text, because an inactive match is returned when no active one
                // exists.
                intro.skipButton.gameObject.SetActive(false);
                Kit("Text").transform.parent = intro.skipButton;
                // Child gives each tomato a child object with a mesh renderer and a collider.
                Child(intro.tomatoRed, "tomato");
                foreach (Transform tomatoChild in new[] { intro.tomatoChild_0, intro.tomatoChild_1, intro.tomatoChild_2, intro.tomatoChild_3 })
                {
                    Child(tomatoChild, "tomato_child_1");
                }
                break;
            case "Cover":
                Fill(Kit("cover").AddComponent<Cover>());
                break;
            case "Instructions":
                Fill(Kit("instructions").AddComponent<Instructions>());
                break;
            case "Death":
                DeathScene death = Fill(Kit("death").AddComponent<DeathScene>());
                Child(death.tomatoRed, "tomato");
                death.smashedTomatoe.gameObject.SetActive(false);
                break;
            case "Ending":
                Fill(Kit("ending").AddComponent<Ending>()).overlayText.gameObject.SetActive(false);
                break;
            default:
                // Any other name is read as Level_NN and made 0-based, so Level_02 gives level 1.
                // A name not of that form throws from Substring or int.Parse.
                BuildLevel(int.Parse(scene.Substring("Level_".Length)) - 1);
                break;
        }
    }

    private static void BuildLevel(int level)
    {
        GameObject wall = Kit("milk_box_wall");
        wall.AddComponent<MilkBoxWall>();
        wall.transform.position = new Vector3(-6f, 0f, 0f);
        Kit("milkPSWrapper").AddComponent<ParticleSystem>();
        Kit("olive_catapult");
        foreach (string fruit in FRUITS)
        {
            Kit(fruit);
        }

        Kitchen kitchen = Kit("kitchen").AddComponent<Kitchen>();
        // Must be set before the first frame, when Kitchen.Start loads round 0 of this level.
        kitchen.level = level;
        // Each Egg call makes the object and then takes it out of the scene. Only the copies that
        // Kitchen instantiates run in the level.
        kitchen.toothPickPrefab = Egg<EggToothpick>("egg_toothpick", false);
        kitchen.toothPickShieldedPrefab = Egg<EggToothpick>("egg_toothpick_shielded", true);
        kitchen.toothPickNoShieldPrefab = Egg<EggToothpickNoShield>("egg_toothpick_no_shield", false);
        kitchen.knifePrefab = Egg<EggKnife>("egg_knife", false);
        kitchen.forkPrefab = Egg<EggFork>("egg_fork", false);

        Catapult catapult = Kit("catapult").AddComponent<Catapult>();
        GameObject olive = Kit("olive_bullet");
        olive.AddComponent<Olive>();
        olive.AddComponent<BoxCollider>();
        // The olive becomes a prefab too, staying out of the scene until copies are made from it.
        catapult.olivePrefab = Engine.MakePrefab(olive.transform);

        // Kitchen.Start and Olive both look this object up by the name hud.
        Hud hud = Kit("hud").AddComponent<Hud>();
        hud.kitchen = kitchen.gameObject;
        hud.catapult = catapult.gameObject;
        hud.milkBoxWall = wall;
        hud.bg = Kit("hud_bg");
        // The fields set just above are not empty, so Fill keeps them and fills only the rest.
        Fill(hud).mainCamera.transform.position = new Vector3(0f, 5f, -20f);
    }

    /// <summary>
    /// An egg prefab: its script, a head, and a soda cap shield where it has one.
    /// </summary>
    private static Transform Egg<T>(string name, bool shielded) where T : BaseEgg, new()
    {
        GameObject egg = Kit(name);
        // Fill runs on the egg's script before its children exist. The objects Fill makes are not
        // children of the egg, so MakePrefab leaves them in the scene.
        Fill(egg.AddComponent<T>());
        egg.AddComponent<BoxCollider>();
        // Every egg gets a head with EggHead. Only egg_toothpick_shielded also gets a shield child
        // with SodaCapShield.
        Child(egg.transform, "head").AddComponent<EggHead>();
        if (shielded)
        {
            Child(egg.transform, "shield").AddComponent<SodaCapShield>();
        }
        return Engine.MakePrefab(egg.transform);
    }

    /// <summary>
    /// A Kit object with a mesh renderer and a collider added, placed under parent. MakePrefab and
    /// Find treat it as a child.
    /// </summary>
    private static GameObject Child(Transform parent, string name)
    {
        GameObject child = Kit(name);
        child.AddComponent<SkinnedMeshRenderer>();
        child.AddComponent<BoxCollider>();
        child.transform.parent = parent;
        return child;
    }

    /// <summary>
    /// An object with the engine components that the scripts ask of the objects they hold.
    /// </summary>
    private static GameObject Kit(string name)
    {
        // Each object gets the same seven components, whichever of them its scripts use.
        GameObject gameObject = new GameObject(name);
        gameObject.AddComponent<RectTransform>();
        gameObject.AddComponent<Text>();
        gameObject.AddComponent<Image>();
        gameObject.AddComponent<RawImage>();
        gameObject.AddComponent<Animator>();
        gameObject.AddComponent<Rigidbody>();
        gameObject.AddComponent<AudioSource>();
        return gameObject;
    }

    /// <summary>
    /// Gives each public field left empty an object named after it, or a blank material or clip.
    /// </summary>
    private static T Fill<T>(T script) where T : MonoBehaviour
    {
        // Only public instance fields are filled. A value-type field is never null once boxed, so
        // it is skipped, and fields set before the call are kept.
        foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (field.GetValue(script) != null)
            {
                continue;
            }
            // GameObject and Transform fields get a whole Kit object rather than a bare instance.
            if (field.FieldType == typeof(GameObject))
            {
                field.SetValue(script, Kit(field.Name));
            }
            else if (field.FieldType == typeof(Transform))
            {
                field.SetValue(script, Kit(field.Name).transform);
            }
            else if (field.FieldType.IsSubclassOf(typeof(UnityEngine.Object)))
            {
                // Any other engine object type, such as Material or AudioClip, is made with its
                // parameterless constructor and named after the field. Other field types, strings
                // included, stay null.
                UnityEngine.Object blank = (UnityEngine.Object)Activator.CreateInstance(field.FieldType);
                blank.name = field.Name;
                field.SetValue(script, blank);
            }
        }
        return script;
    }
}
