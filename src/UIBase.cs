/*
 * Awake walks from the concrete type up to, but not including, UIBase, reading only each level's
 * declared fields, so fields on intermediate bases are bound too. InitView runs after every bound
 * field is set. Show calls Open and Hide calls Close(0), which toggle the object, and enabling or
 * disabling it fires OnActive or OnDisActive.
 */
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Base of the views: binds each [UIItem] field to the component of the field's type on the
/// descendant of that name, then calls InitView. UIManager opens and closes it.
/// </summary>
public class UIBase : MonoBase
{
    protected override void Awake()
    {
        base.Awake();
        for (Type type = GetType(); type != typeof(UIBase); type = type.BaseType)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                UIItemAttribute item = field.GetCustomAttribute<UIItemAttribute>();
                if (item != null)
                {
                    // An unmatched name leaves FindChild null and this call throws; a match
                    // lacking the component sets the field to null.
                    field.SetValue(this, FindChild(transform, item.Name).GetComponent(field.FieldType));
                }
            }
        }
        InitView();
    }
    protected virtual void InitView()
    {
    }
    protected virtual void Open(params object[] values)
    {
        gameObject.SetActive(true);
    }
    protected virtual void Close(float time)
    {
        gameObject.SetActive(false);
    }
    internal void Show(object[] values)
    {
        Open(values);
    }
    internal void Hide()
    {
        Close(0);
    }
    protected override void OnEnable()
    {
        base.OnEnable();
        OnActive();
    }
    private void OnDisable()
    {
        OnDisActive();
    }
    protected virtual void OnActive()
    {
    }
    protected virtual void OnDisActive()
    {
    }
    protected T GetChildElement<T>(string name) where T : Component
    {
        return FindChild(transform, name).GetComponent<T>();
    }
    private static Transform FindChild(Transform parent, string name)
    {
        foreach (Transform child in parent)
        {
            // Depth-first: a child's whole subtree is searched before its next sibling.
            Transform found = child.name == name ? child : FindChild(child, name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }
}
