/*
 * Shows and hides the tap tutorial panel through its Animator. A swipe opens it through
 * ShowTutorialDoTap, and the OK button hides it and sets the game state back to Running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ManagerTutorial : MonoBehaviour
{
    public static ManagerTutorial instance;
	
	
	[Header("Tutorial Do tap")]
	public GameObject panelDoTap;
	public Button btnDoTapOK;

    void Awake() 
    {
        if (!instance) {
            instance = this;
        }
        else {
            Destroy(gameObject);
        }
    }

    void Start() 
    {
    	panelDoTap.SetActive(false);
		btnDoTapOK.onClick.AddListener(()=>
		{
			StartCoroutine(playAnimByElmevo(0, panelDoTap.gameObject, false));
            DataPreferance.currentGameState = DataPreferance.GameState.Running;
		});
    }

	/// <summary>
	/// Waits three frame ends so the Animator has entered the state for the new AnimState before
	/// its length is read. The object is deactivated only after a hide, and only if it has an
	/// Animator.
	/// </summary>
	private IEnumerator playAnimByElmevo(float theDelay, GameObject theObject,bool isShow){
		yield return new WaitForSeconds(theDelay);
		
		theObject.SetActive(true);
		Animator animator = theObject.GetComponent<Animator>();
		if (animator) {
			if (isShow) {
				animator.SetInteger("AnimState" , 1);
			}
			else {
				animator.SetInteger("AnimState" , 2);
			}
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			yield return new WaitForSeconds(animator.GetCurrentAnimatorStateInfo(0).length);
			if (!isShow) {
				theObject.SetActive(false);
			}
		}

	}
	public  void ShowTutorialDoTap()
	{
		StartCoroutine(playAnimByElmevo(0, panelDoTap.gameObject, true));
	}

}
