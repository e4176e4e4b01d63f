/*
 * Builds scenes from code. Make creates a named object under an optional parent with the given
 * components, and Add, UI, Label and Button build on it. FillBlanks walks scripts by reflection
 * and gives each unset reference field of a listed leaf type a placeholder child object or asset,
 * so those fields are non-null afterwards. Arrays of those types get a one-element array when
 * null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part of building a scene in code: objects, components, and blank leaf references
/// (texts, images, sounds, placeholders) for the fields the scene leaves unset.
/// </summary>
public static class SceneKit
{
    /// <summary>
    /// Only fields of these types, or arrays of them, are filled; all other fields are left as they
    /// are.
    /// </summary>
    private static readonly Type[] k_LeafTypes =
    {
        typeof(GameObject), typeof(Transform), typeof(RectTransform), typeof(Text), typeof(Image),
        typeof(Button), typeof(Outline), typeof(CanvasGroup), typeof(ParticleSystem), typeof(AudioSource),
        typeof(SpriteMask), typeof(MeshRenderer), typeof(LineRenderer), typeof(Sprite), typeof(AudioClip),
        typeof(Material), typeof(Mesh), typeof(Texture2D)
    };

    public static GameObject Make(string i_Name, Transform i_Parent = null, params Type[] i_Components)
    {
        GameObject gameObject = new GameObject(i_Name);
        if (i_Parent != null)
        {
            // Passing false to SetParent keeps local coordinates, so the child sits at its
            // parent's origin.
            gameObject.transform.SetParent(i_Parent, false);
        }
        foreach (Type type in i_Components)
        {
            gameObject.AddComponent(type);
        }
        return gameObject;
    }

    public static T Add<T>(string i_Name, Transform i_Parent = null) where T : Component
    {
        return Make(i_Name, i_Parent).AddComponent<T>();
    }

    /// <summary>A UI object: its transform is a RectTransform.</summary>
    public static GameObject UI(string i_Name, Transform i_Parent, params Type[] i_Components)
    {
        // RectTransform comes first, so it replaces the Transform before the other components are
        // added.
        return Make(i_Name, i_Parent, new[] { typeof(RectTransform) }.Concat(i_Components).ToArray());
    }

    public static Text Label(string i_Name, Transform i_Parent, string i_Text = "")
    {
        Text text = UI(i_Name, i_Parent, typeof(Text)).GetComponent<Text>();
        text.text = i_Text;
        return text;
    }

    public static Button Button(string i_Name, Transform i_Parent, Action i_OnClick = null)
    {
        Button button = UI(i_Name, i_Parent, typeof(Image), typeof(Button)).GetComponent<Button>();
        if (i_OnClick != null)
        {
            // Wrapped in a lambda because onClick listeners are UnityActions.
            button.onClick.AddListener(() => i_OnClick());
        }
        return button;
    }

    public static Sprite BlankSprite(string i_Name)
    {
        // The sprite covers the whole 4×4 texture with a centred pivot.
        Texture2D texture = new Texture2D(4, 4);
        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
        sprite.name = i_Name;
        return sprite;
    }

    /// <summary>
    /// Fills every null leaf field (public or [SerializeField]) of the scripts under the roots with a
    /// blank child object or asset named after the field; arrays get one blank element.
    /// </summary>
    public static void FillBlanks(IEnumerable<GameObject> i_Roots)
    {
        foreach (GameObject root in i_Roots)
        {
            foreach (MonoBehaviour script in root.GetComponentsInChildren<MonoBehaviour>(true))
            {
                FillBlanks(script);
            }
        }
    }

    public static void FillBlanks(MonoBehaviour i_Script)
    {
        // Climbs the class chain up to but not including MonoBehaviour. DeclaredOnly reads each
        // class's own fields once, private base-class fields included.
        for (Type type = i_Script.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Only public or [SerializeField] fields are filled.
                if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null)
                {
                    continue;
                }
                // Only a null array is replaced; an existing array, even an empty one, is kept.
                // The element is named after the field plus "0".
                if (field.FieldType.IsArray && Array.IndexOf(k_LeafTypes, field.FieldType.GetElementType()) >= 0)
                {
                    if (field.GetValue(i_Script) == null)
                    {
                        Array array = Array.CreateInstance(field.FieldType.GetElementType(), 1);
                        array.SetValue(Blank(field.FieldType.GetElementType(), field.Name + "0", i_Script.transform), 0);
                        field.SetValue(i_Script, array);
                    }
                }
                else if (Array.IndexOf(k_LeafTypes, field.FieldType) >= 0 && (UnityEngine.Object)field.GetValue(i_Script) == null)
                {
                    field.SetValue(i_Script, Blank(field.FieldType, field.Name, i_Script.transform));
                }
            }
        }
    }

    /// <summary>
    /// Asset types are created on their own, outside the hierarchy. Every other type gets a new
    /// child of the script's object, a UI object when that parent is a RectTransform. GameObject
    /// and Transform return the new object itself or its transform.
    /// </summary>
    private static object Blank(Type i_Type, string i_Name, Transform i_Parent)
    {
        if (i_Type == typeof(Sprite))
        {
            return BlankSprite(i_Name);
        }
        if (i_Type == typeof(AudioClip) || i_Type == typeof(Material) || i_Type == typeof(Mesh) || i_Type == typeof(Texture2D))
        {
            UnityEngine.Object asset = i_Type == typeof(Texture2D) ? new Texture2D(4, 4) : (UnityEngine.Object)Activator.CreateInstance(i_Type);
            asset.name = i_Name;
            return asset;
        }
        bool isUI = i_Parent is RectTransform;
        GameObject gameObject = isUI ? UI(i_Name, i_Parent) : Make(i_Name, i_Parent);
        if (i_Type == typeof(GameObject))
        {
            return gameObject;
        }
        if (i_Type == typeof(Transform) || (i_Type == typeof(RectTransform) && isUI))
        {
            return gameObject.transform;
        }
        if (i_Type == typeof(RectTransform))
        {
            // Under a non-UI parent the child has a plain Transform, so a RectTransform is added
            // in its place.
            return gameObject.AddComponent<RectTransform>();
        }
        if (i_Type == typeof(Button))
        {
            // A blank Button is given an Image as well.
            gameObject.AddComponent<Image>();
        }
        return gameObject.AddComponent(i_Type);
    }
}
