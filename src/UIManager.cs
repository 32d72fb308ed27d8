/*
 * Switches the main menu, in-game and end panels, shows score and gold, and plays pooled splash
 * effects. endGame shows the end panel and offers a second chance with a 5 s countdown when a
 * rewarded ad is ready and none was used since startGame. Using it resumes through
 * Player.devamEttir, while tapping on or letting the countdown run out requests an interstitial.
 * Tapping on also rebuilds the cylinders and resets the player for the main menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public Text inGameScoreText;
    public Text inGameGoldText;
    public GameObject mainMenuPanel;
    public GameObject endMenuPanel;
    public GameObject inGamePanel;
    public Text endMenuScoreText;
    public Text endMenuBestScoreText;
    public List<SplashyAnim> splashAnims;
    int splashAnimIndex;
    public List<ParticleSystem> particles;
    int splashParticleIndex;
    ParticleSystem splashParticle;
    public GameObject secondChancePanel;
    public Image toFillImage;
    bool ikinciSansiKullandi;
    public static UIManager instance;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        inGameScoreText.text = "Best " + Items.BESTSCORE;
        inGameGoldText.text = "" + Items.GOLD;
    }
    public  void updateTexts()
    {
        
    inGameScoreText.text = "" + GameManager.instance.GetScore();
        inGameGoldText.text = "" + Items.GOLD;
        endMenuScoreText.text = "" + GameManager.instance.GetScore();
        endMenuBestScoreText.text = "" + Items.BESTSCORE;
    }

    public void startGame()
    {
        // One second chance per run: the flag resets only here.
        ikinciSansiKullandi = false;
        inGameScoreText.text = "" + GameManager.instance.GetScore();
        endMenuPanel.SetActive(false);
        mainMenuPanel.SetActive(false);
        inGamePanel.SetActive(true);
    }
    public void endGame()
    {
        updateTexts();
        mainMenuPanel.SetActive(false);
        endMenuPanel.SetActive(true);
        inGamePanel.SetActive(false);
        
        // The offer needs a ready rewarded ad and an unused chance; otherwise only the end panel
        // shows.
        if (ReklamKontrol.obje.isIncentivizedAvailable() && !ikinciSansiKullandi)
        {
            secondChancePanel.SetActive(true);
            StartCoroutine("geriSayim");
        }
    }
    public void ikinciSansiKullan()
    {
        ikinciSansiKullandi = true;
        secondChancePanel.SetActive(false);
        endMenuPanel.SetActive(false);
        mainMenuPanel.SetActive(false);
        inGamePanel.SetActive(true);
        GameManager.instance.player.devamEttir();
        
    
    }
    public void showMainMenu()
    {
        inGameScoreText.text = "Best " + Items.BESTSCORE;
        inGameGoldText.text = "" + Items.GOLD;
        endMenuPanel.SetActive(false);
        mainMenuPanel.SetActive(true);
        GameManager.instance.buildInitialCyclinders();
        GameManager.instance.player.preparePlayer();

    }

    public void tapToContinueClicked()
    {
        // Stopping the countdown first keeps it from hiding the panel and requesting an
        // interstitial again later.
        StopCoroutine("geriSayim");
        secondChancePanel.SetActive(false);
        ReklamKontrol.obje.interstiGoster();
        showMainMenu();
    }

    public void PlaySplashAnim(Vector3 pos, Color color, Transform _parent)
    {
        // Random x and z jitter in [0, 0.1) plus a 0.26 lift; the effect and its particles share
        // the same point.
        Vector3 rand = new Vector3(UnityEngine.Random.Range(0, 0.1f),0.26f, UnityEngine.Random.Range(0, 0.1f));
        // Round-robin over the pool: with three effects, plays go to 0, 1, 2, 0, and so on,
        // reusing the oldest.
        splashAnims[splashAnimIndex % splashAnims.Count].Play(pos+ rand, color,_parent);
        splashAnimIndex++;
        PlaySplashParticle(pos + rand, color);
    }

    public void PlaySplashParticle(Vector3 pos, Color color)
    {
        splashParticle = particles[splashParticleIndex % particles.Count];
        var mainModule = splashParticle.main;
        splashParticle.transform.position = pos;
        mainModule.startColor = color;
        splashParticle.Play();
        splashParticleIndex++;
    }

   IEnumerator geriSayim()
    {
        float timer = 0f;
        toFillImage.fillAmount = 0;
        while (true)
        {
            yield return new WaitForEndOfFrame();
            timer += Time.deltaTime;
            // The fill tracks elapsed time over 5 s, e.g. 2.5 s gives 0.5.
            toFillImage.fillAmount = timer/5f;

            if (timer >= 5f)
            {
                secondChancePanel.SetActive(false);
                break;
            }
        }
        // After the countdown ends the end panel stays; only an interstitial is requested.
        secondChancePanel.SetActive(false);
        ReklamKontrol.obje.interstiGoster();
    }
}
