/*
 * A reusable splash mark: Play places it, grows it to full size in 0.1 s, starts a 1 s fade at 0.5
 * s and hides it at 1.5 s, while Update keeps it at a fixed x offset from the hit cylinder.
 */
using UnityEngine;
using DG.Tweening;

public class SplashyAnim : MonoBehaviour
{
    Transform _transform;
    Material mat;
    Color color;
    Transform _parentToFollow;
    float relative;

    void Awake()
    {
        _transform = transform;
        mat = GetComponent<MeshRenderer>().material;
    }

    // Use this for initialization
    void Start()
    {
        // Zero scale keeps it hidden until its first Play.
        _transform.localScale = Vector3.zero;
    }

    public void Play(Vector3 pos, Color _color, Transform _parent)
    {
        CancelInvoke();
        mat.DOKill();
        // Any earlier timers and fade are cancelled first, so a reused splash is not hidden or faded
        // early by its previous play.
        Invoke("Unvisible", 1.5f);
        Invoke("MakeTransparent", 0.5f);
        _transform.localScale = Vector3.zero;
        _transform.position = pos;
        color = _color;
        mat.color = color;
        _transform.DOScale(Vector3.one, .1f);
        _parentToFollow = _parent;
        // The x offset from the parent is kept so the mark moves with a sliding cylinder.
        relative = pos.x - _parent.position.x;
    }

    void MakeTransparent()
    {
        mat.DOColor(new Color(color.r, color.g, color.b, 0), 1);
    }
    public void Unvisible()
    {
        _parentToFollow = null;
        mat.color = new Color(color.r, color.g, color.b, 0);
    }

    void Update()
    {
        if (_parentToFollow != null)
        {
            _transform.position = new Vector3(_parentToFollow.position.x+relative, _transform.position.y, _transform.position.z);
        }
    }
}
