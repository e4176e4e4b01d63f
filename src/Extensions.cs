using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>Small helpers the scripts call on delegates, strings, objects and buttons.</summary>
public static class Extensions
{
    /// <summary>Invokes the action unless it is null.</summary>
    public static void InvokeSafe(this Action i_Action)
    {
        if (i_Action != null)
        {
            i_Action();
        }
    }

    public static void InvokeSafe<T>(this Action<T> i_Action, T i_Value)
    {
        if (i_Action != null)
        {
            i_Action(i_Value);
        }
    }

    /// <summary>Logs the exception and sends it as an "Exception" analytics event.</summary>
    public static void Process(this Exception i_Exception, string i_ClassName, string i_MethodName)
    {
        string source = string.Format("{0}-{1}", i_ClassName, i_MethodName);
        string eventLabel = string.Format("{0} - Error:{1}  Stack:{2}", source, i_Exception.Message, i_Exception.StackTrace);
        Debug.LogError(eventLabel);
        GoogleAnalyticsV4.instance.LogEvent("Exception", source, eventLabel, 0);
    }

    /// <summary>Wraps the text in a rich-text colour tag.</summary>
    public static string SetColor(this string i_Text, Color i_Color)
    {
        return string.Format("<color=#{0}>{1}</color>", ColorUtility.ToHtmlStringRGBA(i_Color), i_Text);
    }

    /// <summary>The characters in reverse order (right-to-left names).</summary>
    public static string Reverse(this string i_Text)
    {
        char[] chars = i_Text.ToCharArray();
        Array.Reverse(chars);
        return new string(chars);
    }

    /// <summary>A sprite covering the whole texture, pivot in the middle.</summary>
    public static Sprite ConvertToSprite(this Texture2D i_Texture)
    {
        return Sprite.Create(i_Texture, new Rect(0, 0, i_Texture.width, i_Texture.height), new Vector2(0.5f, 0.5f));
    }

    /// <summary>The first descendant (any depth, active or not) with this name, or null.</summary>
    public static GameObject FindObject(this GameObject i_Root, string i_Name)
    {
        foreach (Transform child in i_Root.transform)
        {
            if (child.name == i_Name)
            {
                return child.gameObject;
            }

            GameObject found = child.gameObject.FindObject(i_Name);
            if (found != null)
            {
                return found;
            }
        }

        return null;
    }

    /// <summary>The T on the first object of this hierarchy (itself included) with the tag, or null.</summary>
    public static T FindObjectTag<T>(this GameObject i_Root, string i_Tag) where T : Component
    {
        if (i_Root.CompareTag(i_Tag))
        {
            T component = i_Root.GetComponent<T>();
            if (component != null)
            {
                return component;
            }
        }

        foreach (Transform child in i_Root.transform)
        {
            T found = child.gameObject.FindObjectTag<T>(i_Tag);
            if (found != null)
            {
                return found;
            }
        }

        return null;
    }

    /// <summary>Shows the child of that name and hides its siblings; without such a child nothing changes.</summary>
    public static void ShowOnlyChild(this Transform i_Parent, string i_Name)
    {
        if (i_Parent.Find(i_Name) == null)
        {
            return;
        }

        foreach (Transform child in i_Parent)
        {
            child.gameObject.SetActive(child.name == i_Name);
        }
    }

    public static void AddListener(this Button i_Button, UnityAction i_Action)
    {
        i_Button.onClick.AddListener(i_Action);
    }

    public static void RemoveListener(this Button i_Button, UnityAction i_Action)
    {
        i_Button.onClick.RemoveListener(i_Action);
    }

    public static int ToInt(this bool i_Value)
    {
        return i_Value ? 1 : 0;
    }

    public static bool ToBoolean(this int i_Value)
    {
        return i_Value != 0;
    }
}
