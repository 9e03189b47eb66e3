using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads each view from Prefabs/UI once, under the scene's Canvas, and opens or closes it.
/// </summary>
public class UIManager : SingleBase<UIManager>
{
    private Dictionary<Type, UIBase> dicView = new Dictionary<Type, UIBase>();
    private Camera uiCamera;
    public Camera UiCamera
    {
        get
        {
            if (uiCamera == null)
            {
                uiCamera = GameObject.Find("UICamera").GetComponent<Camera>();
            }
            return uiCamera;
        }
    }
    public void Open<T>(params object[] values) where T : UIBase
    {
        UIBase view;
        // A view destroyed with its scene counts as not loaded.
        if (!dicView.TryGetValue(typeof(T), out view) || view == null)
        {
            T prefab = Resources.Load<T>("Prefabs/UI/" + typeof(T).Name);
            view = UnityEngine.Object.Instantiate(prefab, GameObject.Find("Canvas").transform, false);
            dicView[typeof(T)] = view;
        }
        view.Show(values);
    }
    public void Close<T>() where T : UIBase
    {
        UIBase view;
        if (dicView.TryGetValue(typeof(T), out view) && view != null && view.gameObject.activeSelf)
        {
            view.Hide();
        }
    }
}
