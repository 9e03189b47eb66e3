/*
 * Sizes a SpriteRenderer once at Start from the assigned camera's pixel dimensions divided by a
 * fixed divisor.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BGSize : MonoBehaviour {

    public Camera _camera = null;
    private float num = 38.7f;

    private SpriteRenderer _spriteRenderer = null;

    private void Awake()
    {
        _spriteRenderer = GetComponent<SpriteRenderer>();
    }
    // Use this for initialization
    void Start () {
        reSize();
    }

    private void reSize()
    {
        // A 1920x1080 camera gives a size of about 49.6 by 27.9; _camera must be assigned and the
        // object must carry a SpriteRenderer.
        _spriteRenderer.size = new Vector2(_camera.pixelWidth/num, _camera.pixelHeight / num);
    }
}
