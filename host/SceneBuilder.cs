// The host's part of the unwritten Unity scene: builds GameManager and every object its public
// fields reference, as the scene would hold them, by reflection over public fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Build makes GameManager through Singleton; Fill then walks each component's public fields, and
/// Make gives each field a shared singleton, a prefab template, a sprite or a fresh GameObject
/// placed under its owner, calling Fill again for game components, so the whole object graph is
/// built by recursion.
/// </summary>
public static class SceneBuilder
{
    // Where the code indexes a list, the list gets that many entries; other lists start empty.
    static readonly Dictionary<string, int> listSizes = new Dictionary<string, int>()
    {
        { "guKeTextList", 12 }, { "keLiuLiangFenXiTextList", 9 }, { "buttonTextList", 2 },
        { "xuanChuanTextList", 6 }, { "keYongFlgList", 6 }, { "xuanChuanJiBieItemList", 4 },
        { "caiPinStarImageList", 5 }, { "starImageList", 5 }, { "touXiangList", 4 }, { "touXiangSpriteList", 4 },
        { "zhiDaoItemList", (int)enZhiDao.End },
    };

    // Item prefabs whose component is not named after the field.
    static readonly Dictionary<string, Type> prefabTypes = new Dictionary<string, Type>()
    {
        { "preShiCaiItemGo", typeof(PreKuCunShiCaiItem) }, { "preSelectZuiAiItemGo", typeof(PreZuiAiCaiPinItem) },
    };

    /// <summary>
    /// Holds one component per game MonoBehaviour type, so every field of that type in any panel
    /// points at the same object.
    /// </summary>
    static Dictionary<Type, Component> singletons;
    static Transform canvas;

    /// <summary>
    /// Builds the scene; Awake and Start run as Unity runs them at scene load.
    /// </summary>
    public static GameManager Build()
    {
        FrameDriver.BeginSceneBuild();
        singletons = new Dictionary<Type, Component>();
        canvas = new GameObject("Canvas").transform;
        GameManager gameManager = (GameManager)Singleton(typeof(GameManager));
        AddTutorialButtons(gameManager);
        FrameDriver.EndSceneBuild();
        return gameManager;
    }

    static Component Singleton(Type type)
    {
        if (!singletons.TryGetValue(type, out Component component))
        {
            GameObject go = new GameObject(type.Name);
            go.transform.SetParent(canvas, false);
            component = go.AddComponent(type);
            // Registered before Fill, so a panel whose fields lead back to this type gets this
            // component instead of recursing without end.
            singletons[type] = component;
            // Fill runs while the object is still active; the popup check after it hides the
            // popup's whole subtree, so host clicks on its buttons are refused until it is shown.
            Fill(component);
            // Popups start hidden, as in the scene.
            go.SetActive(!(component is BaseErJiPanel || component is SelectPanel || component is ZhiDaoPanel));
        }
        return component;
    }

    /// <summary>
    /// Sorting on a bool puts false first, so GameObject fields, which give false, come before all
    /// others.
    /// </summary>
    static void Fill(Component owner)
    {
        // GameObjects first, so "timerText" can go inside "timerGo" as in the scene.
        foreach (FieldInfo field in owner.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).OrderBy(f => f.FieldType != typeof(GameObject)))
        {
            // Fields hidden from the Inspector, value types and strings keep their initializer
            // values; MainUIPanel.zhuoZiItemList is one such field.
            if (field.IsDefined(typeof(HideInInspector)) || field.FieldType.IsValueType || field.FieldType == typeof(string))
            {
                continue;
            }
            if (typeof(IList).IsAssignableFrom(field.FieldType) && field.FieldType.IsGenericType)
            {
                IList list = (IList)field.GetValue(owner);
                // A list name not in listSizes leaves size at 0, so the list is not touched.
                listSizes.TryGetValue(field.Name, out int size);
                for (int i = 0; i < size; i++)
                {
                    // Entries are named field name plus index, such as guKeTextList0 to
                    // guKeTextList11, and are made with inList true so each gets its own object.
                    list.Add(Make(owner, field.Name + i, field.FieldType.GetGenericArguments()[0], true));
                }
            }
            else
            {
                object value = Make(owner, field.Name, field.FieldType, false);
                // Null means Make had nothing for this type, or no sprite was found, and the field
                // keeps its initializer.
                if (value != null)
                {
                    field.SetValue(owner, value);
                }
            }
        }
    }

    static object Make(Component owner, string name, Type type, bool inList)
    {
        if (type == typeof(Sprite))
        {
            // Sprites are loaded by field or entry name.
            return Resources.Load(name, typeof(Sprite));
        }
        if (type == typeof(AnimationCurve))
        {
            return new AnimationCurve();
        }
        if (type == typeof(GameObject) && name.StartsWith("pre"))
        {
            // Fields starting with "pre" are templates that code clones with Instantiate, such as
            // MainUIPanel.preZhuoZiItemGo.
            return Prefab(name);
        }
        // Inside a list, a game component falls through and gets its own object; elsewhere it is
        // the shared singleton.
        if (type.Assembly == typeof(GameManager).Assembly && typeof(MonoBehaviour).IsAssignableFrom(type) && !inList)
        {
            return Singleton(type);
        }
        if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
        {
            return null;
        }
        GameObject go = new GameObject(name);
        Transform parent = owner.transform;
        foreach (FieldInfo container in owner.GetType().GetFields().Where(f => f.FieldType == typeof(GameObject) && f.Name.EndsWith("Go")))
        {
            GameObject containerGo = (GameObject)container.GetValue(owner);
            // A GameObject field ending in "Go" holds the other fields whose names start with its
            // stem, such as "timer" for timerGo; when several match, the last one found wins. The
            // containers are already built, because GameObject fields are filled first.
            if (containerGo != null && name != container.Name && name.StartsWith(container.Name.Substring(0, container.Name.Length - 2)))
            {
                parent = containerGo.transform;
            }
        }
        // A UI element sits in two holders of its own, for the code that moves or hides
        // x.transform.parent or x.transform.parent.parent.
        if (type != typeof(GameObject) && type != typeof(Transform))
        {
            // For a Text named ziJinText this gives owner/ziJinText/ziJinText/ziJinText.
            parent = Child(Child(parent, name), name);
        }
        go.transform.SetParent(parent, false);
        // By the rule below, keYongFlgList entries and guanLiKeYongFlgGo start hidden because of
        // "Flg", while daYangGo starts visible.
        if (type == typeof(GameObject))
        {
            // Marks, sub-panels and details start hidden, as in the scene.
            go.SetActive(!(name.Contains("Flg") || name.Contains("flg") || name.Contains("Panel") || name.Contains("XiangQing")));
            return go;
        }
        Component component = go.AddComponent(type);
        if (component is Text text)
        {
            text.rectTransform.sizeDelta = new Vector2(900, 60);
        }
        if (component is GridLayoutGroup grid)
        {
            grid.constraintCount = 1;
        }
        if (component.GetType().Assembly == typeof(GameManager).Assembly)
        {
            // Filled while still active; only a tutorial pointer is hidden afterwards.
            Fill(component);
            // A tutorial pointer shows only at its step.
            go.SetActive(!(component is PreZhiDaoItem));
        }
        return component;
    }

    /// <summary>
    /// The buttons the tutorial steps point at, in enZhiDao order, each calling the handler a
    /// player's tap would. The main screen's buttons that only open a panel call its ShowPanel.
    /// </summary>
    static void AddTutorialButtons(GameManager gm)
    {
        MainUIPanel main = gm.mainUIPanel;
        // Entry i becomes the button of tutorial step i. SelectButton(gm, 1) appears several times
        // and returns the same dialog button each time.
        GameObject[] stepButtons = {
            Button(main.transform, "guanLiButton", gm.guanLiPanel.ShowPanel),
            Button(gm.guanLiPanel.transform, "chuShiButton", gm.guanLiPanel.OnChuShiGuanLiButtonClick),
            Button(gm.chuShiPanel.zhaoPinButton, null, gm.chuShiPanel.OnZhaoPinButtonClick),
            SelectButton(gm, 1),
            Button(gm.chuShiPanel.transform, "closeButton", gm.chuShiPanel.OnCloseButtonClick),
            Button(gm.guanLiPanel.transform, "fuWuYuanButton", gm.guanLiPanel.OnFuWuYuanGuanLiButtonClick),
            Button(gm.fuWuYuanPanel.zhaoPinButton, null, gm.fuWuYuanPanel.OnZhaoPinButtonClick),
            SelectButton(gm, 1),
            Button(main.transform, "xuanChuanButton", gm.xuanChuanPanel.ShowPanel),
            Button(gm.xuanChuanPanel.transform, "paiFaChuanDanButton", () => gm.xuanChuanPanel.OnXuanChuanFangShiClick((int)enXuanChuanType.PaiFaChuanDan)),
            SelectButton(gm, 1),
            Button(main.transform, "caiGouButton", gm.caiGouJiHuaPanel.ShowPanel),
            Button(gm.caiGouJiHuaPanel.transform, "zhiNengCaiGouButton", gm.caiGouJiHuaPanel.OnZhiNengCaiGouButtonClick),
            Button(gm.caiGouJiHuaPanel.transform, "liJiZhiXingButton", gm.caiGouJiHuaPanel.OnLiJiZhiXingButtonClick),
            Button(main.transform, "yingYeButton", gm.yingYePanel.ShowPanel),
            Button(gm.yingYePanel.kaiShiYingYeGo.transform, "kaiShiYingYeButton", () => gm.yingYePanel.OnYingYeShiJianClick(11)),
            Button(main.transform, "dengJiButton", main.OnDengJiClick),
            SelectButton(gm, 0),
            null,
            Button(gm.yingYePanel.daYangGo.transform, "daYangButton", gm.yingYePanel.OnDaYangClick),
            Button(gm.daYangPanel.zhiFuButton.transform, null, gm.daYangPanel.OnZhiFuButtonClick),
        };
        // Copies the DianJiYingYe entry into the DianJiYingYe2 slot, so both steps point at the
        // same button.
        stepButtons[(int)enZhiDao.DianJiYingYe2] = stepButtons[(int)enZhiDao.DianJiYingYe];
        for (int i = 0; i < stepButtons.Length; i++)
        {
            // zhiDaoItemList has (int)enZhiDao.End entries from listSizes; stepButtons must not be
            // longer than that.
            gm.zhiDaoPanel.zhiDaoItemList[i].clickButtonGo = stepButtons[i];
        }
    }

    static GameObject SelectButton(GameManager gm, int index)
    {
        // Each dialog Text sits in two holders; the inner one, named after the list entry, is the
        // one that gets the Button.
        Transform buttonTransform = gm.selectPanel.buttonTextList[index].transform.parent;
        // The Button is added only the first time, so repeated steps don't stack listeners.
        if (buttonTransform.GetComponent<Button>() == null)
        {
            Button(buttonTransform, null, () => gm.selectPanel.OnSelectButtonClick(index));
        }
        return buttonTransform.gameObject;
    }

    /// <summary>
    /// A button on a new child called name, or on parent itself when name is null.
    /// </summary>
    static GameObject Button(Transform parent, string name, UnityEngine.Events.UnityAction onClick)
    {
        // With a null name the button goes on the object passed in, as for
        // chuShiPanel.zhaoPinButton.
        Transform buttonTransform = name == null ? parent : Child(parent, name);
        buttonTransform.gameObject.AddComponent<Button>().onClick.AddListener(onClick);
        return buttonTransform.gameObject;
    }

    static Transform Child(Transform parent, string name)
    {
        Transform child = new GameObject(name).transform;
        child.SetParent(parent, false);
        return child;
    }

    static GameObject Prefab(string name)
    {
        GameObject prefab = FrameDriver.CreatePrefab(name);
        if (!prefabTypes.TryGetValue(name, out Type type))
        {
            // The type comes from the name: "preZhuoZiItemGo" loses "pre" and "Go" to become
            // "ZhuoZiItem", then "PreZhuoZiItem"; a stem not ending in Item gets Item added.
            string typeName = "Pre" + (name.EndsWith("Go") ? name.Substring(3, name.Length - 5) : name.Substring(3));
            type = typeof(GameManager).Assembly.GetType(typeName.EndsWith("Item") ? typeName : typeName + "Item");
        }
        // With no such type the template stays a bare GameObject.
        if (type != null)
        {
            Fill(prefab.AddComponent(type));
        }
        return prefab;
    }
}
