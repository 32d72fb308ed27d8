/*
 * Manages one platform that the player lands on. Awake takes copies of the two renderers'
 * materials for this object, and init decides which collider is active, whether gold shows, and
 * whether the platform sways. The sway comes from doMoveLeft and doMoveRight, which start each
 * other in OnComplete, so it loops until stopMovingCyclinderAndMoveCenter pauses it. openDelayly
 * turns landing off and turns it back on 0.3 seconds later.
 */
using DG.Tweening;
using UnityEngine;

public class Cyclinder : MonoBehaviour
{
    [HideInInspector]
    public int index;
    public Gold gold;
    public Rigidbody2D _rigidbody2D;
    public BoxCollider2D _boxCollider2D;
    public GameObject bottomCollider;
    public Transform childToScale;
    public Material cyclinderMaterial, childMaterial;

    private void Awake()
    {
        cyclinderMaterial = _boxCollider2D.GetComponent<MeshRenderer>().material;
        childMaterial = childToScale.GetComponent<MeshRenderer>().material;
    }
    private void OnDestroy()
    {
        // The material copies made in Awake are not freed with the platform, so they are destroyed here.
        Destroy(cyclinderMaterial);
        Destroy(childMaterial);
    }
    public void init(bool isFirst,bool hasGold,bool shouldMove)
    {      
        if (isFirst == false)
        {
            bottomCollider.SetActive(true);         
        }
        else
        {
            playerCanSitOnCyclinder();
        }
        if (shouldMove)
        {
            doMoveLeft();
        }
        gold.gameObject.SetActive(hasGold);
    }
    /// <summary>
    /// Each leg runs for a random 1 to 2 seconds, so the speed changes on every pass.
    /// </summary>
    void doMoveLeft() => transform.DOMoveX(-2, Random.Range(1f,2f)).OnComplete(doMoveRight);
    void doMoveRight() => transform.DOMoveX(2, Random.Range(1f,2f)).OnComplete(doMoveLeft);
    public void stopMovingCyclinderAndMoveCenter()
    {
        // This pauses the transform's tweens rather than killing them, and the next line snaps x
        // to 0.
        transform.DOPause();
        transform.position = new Vector3(0, transform.position.y, transform.position.z);
    }
    public void playerCanSitOnCyclinder()
    {
        _boxCollider2D.enabled = true;
        _rigidbody2D.gameObject.SetActive(true);
    }
    public void doScaleAnimation()
    {
        Color c = cyclinderMaterial.color;
        childMaterial.color = new Color(c.r, c.g, c.b, 1);
        // The pulse starts from 0.9 by 0.6 and widens to 2 while it fades to alpha 0. It then
        // resets to 0.1 by 0.4, which hides the child until the next call.
        childToScale.localScale = new Vector3(0.9f, 0.6f, 1);
        childMaterial.DOColor(new Color(c.r, c.g, c.b, 0), 0.25f);
        childToScale.DOScale(new Vector3(2,childToScale.localScale.y,childToScale.localScale.z), 0.25f).OnComplete(()=> { childToScale.localScale = new Vector3(0.1f, 0.4f, childToScale.localScale.z); });
    }
    public void openDelayly()
    {
        _boxCollider2D.enabled = false;
        _rigidbody2D.gameObject.SetActive(false);
        // Invoke finds the method by its string name, so renaming playerCanSitOnCyclinder quietly
        // breaks the re-enable.
        Invoke("playerCanSitOnCyclinder", 0.3f);
        
    }
}
