/*
 * Spawns and recycles level content through ObjectPooler, using ManagerPlayer.playerCurrenPosition
 * to decide when and where to place more. In game mode 3, Start lays a row of numbered stamps and
 * a set of ground pieces along x, both parented to ParentShakey and held in FIFO queues whose head
 * is the piece furthest behind. Recycling takes that head and puts a piece at the front of the
 * row. The fruit, coin and obstacle coroutines place objects from cursor fields such as
 * nextCoinPosition and nextObstaclePosition, advancing each cursor so the next object lands after
 * the previous one. Timer coroutines set flags that space out rare spawns such as powers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnObject : MonoBehaviour {

    /// <summary>
    /// Gate for generateFruit, which clears it after each fruit; Start sets it back to true, and
    /// being public static, other code can reopen it.
    /// </summary>
    public static bool shouldSpwanFruit = true;
    /// <summary>
    /// The first instance to wake claims this; any later one destroys its own game object in Awake.
    /// </summary>
    public static SpawnObject instance;
    /// <summary>
    /// Stamps and ground are parented here, and their positions are set and compared through
    /// localPosition.
    /// </summary>
    public Transform ParentShakey;

    private int roadCreaded, currentNoOfRoad;
    private int roadPieceZ = 28;

    /// <summary>
    /// True while a minWaitForNextPower timer runs; generateObstacle spawns a car instead of a
    /// power during that time.
    /// </summary>
    private bool hasPowerGenerated;


    /// <summary>
    /// True while a minWaitForNextAlphabet timer runs.
    /// </summary>
    private bool hasAlphabetGenerated;

    private bool isCoinSpawnning;
    /// <summary>
    /// Cursor for the next coin; z moves forward by gap for each coin placed.
    /// </summary>
    private Vector3 nextCoinPosition;


    /// <summary>
    /// Cursor shared by SpawnCar, SpawnObstacle and SpawnPower: x is set to the lane, and z only
    /// grows within each spawn call.
    /// </summary>
    private Vector3 nextObstaclePosition;
    private float obsOneX, obsTwoX;
    /// <summary>
    /// Three lane x values; two independent picks may match, and then only one object is placed.
    /// </summary>
    private float[] obsXposArray = new float[] {-1.4f, 0, 1.4f};




    //Ground
    private Vector3 nextPositionGround;
    /// <summary>
    /// Head is the ground piece that was placed earliest, so it is the one checked against the
    /// player.
    /// </summary>
    private Queue<Transform> groundQueue;
    private int numberOfGround = 3; //Total pieces of ground to be recycled


    //Stamps
    private int stampNum;
    private Vector3 nextStampsPosition;
    /// <summary>
    /// Holds numberOfStamps stamps, oldest first; createStamps(true) removes one for each it adds.
    /// </summary>
    private Queue<Transform> stampsQueue;
    private int numberOfStamps = 6;


    private void Awake() {
        if (!instance) {
            instance = this;
        } else {
            Destroy (gameObject);
        }
    }

    // Start is called before the first frame update
    void Start() {

        hasPowerGenerated = false;


        isCoinSpawnning = false;
        nextCoinPosition = new Vector3 (0, 0, 3);
        nextObstaclePosition = new Vector3 (0, 0.2f, 30f);


        shouldSpwanFruit = true;

        Debug.Log("STOP RUNNING-----: ");
        Debug.Log ("gameModeID-----: " + DataPreferance.getGameModeID ());

        if (DataPreferance.getGameModeID () == 1) {

        } else if (DataPreferance.getGameModeID () == 3) {
            generateStamps ();
            StartCoroutine (generateGround ());
        }

    }


    //Fruits
    IEnumerator generateFruit() {

        string[] fruitTagArray = new string[4] { "tag_apple", "tag_orange", "tag_pear", "tag_wmelon" };

        yield return new WaitForSeconds (0f);

        while (true) {
            if (shouldSpwanFruit) {
                shouldSpwanFruit = false;
                Vector3 posFruit = new Vector3 (Random.Range (-1, 1), Random.Range (3, 6), 0);
                ObjectPooler.instance.GetPooledObjectModified (fruitTagArray [Random.Range (0, fruitTagArray.Length)], posFruit, new Vector3 (0, 0, 0));
            }
            yield return new WaitForSeconds (3f);
        }
    }


    void generateStamps() {

        // Numbering starts at the stored best score for mode 3 and goes up by one for each stamp
        // created, recycled ones included.
        stampNum = DataPreferance.getBestScore (3);
        stampsQueue = new Queue<Transform> (numberOfStamps);
        nextStampsPosition = Vector3.zero;

        for (int i = 0; i < numberOfStamps; i++) {
            createStamps (false);
        }
    }

    /// <summary>
    /// With isRecycle, the oldest stamp is deactivated and dequeued before a fresh pooled one is
    /// added, so the queue length stays the same.
    /// </summary>
    void createStamps(bool isRecycle) {

        string[] stampsTagArray = new string[2] { "tag_tool", "tag_mora" };

        if (isRecycle) {
            Transform stampsQueue_v = stampsQueue.Dequeue ();
            stampsQueue_v.gameObject.SetActive (false);
        }

        // The pooled position is replaced on the next line; the stamp object must have a child
        // named textNum with a TextMesh.
        var stamps = ObjectPooler.instance.GetPooledObjectModified (stampsTagArray [Random.Range (0, stampsTagArray.Length)], new Vector3 (0, 0, -10), new Vector3 (0, 0, 0));
        stamps.transform.localPosition = nextStampsPosition;
        stamps.transform.Find ("textNum").GetComponent<TextMesh> ().text = "" + stampNum;
        stamps.transform.SetParent (ParentShakey);
        stampsQueue.Enqueue (stamps.transform);

        stampNum++;
        // Integer Random.Range excludes its maximum, so x advances by 3 or 4, e.g. 0 then 3 or 4.
        nextStampsPosition = new Vector3 (nextStampsPosition.x + Random.Range (3, 5), Random.Range (0, 1), 0);
    }

    /// <summary>
    /// Returns the x of the oldest stamp, or 0 before generateStamps has run or when the queue is
    /// empty.
    /// </summary>
    public float currentStampsPeek() {
        if (stampsQueue == null || stampsQueue.Count == 0) {
            return 0f;
        } else {
            return stampsQueue.Peek ().localPosition.x;
        }
    }

    public void checkPositionAndRecycle() {

        StartCoroutine (RecycleAfter ());
    }

    /// <summary>
    /// After 1 s, recycles one stamp per frame while the player is more than 2 units past the
    /// oldest one; e.g. player x 10, head x 7 gives diff 3, so a stamp is recycled and the new head
    /// is checked.
    /// </summary>
    IEnumerator RecycleAfter() {

        yield return new WaitForSeconds (1f);

        float diff = ManagerPlayer.playerCurrenPosition.x - stampsQueue.Peek ().localPosition.x;
        while (diff > 2f) {
            createStamps (true);
            yield return new WaitForEndOfFrame ();
            diff = ManagerPlayer.playerCurrenPosition.x - stampsQueue.Peek ().localPosition.x;
        }
    }


    //End Stamps




    IEnumerator generateGround(){

        string[] groundTagArray = new string[1] { "tag_ground"};

        yield return new WaitForSeconds (0f);

        groundQueue = new Queue<Transform> (numberOfGround);

        for (int i=0; i < numberOfGround; i++) {
            var ground = ObjectPooler.instance.GetPooledObjectModified (groundTagArray[0], new Vector3 (0, 0, -10), new Vector3 (0, 0, 0));
            ground.transform.SetParent (ParentShakey);
            groundQueue.Enqueue (ground.transform);
        }

        // Calling RecycleGround once per piece lays every piece in a row from the origin.
        nextPositionGround = Vector3.zero;
        for (int i = 0; i < numberOfGround; i++) {
            RecycleGround ();
        }

        int recycleOffset = 30;

        while (true) {
            // A piece is recycled only once it is more than 30 units behind the player; at most
            // one per 3 s check.
            if (groundQueue.Peek ().localPosition.x+recycleOffset < ManagerPlayer.playerCurrenPosition.x) {
                RecycleGround ();
            }
            yield return new WaitForSeconds (3f);
        }

    }

    /// <summary>
    /// Moves the oldest piece to the cursor and requeues it last; the cursor then steps by twice
    /// its x scale, e.g. scale 10 gives 20 units.
    /// </summary>
    void RecycleGround(){
        Transform groundTheRecycledToBe = groundQueue.Dequeue ();
        groundTheRecycledToBe.localPosition = nextPositionGround;
        groundQueue.Enqueue (groundTheRecycledToBe);
        nextPositionGround += new Vector3 (groundTheRecycledToBe.localScale.x*2, 0f, 0);
    }



    /// <summary>
    /// Places a single row of five coins if the cursor is close enough, holding isCoinSpawnning
    /// true while it runs.
    /// </summary>
    IEnumerator generateCoin(){

        isCoinSpawnning = true;

        int minFarCoinWillSpwan = 5;
        int maxFarCoinWillSpwan = 16;
        float gap = 1.8f;

        float farBetween = nextCoinPosition.z - ManagerPlayer.playerCurrenPosition.z;

        // A cursor less than 5 units ahead of the player, or behind it, is pulled to exactly 5
        // ahead.
        if (farBetween<minFarCoinWillSpwan) {
            nextCoinPosition.z = ManagerPlayer.playerCurrenPosition.z + minFarCoinWillSpwan;
        }

        // Example: player z 100 and cursor z 103 gives cursor 105, within 16, so coins land at
        // 105, 106.8, 108.6, 110.4 and 112.2 and the cursor ends at 114 + 7.2 = 121.2.
        if (nextCoinPosition.z - ManagerPlayer.playerCurrenPosition.z < maxFarCoinWillSpwan) {

            // While flying, the cursor keeps its current height.
            if (ManagerPlayer.isFlyingActivated) {
            } else {
                nextCoinPosition.y = 0.4f;
            }

            int numOfCoin = 5;
            for (int i = 0; i < numOfCoin; i++) {
                ObjectPooler.instance.GetPooledObjectModified("tag_coin", nextCoinPosition, new Vector3(0, 0, 0));
                nextCoinPosition += new Vector3 (0, 0, gap);
                yield return new WaitForSeconds (0.05f);
            }

            // Leaves a gap of four coin spacings before the next row.
            nextCoinPosition += new Vector3 (0, 0, gap*4);
        }

        isCoinSpawnning = false;
    }

    IEnumerator generateObstacle(){

        int minFarObjectWillSpwan = 20;
        int maxFarObjectWillSpwan = 70;

        while (true) {

            float farBetween = nextObstaclePosition.z - ManagerPlayer.playerCurrenPosition.z;

            // While flying, the cursor is neither pulled forward nor used, so nothing spawns.
            if (farBetween < minFarObjectWillSpwan && !ManagerPlayer.isFlyingActivated) {
                nextObstaclePosition.z = ManagerPlayer.playerCurrenPosition.z + minFarObjectWillSpwan;
            }

            if (nextObstaclePosition.z - ManagerPlayer.playerCurrenPosition.z < maxFarObjectWillSpwan && !ManagerPlayer.isFlyingActivated) {

                obsOneX = obsXposArray [Random.Range (0, obsXposArray.Length)];
                obsTwoX = obsXposArray [Random.Range (0, obsXposArray.Length)];

                // Values 0 to 6: 0 and 1 (2 in 7) spawn cars, 2 (1 in 7) a power or a car, 3 to 6
                // (4 in 7) obstacles.
                int randSpwanType = Random.Range (0, 7);

                if (randSpwanType == 0 || randSpwanType == 1) {
                    SpawnCar(obsOneX, obsTwoX);


                    //Generate Alphabet
                    if(!hasAlphabetGenerated && SpawnAnAlphabet(obsOneX)){
                        // The wait is drawn from interval to interval + 4 seconds, since the
                        // integer maximum is excluded.
                        int nextAlphabetInterval = DataPreferance.getNextAlphabetSpwanTime();
                        Debug.Log("next_alphabet-----: " + nextAlphabetInterval);
                        StartCoroutine (minWaitForNextAlphabet(Random.Range(nextAlphabetInterval, nextAlphabetInterval+5)));
                    }



                } else if (randSpwanType == 2) {
                    if (!hasPowerGenerated) {
                        // The timer starts before the power spawns, blocking another one for 30 to
                        // 44 seconds.
                        StartCoroutine (minWaitForNextPower (Random.Range (30, 45)));
                        SpawnPower (obsOneX);
                    } else {
                        SpawnCar (obsOneX, obsTwoX);
                    }
                } else {
                    SpawnObstacle(obsOneX, obsTwoX);
                }
            }
            yield return new WaitForSeconds (1f);
        }
    }




    /// <summary>
    /// First car goes 6 units past the cursor in lane one; if lane two differs, a second car goes 1
    /// to 3.5 units further on.
    /// </summary>
    void SpawnCar(float obsOneX, float obsTwoX){


        string[] obsCarArray = new string[2] {"tag_car1", "tag_car2"};
        nextObstaclePosition = new Vector3 (obsOneX, 0, nextObstaclePosition.z + 6);
        whichCarTo (obsCarArray);

        if (obsOneX != obsTwoX) {
            nextObstaclePosition = new Vector3 (obsTwoX, 0, nextObstaclePosition.z + Random.Range(1, 3.5f));
            whichCarTo (obsCarArray);
        }
    }

    void whichCarTo(string[] tagArray) {

        string carTag = tagArray [Random.Range (0, tagArray.Length)];

        // tag_car1 is raised 0.5 and turned 180 degrees about y; the other car uses the cursor as
        // is.
        if (carTag == "tag_car1") {
            ObjectPooler.instance.GetPooledObjectModified(carTag, nextObstaclePosition + new Vector3 (0, 0.5f, 0), new Vector3 (0, 180, 0));
        } else {
            ObjectPooler.instance.GetPooledObjectModified(carTag, nextObstaclePosition, new Vector3 (0, 0, 0));
        }
    }


    /// <summary>
    /// Same two-lane spacing as SpawnCar, with a random obstacle tag for each lane.
    /// </summary>
    void SpawnObstacle(float obsOneX, float obsTwoX) {
        string[] obsTagArray = new string[3] { "tag_obs_jump", "tag_obs_stop", "tag_truck" };

        nextObstaclePosition = new Vector3 (obsOneX, 0, nextObstaclePosition.z + 6);
        ObjectPooler.instance.GetPooledObjectModified(obsTagArray[Random.Range(0, obsTagArray.Length)], nextObstaclePosition, new Vector3 (0, 0, 0));

        if (obsOneX != obsTwoX) {
            nextObstaclePosition = new Vector3 (obsTwoX, 0, nextObstaclePosition.z + Random.Range(1, 3.5f));
            ObjectPooler.instance.GetPooledObjectModified(obsTagArray[Random.Range(0, obsTagArray.Length)], nextObstaclePosition, new Vector3 (0, 0, 0));
        }
    }


    void SpawnPower(float obsOneX) {
        string[] powerTagArray = new string[1] { "tag_rocket" };
        // The power sits 0.2 above the ground, 6 units past the cursor.
        nextObstaclePosition = new Vector3 (obsOneX, 0.2f, nextObstaclePosition.z + 6);
        ObjectPooler.instance.GetPooledObjectModified(powerTagArray[Random.Range(0, powerTagArray.Length)], nextObstaclePosition, new Vector3 (0, 0, 0));
    }


    bool SpawnAnAlphabet(float obsOneX) {
        bool isAlphabetSpawned = false;

        return isAlphabetSpawned;
    }


    /// <summary>
    /// Holds hasPowerGenerated true for the given number of seconds.
    /// </summary>
    IEnumerator minWaitForNextPower(int seconds){
        hasPowerGenerated = true;
        yield return new WaitForSeconds(seconds);
        hasPowerGenerated = false;
    }


    IEnumerator minWaitForNextAlphabet(int seconds) {
        hasAlphabetGenerated = true;
        yield return new WaitForSeconds (seconds);
        hasAlphabetGenerated = false;
    }
}
