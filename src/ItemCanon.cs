/*
 * Fires balls from a shot point in a repeating coroutine and draws a dotted trajectory preview.
 * StartShotBall and EndShotBall start and stop the coroutine and report the firing state through
 * ActionOnShotBallStatuChanged. Each shot lowers NowBalls and raises the inherited count event.
 * Start spawns ten preview dots from the pool, Update repositions them every frame to follow the
 * shot point, and OnDestroy returns them to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class ItemCanon : ItemBallGroup
{
    public float gunForce = 2;
    public float shotInterval = 0.2f;
    public bool isEditPlay = false;
    public Transform tranUIPoint;
    public Transform tranShotPoint;
    List<Transform> listShotline = new List<Transform>();
    public event Action<bool> ActionOnShotBallStatuChanged;
    Animator _animator;
    private void Awake()
    {
        NowBalls = numBalls;
        if (tranUIPoint == null)
        {
            tranUIPoint = transform.Find("UIPoint");
        }
        if (tranShotPoint == null)
        {
            tranShotPoint = transform.Find("ShotPoint");
        }
        _animator = GetComponent<Animator>();
    }
    private void Start()
    {
        InitShotline();
        // Built once here, so later changes to shotInterval do not affect the firing rate.
        wait = new WaitForSeconds(shotInterval);
        if (Application.isEditor && isEditPlay)
        {
            StartShotBall();
        }
    }
    Coroutine coroShot;
    WaitForSeconds wait;
    public void StartShotBall()
    {
        // Stops any running loop first, so only one firing loop runs.
        if (coroShot != null)
        {
            StopCoroutine(coroShot);
            coroShot = null;
        }
        coroShot = StartCoroutine(OutBall());
        if (ActionOnShotBallStatuChanged != null)
        {
            ActionOnShotBallStatuChanged.Invoke(true);
        }
    }
    public void EndShotBall()
    {
        if (coroShot != null)
        {
            StopCoroutine(coroShot);
            coroShot = null;
        }
        if (ActionOnShotBallStatuChanged != null)
        {
            ActionOnShotBallStatuChanged.Invoke(false);
        }
    }
    private void InitShotline()
    {
        Transform tran;
        float alpha = 1f;
        for (int i = 0; i < 10; i++)
        {
            tran = PoolManager.Spawn<Transform>("Shotline", "Prefabs/LevelItems/", tranShotPoint.position);
            var spriteR = tran.GetComponent<SpriteRenderer>();
            var color = spriteR.color;
            color.a = alpha;
            spriteR.color = color;
            // Alpha falls by 0.1 per dot, from 1 down to 0.1 for the tenth.
            alpha -= 0.1f;
            listShotline.Add(tran);
        }
        AnalyzeShotline();
    }
    private void AnalyzeShotline()
    {
        SetPos(tranShotPoint.position, tranShotPoint.up * gunForce / 50, 0.05f);
    }
    void SetPos(Vector3 orgPos, Vector3 v, float interval = 0.05f)
    {
        Vector3 startPos = tranShotPoint.position;
        float useInterval = interval;
        for (int i = 0; i < listShotline.Count; i++)
        {
            // Time t runs 0.05, 0.10 and so on per dot. Each position is the launch velocity times
            // t plus a downward drop of 4.9·t². Example: gunForce 2 gives v = up·0.04, so the
            // first dot sits 0.002 along up and 0.01225 below.
            float y = -4.9f * useInterval * useInterval;
            listShotline[i].position = startPos + v * useInterval + Vector3.up * y;
            useInterval += interval;
        }
    }

    private void OnDestroy()
    {
        foreach (var item in listShotline)
        {
            if (item != null)
            {
                PoolManager.Despawn(item.gameObject);
            }
        }
    }
    int tempIndex = 1;
    IEnumerator OutBall()
    {
        while (true)
        {
            // In the editor while playing with isEditPlay set, the loop ignores an empty count and
            // keeps firing; otherwise it ends once NowBalls reaches zero.
            if (
                (!Application.isEditor || !Application.isPlaying || !isEditPlay) &&
                NowBalls <= 0)
                break;

            Ball ball = PoolManager.Spawn<Ball>("Ball" + tempIndex, "Prefabs/Balls/", tranShotPoint.position);
            tempIndex++;
            // Cycles the prefab name through Ball1, Ball2 and Ball3.
            if (tempIndex == 4)
            {
                tempIndex = 1;
            }
            // Zeroes velocity so the push starts from rest, and registers the ball for
            // Ball.DespawnAll before pushing it along the shot point's up axis.
            ball.ClaerForce();
            ball.AddToPoolOut();
            ball.AddForce(tranShotPoint.up * gunForce);
            SoundManager.getInstance.PlaySound(SoundName.Shot1);
            NowBalls--;
            ProgressActionOnBallNumChanged();

            Transform tranEft = PoolManager.Spawn<Transform>("Smoke", "Effect/", tranShotPoint.position);
            tranEft.rotation = tranShotPoint.rotation;
            _animator.CrossFade("Cannon", 0.1f);
            yield return wait;
        }
    }

    void Update()
    {
        AnalyzeShotline();
    }
}
