/*
 * Holds static best-score and gold totals that read and write PlayerPrefs directly on every
 * access, and return 0 when no key is stored.
 */
using UnityEngine;

public class Items : MonoBehaviour
{
    public static int BESTSCORE
    {
        get { return PlayerPrefs.GetInt("BESTSCORE", 0); }
        set { PlayerPrefs.SetInt("BESTSCORE", value); }
    }
    public static int GOLD
    {
        get { return PlayerPrefs.GetInt("GOLD", 0); }
        set { PlayerPrefs.SetInt("GOLD", value); }
    }
}
