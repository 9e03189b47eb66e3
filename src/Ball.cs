/*
 * Wraps a pooled ball's Rigidbody2D with force and velocity helpers and keeps each fired ball in a
 * static list so all of them can be removed at once. DestroyBall cancels any timeout, hands the
 * object to PoolManager, raises the static event and drops the ball from that list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class Ball : MonoBehaviour
{
    /// <summary>
    /// Shared by all instances; AddToPoolOut fills it and DestroyBall empties it.
    /// </summary>
    static List<Ball> listPoolOut = new List<Ball>();
    Rigidbody2D _rigidbody2D;
    Coroutine _coroutine;
    private void Awake()
    {
        _rigidbody2D = GetComponent<Rigidbody2D>();
    }

    /// <summary>
    /// 加入对象池
    /// </summary>
    public void AddToPoolOut()
    {
        listPoolOut.Add(this);
    }
    /// <summary>
    /// 全部销毁对象池里的Ball
    /// </summary>
    public static void DespawnAll()
    {
        // Walks backwards because each DestroyBall removes its own ball from the list, and
        // removing index i leaves the lower indices unchanged.
        for (int i = listPoolOut.Count - 1; i >= 0; i--)
        {
            listPoolOut[i].DestroyBall();
        }
    }
    public void AddForce(Vector2 force)
    {
        _rigidbody2D.AddForce(force);
    }
    /// <summary>
    /// 将速度置空
    /// </summary>
    public void ClaerForce()
    {
        _rigidbody2D.velocity = Vector2.zero;
    }


    public static event Action ActionOnDestroyBall;
    public void DestroyBall()
    {
        StopOuttime();
        PoolManager.Despawn(gameObject);
        ActionOnDestroyBall?.Invoke();
        if (listPoolOut.Contains(this))
        {
            listPoolOut.Remove(this);
        }
    }
    public void StartOuttime(float time)
    {
        // Cancels any earlier timer, so only the latest delay counts.
        StopOuttime();
        _coroutine = StartCoroutine(StartOuttimeCoro(time));
    }
    public void StopOuttime()
    {
        if (_coroutine != null)
        {
            StopCoroutine(_coroutine);
        }
    }
    IEnumerator StartOuttimeCoro(float time)
    {
        yield return new WaitForSeconds(time);
        DestroyBall();
    }
}
