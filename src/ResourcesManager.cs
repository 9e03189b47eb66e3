/*
 * Loads an asset from Resources without blocking: LoadAsync starts a TaskManager coroutine that
 * waits for the request, reports progress once at 1, then hands the asset, cast to T, to the
 * callback.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Loads resources asynchronously; the callback runs on a later frame.
/// </summary>
public class ResourcesManager : SingleBase<ResourcesManager>
{
    public void LoadAsync<T>(string name, string path, Action<float> progress, Action<T> callback) where T : UnityEngine.Object
    {
        TaskManager.CreateTask(Load(path + name, progress, callback));
    }
    private IEnumerator Load<T>(string fullPath, Action<float> progress, Action<T> callback) where T : UnityEngine.Object
    {
        ResourceRequest request = Resources.LoadAsync<T>(fullPath);
        yield return request;
        progress?.Invoke(1);
        callback((T)request.asset);
    }
}
