/*
 * Runs the main-menu shop. It keeps the coin balance, the bought bottles and regimes, and the
 * chosen bottle in PlayerPrefs, and shows the buy panel or play button to match. Start calls
 * LoadPP, which creates missing keys and draws the panel for the current bottle. SwipeBotlleShop,
 * Buy, BuyARegime and SetARegime are then called from UI events and from Swipe. Bottle and regime
 * keys are 1-based ("boughtBottles1" for index 0), while the "regime" key stores the zero-based
 * index. Within this class each balance change goes through the money property, so the label and
 * the saved value stay in step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MM : MonoBehaviour
{
    static MM _inst;
    /// <summary>
    /// Lazily finds the scene's MM on first use and caches it; once that object is destroyed,
    /// Unity's null comparison makes the next call search again.
    /// </summary>
    public static MM Inst
    {
        get
        {
            if (_inst == null)
            {
                _inst = FindObjectOfType<MM>();
            }
            return _inst;
        }
    }

    /// <summary>
    /// Static, so the balance survives scene loads within a run; instances reach it through money.
    /// </summary>
    public static int _money;
    public int money
    {
        get
        {
            return _money;
        }
        // Each write also refreshes moneyTxt and saves the value, so moneyTxt must be assigned
        // before the first write, which LoadPP makes from Start.
        set
        {
            _money = value;
            moneyTxt.text = _money + "";
            PlayerPrefs.SetInt("money", _money);
        }
    }

    [Header("GOs")]
    public Sprite[] bottleImages;

    [Header("Parameters")]
    public int[] prices;
    /// <summary>
    /// Indexed by the zero-based regime number given to BuyARegime, in parallel with buyRegimeBtns.
    /// </summary>
    public int[] regimePrices;

    [Header("GUI")]
    public Image bottleImg;
    public Text costTxt;
    public GameObject buyPnl;
    public Text moneyTxt;
    public GameObject playBtn;
    public GameObject[] buyRegimeBtns;
    public GameObject loadingPnl;
    public GameObject CheatsPnl;

    /// <summary>
    /// Zero-based index into bottleImages and prices; starts at 0 and SwipeBotlleShop keeps it
    /// within 0 to bottleImages.Length - 1.
    /// </summary>
    int currBottle;
    int playerCounter;

    void LoadPP()
    {
        if (!PlayerPrefs.HasKey("money"))
        {
            PlayerPrefs.SetInt("money", 0);
            money = 0;
        }
        else
        {
            money = PlayerPrefs.GetInt("money");
        }

        // Creates "boughtBottles1" through "boughtBottlesN" as unbought so later reads find a key,
        // leaving existing purchases as they are.
        for (int i = 0; i < bottleImages.Length; i++)
        {
            if (!PlayerPrefs.HasKey("boughtBottles" + (i + 1)))
            {
                PlayerPrefs.SetInt("boughtBottles" + (i + 1), 0);
            }
        }

        // The key is currBottle + 1, so index 0 reads "boughtBottles1".
        if (PlayerPrefs.GetInt("boughtBottles" + (currBottle + 1)) == 0)
        {
            buyPnl.SetActive(true);
            playBtn.SetActive(false);
            costTxt.text = prices[currBottle] + "";
        }
        else
        {
            buyPnl.SetActive(false);
            playBtn.SetActive(true);
        }

        for (int i = 0; i < buyRegimeBtns.Length; i++)
        {
            // A missing regime key reads as 0, so its buy button is shown.
            if (PlayerPrefs.GetInt("boughtRegime" + (i + 1)) == 1)
            {
                buyRegimeBtns[i].SetActive(false);
            }
            else
            {
                buyRegimeBtns[i].SetActive(true);
            }
        }

        if (!PlayerPrefs.HasKey("lose"))
        {
            PlayerPrefs.SetInt("lose", 0);
        }
    }

    void Start()
    {
        LoadPP();
    }

    void Update()
    {

    }

    /// <summary>
    /// next true moves to the next bottle, false to the previous. It stops at both ends but still
    /// refreshes the buy panel.
    /// </summary>
    public void SwipeBotlleShop(bool next)
    {
        if (next)
        {
            if (currBottle + 1 < bottleImages.Length)
            {
                currBottle++;
                bottleImg.sprite = bottleImages[currBottle];
            }
        }
        else
        {
            if (currBottle > 0)
            {
                currBottle--;
                bottleImg.sprite = bottleImages[currBottle];
            }
        }
        if (PlayerPrefs.GetInt("boughtBottles" + (currBottle + 1)) == 0)
        {
            buyPnl.SetActive(true);
            playBtn.SetActive(false);
            costTxt.text = prices[currBottle] + "";
        }
        else
        {
            buyPnl.SetActive(false);
            playBtn.SetActive(true);
        }
    }

    public void Buy()
    {
        // Nothing happens when the balance is short; with a price of 100 and money of 80 the panel
        // stays open.
        if (money >= prices[currBottle])
        {
            money -= prices[currBottle];
            PlayerPrefs.SetInt("boughtBottles" + (currBottle + 1), 1);
            buyPnl.SetActive(false);
            playBtn.SetActive(true);
            // Started by name, so the coroutine method must keep the name ADS; the ad is shown 3.5
            // seconds after the purchase.
            StartCoroutine("ADS");
            FindObjectOfType<LANRIDORFlurry>().pSetEventStr("Buy a bottle");
        }
    }

    public void SetBottle()
    {
        // Saves the index 1-based, matching the boughtBottles keys.
        PlayerPrefs.SetInt("currBottle", currBottle + 1);
    }

    public void BuyARegime(int n)
    {
        // n must be a valid index for both regimePrices and buyRegimeBtns.
        if (regimePrices[n] <= money)
        {
            money -= regimePrices[n];
            PlayerPrefs.SetInt("boughtRegime" + (n + 1), 1);
            buyRegimeBtns[n].SetActive(false);
        }
    }

    public void SetARegime(int n)
    {
        // Unlike the bottle, the regime is stored zero-based.
        PlayerPrefs.SetInt("regime", n);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Game");
        loadingPnl.SetActive(true);
        // Only 0, 1 and 2 report an event; any other n loads the scene with nothing reported.
        switch (n)
        {
            case 0:
                FindObjectOfType<LANRIDORFlurry>().pSetEventStr("Play a Game (Endless mode)");
                break;
            case 1:
                FindObjectOfType<LANRIDORFlurry>().pSetEventStr("Play a Game (Challenge mode)");
                break;
            case 2:
                FindObjectOfType<LANRIDORFlurry>().pSetEventStr("Play a Game (Rollup mode)");
                break;
        }
    }

    public void AddMoney()
    {
        money += 1000;
    }

    public void DellSaves()
    {
        // Clears every PlayerPrefs key, not only this class's. LoadPP then sets money to 0 and
        // recreates the bottle keys. currBottle keeps its value, so that bottle is shown as
        // unbought again.
        PlayerPrefs.DeleteAll();
        LoadPP();
    }

    public void AdsPlayerCounter()
    {
        // The counter lives only in memory and restarts at 0 when this object is created again;
        // ads start on the 5th, 10th and later multiples of five.
        playerCounter++;
        if (playerCounter % 5 == 0)
        {
            StartCoroutine("ADS");
        }
    }

    IEnumerator ADS()
    {
        // WaitForSeconds counts scaled time, so a Time.timeScale of 0 holds the ad back until time
        // runs again.
        yield return new WaitForSeconds(3.5f);
        FindObjectOfType<GBNHZshow>().ShowNow();
    }
}
