/*
 * Shows the game-over, wave-up and level-up screens. Player calls GameOver on death, which hides
 * the play UI, fills in the wave results, offers a coin reward after wave 3 and fades in the end
 * screen. The two screen-anim methods each show a screen for five seconds. PainkillerReward pays
 * the reward and depends on GameOver having set audioSource and Reward first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class ScreenManagerScript : MonoBehaviour
{
public Spawner spawnerRef;

public Text FadeBG;
public Text FadeFront;

public GameObject GameGUI;
public GameObject Joysticks;
public GameObject GameOverScreen;
public GameObject GameCamera;
public GameObject DeathCamera;

public Text[] CurrentText;
public Text[] HighText;

public Animator WaveAnimation;
public Animator LevelAnimation;
public GameObject WaveUpScreen;
public GameObject LevelUpScreen;

private AudioSource audioSource;
public AudioClip[] audioclips;

public GameObject PainkillerButton;
public GameObject PainkillerScreen;
public Text PainkillerText;
private int Reward;
     
    public void GameOver()
    {
        audioSource = GetComponent<AudioSource>();
        DeathCamera.transform.position = GameCamera.transform.position;
        GameGUI.SetActive(false);
        Joysticks.SetActive(false);
        // HighText needs at least as many entries as CurrentText.
        for (int i = 0; i < CurrentText.Length; i++)
        {
            HighText[i].text = "Highest wave: " + PlayerPrefs.GetInt("WaveHighscore");
            CurrentText[i].text = "Wave: " + spawnerRef.currentWaveNumber;
        }

        if(spawnerRef.currentWaveNumber >3)
        {
            // Uses integer division: wave 9 gives 4 + 10 = 14 coins.
            Reward = (spawnerRef.currentWaveNumber/2);
            Reward+=10;
            PainkillerText.text = "Unlucky, Tap here to claim "+Reward+" coins.\n\nUpgrade and try again!";
            PainkillerScreen.SetActive(true);
        }
         
        // Fades the background from clear to black and the front text from clear to red over 2
        // seconds.
        StartCoroutine(FadeIn(Color.clear, Color.black,Color.clear,Color.red, 2));

        GameOverScreen.SetActive(true);
    }

    public void WaveUpScreenAnim()
    {
        StartCoroutine(ScreenAnimTimer(WaveUpScreen));
        // Takes the first Animator found on this object or its children, replacing the inspector
        // value.
        WaveAnimation = gameObject.GetComponentInChildren<Animator>();
        WaveAnimation.speed = 0.4f;
    }

    public void LevelUpScreenAnim()
    {
        StartCoroutine(ScreenAnimTimer(LevelUpScreen));
        LevelAnimation = gameObject.GetComponentInChildren<Animator>();
        LevelAnimation.speed = 0.4f;
    }

    IEnumerator ScreenAnimTimer(GameObject xScreen)
    {
        xScreen.SetActive(true);
        // WaitForSeconds uses scaled time, so the screen stays up while the game is paused.
        yield return new WaitForSeconds(5);
        xScreen.SetActive(false);
    }

    IEnumerator FadeIn(Color fromBG, Color toBG, Color fromFront, Color toFront ,float time)
    {
        float speed = 1 / time;
        float percent = 0;

        while (percent < 1)
        {
            // percent grows by deltaTime divided by time, so it reaches 1 after about time
            // seconds, and Lerp clamps the last step to the end colour.
            percent += Time.deltaTime * speed;
            FadeBG.color = Color.Lerp(fromBG, toBG, percent);
            FadeFront.color = Color.Lerp(fromFront, toFront, percent);
            yield return null;
        }
    }

    IEnumerator FadeOut(Color fromBG, Color toBG, Color fromFront, Color toFront ,float time)
    {
        float speed = 1 / time;
        float percent = 0;

        while (percent < 1)
        {
            percent += Time.deltaTime * speed;
            FadeBG.color = Color.Lerp(fromBG, toBG, percent);
			FadeFront.color = Color.Lerp(fromFront, toFront, percent);
            yield return null;
        }

    }

    public void PainkillerReward()
    {
        PlayerPrefs.SetInt("PlayerCoins",PlayerPrefs.GetInt("PlayerCoins")+Reward);
        audioSource.clip = audioclips[0];
        audioSource.Play();
        // Destroying the button means the reward can be claimed only once.
        Destroy(PainkillerButton);
    }

}
