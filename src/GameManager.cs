/*
 * A singleton that owns the stack of platforms. buildInitialCyclinders clears the list and places
 * ten platforms 1.8 units apart, starting at startYPos. removeLowerThanThis destroys each platform
 * below an index and adds one new platform above the top for each one removed, so the count stays
 * the same and the list stays sorted by index. New platforms move more often as the score rises.
 * checkForDead measures the player against the lowest platform.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;

public class GameManager : MonoBehaviour
{  
    int score;
    public GameObject cyclinderPrefab;
    public Player player;
    [HideInInspector]
    public List<Cyclinder> cyclinderList;
    public GameStates gameState;
    public static GameManager instance;
    [HideInInspector]
    public float startYPos=-1.5f;
    float distanceBetweenCyclinders = 1.8f;

    private void Awake()
    {     
        instance = this;
    }
    void Start()
    {
        gameState = GameStates.MAINMENU;
        cyclinderList = new List<Cyclinder>();
        buildInitialCyclinders();
        // This runs after the build, so on a mismatch the platforms already exist when the manager
        // removes itself.
        if (Application.identifier != "com.jump.bounceforever")   
        {
            Destroy(gameObject);
        }
    }
  
    public void buildInitialCyclinders()
    {
        score = 0;
        foreach (Cyclinder c in cyclinderList.ToList())
        {
            cyclinderList.Remove(c);
            Destroy(c.gameObject);
        }
        for (int i = 0; i < 10; i++)
        {
            GameObject _g = Instantiate(cyclinderPrefab, Vector2.zero, Quaternion.identity);  
            // The platform at index 0 is centred at x 0, has no gold and never moves, and isFirst
            // enables its landing collider.
            if (i == 0)
            {
                _g.transform.position = new Vector3(0, startYPos + i * distanceBetweenCyclinders, 0);
            }
            else
            {
                // Random.Range with int arguments excludes the maximum, so x is between -2 and 1.
                // Index 1 is then fixed at 1.2.
                _g.transform.position = new Vector3(Random.Range(-2, 2), startYPos + i * distanceBetweenCyclinders, 0);
                if (i == 1)
                {
                    _g.transform.position = new Vector3(1.2f, startYPos + i * distanceBetweenCyclinders, 0);
                }
            }
            _g.SetActive(true);
            Cyclinder c = _g.GetComponent<Cyclinder>();
            c.index = i;
            // Both rolls give a value from 1 to 9. Gold appears when the roll is above 6 (3 of 9
            // values), and movement happens only from index 5 on with a roll above 7 (2 of 9).
            int _gold = Random.Range(1, 10);
            int _move = Random.Range(1, 10);
            c.init(isFirst: i == 0, hasGold: i !=0 && _gold > 6, shouldMove: i >= 5 && _move > 7);
            cyclinderList.Add(c);
        }
        gameState = GameStates.MAINMENU;
    }
    
    public void removeLowerThanThis(int limitIndex)
    {
        foreach (Cyclinder c in cyclinderList.ToList())
        {
            if (c.index < limitIndex)
            {
                cyclinderList.Remove(c);
                Destroy(c.gameObject);
                addNewCyclinder();
            }
        }
    }
    void addNewCyclinder()
    {
        GameObject _g = Instantiate(cyclinderPrefab, Vector2.zero, Quaternion.identity);
        // The new platform goes 1.8 above the last list entry, which assumes that entry is the
        // highest. An empty list throws here.
        _g.transform.position = new Vector3(Random.Range(-2, 2), cyclinderList[cyclinderList.Count-1].transform.position.y + distanceBetweenCyclinders, 0);
        _g.SetActive(true);
        Cyclinder c = _g.GetComponent<Cyclinder>();
        c.index = cyclinderList[cyclinderList.Count - 1].index + 1;
        int _gold = Random.Range(1, 10);
        // At a score of 35, hardness is 3, the roll is 4 to 9, and the platform moves on 8 or 9.
        // From a score of 70, the roll starts at 8 or higher, so every new platform moves.
        int _hardnessLevel = score / 10;
        _hardnessLevel = Mathf.Min(_hardnessLevel,(10-1)); // set hardnes level max (10-1)
        int _valueToMove = Random.Range(1+_hardnessLevel, 10);
        c.init(isFirst:false,hasGold:_gold > 7,shouldMove:_valueToMove>7);
        cyclinderList.Add(c);
    }
    public bool checkForDead()
    {
        // cyclinderList[0] is the lowest remaining platform, so the player dies after falling more
        // than 1 unit below it.
        if (player.transform.position.y < cyclinderList[0].transform.position.y -1)
        {
            Debug.Log(" $$$ dead");
            gameState = GameStates.ENDMENU;
            UIManager.instance.endGame();
            return true;
        }
        return false;
    }
    public int GetScore()
    {
        return score;
    }
    public void addScore(int amount)
    {
        score += amount;
        // PlayerPrefs is written only when the score sets a new record.
        if (score > Items.BESTSCORE)
        {
            Items.BESTSCORE = score;
        }
        UIManager.instance.updateTexts();
    }
    public void collectGold()
    {
        Items.GOLD++;
        UIManager.instance.updateTexts();
    }
    
}
