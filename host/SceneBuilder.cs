// The host's part of the unwritten Unity scene: builds GameManager and every object its public
// fields reference, as the scene would hold them, by reflection over public fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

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
            singletons[type] = component;
            Fill(component);
            // Popups start hidden, as in the scene.
            go.SetActive(!(component is BaseErJiPanel || component is SelectPanel || component is ZhiDaoPanel));
        }
        return component;
    }

    static void Fill(Component owner)
    {
        foreach (FieldInfo field in owner.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (field.IsDefined(typeof(HideInInspector)) || field.FieldType.IsValueType || field.FieldType == typeof(string))
            {
                continue;
            }
            if (typeof(IList).IsAssignableFrom(field.FieldType) && field.FieldType.IsGenericType)
            {
                IList list = (IList)field.GetValue(owner);
                listSizes.TryGetValue(field.Name, out int size);
                for (int i = 0; i < size; i++)
                {
                    list.Add(Make(owner, field.Name + i, field.FieldType.GetGenericArguments()[0], true));
                }
            }
            else
            {
                object value = Make(owner, field.Name, field.FieldType, false);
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
            return Resources.Load(name, typeof(Sprite));
        }
        if (type == typeof(AnimationCurve))
        {
            return new AnimationCurve();
        }
        if (type == typeof(GameObject) && name.StartsWith("pre"))
        {
            return Prefab(name);
        }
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
        // A UI element sits in two holders of its own, for the code that moves or hides
        // x.transform.parent or x.transform.parent.parent.
        if (type != typeof(GameObject) && type != typeof(Transform))
        {
            parent = Child(Child(parent, name), name);
        }
        go.transform.SetParent(parent, false);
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
            Fill(component);
        }
        return component;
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
            string typeName = "Pre" + name.Substring(3).Replace("Go", "");
            type = typeof(GameManager).Assembly.GetType(typeName.EndsWith("Item") ? typeName : typeName + "Item");
        }
        if (type != null)
        {
            Fill(prefab.AddComponent(type));
        }
        return prefab;
    }
}
