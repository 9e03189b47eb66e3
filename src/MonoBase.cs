using UnityEngine;

/// <summary>
/// Base behaviour whose engine messages subclasses override.
/// </summary>
public class MonoBase : MonoBehaviour
{
    protected virtual void Awake()
    {
    }
    protected virtual void OnEnable()
    {
    }
    protected virtual void Update()
    {
    }
}
