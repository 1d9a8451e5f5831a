/*
 * Keeps the player's progress in memory and persists it through PlayerPrefs: tutorial flags, bio
 * and comic unlock flags, a pending new-bio index, the sound setting and a four-slot leaderboard
 * of times where lower is better. Awake sizes the leaderboard arrays and loads every value. When
 * the stored version number differs from currentSaveVersionNumber, as on a first run, all
 * PlayerPrefs data is deleted and defaults are written. Setters that take a saveData argument
 * write to storage only when it is true, IsNewHighscore saves whenever it changes the table, and
 * every save rewrites all keys.
 */
using UnityEngine;

public class UserDataManager : MonoBehaviour {

    //-----------------------
    //Saving Data Values

    private const int currentSaveVersionNumber = 13;

    /// <summary>
    /// Leaderboard times in seconds, sorted lowest first, where -1 marks an empty slot.
    /// highscoresIconIndex holds the matching icon at the same index, so the two arrays must always
    /// shift together.
    /// </summary>
    private int[] highscores;
    private int[] highscoresIconIndex;
    /// <summary>
    /// Read only in Awake to size the arrays, which also fixes the keys used as highscores_0 to
    /// highscores_3 and their icon counterparts.
    /// </summary>
    private int numberOfHighscores = 4;
    /// <summary>
    /// Time placed in slot 0 by ResetDataValues; GetHighscoreString shows it as "15:00".
    /// </summary>
    private const int bossInitialLeaderboardValue = 900;

    /// <summary>
    /// Read from storage only when the version is tested. ResetDataValues sets it to
    /// currentSaveVersionNumber and SaveDataValues writes it back, so the check passes on later
    /// launches.
    /// </summary>
    private int savedVersionNumber;

    /// <summary>
    /// Setting any one of these six to true turns IsTutorialOn off; ResetTutorial sets all six at
    /// once.
    /// </summary>
    public bool playedDodgeTutorialPart1 { get; set; }
    public bool playedDodgeTutorialPart2 { get; set; }
    public bool playedDodgeTutorialPart3 { get; set; }
    public bool playedBattleThrowTutorial { get; set; }
    public bool playedBattleDashTutorial { get; set; }
    public bool playedBattleStompTutorial { get; set; }
    /// <summary>
    /// Unlock flags for bios and comics; outside code reaches them only through the Is/Set methods
    /// keyed by UnlockedBioType.
    /// </summary>
    private bool unlockedManHole { get; set; }
    private bool unlockedRoadBlock { get; set; }
    private bool unlockedLampPost { get; set; }
    private bool unlockedAppleTree { get; set; }
    private bool unlockedHangGlider { get; set; }
    private bool unlockedSquirtGun { get; set; }
    private bool unlockedPizzaGuy { get; set; }
    private bool unlockedCarriage { get; set; }
    private bool unlockedHelicoper { get; set; }
    private bool unlockedFoodTruck { get; set; }
    private bool unlockedFinalBoss { get; set; }
    private bool unlockedSquirtGunComics { get; set; }
    private bool unlockedPizzaGuyComics { get; set; }
    private bool unlockedCarriageComics { get; set; }
    private bool unlockedHelicoperComics { get; set; }
    private bool unlockedFoodTruckComics { get; set; }
    private bool unlockedFinalBossComics { get; set; }
    /// <summary>
    /// Lowest UnlockedBioType value waiting to be shown as new, or -1 for none. It is stored as an
    /// int, so its meaning depends on the enum's numbering.
    /// </summary>
    public int displayNewBioAuraIndex { get; private set; }

    /// <summary>
    /// Defaults to true when no value has been stored.
    /// </summary>
    public bool soundIsOn { get; set; }
    /// <summary>
    /// Slot filled by the latest IsNewHighscore call that updated the table, or -1; every
    /// IsNewHighscore call clears it first.
    /// </summary>
    public int lastLeaderboardIndexAdded = -1;

    /// <summary>
    /// Not written to PlayerPrefs, so it lasts only while this object exists, which
    /// DontDestroyOnLoad extends across scene loads.
    /// </summary>
    public bool alreadyPlayedIntroMovie;

    //-----------------------

    public enum UnlockedBioType {
        /// <summary>
        /// The explicit values matter: displayNewBioAuraIndex stores them and
        /// SetDisplayNewBioAuraIndex compares them, so renumbering changes what saved data means
        /// and which bio takes priority.
        /// </summary>
        ManHole = 0,
        RoadBlock = 1,

        SquirtGun = 2,
        LampPost = 3,
        AppleTree = 4,

        PizzaGuy = 5,
        HangGlider = 6,

        Carriage = 7,
        Helicopter = 8,
        FoodTruck = 9,
        FinalBoss = 10,
    }

	void Awake () {
        // Keeps this object, and with it the loaded data, alive across scene loads.
        DontDestroyOnLoad(this.gameObject);
	    // Saving highscore values in simple arrays for performance reasons
        this.highscores = new int[this.numberOfHighscores];
        this.highscoresIconIndex = new int[this.numberOfHighscores];
        // Runs after both arrays exist, because loading fills them by index; a version mismatch
        // here triggers a full reset.
        this.LoadDataValues(true); // Test save version
	}

	void OnEnable () {
	    
	}
    void OnDisable () {
	    
	}
	void Start () {
	    
	}
	
	void Update () {
	    
	}

    //------------------------
    //Saving Data Values

    private void SetBool(string name, bool booleanValue) {
        // PlayerPrefs has no bool type, so booleans are stored as ints: 1 for true, 0 for false.
        PlayerPrefs.SetInt(name, booleanValue ? 1 : 0);
    }
    /// <summary>
    /// A missing key reads as 0 and so as false; only a stored 1 counts as true, so 2 would read
    /// false.
    /// </summary>
    private bool GetBool(string name) {
        return (PlayerPrefs.GetInt(name) == 1) ? true : false;
    }
    /// <summary>
    /// Falls back to defaultValue only when the key is absent, so a stored false is kept even where
    /// the default is true, as with soundIsOn.
    /// </summary>
    private bool GetBool(string name, bool defaultValue) {
        if(PlayerPrefs.HasKey(name)) {
            return this.GetBool(name);
        }
        return defaultValue;
    }

    /// <summary>
    /// Writes every field, the leaderboard and the version, then PlayerPrefs.Save flushes them to
    /// disk. Each key string must match its counterpart in LoadDataValues exactly, or the saved
    /// value would be read back as its default.
    /// </summary>
    public void SaveDataValues() {
        this.SetBool("playedDodgeTutorialPart1", this.playedDodgeTutorialPart1);
        this.SetBool("playedDodgeTutorialPart2", this.playedDodgeTutorialPart2);
        this.SetBool("playedDodgeTutorialPart3", this.playedDodgeTutorialPart3);
        this.SetBool("playedBattleThrowTutorial", this.playedBattleThrowTutorial);
        this.SetBool("playedBattleDashTutorial", this.playedBattleDashTutorial);
        this.SetBool("playedBattleStompTutorial", this.playedBattleStompTutorial);
        this.SetBool("unlockedManHole", this.unlockedManHole);
        this.SetBool("unlockedRoadBlock", this.unlockedRoadBlock);
        this.SetBool("unlockedLampPost", this.unlockedLampPost);
        this.SetBool("unlockedAppleTree", this.unlockedAppleTree);
        this.SetBool("unlockedHangGlider", this.unlockedHangGlider);
        this.SetBool("unlockedSquirtGun", this.unlockedSquirtGun);
        this.SetBool("unlockedPizzaGuy", this.unlockedPizzaGuy);
        this.SetBool("unlockedCarriage", this.unlockedCarriage);
        this.SetBool("unlockedHelicoper", this.unlockedHelicoper);
        this.SetBool("unlockedFoodTruck", this.unlockedFoodTruck);
        this.SetBool("unlockedFinalBoss", this.unlockedFinalBoss);
        this.SetBool("unlockedSquirtGunComics", this.unlockedSquirtGunComics);
        this.SetBool("unlockedPizzaGuyComics", this.unlockedPizzaGuyComics);
        this.SetBool("unlockedCarriageComics", this.unlockedCarriageComics);
        this.SetBool("unlockedHelicoperComics", this.unlockedHelicoperComics);
        this.SetBool("unlockedFoodTruckComics", this.unlockedFoodTruckComics);
        this.SetBool("unlockedFinalBossComics", this.unlockedFinalBossComics);
        PlayerPrefs.SetInt("displayNewBioAuraIndex", this.displayNewBioAuraIndex);
        this.SetBool("soundIsOn", this.soundIsOn);

        // One key pair per slot, e.g. highscores_2 and highscoresIconIndex_2.
        for(int i = 0; i < this.highscores.Length; i++) {
            string highscoreName = "highscores_" + i.ToString();
            PlayerPrefs.SetInt(highscoreName, this.highscores[i]);
            string highscoreIconName = "highscoresIconIndex_" + i.ToString();
            PlayerPrefs.SetInt(highscoreIconName, this.highscoresIconIndex[i]);
        }

        PlayerPrefs.SetInt("savedVersionNumber", this.savedVersionNumber);

        PlayerPrefs.Save();
    }

    /// <summary>
    /// Each read supplies the default for a missing key: false for flags, -1 for the new-bio index,
    /// true for sound, -1 (empty) for times and 0 for icons.
    /// </summary>
    private void LoadDataValues(bool testSaveVersion) {
        this.playedDodgeTutorialPart1 = this.GetBool("playedDodgeTutorialPart1", false);
        this.playedDodgeTutorialPart2 = this.GetBool("playedDodgeTutorialPart2", false);
        this.playedDodgeTutorialPart3 = this.GetBool("playedDodgeTutorialPart3", false);
        this.playedBattleThrowTutorial = this.GetBool("playedBattleThrowTutorial", false);
        this.playedBattleDashTutorial = this.GetBool("playedBattleDashTutorial", false);
        this.playedBattleStompTutorial = this.GetBool("playedBattleStompTutorial", false);
        this.unlockedManHole = this.GetBool("unlockedManHole", false);
        this.unlockedRoadBlock = this.GetBool("unlockedRoadBlock", false);
        this.unlockedLampPost = this.GetBool("unlockedLampPost", false);
        this.unlockedAppleTree = this.GetBool("unlockedAppleTree", false);
        this.unlockedHangGlider = this.GetBool("unlockedHangGlider", false);
        this.unlockedSquirtGun = this.GetBool("unlockedSquirtGun", false);
        this.unlockedPizzaGuy = this.GetBool("unlockedPizzaGuy", false);
        this.unlockedCarriage = this.GetBool("unlockedCarriage", false);
        this.unlockedHelicoper = this.GetBool("unlockedHelicoper", false);
        this.unlockedFoodTruck = this.GetBool("unlockedFoodTruck", false);
        this.unlockedFinalBoss = this.GetBool("unlockedFinalBoss", false);
        this.unlockedSquirtGunComics = this.GetBool("unlockedSquirtGunComics", false);
        this.unlockedPizzaGuyComics = this.GetBool("unlockedPizzaGuyComics", false);
        this.unlockedCarriageComics = this.GetBool("unlockedCarriageComics", false);
        this.unlockedHelicoperComics = this.GetBool("unlockedHelicoperComics", false);
        this.unlockedFoodTruckComics = this.GetBool("unlockedFoodTruckComics", false);
        this.unlockedFinalBossComics = this.GetBool("unlockedFinalBossComics", false);
        this.displayNewBioAuraIndex = PlayerPrefs.GetInt("displayNewBioAuraIndex", -1);
        this.soundIsOn = this.GetBool("soundIsOn", true);

        for(int i = 0; i < this.highscores.Length; i++) {
            string highscoreName = "highscores_" + i.ToString();
            this.highscores[i] = PlayerPrefs.GetInt(highscoreName, -1);
            string highscoreIconName = "highscoresIconIndex_" + i.ToString();
            this.highscoresIconIndex[i] = PlayerPrefs.GetInt(highscoreIconName, 0);
        }

        // On a first run the version key is absent and reads -1, which differs from the current
        // version, so a fresh install goes through ResetDataValues.
        if(testSaveVersion) {
            this.savedVersionNumber = PlayerPrefs.GetInt("savedVersionNumber", -1);
            if(this.savedVersionNumber != currentSaveVersionNumber) {
                this.ResetDataValues();
            }
        }
    }

    /// <summary>
    /// DeleteAll removes every PlayerPrefs key, not only those this class writes, so the reload
    /// that follows fills every field with its default. The nested load skips the version check, so
    /// it cannot call back into this method.
    /// </summary>
    public void ResetDataValues() {
        PlayerPrefs.DeleteAll();
        this.LoadDataValues(false); // Don't test version and avoid using default values
        // Seeds slot 0 with bossInitialLeaderboardValue and icon 2 and clears the rest, leaving
        // the times as [900, -1, -1, -1].
        this.highscores[0] = bossInitialLeaderboardValue;
        this.highscoresIconIndex[0] = 2;
        for(int i = 1; i < this.highscores.Length; i++) {
            this.highscores[i] = -1;
            this.highscoresIconIndex[i] = 0;
        }
        this.lastLeaderboardIndexAdded = -1;
        // Setting the version before saving lets the next launch's check pass.
        this.savedVersionNumber = currentSaveVersionNumber;
        this.SaveDataValues();
    }

    /// <summary>
    /// Finds the first slot whose time is greater than or equal to the new one, or that is empty;
    /// on a tie, the new time goes ahead of the existing one. With updateTable false, it only
    /// reports whether the time would enter the table.
    /// </summary>
    public bool IsNewHighscore(int timeInSeconds, int iconIndex, bool updateTable) {
        int ranking = -1;
        bool isNewHighscore = false;

        this.lastLeaderboardIndexAdded = -1;

        for(int i = 0; i < this.highscores.Length; i++) {
            // Less is better
            if(timeInSeconds <= this.highscores[i] || this.highscores[i] < 0) {
                ranking = i;
                isNewHighscore = true;
                break;
            }
        }

        if(isNewHighscore && updateTable) {
            // Shifts entries down one slot, working from the end, and drops the last one. For
            // example, [120, 300, -1, -1] with 200 gives ranking 1 and becomes [120, 200, 300,
            // -1].
            for(int i = this.highscores.Length - 1; i > ranking; i--) {
                this.highscores[i] = this.highscores[i - 1];
                this.highscoresIconIndex[i] = this.highscoresIconIndex[i - 1];
            }
            this.highscores[ranking] = timeInSeconds;
            this.highscoresIconIndex[ranking] = iconIndex;

            this.lastLeaderboardIndexAdded = ranking;

            this.SaveDataValues();
        }

        // A time slower than every slot of a full table returns false and leaves the table
        // unchanged.
        return isNewHighscore;
    }

    /// <summary>
    /// Returns an empty string for an index out of range or an empty slot; otherwise it formats
    /// minutes and seconds with two digits each, so 125 gives "02:05".
    /// </summary>
    public string GetHighscoreString(int highScoreIndex) {
        if(highScoreIndex < 0 || highScoreIndex >= this.highscores.Length || this.highscores[highScoreIndex] < 0)
            return string.Empty;
        System.TimeSpan timeSpan = System.TimeSpan.FromSeconds(this.highscores[highScoreIndex]);
        string timeText = string.Format("{0:D2}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds);
        return timeText;
    }

    /// <summary>
    /// An out-of-range index returns 0, the same value an empty slot holds.
    /// </summary>
    public int GetHighscoreIconIndex(int highScoreIndex) {
        if(highScoreIndex < 0 || highScoreIndex >= this.highscoresIconIndex.Length)
            return 0;
        return this.highscoresIconIndex[highScoreIndex];
    }

    /// <summary>
    /// True only while none of the six tutorial flags is set.
    /// </summary>
    public bool IsTutorialOn() {
        bool tutorialOn = !this.playedDodgeTutorialPart1  && !this.playedDodgeTutorialPart2 && !this.playedDodgeTutorialPart3
                       && !this.playedBattleThrowTutorial && !this.playedBattleDashTutorial && !this.playedBattleStompTutorial;
        return tutorialOn;
    }

    /// <summary>
    /// Sets all six tutorial flags to tutorialValue; passing false also relocks the six comics,
    /// while bio unlocks stay as they are.
    /// </summary>
    public void ResetTutorial(bool tutorialValue, bool saveData) {
        this.playedDodgeTutorialPart1 = tutorialValue;
        this.playedDodgeTutorialPart2 = tutorialValue;
        this.playedDodgeTutorialPart3 = tutorialValue;
        this.playedBattleThrowTutorial = tutorialValue;
        this.playedBattleDashTutorial = tutorialValue;
        this.playedBattleStompTutorial = tutorialValue;

        if(!tutorialValue) {
            unlockedSquirtGunComics = false;
            unlockedPizzaGuyComics = false;
            unlockedCarriageComics = false;
            unlockedHelicoperComics = false;
            unlockedFoodTruckComics = false;
            unlockedFinalBossComics = false;
        }

        if(saveData) {
            this.SaveDataValues();
        }
    }

    /// <summary>
    /// Covers every enum value; a value cast from outside the enum returns false.
    /// </summary>
    public bool IsBioUnlocked(UnlockedBioType bioType) {
        bool bioUnlocked = false;
        switch(bioType) {
            case UnlockedBioType.ManHole:
                bioUnlocked = unlockedManHole;
            break;
            case UnlockedBioType.RoadBlock:
                bioUnlocked = unlockedRoadBlock;
            break;
            case UnlockedBioType.AppleTree:
                bioUnlocked = unlockedAppleTree;
            break;
            case UnlockedBioType.LampPost:
                bioUnlocked = unlockedLampPost;
            break;
            case UnlockedBioType.HangGlider:
                bioUnlocked = unlockedHangGlider;
            break;
            case UnlockedBioType.SquirtGun:
                bioUnlocked = unlockedSquirtGun;
            break;
            case UnlockedBioType.PizzaGuy:
                bioUnlocked = unlockedPizzaGuy;
            break;
            case UnlockedBioType.Carriage:
                bioUnlocked = unlockedCarriage;
            break;
            case UnlockedBioType.Helicopter:
                bioUnlocked = unlockedHelicoper;
            break;
            case UnlockedBioType.FoodTruck:
                bioUnlocked = unlockedFoodTruck;
            break;
            case UnlockedBioType.FinalBoss:
                bioUnlocked = unlockedFinalBoss;
            break;
        }
        return bioUnlocked;
    }
    /// <summary>
    /// A value outside the enum changes nothing, but a save still happens when saveData is true.
    /// </summary>
    public void SetBioUnlocked(UnlockedBioType bioType, bool unlockedValue, bool saveData) {
        switch(bioType) {
            case UnlockedBioType.ManHole:
                unlockedManHole = unlockedValue;
            break;
            case UnlockedBioType.RoadBlock:
                unlockedRoadBlock = unlockedValue;
            break;
            case UnlockedBioType.AppleTree:
                unlockedAppleTree = unlockedValue;
            break;
            case UnlockedBioType.LampPost:
                unlockedLampPost = unlockedValue;
            break;
            case UnlockedBioType.HangGlider:
                unlockedHangGlider = unlockedValue;
            break;
            case UnlockedBioType.SquirtGun:
                unlockedSquirtGun = unlockedValue;
            break;
            case UnlockedBioType.PizzaGuy:
                unlockedPizzaGuy = unlockedValue;
            break;
            case UnlockedBioType.Carriage:
                unlockedCarriage = unlockedValue;
            break;
            case UnlockedBioType.Helicopter:
                unlockedHelicoper = unlockedValue;
            break;
            case UnlockedBioType.FoodTruck:
                unlockedFoodTruck = unlockedValue;
            break;
            case UnlockedBioType.FinalBoss:
                unlockedFinalBoss = unlockedValue;
            break;
        }
        if(saveData) {
            this.SaveDataValues();
        }
    }

    /// <summary>
    /// Only the six boss types have comics; ManHole, RoadBlock, LampPost, AppleTree and HangGlider
    /// always report false.
    /// </summary>
    public bool IsComicUnlocked(UnlockedBioType bioType) {
        bool comicUnlocked = false;
        switch(bioType) {
            case UnlockedBioType.SquirtGun:
                comicUnlocked = unlockedSquirtGunComics;
            break;
            case UnlockedBioType.PizzaGuy:
                comicUnlocked = unlockedPizzaGuyComics;
            break;
            case UnlockedBioType.Carriage:
                comicUnlocked = unlockedCarriageComics;
            break;
            case UnlockedBioType.Helicopter:
                comicUnlocked = unlockedHelicoperComics;
            break;
            case UnlockedBioType.FoodTruck:
                comicUnlocked = unlockedFoodTruckComics;
            break;
            case UnlockedBioType.FinalBoss:
                comicUnlocked = unlockedFinalBossComics;
            break;
        }
        return comicUnlocked;
    }
    /// <summary>
    /// Non-boss types are ignored, matching IsComicUnlocked.
    /// </summary>
    public void SetComicUnlocked(UnlockedBioType bioType, bool unlockedValue, bool saveData) {
        switch(bioType) {
            case UnlockedBioType.SquirtGun:
                unlockedSquirtGunComics = unlockedValue;
            break;
            case UnlockedBioType.PizzaGuy:
                unlockedPizzaGuyComics = unlockedValue;
            break;
            case UnlockedBioType.Carriage:
                unlockedCarriageComics = unlockedValue;
            break;
            case UnlockedBioType.Helicopter:
                unlockedHelicoperComics = unlockedValue;
            break;
            case UnlockedBioType.FoodTruck:
                unlockedFoodTruckComics = unlockedValue;
            break;
            case UnlockedBioType.FinalBoss:
                unlockedFinalBossComics = unlockedValue;
            break;
        }
        if(saveData) {
            this.SaveDataValues();
        }
    }

    /// <summary>
    /// Clears the pending index and saves at once, unlike SetDisplayNewBioAuraIndex, whose change
    /// is stored only by the next save.
    /// </summary>
    public void ResetDisplayNewBioAuraIndex() {
        this.displayNewBioAuraIndex = -1;
        this.SaveDataValues();
    }
    /// <summary>
    /// Keeps the lowest pending value: with Carriage (7) pending, PizzaGuy (5) replaces it, while
    /// FoodTruck (9) does not.
    /// </summary>
    public void SetDisplayNewBioAuraIndex(UnlockedBioType bioType) {
        if(this.displayNewBioAuraIndex < 0 || this.displayNewBioAuraIndex > (int)bioType) {
            this.displayNewBioAuraIndex = (int)bioType;
        }
    }

    /// <summary>
    /// Maps boss indexes 0 to 5 to the six boss types in enum order; any other index falls back to
    /// SquirtGun.
    /// </summary>
    public UnlockedBioType GetUnlockedBioTypeForBoss(int bossIndex) {
        UnlockedBioType bossUnlockableType = UnlockedBioType.SquirtGun;
        switch(bossIndex) {
            case 0: bossUnlockableType = UnlockedBioType.SquirtGun; break;
            case 1: bossUnlockableType = UnlockedBioType.PizzaGuy; break;
            case 2: bossUnlockableType = UnlockedBioType.Carriage; break;
            case 3: bossUnlockableType = UnlockedBioType.Helicopter; break;
            case 4: bossUnlockableType = UnlockedBioType.FoodTruck; break;
            case 5: bossUnlockableType = UnlockedBioType.FinalBoss; break;
        }
        return bossUnlockableType;
    }
}
