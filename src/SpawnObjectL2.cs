/*
 * Builds a forward track for game mode 2 along z, with ground tiles, rings and coins taken from
 * ObjectPooler, parented to ManagerUI's parentShakey and held in FIFO queues. Three coroutines
 * poll ManagerPlayerJet.playerCurrenPosition. Once the oldest item in a queue is more than 5 units
 * behind the player, it is moved, or in the case of rings replaced, at a cursor ahead of the row.
 * Awake sets the game mode ID to 2, and Start needs ManagerUI.instance to exist.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnObjectL2 : MonoBehaviour {

    /// <summary>
    /// Set by the first Awake; a later instance neither replaces it nor is destroyed.
    /// </summary>
    public static SpawnObjectL2 instance;
    Transform ParentShakey;

    /// <summary>
    /// Ground tiles alternate between these two materials.
    /// </summary>
    public Material ground1;
    public Material ground2;
    /// <summary>
    /// One of these three is picked for each ring's mesh.
    /// </summary>
    public Material custom_green;
    public Material custome_purple;
    public Material custome_yellow;

    //Ground
    private Vector3 nextPositionGround;
    private Queue<Transform> groundQueue;
    /// <summary>
    /// Number of ground tiles kept in the queue and reused.
    /// </summary>
    private int numberOfGround = 60; //Total pieces of ground to be recycled


    //Coins
    private Vector3 nextPositionCoin;
    private Queue<Transform> coinQueue;
    private int numberOfCoin = 3;


    //Obstacle
    private Vector3 nextObstaclePosition;
    private Queue<Transform> obstacleQueue;
    private int numberOfObstacle = 3;


    private void Awake() {
        if (!instance) {
            instance = this;
        }
        DataPreferance.setGameModeIDDirect (2);
    }


    // Start is called before the first frame update
    void Start() {

        // The parent is moved to the origin before anything is attached to it.
        ParentShakey = ManagerUI.instance.parentShakey;
        ParentShakey.position = Vector3.zero;

        Debug.Log ("gameModeID-----: " + DataPreferance.getGameModeID ());

        StartCoroutine (generateGround ());
        StartCoroutine (generateCoin ());
        StartCoroutine (generateRings ());
    }



    IEnumerator generateRings() {

        // First ring is placed 30 units ahead.
        nextObstaclePosition = Vector3.forward * 30f;
        obstacleQueue = new Queue<Transform> (numberOfObstacle);

        for (int i = 0; i < numberOfObstacle; i++) {
            CreateRing ();
        }

        int recycleOffset = 5;
        while (true) {
            if (obstacleQueue.Peek ().localPosition.z + recycleOffset < ManagerPlayerJet.playerCurrenPosition.z) {
                // Unlike ground, a passed ring is deactivated and a new pooled ring is created in
                // its place.
                Transform tempObstacle = obstacleQueue.Dequeue ();
                tempObstacle.gameObject.SetActive (false);
                CreateRing ();
            }
            yield return new WaitForSeconds (0.2f);
        }
    }

    void CreateRing() {

        // Every entry is tag_ring_h1, so the pick always yields that tag.
        string[] obsTagArray = new string[4] { "tag_ring_h1", "tag_ring_h1", "tag_ring_h1", "tag_ring_h1" };

        var obs = ObjectPooler.instance.GetPooledObjectSimple(obsTagArray[Random.Range(0, obsTagArray.Length)]);
        obs.transform.localScale = Vector3.one*2;
        obs.transform.localPosition = nextObstaclePosition;
        obs.transform.SetParent (ParentShakey);
        obs.SetActive (true);
        obstacleQueue.Enqueue (obs.transform);


        obs.GetComponent<FineTween> ().doScale (Vector3.one * 2, Vector3.one, 1f, 0, Util_Easing.Ease.EaseOutSine, false, Util_Easing.Ease.EaseInBounce);

        // Integer range gives -40 to -31; values from -40 to -36 flip to 36 to 40, so the tilt
        // ends up in -35 to -31 or in 36 to 40.
        int tiltAngle = Random.Range (-40, -30);
        if (tiltAngle < -35) {
            tiltAngle = -tiltAngle;
        }
        obs.GetComponent<FineTween> ().doRotation (new Vector3 (0, 0, tiltAngle), 0.2f, 1f, Util_Easing.Ease.Linear, false, false, Util_Easing.Ease.Linear);

        // Picks 0 to 2, so exactly one of the three materials is always applied.
        int randomPick = Random.Range (0, 3);
        Renderer meshRenderer = obs.transform.Find("mesh").gameObject.GetComponent<Renderer> ();
        if (randomPick == 0) {
            meshRenderer.material = custom_green;
        } else if (randomPick == 1) {
            meshRenderer.material = custome_purple;
        } else if (randomPick == 2) {
            meshRenderer.material = custome_yellow;
        }



        // Next ring goes 8 to 12 units further along z, back at x 0.
        nextObstaclePosition = new Vector3 (0, 0, nextObstaclePosition.z + Random.Range(8, 13));

    }




    IEnumerator generateGround() {

        string[] groundTagArray = new string[1] { "tag_ground_L1" };
        Vector3 startPosition = Vector3.forward * -2f;

        Debug.Log ("elmevo90-------: "+startPosition);

        bool flipMat = true;

        groundQueue = new Queue<Transform> (numberOfGround);
        for (int i = 0; i < numberOfGround; i++) {
            var ground = ObjectPooler.instance.GetPooledObjectModified(groundTagArray[0], new Vector3(0, 0, -10), new Vector3(-90, 0, 0));
            // Even-numbered tiles get ground1 and odd-numbered ones ground2.
            if(flipMat){
                flipMat = !flipMat;
                ground.GetComponent<Renderer>().material = ground1;
            }else{
                flipMat = !flipMat;
                ground.GetComponent<Renderer>().material = ground2;
            }
            ground.transform.SetParent(ParentShakey);
            groundQueue.Enqueue (ground.transform);
        }
        
        // Laying starts 2 units behind the origin, and every tile is placed once in order.
        nextPositionGround = startPosition;
        for (int i = 0; i < numberOfGround; i++) {
            RecycleGround ();
        }

        int recycleOffset = 5;

        while (true) {
            // Checked every 0.05 s, and at most one tile is moved per check.
            if (groundQueue.Peek ().localPosition.z + recycleOffset < ManagerPlayerJet.playerCurrenPosition.z) {
                RecycleGround ();
            }
            yield return new WaitForSeconds (0.05f);
        }
    }

    void RecycleGround() {
        Transform groundTheRecycledToBe = groundQueue.Dequeue ();
        groundTheRecycledToBe.localPosition = nextPositionGround;
        groundTheRecycledToBe.gameObject.SetActive (true);
        groundQueue.Enqueue (groundTheRecycledToBe);
        // Cursor steps 0.8 of the tile's z scale, e.g. scale 5 gives 4 units.
        nextPositionGround += new Vector3 (0, 0, groundTheRecycledToBe.localScale.z*0.8f);
    }






    IEnumerator generateCoin() {

        string[] TagArray = new string[1] { "tag_coin" };
        Vector3 startPosition = Vector3.forward * 20f;



        coinQueue = new Queue<Transform> (numberOfCoin);
        for (int i = 0; i < numberOfCoin; i++) {
            var coin = ObjectPooler.instance.GetPooledObjectSimple(TagArray[Random.Range(0, TagArray.Length)]);
            coin.transform.rotation = Quaternion.Euler (new Vector3 (0, 0, Random.Range (-30, 30)));
            coin.transform.localPosition = nextPositionCoin;
            coin.transform.SetParent (ParentShakey);
            coin.SetActive(true);
            coinQueue.Enqueue (coin.transform);
        }

        // Cursor used by later recycles, starting 20 units ahead.
        nextPositionCoin = startPosition;

        int recycleOffset = 5;

        while (true) {
            if (coinQueue.Peek ().localPosition.z + recycleOffset < ManagerPlayerJet.playerCurrenPosition.z) {
                RecycleCoin ();
            }
            yield return new WaitForSeconds (0.1f);
        }
    }

    void RecycleCoin() {
        Transform coinTheRecycledToBe = coinQueue.Dequeue ();
        coinTheRecycledToBe.localPosition = nextPositionCoin;
        coinTheRecycledToBe.gameObject.SetActive (true);
        coinQueue.Enqueue (coinTheRecycledToBe);
        // Next coin lands 40 to 79 units further along z.
        nextPositionCoin += new Vector3 (0, 0, Random.Range(40, 80));
    }

}
