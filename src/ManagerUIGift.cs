/*
 * Runs the daily and hourly gift rewards on the home screen and saves their progress in
 * PlayerPrefs: how many days have been claimed, a first-run flag, and the next due time of each
 * gift, stored as DateTime.ToBinary strings. OnEnable and resuming from pause open the daily gift
 * list when a gift is due; the home button opens the hourly chest once its timer has passed. Both
 * flows spawn pooled coins into GiftCoinList with generateGiftCoin, then fly them to the coin
 * counter with getGiftCoin, which pays through ManagerUIScore and closes the panels.
 * RoutineCreateAndCollect shares GiftCoinList but only animates coins.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ManagerUIGift : MonoBehaviour {

    /// <summary>
    /// One entry per day of the daily calendar. The array index is the day, so index 0 is shown as
    /// DAY 1; isSpecialBG replaces the value text with a tinted animated background.
    /// </summary>
    [Serializable]
    public struct GiftInfo
    {
        public int giftValue;
        public Sprite giftImage;
        public bool isSpecialBG;
    }

    /// <summary>
    /// Tints picked at random for the animated background of special gift tiles.
    /// </summary>
    private Color32[] colorArray = new Color32[]
    {
        new Color32(16, 165, 04, 255),
        new Color32(143, 04, 165, 255),
        new Color32(165, 04, 04, 255),
        new Color32(09, 04, 165, 255),
        new Color32(239, 255, 00, 255)
    };
    public GameObject splash_white;

    [SerializeField]
    GiftInfo[] allGifts;
    [Header("Home Gift")]
    public Text nextGiftTime;
    public Button btnHome_gift;
    [Header("Panel Gift Hourly")]
    public GameObject panelGiftHourly;
    public Text textHourlyGift;
    public Button btnGiftGetHourly;
    public GameObject hourlyChestBox; 
    public GameObject coinBlastParticle;
    ParticleSystem coinBlastPtSystem;
    /// <summary>
    /// Counts the boost taps made on the hourly panel. Each of the first three taps adds 5 coins,
    /// and the count goes back to 0 only when the hourly coins are collected.
    /// </summary>
    int hourlyGiftIncreaserCount;
    [Header("Panel Gift Daily")]
    public GameObject panelGiftDaily;
    public Text textDailyGift;
    public Button btnGiftGetDaily;
    [Header("Panel Gift List")]
    public GameObject panelGiftList;
    public RectTransform panelBtnHolder;
    public GameObject giftSelectionButton;
    public Material matUnlockedShade;
    public Button btnCollectGift; 
    [Header("Gift Items")]
    public Sprite bgCommon;
    public Sprite bgSpecial;
    public Sprite selectedMark;
    /// <summary>
    /// Selection mark of the tile for the day that is now due; LateUpdate pulses its alpha while
    /// _shouldObjectUpdate is set.
    /// </summary>
    Image dueDateSelectionImage;
    bool _shouldObjectUpdate;
    /// <summary>
    /// isEligibleForDailyGift clears the first-run flag, so the very first check returns false and
    /// only later enables or resumes can open the list.
    /// </summary>
    void OnEnable()
    {
        if (isEligibleForDailyGift())
            hideShowGiftListPanel(true);
    }
    /// <summary>
    /// Runs when the app comes back from the background (pauseStatus false), so a day that rolled
    /// over while paused shows its gift list without reopening the screen.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
            if (isEligibleForDailyGift())
                hideShowGiftListPanel(true);
    }
    void Start(){

        
        // Cached once so each hourly boost can replay the same particle burst.
        coinBlastPtSystem = coinBlastParticle.GetComponent<ParticleSystem>();

        //Button Home Gift
        btnHome_gift.onClick.AddListener(() =>
        {
            ManagerSound.instance.playSound(ManagerSound.button_click);
          
            // Only compares the saved hourly due time with now; opening the panel does not move
            // the timer, since that happens on each tap of the hourly get button.
            if (isEligibleForHourlyGift()){
                ShowGiftHourlyPanel();
            }
            else{
                ManagerUI.instance.showAnyDialogMsg("Gift Box", "Not Ready, please try after a while",null);
            }
            
        });

        //Button Hourly Gift
        btnGiftGetHourly.onClick.AddListener(() =>
        {
            ManagerSound.instance.playSound(ManagerSound.button_click);
            // Every tap on this button, boost taps included, pushes the hourly due time to 20
            // minutes from now.
            setTime_nextHourlyGift();
            // Tap sequence: taps 1–3 raise the reward by 5 each (10 → 25), tap 4 finds no coins
            // and spawns them, and tap 5 collects. For example, after four taps totalHourlyCoin is
            // 25 with 20 coins on screen, and the fifth tap pays 25.
            if (hourlyGiftIncreaserCount < 3){
                hourlyGiftIncreaserCount++;
                StartCoroutine(GiftIncreaserHourly());
            }else if (GiftCoinList.Count > 0){
                hourlyGiftIncreaserCount = 0;
                StartCoroutine(getGiftCoin(true));
                btnGiftGetHourly.gameObject.SetActive(false);
            }
            else{
                StartCoroutine(generateGiftCoin());
            }
        });

        //Button Daily Gift
        btnGiftGetDaily.onClick.AddListener(() =>
        {
            ManagerSound.instance.playSound(ManagerSound.button_click);
            // Works only once btnCollectGift has spawned the coins; hiding the button afterwards
            // ends input for this claim.
            if (GiftCoinList.Count > 0){
                StartCoroutine(getGiftCoin(false));
                btnGiftGetDaily.gameObject.SetActive(false);
            }
        });

        //Button Daily Gift List
        btnCollectGift.onClick.AddListener(() =>
        {
            ManagerSound.instance.playSound(ManagerSound.button_click);
            ManagerSound.instance.playSound(ManagerSound.firework_gift);
            // Claiming from the list opens the daily panel, closes the list, stops the pulse, and
            // spawns coins for the value of the current day.
            panelGiftDaily.SetActive(true);
            hideShowGiftListPanel(false);
            StartCoroutine(generateGiftCoin());

        });
    }
    void LateUpdate()
    {
        // PingPong at speed 2 takes alpha from 0 to 1 in 0.5 s and back in another 0.5 s, a
        // one-second pulse.
        if (_shouldObjectUpdate && dueDateSelectionImage != null)
            dueDateSelectionImage.color = new Color(1f, 1f, 1f, Mathf.PingPong(Time.time*speed, 1f));
    }

    /// <summary>
    /// Showing always rebuilds the tiles so the ticks match the saved count, and shows the daily
    /// get button again after it was hidden by the previous claim.
    /// </summary>
    public void hideShowGiftListPanel(bool toShow){
        if (toShow){
            _shouldObjectUpdate = true;
            GenerateGiftList();
            panelGiftList.SetActive(true);
            btnGiftGetDaily.gameObject.SetActive(true);
        }else
        {
            _shouldObjectUpdate = false;
            panelGiftList.SetActive(false);
        }
    }
    public void ShowGiftHourlyPanel(){
        // The reward restarts at 10 each time the panel opens; boost taps add to it from there.
        totalHourlyCoin = 10;
        hourlyChestBox.SetActive(true);
        panelGiftHourly.SetActive(true);
        btnGiftGetHourly.gameObject.SetActive(true);
        ManagerUI.instance.hideOrShowHomeUIControlls(false);
    }
    /// <summary>
    /// Pops the reward label: it scales up to 1.5 over 0.2 s, the value changes while it is large,
    /// then it scales back to 1.
    /// </summary>
    IEnumerator GiftIncreaserHourly(){
        coinBlastPtSystem.Play();
        float animTime = 0.2f;
        textHourlyGift.GetComponent<FineTween>().doScale(Vector3.zero, new Vector3(1.5f, 1.5f, 0), animTime, 0f, Util_Easing.Ease.EaseOutSine,false,Util_Easing.Ease.EaseOutElastic);
        yield return new WaitForSeconds(animTime);
        totalHourlyCoin += 5;
        textHourlyGift.text = totalHourlyCoin.ToString();
        textHourlyGift.GetComponent<FineTween>().doScale(Vector3.zero, new Vector3(1, 1, 0), animTime, 0f, Util_Easing.Ease.EaseOutSine,false,Util_Easing.Ease.EaseOutElastic);
    }


    //Daily gift creater
    private void GenerateGiftList(){
        
        // Builds one tile per GiftInfo. With 7 gifts and 3 claimed, tiles 0–2 get the tick and
        // shade, tile 3 is the due day with the pulsing mark, and tiles 4–6 stay plain, except
        // special ones, which get the orange mark.
        for (int a = 0; a < allGifts.Length; a++)
        {
            GameObject goBtnGift = Instantiate(giftSelectionButton);
            goBtnGift.name = "BtnGift_" + a;
            ItemButtonGift btnGift = goBtnGift.GetComponent<ItemButtonGift>();
            btnGift.gameObject.SetActive(true);
            btnGift.giftDayNumber.text = "DAY " + (a + 1);
            btnGift.giftValue.text = allGifts[a].giftValue.ToString();
            btnGift.imgGift.gameObject.GetComponent<Image>().sprite = allGifts[a].giftImage;
            btnGift.imgSelectedMark.GetComponent<Image>().color = new Color32(255, 255, 255, 40);
            btnGift.imgBgAnimation.gameObject.SetActive(false);

            // Indexes up to and including the claimed count get the tick and shade here; the due
            // index is undone just below.
            if (getHowManyDailyGiftCollected() < a)
            {
                btnGift.imgCollectedTick.gameObject.SetActive(false);
                btnGift.imgCollectedShade.gameObject.SetActive(false);
            }
            else
            {
                btnGift.imgCollectedTick.gameObject.SetActive(true);
                btnGift.imgCollectedShade.gameObject.SetActive(true);
            }

            // getHowManyDailyGiftCollected clamps to the last index, so once the count reaches the
            // end of the array, the last tile is treated as due.
            if (getHowManyDailyGiftCollected() == a){

                btnGift.imgCollectedTick.gameObject.SetActive(false);
                btnGift.imgCollectedShade.gameObject.SetActive(false);
                dueDateSelectionImage = btnGift.imgSelectedMark.GetComponent<Image>();
                _shouldObjectUpdate = true;
                if (allGifts[a].isSpecialBG)
                {
                    btnGift.giftValue.gameObject.SetActive(false);
                    btnGift.imgBgAnimation.gameObject.SetActive(true);
                    btnGift.imgBgAnimation.GetComponent<Image>().color = colorArray[UnityEngine.Random.Range(0, colorArray.Length)];
                }
            }
            else if (allGifts[a].isSpecialBG)
            {
                if (getHowManyDailyGiftCollected() < a)
                    btnGift.imgSelectedMark.GetComponent<Image>().color = new Color32(255, 144, 0, 255);
                btnGift.giftValue.gameObject.SetActive(false);
                btnGift.imgBgAnimation.gameObject.SetActive(true);
                btnGift.imgBgAnimation.GetComponent<Image>().color = colorArray[UnityEngine.Random.Range(0, colorArray.Length)];
            }


            // Removes the tile of the same name left from the previous build before parenting the
            // new one, so reopening the list replaces tiles instead of stacking them.
            Transform PreviousBtn = panelBtnHolder.transform.Find(btnGift.name);
            if (PreviousBtn != null)
            {
                GameObject.Destroy(PreviousBtn.gameObject);
            }
            goBtnGift.transform.SetParent(panelBtnHolder, false);
        }

    }

    /// <summary>
    /// Shows a 0.1 s white flash, hides the chest, and sets the daily label to the due day's value.
    /// It then throws 20 pooled coins from the centre to random points within ±1.8 units at z 25
    /// over 0.5 s; each coin's second FineTween lifts it 0.3 after a random 0.1–0.8 s delay, and
    /// getGiftCoin turns that tween off before collecting.
    /// </summary>
    IEnumerator generateGiftCoin(){
        splash_white.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        splash_white.SetActive(false);
        hourlyChestBox.SetActive(false);
        textDailyGift.text = allGifts[getHowManyDailyGiftCollected()].giftValue.ToString();
        for (int a = 0; a < 20; a++)
        {
            Vector3 random_pos = new Vector3(UnityEngine.Random.Range(-1.8f, 1.8f), UnityEngine.Random.Range(-1.8f, 1.8f), 25);
            GameObject giftCoin = ObjectPooler.instance.GetPooledObjectModified("tag_coin_tween", Vector3.zero, Vector3.zero);
            giftCoin.name = "GiftCoin_" + a;
            giftCoin.layer = LayerMask.NameToLayer("UI");
            giftCoin.GetComponent<FineTween>().doMove(Vector3.zero, random_pos, 0.5f, 0f, Util_Easing.Ease.EaseInOutSine);
            giftCoin.GetComponents<FineTween>()[1].doMove(random_pos, random_pos + Vector3.up * 0.3f, 0.5f, UnityEngine.Random.Range(0.1f,0.8f), Util_Easing.Ease.EaseInOutSine,true);
            giftCoin.SetActive(true);
            // Coins join the list only after the 0.1 s wait, so the hourly tap and the daily get
            // button both see an empty list until then.
            GiftCoinList.Add(giftCoin);
        }
    }

    /// <summary>
    /// Pulse speed read by LateUpdate.
    /// </summary>
    float speed = 2.0f;
    /// <summary>
    /// Flies each coin to the coin counter 0.02 s apart and pays either totalHourlyCoin or the due
    /// day's value. When the 0.8 s flight ends it deactivates and clears the coins; 0.5 s later it
    /// restores the home UI and closes both panels.
    /// </summary>
    IEnumerator getGiftCoin(bool isHourly){
        float animTime = 0.8f;
        for (int a = 0; a < GiftCoinList.Count; a++)
        {
            GiftCoinList[a].GetComponents<FineTween>()[1].isMoveEnable = false;
        }
             
        for (int a = 0; a < GiftCoinList.Count; a++)
        {
            GiftCoinList[a].GetComponent<FineTween>().doMove(Vector3.zero,ManagerUIScore.totalCoinImgPositionByScreen, animTime, 0f, Util_Easing.Ease.EaseInOutSine);
            yield return new WaitForSeconds(0.02f);
        }
        // The daily amount is read before setHowManyDailyGiftCollected runs below; swapping the
        // order would pay the following day's value.
        if (isHourly)
            ManagerUIScore.instance.addToTotalCoinWithAnim(totalHourlyCoin, 0f,true);
        else
            ManagerUIScore.instance.addToTotalCoinWithAnim(allGifts[getHowManyDailyGiftCollected()].giftValue,0f,true);
        
        // The next daily gift opens at the next local midnight, however late in the day this one
        // was claimed. Only the daily gift moves the calendar on.
        if (!isHourly) {
            setTime_nextDailyGift();
            // GenerateGiftList, eligibility and the amount paid all read this count.
            setHowManyDailyGiftCollected();
        }
        yield return new WaitForSeconds(animTime);
        for (int a = 0; a < GiftCoinList.Count; a++){
            GiftCoinList[a].SetActive(false);
        }
        GiftCoinList.Clear();
        yield return new WaitForSeconds(0.5f);
        ManagerUI.instance.hideOrShowHomeUIControlls(true);
        panelGiftDaily.SetActive(false);
        panelGiftHourly.SetActive(false);
        ManagerSound.instance.stopSound(ManagerSound.firework_gift);
    }

    // coins 

    public void showCoinCreateAndCollect(int howManyCoin){
        // A visual burst only: it adds no coins itself.
        StartCoroutine(RoutineCreateAndCollect(howManyCoin));
    }

    /// <summary>
    /// Same coin pattern as the gift flow but without the lifting tween: spawn, wait 0.8 s, fly to
    /// the counter 0.02 s apart, wait 0.8 s, then deactivate. It works on the shared GiftCoinList
    /// and clears all of it at the end.
    /// </summary>
    IEnumerator RoutineCreateAndCollect(int howManyCoin)
    {
        float animTime = 0.8f;
        for (int a = 0; a < howManyCoin; a++)
        {
            Vector3 random_pos = new Vector3(UnityEngine.Random.Range(-1.8f, 1.8f), UnityEngine.Random.Range(-1.8f, 1.8f), 25);
            GameObject giftCoin = ObjectPooler.instance.GetPooledObjectModified("tag_coin_tween", Vector3.zero, Vector3.zero);
            giftCoin.name = "GiftCoin_" + a;
            giftCoin.layer = LayerMask.NameToLayer("UI");
            giftCoin.GetComponent<FineTween>().doMove(Vector3.zero, random_pos, 0.5f, 0f, Util_Easing.Ease.EaseInOutSine);
            giftCoin.SetActive(true);
            GiftCoinList.Add(giftCoin);
        }
        yield return new WaitForSeconds(animTime);
        for (int a = 0; a < GiftCoinList.Count; a++)
        {
            GiftCoinList[a].GetComponent<FineTween>().doMove(Vector3.zero, ManagerUIScore.totalCoinImgPositionByScreen, animTime, 0f, Util_Easing.Ease.EaseInOutSine);
            yield return new WaitForSeconds(0.02f);
        }
        yield return new WaitForSeconds(animTime);
        for (int a = 0; a < GiftCoinList.Count; a++)
        {
            GiftCoinList[a].SetActive(false);
        }
        GiftCoinList.Clear();
    }



    /// <summary>
    /// Coins currently on screen; filled by generateGiftCoin and RoutineCreateAndCollect and
    /// emptied when their collection ends.
    /// </summary>
    private List<GameObject> GiftCoinList = new List<GameObject>();

    /// <summary>
    /// Hourly reward amount; ShowGiftHourlyPanel resets it to 10 and each boost tap adds 5.
    /// </summary>
    int totalHourlyCoin = 10;

    /// <summary>
    /// Fallback hourly due time, taken when the component is created. Until an hourly claim saves
    /// hourly_gift_time, the hourly gift becomes ready two minutes after that moment.
    /// </summary>
    string firstDynamicTime = System.DateTime.Now.AddMinutes(2).ToBinary().ToString();


    /// <summary>
    /// Due when fewer days have been claimed than there are gifts and the saved due time has
    /// passed. With no saved time, the default "0" decodes to DateTime's earliest value, so the
    /// first day is due at once.
    /// </summary>
    public bool isEligibleForDailyGift(){
        // The first check ever made clears the first-run flag and reports the gift as not due.
        if (isFirstTime()){
            isFirstTime(false);
            return false;
        }
        return (allGifts.Length > PlayerPrefs.GetInt("daily_gift_collected", 0) && remainingTimeCalculator(getTime_nextDailyGift()).TotalSeconds < 0);
    }
    public bool isEligibleForHourlyGift(){
        return (remainingTimeCalculator(getTime_nextHourlyGift()).TotalSeconds < 0);
    }
    //Common
    public TimeSpan remainingTimeCalculator(string savedTimeInString){
        // Decodes a DateTime.ToBinary string and subtracts now: a positive span is the time left,
        // and a negative one means the moment has passed. Convert.ToInt64 throws on a non-numeric
        // string.
        DateTime dynamicTime = DateTime.FromBinary(Convert.ToInt64(savedTimeInString));
        return dynamicTime.Subtract(DateTime.Now);
    }

    Coroutine homeGiftTimeCorotine;
    /// <summary>
    /// true starts the home countdown coroutine; false stops the one last started.
    /// </summary>
    public void HideOrShowHomeGiftTimng(bool isShow_or_hide){
        if (!isShow_or_hide){
            if (homeGiftTimeCorotine != null)
                StopCoroutine(homeGiftTimeCorotine);
        }else{
            homeGiftTimeCorotine = StartCoroutine(RoutineShowGiftTime());
        }
    }
    /// <summary>
    /// Hides the button's img_bg child and updates the label every real-time second as HH:MM:SS.
    /// Once the hourly due time passes, it shows "Ready", reveals img_bg and ends.
    /// WaitForSecondsRealtime keeps it ticking when Time.timeScale changes.
    /// </summary>
    IEnumerator RoutineShowGiftTime(){
        bool untillGiftReady = false;
        Transform BgGift = btnHome_gift.transform.Find("img_bg");
        BgGift.gameObject.SetActive(false);
        while (!untillGiftReady)
        {
            TimeSpan nextGiftElp = remainingTimeCalculator(getTime_nextHourlyGift());
            if (nextGiftElp.TotalSeconds > 0){
                nextGiftTime.text = nextGiftElp.Hours.ToString("00") + ":"+nextGiftElp.Minutes.ToString("00") + ":"+nextGiftElp.Seconds.ToString("00");
            }else{
                untillGiftReady = true;
                nextGiftTime.text = "Ready";
            }
            yield return new WaitForSecondsRealtime(1);
        }
        BgGift.gameObject.SetActive(true);
    }

    //collecting and updating saved coin daily gift
    public void setHowManyDailyGiftCollected()
    {
        // Increments the stored count without a cap; only the getter clamps it.
        int x = PlayerPrefs.GetInt("daily_gift_collected", 0);
        PlayerPrefs.SetInt("daily_gift_collected", x + 1);
    }
    public int getHowManyDailyGiftCollected()
    {
        int x = PlayerPrefs.GetInt("daily_gift_collected", 0);
        // Caps the count at the last gift index: with 7 gifts, a stored 9 returns 6, so array
        // reads using it stay in range.
        return (x < allGifts.Length - 1) ? x : allGifts.Length - 1;
    }

    //Gift counter save modifier
    public void isFirstTime(bool theValue){
        // Stores 0 for true and 1 for false; the getter treats a missing key as 0, so every
        // install starts as first time.
        PlayerPrefs.SetInt("first_time_for_daily_gift", theValue ? 0 : 1);
    }
    public bool isFirstTime(){
        return PlayerPrefs.GetInt("first_time_for_daily_gift", 0) == 0;
    }
    public void setTime_nextDailyGift(){
        // Stored in the same ToBinary form that remainingTimeCalculator decodes.
        PlayerPrefs.SetString("daily_gift_time", System.DateTime.Today.AddHours(24).ToBinary().ToString());
    }
    public string getTime_nextDailyGift()
    {
        return PlayerPrefs.GetString("daily_gift_time", "0");
    }
    public void setTime_nextHourlyGift()
    {
        // The next hourly gift is due 20 minutes after this call.
        PlayerPrefs.SetString("hourly_gift_time", System.DateTime.Now.AddMinutes(20).ToBinary().ToString());
    }
    public string getTime_nextHourlyGift()
    {
        // Falls back to firstDynamicTime until an hourly claim has been saved.
        return PlayerPrefs.GetString("hourly_gift_time", firstDynamicTime);
    }


}
