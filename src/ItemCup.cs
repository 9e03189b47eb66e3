/*
 * Catches balls, counts each one, and fills and wobbles a liquid shader. A ball hit raises the
 * count, destroys the ball, updates _FillAmount and restarts a 0.2-second timer. The first hit
 * also starts a one-second tween on the start curve. When the timer runs out, a two-second tween
 * on the end curve replaces it, so the settling wobble begins 0.2 seconds after the last ball.
 * Update writes the curve's value into the wobble properties while isHit is set.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;

public class ItemCup : ItemBallGroup
{
    public Transform tranUIPoint;
    public MeshRenderer _meshRenderer;
    public AnimationCurve _curveStart;
    public AnimationCurve _curveEnd;
    MaterialPropertyBlock propertyBlock;
    Transform tranEffectPoint;
    Animator _animator;
    WaitForSeconds _waitForSeconds = new WaitForSeconds(0.2f);
    private void Awake()
    {
        NowBalls = 0;
        if (tranUIPoint == null)
        {
            tranUIPoint = transform.Find("UIPoint");
        }
        tranEffectPoint = transform.Find("EffectPoint");
        propertyBlock = new MaterialPropertyBlock();
        _animator = GetComponent<Animator>();

        propertyBlock.SetFloat("_FillAmount", 0.4f);
        _meshRenderer.SetPropertyBlock(propertyBlock);
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.collider.CompareTag("Ball"))
        {
            Ball ball = other.gameObject.GetComponent<Ball>();
            NowBalls++;
            ProgressActionOnBallNumChanged();
            ball.DestroyBall();
            SoundManager.getInstance.PlaySound(SoundName.Saw1);
            AddBallValue();
            PoolManager.Spawn<Transform>("Water", "Effect/", tranEffectPoint.position);
            if (_coroutine != null)
            {
                StopCoroutine(_coroutine);
            }
            _coroutine = StartCoroutine(StartTimeout());
            isHit = true;
            // Starts the start-curve tween only when none is running, so repeated hits do not
            // restart it.
            if (_tweener == null || _tweener.IsComplete())
            {
                tempTime = 0;
                useCurve = _curveStart;
                _tweener = DOTween.To(() => tempTime, x => tempTime = x, 1, 1).OnComplete(() =>
                {
                    isHit = false;
                    _tweener.Kill();
                    _tweener = null;
                });
            }
        }
    }

    public void PlayWinAnim()
    {
        _animator.Play("win");
    }
    public void AddBallValue()
    {
        // Maps the fill ratio to a shader value that runs from 0.4 when empty to −0.4 when full.
        // Example: 10 of 20 gives 0.5·0.8 − 0.4 = 0.
        float temp = ((float)NowBalls / (float)numBalls);
        temp *= 0.8f;
        temp -= 0.4f;
        propertyBlock.SetFloat("_FillAmount", -temp);
        _meshRenderer.SetPropertyBlock(propertyBlock);
    }
    private Tweener _tweener;
    private Coroutine _coroutine;
    private bool isHit = false;
    public IEnumerator StartTimeout()
    {
        yield return _waitForSeconds;
        isHit = true;
        if (_tweener != null)
        {
            _tweener.Kill();
            _tweener = null;
        }
        tempTime = 0;
        useCurve = _curveEnd;
        _tweener = DOTween.To(() => tempTime, x => tempTime = x, 1, 2).OnComplete(() =>
        {
            isHit = false;
            _tweener.Kill();
            _tweener = null;
        });
    }
    float tempTime = 0;
    float offset = 0.2f;
    float tempNum = 0;
    AnimationCurve useCurve;
    private void Update()
    {
        if (isHit)
        {
            // The wobble amplitude is offset (0.2) times the curve evaluated at the tweened time,
            // which runs from 0 to 1.
            tempNum = offset * useCurve.Evaluate(tempTime);
            propertyBlock.SetFloat("_WobbleX", tempNum);
            propertyBlock.SetFloat("_WobbleZ", tempNum);
            _meshRenderer.SetPropertyBlock(propertyBlock);
        }
    }
}
