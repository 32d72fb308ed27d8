/*
 * Spins the gold around its local y axis at 200 degrees per second, independent of frame rate.
 */
using UnityEngine;

public class Gold : MonoBehaviour
{
    private void Update()
    {
        transform.Rotate(Vector3.up * Time.deltaTime*200);
    }
}
