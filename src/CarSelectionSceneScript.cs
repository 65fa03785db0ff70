/*
 * Runs the vehicle selection screen. Start fills static price and stat tables and shows only the
 * first car model; OnGUI then draws balances, animated stat bars and the navigation, back and play
 * buttons each frame. Update handles the escape key and raycast clicks on texture upgrade objects.
 * Paging changes currentIndex and reads per-car unlock flags from PlayerPrefs. Play either opens
 * the unlock dialog or writes the chosen car's stats to PlayerPrefs and loads the saved level. The
 * dialogs are drawn from this OnGUI, and their button events call handlers here that restore
 * enableGUI.
 */
using UnityEngine;

public class CarSelectionSceneScript : MonoBehaviour
{
    public GUISkin skin_button_buycash;
    public GUISkin skin_button_buycoins;
    public GUISkin skin_button_next;
    public GUISkin skin_button_prev;
    public GUISkin skin_button_back;
    public GUISkin skin_button_play;

    public GUISkin skin_tapToUnlock;
    public Texture2D box_coins;
    public Texture2D box_cash;
    public Texture2D box_specs;
    public Texture2D bar_steering;
    public Texture2D bar_engine;
    public Texture2D bar_steering_back;
    public Texture2D bar_engine_back;
    public Texture2D texture_lockedStrip;
    public Texture2D texture_lock;

    public Texture2D texture_carselect;
    public Texture2D texture_background;
    public GameObject[] cars;

    /// <summary>
    /// Static per-car tables indexed like cars; they stay null until Start allocates and fills
    /// them, so static readers such as checkCarUnlock depend on Start having run.
    /// </summary>
    public static int[] cashValues;
    public static int[] coinValues;
    public static int[] carScoreValues;
    public static int[] carSteerValues;
    public static int[] carEngineValues;
    public static int[] steerValues;
    public static int[] engineValues;
    /// <summary>
    /// Allocated separately in Start with four entries, one more than the other tables.
    /// </summary>
    public static int[] isFourWheelDrive;

    /// <summary>
    /// Index of the shown car into cars and the static tables; its unlock flag key is car plus
    /// currentIndex + 1, so index 0 reads car1.
    /// </summary>
    int currentIndex;
    int previousIndex;
    /// <summary>
    /// Bar widths of the previously shown car, used as the start of the Lerp in OnGUI so each bar
    /// grows or shrinks from its old width.
    /// </summary>
    float oldSteerValue;
    float oldEngineValue;

    int totalCoins;
    int totalCash;
    int dialogIndex;

    bool isCurrentCarLocked;
    /// <summary>
    /// Assigned to GUI.enabled each OnGUI frame; cleared while the unlock dialog is open so the
    /// screen's own buttons ignore clicks, and set back by the dialog handlers.
    /// </summary>
    bool enableGUI;

    NoCoinsDialog noCoinsDialog;
    NotEnoughCashDialog notEnoughCashDialog;
    NotEnoughCoinsDialog notEnoughCoinsDialog;
    UnlockCarDialog unlockCarDialog;

    Timer time;

    public GameObject texture_loading;
    public GameObject texture_loading2;
    public AudioClip sound_touch;
    public AudioClip sound_carselect;

    /// <summary>
    /// Latched true the first time OnGUI sees texture_loading2 active.
    /// </summary>
    bool hasNewLevelLoaded = false;

    public GameObject Loading;
    public Camera hudCam;
    RaycastHit hit;
    public Texture newTexture;
    GameObject selectedCar;

    /// <summary>
    /// Finds a locked car the given cash and coins can buy, writes its name, price and stats under
    /// checkCarUnlock_ keys, and returns its name, or an empty string when none qualifies.
    /// </summary>
    public static string checkCarUnlock (int cash, int coins)
    {
        string carName = string.Empty;
        // Clears the result keys first so a caller reading them after a failed search does not see
        // an older match.
        PlayerPrefs.SetString("checkCarUnlock_Name", string.Empty);
        PlayerPrefs.SetInt("checkCarUnlock_Cash", 0);
        PlayerPrefs.SetString("checkCarUnlock_Coins", string.Empty);

        // Scans from the most expensive car down and stops at the first match, so the highest
        // affordable locked car wins; index 0 is never checked. Example: cash 80000 and coins 1500
        // with car3 locked gives bus3, while cash 40000 and coins 0 fails index 2 and gives bus2
        // if car2 is locked.
        for(int i = 2; i > 0; i --)
        {
            // A car counts as locked when its flag is below 1, which includes the 0 returned for a
            // key never saved.
            if(cash >= cashValues[i] && coins >= coinValues[i] && PlayerPrefs.GetInt("car"+(i+1) ) < 1)
            {
                carName = "bus" + (i+1);
                PlayerPrefs.SetString("checkCarUnlock_Name", carName);
                PlayerPrefs.SetInt("checkCarUnlock_Cash", cashValues[i]);
                PlayerPrefs.SetInt("checkCarUnlock_Coins", coinValues[i]);
                PlayerPrefs.SetInt("checkCarUnlock_car", i + 1);

                PlayerPrefs.SetString("checkCarUnlock_selected_car",carName);
                PlayerPrefs.SetInt("checkCarUnlock_steer",steerValues[i] );
                PlayerPrefs.SetInt("checkCarUnlock_engine",engineValues[i] );
                PlayerPrefs.SetInt("checkCarUnlock_carscore",carScoreValues[i] );
                PlayerPrefs.SetInt("checkCarUnlock_fourwheeldrive",isFourWheelDrive[i] );
                PlayerPrefs.Save();

                break;
            }

        }

        PlayerPrefs.Save();

        return carName;
    }
    void Start ()
    {
        // Hides the banner, then loads and shows the interstitial as the screen opens.
        MoPubAds.hideBanner();
        MoPubAds.loadAd(MoPubAds._interstitialOnSelectionId);
        MoPubAds.showAd(MoPubAds._interstitialOnSelectionId);
        
        InitializeDialogs();
        Screen.orientation = ScreenOrientation.Landscape;
        oldSteerValue = oldEngineValue = 0f;

        // Marks the first car as owned on every entry, so index 0 never shows as locked.
        PlayerPrefs.SetInt("car1",1);
        PlayerPrefs.Save();

        isCurrentCarLocked = false;

        // Fetches the Timer component from the scene object named Timer; OnGUI uses its elapsed
        // seconds as the bar animation factor, so that object must exist.
        time = (Timer)GameObject.Find("Timer").GetComponent("Timer");
        time.Start();

        // Hides every model and then shows only the first, matching currentIndex 0.
        for(int i = 0; i < cars.Length; i ++)
        {
            cars[i].SetActive(false);
        }

        cars[0].SetActive(true);

        currentIndex = previousIndex = 0;

        // The tables hold three entries, for indices 0 to 2.
        int carCount = 3;

        cashValues = new int[carCount];
        coinValues = new int[carCount];
        carScoreValues = new int[carCount];
        steerValues = new int[carCount];
        engineValues = new int[carCount];
        carSteerValues = new int[carCount];
        carEngineValues = new int[carCount];


        totalCash = PlayerPrefs.GetInt("cash");
        totalCoins = PlayerPrefs.GetInt("coins");


        // Index 0 is free, index 1 costs 31000 cash and no coins, index 2 costs 70000 cash and
        // 1200 coins.
        cashValues[0] = 0;
        cashValues[1] = 31000;
        cashValues[2] = 70000;
        coinValues[0] = 0;
        coinValues[1] = 0;
        coinValues[2] = 1200;
        
        // steerValues, engineValues and carScoreValues are what Play writes to PlayerPrefs, while
        // carSteerValues and carEngineValues only size the bars drawn here.
        steerValues[0] = 20;
        steerValues[1] = 23;
        steerValues[2] = 28;

        engineValues[0] = 22;
        engineValues[1] = 33;
        engineValues[2] = 33;

        carScoreValues[0] = 250;
        carScoreValues[1] = 500;
        carScoreValues[2] = 1000;

        carSteerValues[0] = 20;
        carSteerValues[1] = 30;
        carSteerValues[2] = 35;

        carEngineValues[0] = 20;
        carEngineValues[1] = 30;
        carEngineValues[2] = 35;

        isFourWheelDrive = new int[4]
        {
            0,0,0,1
        };
        // Both skins are also used for the cash labels in OnGUI, so this font size applies there
        // too.
        skin_button_play.label.fontSize = (int)Utils.getY(25);
        skin_button_play.label.fontStyle = FontStyle.Normal;

        skin_button_back.label.fontSize = (int)Utils.getY(25);
        skin_button_back.label.fontStyle = FontStyle.Normal;

        enableGUI = true;
        // While this overlay is active OnGUI skips the whole screen GUI, so it starts hidden.
        texture_loading2.SetActive(false);
    }

    /// <summary>
    /// Creates the dialogs and subscribes this script's handlers to their button events; the coins
    /// dialog gets no handlers here.
    /// </summary>
    private void InitializeDialogs ()
    {
        noCoinsDialog = new NoCoinsDialog();
        noCoinsDialog.NoCoins_Button_Later_OnClick += NoCoins_Button_Later_OnClick;
        noCoinsDialog.NoCoins_Button_Morecoins_OnClick += NoCoins_Button_Morecoins_OnClick;

        notEnoughCashDialog = new NotEnoughCashDialog();
        notEnoughCashDialog.NoCash_Button_Ok_OnClick += NoCoins_Button_Later_OnClick;

        notEnoughCoinsDialog = new NotEnoughCoinsDialog();

        unlockCarDialog = new UnlockCarDialog();
        unlockCarDialog.UnlockCar_Yes_OnClick += UnlockCar_Yes_OnClick;
        unlockCarDialog.UnlockCar_No_OnClick += UnlockCar_No_OnClick;
    }

    /// <summary>
    /// Shows the loading overlay and loads scene 3.
    /// </summary>
    void NoCoins_Button_Morecoins_OnClick ()
    {
        Play_ButtonClickSound();
        enableGUI = true;
        texture_loading.SetActive(true);
        Application.LoadLevel(3);
    }

    /// <summary>
    /// Closes the no coins dialog and re-enables the screen; the cash dialog's OK button is wired
    /// to this handler as well.
    /// </summary>
    void NoCoins_Button_Later_OnClick ()
    {
        Play_ButtonClickSound();
        noCoinsDialog.Hide();
        enableGUI = true;
    }

    /// <summary>
    /// Buys the shown car when cash covers its price. Example: with 40000 cash on index 1, car2 is
    /// set to 1, 9000 cash is saved, and coins drop by 0.
    /// </summary>
    void UnlockCar_Yes_OnClick ()
    {
        Play_ButtonClickSound();

        if (totalCash >= cashValues[currentIndex])
        {
            PlayerPrefs.SetInt("car" + (currentIndex + 1), 1);
            isCurrentCarLocked = false;
            unlockCarDialog.Hide();
            enableGUI = true;

            totalCash -= cashValues[currentIndex];
            totalCoins -= coinValues[currentIndex];

            // The in-memory totals can go below zero after the subtraction, but the saved values
            // are floored at 0.
            PlayerPrefs.SetInt("cash", totalCash < 0 ? 0 : totalCash);
            PlayerPrefs.SetInt("coins", totalCoins < 0 ? 0 : totalCoins);
            PlayerPrefs.Save();
        }

        else
        {
            // Swaps the unlock dialog for the not enough cash dialog; enableGUI stays false until
            // that dialog's OK handler runs.
            unlockCarDialog.Hide();
            
			if (totalCash < cashValues[currentIndex])
            {
                notEnoughCashDialog.Show();
            }
        }
    }

    void UnlockCar_No_OnClick ()
    {
        Play_ButtonClickSound();
        unlockCarDialog.Hide();
        enableGUI = true;
    }

    /// <summary>
    /// Escape shows the loading overlay and loads scene 1. Clicks are tested with a ray from hudCam
    /// through the pointer, and only colliders named upgradeYes and upgradeNo react.
    /// </summary>
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            texture_loading.SetActive(true);
            Application.LoadLevel(1);
        }

      
        Ray ray = hudCam.ScreenPointToRay(Input.mousePosition);
       

        if (Physics.Raycast(ray, out hit))
        {
            if (Input.GetMouseButtonDown(0))
            {
                    if (hit.collider.name == "upgradeYes")
                    {
                        Debug.Log(PlayerPrefs.GetString("selected_car"));
                        
                    // The texture goes on the active scene object named as the saved selected_car value, if any.
                    selectedCar = GameObject.Find(PlayerPrefs.GetString("selected_car"));
                    
                    // The new texture goes on the material of the first child's MeshRenderer; its
                    // name is saved under selectedTexture before the level stored under level is
                    // loaded.
                    if (selectedCar != null)
                        selectedCar.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().material.mainTexture = newTexture;
                    PlayerPrefs.SetString("selectedTexture", newTexture.name);
                    Application.LoadLevel(PlayerPrefs.GetInt("level"));
                }
                // Skips the texture change and loads the saved level directly.
                if (hit.collider.name == "upgradeNo")
                {
                        Application.LoadLevel(PlayerPrefs.GetInt("level"));
                }

            }
        }
    }
    void OnGUI()
    {
      
        if(texture_loading2.activeSelf && !hasNewLevelLoaded)
        {
            hasNewLevelLoaded = true;
            
        }

        if(texture_loading2.activeSelf == false)
        {
            // Disables the screen's own widgets while a dialog is open; the dialog branches below
            // turn GUI.enabled back on before drawing.
            GUI.enabled = enableGUI;

            // Two cash boxes at the right, the second shifted 566 units further left; their labels
            // are drawn near the end of this method.
            GUI.DrawTexture(new Rect(Screen.width - Utils.getX(box_cash.width), Utils.getY(60),
                            Utils.getX(box_cash.width), Utils.getY(box_cash.height)), box_cash);

            GUI.DrawTexture(new Rect(Screen.width - Utils.getX(box_cash.width+566), Utils.getY(60),
                            Utils.getX(box_cash.width), Utils.getY(box_cash.height)), box_cash);

            // Width is a Lerp from the old car's width to carSteerValues times getX(width + 100) /
            // 50, using the timer's elapsed seconds; Lerp clamps that factor to 0..1, so the bar
            // settles one second after each reset. Example: index 1 ends at 30/50 of getX(width +
            // 100).
            GUI.DrawTexture(new Rect(Utils.getX(84), Utils.getY(393),
                            Mathf.Lerp(oldSteerValue, carSteerValues[currentIndex] * Utils.getX(bar_steering.width + 100) / 50, time.GetElapsedSeconds()),
                            Utils.getY(bar_steering.height -10)), bar_steering);

            // Same scheme for the engine bar with getX(width + 190) / 100, so index 2 ends at
            // 35/100 of it.
            GUI.DrawTexture(new Rect(Utils.getX(84), Utils.getY(339),
                            Mathf.Lerp(oldEngineValue, carEngineValues[currentIndex] * Utils.getX(bar_engine.width + 190) / 100, time.GetElapsedSeconds()),
                            Utils.getY(bar_engine.height)-19), bar_engine);

            if(isCurrentCarLocked)
            {
                GUI.DrawTexture(new Rect(Utils.getX(280), Utils.getY(250),
                                Utils.getX(texture_lock.width), Utils.getY(texture_lock.height)), texture_lock);
            }

            // Next is hidden on the last car and Prev on the first, which keeps currentIndex
            // inside cars.
            if(currentIndex != cars.Length - 1)
            {
                GUI.skin = skin_button_next;

                if(GUI.Button(new Rect(Utils.getX(700), Utils.getY(250),
                                        Utils.getX(skin_button_next.button.normal.background.width), Utils.getY(skin_button_next.button.normal.background.height)),
                                        string.Empty))
                {
                    Play_ButtonClickSound();

                    // The timer is reset and the current car's widths are stored before the index
                    // moves, so the bars animate from this car to the new one.
                    time.reset();
                    oldSteerValue = carSteerValues[currentIndex] * Utils.getX(bar_steering.width + 100) / 50;
                    oldEngineValue = carEngineValues[currentIndex] * Utils.getX(bar_engine.width + 190) / 100;

                    previousIndex = currentIndex;
                    currentIndex ++;
                    // Activates the new model and hides the old one so only one car is visible.
                    cars[currentIndex].SetActive(true);
                    cars[previousIndex].SetActive(false);

                    isCurrentCarLocked = false;

                    // Reads the flag with default 0, so a car never bought counts as locked.
                    if(PlayerPrefs.GetInt("car" + (currentIndex + 1), 0) == 0)
                    {
                        isCurrentCarLocked = true;
                    }
                }
            }

            if(currentIndex != 0)
            {
                GUI.skin = skin_button_prev;

                if(GUI.Button(new Rect(Utils.getX(220), Utils.getY(250),
                                        Utils.getX(skin_button_prev.button.normal.background.width), Utils.getY(skin_button_prev.button.normal.background.height)),
                                        string.Empty))
                {
                    Play_ButtonClickSound();

                    // Same sequence as Next, moving one car back.
                    time.reset();
                    oldSteerValue = carSteerValues[currentIndex] * Utils.getX(bar_steering.width + 100) / 50;
                    oldEngineValue = carEngineValues[currentIndex] * Utils.getX(bar_engine.width + 190) / 100;

                    previousIndex = currentIndex;
                    currentIndex--;
                    cars[currentIndex].SetActive(true);
                    cars[previousIndex].SetActive(false);

                    isCurrentCarLocked = false;

                    if(PlayerPrefs.GetInt("car" + (currentIndex + 1), 0) == 0)
                    {
                        isCurrentCarLocked = true;
                    }
                }
            }

            GUI.skin = skin_button_back;

            if(GUI.Button(new Rect(Utils.getX(270), Screen.height - Utils.getY(90),
                                    Utils.getX(skin_button_back.button.normal.background.width), Utils.getY(skin_button_back.button.normal.background.height)),
                                    string.Empty))
            {
                Play_ButtonClickSound();
                Application.LoadLevel(1);//back to main menu
            }

            GUI.skin = skin_button_play;

            if(GUI.Button(new Rect(Screen.width - Utils.getX(180), Screen.height - Utils.getY(90),
                                    Utils.getX(skin_button_play.button.normal.background.width), Utils.getY(skin_button_play.button.normal.background.height)),
                                    string.Empty))
            {
                Play_ButtonClickSound();

                // A locked car opens the unlock dialog and freezes the screen instead of starting
                // play.
                if(isCurrentCarLocked)
                {
                    enableGUI = false;
                    unlockCarDialog.Show();
                }

                else
                {
                    // Saves the car's scene object name, its index as trailer and its stats, then
                    // loads the level number saved under level.
                    PlayerPrefs.SetString("selected_car", cars[currentIndex].name);
                    PlayerPrefs.SetInt("trailer", currentIndex);

                    PlayerPrefs.SetInt("steer",steerValues[currentIndex] );
                    PlayerPrefs.SetInt("engine",engineValues[currentIndex] );

                    PlayerPrefs.SetInt("carscore",carScoreValues[currentIndex] );
                    PlayerPrefs.SetInt("fourwheeldrive",isFourWheelDrive[currentIndex] );

                    PlayerPrefs.Save();
                    Debug.Log(PlayerPrefs.GetString("selected_car"));

                    selectedCar = GameObject.Find( PlayerPrefs.GetString("selected_car") );

                    Application.LoadLevel(PlayerPrefs.GetInt("level"));
                }
            }

            // Shows the player's cash using the play skin's label style.
            GUI.skin = skin_button_play;
            skin_button_play.label.normal.textColor = Color.black;
            GUI.Label(new Rect(Screen.width - Utils.getX(155) , Utils.getY(72),
                               Utils.getX(220) , Utils.getY(220)), totalCash + string.Empty);

            GUI.skin = skin_button_back;
            // Sets bold and black on the shared back skin for the shown car's price from
            // cashValues.
            skin_button_back.label.fontStyle = FontStyle.Bold;
            skin_button_back.label.normal.textColor = Color.black;
            GUI.Label(new Rect(Utils.getX(55) , Utils.getY(72),
                               Utils.getX(105) , Utils.getY(150)), " " + cashValues[currentIndex]);

            // Only one dialog is drawn per frame, checked in this order; the no coins dialog keeps
            // GUI.enabled as set above, the others force it on.
            if(noCoinsDialog.isShown)
            {
                noCoinsDialog.OnGUI();
            }

            else if(notEnoughCashDialog.isShown)
            {
                GUI.enabled = true;
                notEnoughCashDialog.OnGUI();
            }

            else if(notEnoughCoinsDialog.isShown)
            {
                GUI.enabled = true;
                notEnoughCoinsDialog.OnGUI();
            }

            else if(unlockCarDialog.isShown)
            {
                GUI.enabled = true;
                unlockCarDialog.OnGUI();
            }
        }


    }

    private void Play_ButtonClickSound ()
    {
        // PlayOneShot lets overlapping clicks play without cutting each other off.
        audio.PlayOneShot(sound_touch);
    }
   
}
