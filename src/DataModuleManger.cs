using System;
using System.Collections.Generic;

/// <summary>
/// Makes each data module once and hands the same one out after that.
/// </summary>
public static class DataModuleManger
{
    static Dictionary<Type, object> dicModule = new Dictionary<Type, object>();
    public static T GetDataModule<T>() where T : new()
    {
        object module;
        if (!dicModule.TryGetValue(typeof(T), out module))
        {
            module = new T();
            dicModule[typeof(T)] = module;
        }
        return (T)module;
    }
}
