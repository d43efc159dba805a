/*
 * Keeps the run's score, lives and coin counters in static fields and shows them on the HUD, the
 * game-over panel and the share screen. RoutineUpdateTotalCoin saves coins through DataPreferance,
 * while RefreshAllUIScore reloads coins and the current mode's best score into every label.
 * addToScoreAndRefresh and addToTotalCoinWithAnim change values through coroutines that animate
 * the labels with FineTween. Start records the coin icon's position, which ManagerUIGift uses as
 * the target for flying coins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ManagerUIScore : MonoBehaviour {

    public static ManagerUIScore instance;

    public Image imgTotalCoin;
    public Text textTotalCoin;
    public Text screenShareBestScore;
    public Text textLife;
    public GameObject normalCurrentScore;
    public GameObject GOverCurrentScore;
    public GameObject normalBestScore;
    public GameObject GOverBestScore;
    public GameObject remLifeParent;


    public static int totalCoinNow = 0;
    /// <summary>
    /// Target position for coin fly animations, copied once in Start; it stays zero until then.
    /// </summary>
    public static Vector3 totalCoinImgPositionByScreen = Vector3.zero;
    public static int currentScore = 0;
    public static int currentLife = 0;
    public static int currentJump = 0;
    /// <summary>
    /// continousFailed, currentSuccess and estimateSuccess feed isNormalBehave and the interactive
    /// scoring path.
    /// </summary>
    public static int continousFailed = 0;
    public static int currentSuccess = 0;
    public static int estimateSuccess = 5;
    Text textCurrentScore;
    Text textGameOverCurrentScore;
    Text textBestScore;
    Text textGameOverBestScore;
    public Image scoreCombo;
    public Sprite[] scoreSpriteArray;
    /// <summary>
    /// With estimateSuccess 5: 3 successes (0.6) return true, 4 (0.8) return true only after 5 or
    /// more continuous failures, and 5 (1.0) return false.
    /// </summary>
    public bool isNormalBehave(){
        float rate = (float)currentSuccess / estimateSuccess;
        if (rate < 0.75f)
            return true;
        if (rate < 0.99f && continousFailed >= 5)
            return true;
        else
            return false;
    }


    /// <summary>
    /// The first Awake claims the singleton; later copies leave it unchanged.
    /// </summary>
    void Awake(){
        if (!instance)
            instance = this;
    }

    void Start () {
        totalCoinImgPositionByScreen = imgTotalCoin.transform.position; 
        // Looks the labels up by these exact child names; if one is missing, GetComponent is
        // called on null and Start throws.
        textCurrentScore = normalCurrentScore.transform.Find("text_current_score").GetComponent<Text>();
        textGameOverCurrentScore = GOverCurrentScore.transform.Find("text_over_current_score").GetComponent<Text>();
        textBestScore = normalBestScore.transform.Find("text_best_score").GetComponent<Text>();
        textGameOverBestScore = GOverBestScore.transform.Find("text_over_best_score").GetComponent<Text>();
        totalCoinNow = DataPreferance.getAvailableTotalCoin();
        RefreshAllUIScore();
        Debug.Log("img--pos---------: " + totalCoinImgPositionByScreen);
	}

    private GameObject flyingCoin,orginalCoinForPos;

    /// <summary>
    /// Rewrites the score label every 0.9 s for as long as it runs; it never exits on its own.
    /// </summary>
    IEnumerator UpdateCurrentScore(){
        while(true){
            textCurrentScore.text = currentScore.ToString();
            yield return new WaitForSeconds(0.9f);
        }
    }

    public void RefreshAllUIScore(){
        totalCoinNow = DataPreferance.getAvailableTotalCoin();
        textTotalCoin.text = totalCoinNow.ToString();
        string bestScore = DataPreferance.getBestScore(DataPreferance.getGameModeID()).ToString();
        screenShareBestScore.text = bestScore;
        textBestScore.text = bestScore;
        textGameOverBestScore.text = bestScore;
        textCurrentScore.text = currentScore.ToString();
        textGameOverCurrentScore.text = currentScore.ToString();
    }
	
    /// <summary>
    /// In interactive mode the passed amount is replaced: Util_Easing.EaseInOutSine on 1, the best
    /// score and the success rate gives a target, and the gap between that target and the current
    /// score is the award. For example, a target of 20 with a score of 12 gives 8, plus 1 or 2
    /// below, so 9 or 10.
    /// </summary>
    public void addToScoreAndRefresh(int addToScore,bool isInteractive_or_normal, bool withAnimation, float delay,Vector3 risingPointPosition){

        if(isInteractive_or_normal){
            float rate = (float)currentSuccess / estimateSuccess;
            int bestMark = DataPreferance.getBestScore(DataPreferance.getGameModeID());
            int toMark = (int)Util_Easing.EaseInOutSine(1, bestMark, rate);
            addToScore = toMark - currentScore;
            // A gap below 1 still awards 1; once the score has passed the best, the award is a
            // random 2 to 4, because the int version of Random.Range excludes its upper bound.
            if (addToScore < 1){
                addToScore = 1;
            }else if(bestMark < currentScore){
                addToScore = Random.Range(2, 5);
            }
            // Awards above 3 get 1 or 2 extra, so a random 4 from above becomes 5 or 6.
            if (addToScore > 3){
                addToScore += Random.Range(1, 3);
            }
            Debug.Log("best: current----: " + bestMark +" : "+currentScore);
            Debug.Log("percent: suggest: current----: " + toMark + " : " + currentScore + " : " + rate);
        }
        StartCoroutine(RoutineUpdateCurrentScore(addToScore,withAnimation,delay,risingPointPosition));
    }
    /// <summary>
    /// Waits for delay, then adds the points. When animated, it pops the label to 1.2 for 0.2 s
    /// before writing the new value, then settles it back to 1.
    /// </summary>
    IEnumerator RoutineUpdateCurrentScore(int toAddValue,bool withAnimation, float delay,Vector3 risingPointPosition){
        yield return new WaitForSeconds(delay);
        currentScore += toAddValue;
        if (withAnimation){
            textCurrentScore.GetComponent<FineTween>().doScale(Vector3.zero, new Vector3(1.2f, 1.2f, 0), 0.5f, 0f, Util_Easing.Ease.EaseOutBack,false, Util_Easing.Ease.EaseOutElastic);
            yield return new WaitForSeconds(0.2f);
        }
        textCurrentScore.text = currentScore.ToString();
        // Vector3.zero means no rising point, so callers pass zero to skip it.
        if (risingPointPosition != Vector3.zero)
            showRisingPoint(toAddValue,risingPointPosition);
        if (withAnimation){
            yield return new WaitForEndOfFrame();
            textCurrentScore.GetComponent<FineTween>().doScale(Vector3.zero, new Vector3(1, 1, 0), 0.5f, 0f, Util_Easing.Ease.EaseOutBack,false,Util_Easing.Ease.EaseOutElastic);
        }
    }

    public void addToTotalCoinWithAnim(int addToTotalCoin, float theDelay, bool playSound)
    {
        StartCoroutine(RoutineUpdateTotalCoin(addToTotalCoin, theDelay, playSound));
    }

    /// <summary>
    /// Saves the full amount first, then counts the label up one coin per step. Step time is 2 s
    /// divided by the amount, capped at 0.03 s: 25 coins take 0.03 s each (0.75 s) and 200 take
    /// 0.01 s each (2 s). Zero or negative amounts skip the count.
    /// </summary>
    IEnumerator RoutineUpdateTotalCoin(int addToTotalCoin,float theDelay,bool playSound)
    {
        yield return new WaitForSeconds(theDelay);
        DataPreferance.addToAvailableCoin(addToTotalCoin);
        float waitTime = 2.0f / addToTotalCoin;
        if (waitTime > 0.03)
            waitTime = 0.03f;
        textTotalCoin.GetComponent<FineTween>().doScale(Vector3.zero,new Vector3(1.1f,1.1f,0),0.5f,0f, Util_Easing.Ease.EaseOutElastic,false, Util_Easing.Ease.EaseOutElastic);
        yield return new WaitForSeconds(0.2f);
        while (addToTotalCoin > 0)
        {
            addToTotalCoin--;
            // Clamping to the saved total stops overlapping count-ups from showing more coins than
            // were saved.
            totalCoinNow = System.Math.Min(totalCoinNow + 1, DataPreferance.getAvailableTotalCoin());
            textTotalCoin.text = totalCoinNow.ToString();
            yield return new WaitForSeconds(waitTime);
            if(playSound)
                ManagerSound.instance.playSound(ManagerSound.collect_item);
        }
        yield return new WaitForEndOfFrame();
        textTotalCoin.GetComponent<FineTween>().doScale(Vector3.zero, new Vector3(1, 1, 0), 1.5f, 0f, Util_Easing.Ease.EaseOutElastic, false, Util_Easing.Ease.EaseOutElastic);
    }
    public void saveBestScoreToPref()
    {
        DataPreferance.setBestScore(DataPreferance.getGameModeID(), currentScore);
    }
    public void sendScoreToCloud(int theScore){
        // Submits only a score higher than the stored best for the current mode.
        if (theScore > DataPreferance.getBestScore(DataPreferance.getGameModeID())){
            string leaderBoardID = "YOUR_LEADERBOARD_ID";
            GameCenterAndroid.instance.AddScoreToLeaderBoard(theScore, leaderBoardID);
        }
    }
    /// <summary>
    /// After theDelay, runs playAnimByElmevo on the normal best-score and current-score groups,
    /// passing it the opposite of isShow.
    /// </summary>
    public void HideOrShowUIScoreStuff(float theDelay,bool isShow)
    {
        StartCoroutine(playAnimByElmevo(theDelay, normalBestScore, !isShow));
        StartCoroutine(playAnimByElmevo(theDelay, normalCurrentScore, !isShow));
    }


    /// <summary>
    /// Activates the object and sets AnimState to 1 to show or 2 to hide. It waits three frames so
    /// the Animator has entered the new state, waits that state's length, then deactivates the
    /// object when hiding. Without an Animator the object simply stays active.
    /// </summary>
    IEnumerator playAnimByElmevo(float theDelay, GameObject theObject,bool isShow)
    {
        yield return new WaitForSeconds(theDelay);
        theObject.SetActive(true);
        Animator animator = theObject.GetComponent<Animator>();
        if (animator)
        {
            if (isShow)
                animator.SetInteger("AnimState", 1);
            else
                animator.SetInteger("AnimState", 2);
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForSeconds(animator.GetCurrentAnimatorStateInfo(0).length);
            if(!isShow)
                theObject.SetActive(false);
        }
    }

    void showRisingPoint(int points,Vector3 atPosition)
    {
        // A pooled "+N" label placed at atPosition in local space and scaled to 0.12.
        GameObject risingPoint = ObjectPooler.instance.GetPooledObjectSimple("tag_rising_point");
        risingPoint.transform.localScale = Vector3.one * 0.12f;
        risingPoint.transform.localPosition = atPosition;
        risingPoint.SetActive(true);
        risingPoint.GetComponent<RisingText>().setup("+" + points,1.2f,1.5f);
    }

    /// <summary>
    /// Picks the combo sprite from the score: scores 0–12 index directly, so scoreSpriteArray needs
    /// at least 13 entries, and scores above 12 wrap by 12, so 13 gives 1 and 24 gives 0.
    /// </summary>
    public void updateScoreTexx(){
        int theIndx = currentScore;
        if (currentScore > 12)
            theIndx = currentScore % 12;
        scoreCombo.sprite = scoreSpriteArray[theIndx];
        RefreshAllUIScore();
    }

}
