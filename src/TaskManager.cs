using System.Collections;
using UnityEngine;

/// <summary>
/// Runs coroutines on one object that lives for the whole game.
/// </summary>
public class TaskManager : MonoBehaviour
{
    private static TaskManager instance;
    public static Coroutine CreateTask(IEnumerator task)
    {
        if (instance == null)
        {
            GameObject gameObject = new GameObject(nameof(TaskManager));
            DontDestroyOnLoad(gameObject);
            instance = gameObject.AddComponent<TaskManager>();
        }
        return instance.StartCoroutine(task);
    }
}
