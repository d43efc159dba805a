using System.Collections.Generic;
using System;
using System.Collections;
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// Drives the knife selection screen: builds one button per knife record, tracks the clicked one,
/// and turns the shared action button into BUY or PLAY.
/// </summary>
public class ManagerCrtrSelection : MonoBehaviour {		//Singlton instance
	public static ManagerCrtrSelection instance;

	public Button btnPlayMultiTask;
	public Text text_MultiTask,knifeWeight,knifeRotationSpeed;

	public GameObject crtrAvaterMeshOrImage;


	
	//Social Like
	[Header("Social Like")]
	public GameObject panelSocialLike;
    public Text textSocialMsg;
    public Button btnSocialLIkeGo,btnSocialClose;
    public Sprite spriteSociFB,spriteSociTwitter;


	//Character Selection Parent
	[Header("Scroll Panel")]
	public GameObject panelCharacterSelection;
	public RectTransform btnContainerPanel;
	public RectTransform btnContainerScrollP;
	public GameObject knifeSelectionButton;
	public Material matUnlockedShade;		//The UI Button material unloked shade

	//Sprites of fox
	[Header("Crtr Sprites")]
	public Sprite spriteFB;
	public Sprite spriteTwitter;
	public Sprite[] crtrImages;

	List<ItemCharacter> allCharacters;

	bool _shouldCharacterRotate;

	Image avaterImage;

	ItemButtonCrtr selectedBtn;				//Storing which button was selected
	
	int selectedBtnID;						//Storing which character was selected

	ManagerUISettings componantSettings;



//Event of character changing
public static event Action CrtrChangedHappend;



//Get character image 
	public Sprite getCurrentCrtrImage(int theId) {
		// No bounds check here; theId must be below crtrImages.Length, which GenerateButton guards
		// against but this getter does not.
		return crtrImages [theId];
	}

	//Return character scroll panel
	public GameObject getPanelCrtrSelection(){
		return panelCharacterSelection;
	}

	//Return social panel
	public GameObject getPanelSocialLike(){
		return panelSocialLike;
	}


	//Initializing instances
	void Awake(){
		//Checking if data is visible
		if (!instance) {
			// Only the first instance is kept in the static field; a later copy stays alive but is
			// not reachable through instance.
			instance = this;
		}

		//Getting social media components
		componantSettings =  GetComponent<ManagerUISettings>();

	}



	void Start () {

		//Read character Data file
		ReadKnives loadFile = new ReadKnives();

		// Every index below is an index into this list, so button names, sprites and unlock flags
		// all assume the same order.
		allCharacters = loadFile.LoadAllKnivesData();

		//Automatic character unlock the first element
		DataPreferance.setIsCrtrUnlocked(0,true);

		//Turn off social like from start
		panelSocialLike.SetActive(false);

		//Assign the sprite to player
		avaterImage = crtrAvaterMeshOrImage.GetComponent<Image>();
		// The avatar may be a mesh rather than an Image, so the sprite is only assigned when an
		// Image component exists.
		if(avaterImage != null)
			avaterImage.sprite = crtrImages[0];


		// Must run after allCharacters is loaded, since it loops over that list and reads prices
		// from it.
		GenerateButton();		//Generate the button for chracter selection menu



		//Main character actions button btn
		btnPlayMultiTask.onClick.AddListener(() => {
			
			ManagerSound.instance.playSound(ManagerSound.button_click); //Sound of button click

			// selectedBtnID starts at 0 and knife 0 is unlocked in Start, so before any click this
			// branch goes to Play.
			if(!DataPreferance.getIsCrtrUnlocked(selectedBtnID)){	//Buy
				// Price check is inclusive: 100 coins can buy a knife priced 100, leaving 0.
				if(DataPreferance.getAvailableTotalCoin() >= allCharacters[selectedBtnID].price){
					
					//unlock this character
					DataPreferance.setIsCrtrUnlocked(selectedBtnID,true);

					// The unlock is written before the coins are taken, so both must succeed
					// together for a consistent save.
					DataPreferance.subtractFromAvailableCoin(allCharacters[selectedBtnID].price);

                    //Refreah all UI Score
                    ManagerUIScore.instance.RefreshAllUIScore();

					//Active selection mark
					selectedBtn.imgSelectedMark.gameObject.SetActive(true);

					//Deactive Lock
					selectedBtn.imgLock.gameObject.SetActive(false);

					//Deactive price
					selectedBtn.crtrPrice.gameObject.SetActive(false);

					//Remove the shade form the button image
					selectedBtn.imgCrtr.GetComponent<Image>().color = new Color32(255,255,255,255);

					//Text changed form build to play
					text_MultiTask.text = "PLAY";

				}else{
					// A null third argument is passed, so the dialog runs no follow-up action.
					ManagerUI.instance.showAnyDialogMsg("Low Coin","Not have enough coin to buy!",null);
				}
			}else{	//Play
				//Save game mode config so main game side we can read
				DataPreferance.setSelectedCrtrId(selectedBtnID);

				//All set, Trigger the event
				CrtrChangedHappend?.Invoke();

				//Hide panel
				hideShowCharacterSelectionPanel(false);
			}
		});
	}
		


	/// <summary>
	/// LateUpdate rotates at -20 degrees per second around Z, independent of frame rate, only while
	/// the panel is shown.
	/// </summary>
	void LateUpdate(){

		//Rotate 3D character when its selection panel is enable
		if(_shouldCharacterRotate)
			crtrAvaterMeshOrImage.transform.Rotate(0,0,-20 * Time.deltaTime);
	}




/// <summary>
/// Finds marks by the names set in GenerateButton, so renaming "BtnCharacter_" or "img_selection"
/// there breaks this lookup.
/// </summary>
void UnselectAllCharacters(){
	for (int idx = 0; idx < allCharacters.Count; idx++) {
		
		//Find and dective all scelection mark
		btnContainerPanel.Find ("BtnCharacter_"+idx+"/img_selection").gameObject.SetActive(false);

	}
}

/// <summary>
/// Showing pauses the game state; hiding restarts play through ManagerUI.
/// </summary>
public void hideShowCharacterSelectionPanel(bool toShow){
	if(toShow){
		_shouldCharacterRotate = true;
		panelCharacterSelection.SetActive(true);

		//Pause the game once enter character menu
		DataPreferance.currentGameState = DataPreferance.GameState.Pause;
	}else {

		_shouldCharacterRotate = false;

		panelCharacterSelection.SetActive(false);

		//Start the are again
		ManagerUI.instance.onGameStart();
	}
}
	
void GenerateButton ()
{
	//Create buttens with loop for us
	for (int idx = 0; idx < allCharacters.Count; idx++) {

		//Instantiate the button
		GameObject theBtn = Instantiate(knifeSelectionButton);

		// The name is the lookup key used by UnselectAllCharacters.
		theBtn.name = "BtnCharacter_"+idx;
		
		//Acces fox component
		ItemButtonCrtr btn = theBtn.GetComponent<ItemButtonCrtr> ();


        // Shown numbers are one-based, so index 0 displays as "1".
        btn.crtrIdNumber.text = (idx + 1).ToString();
		//Remove Active reference
		btn.imgSelectedMark.gameObject.SetActive(false);

		//Deacteive social like image
		btn.imgSocialLike.gameObject.SetActive(false);


		//Avoid overflow error
		if (idx < crtrImages.Length) {
			
			//Assign sprite to image
			btn.imgCrtr.sprite = crtrImages[idx];
		}

		//Check buy its unlocked? then Show lock
		if (DataPreferance.getIsCrtrUnlocked(idx)	
			|| idx == 1
			|| idx == 2
			) {

			//Deactive lock
			btn.imgLock.gameObject.SetActive(false);

			//Deactive price
			btn.crtrPrice.gameObject.SetActive(false);

			//Remove the shade form the button image
			btn.imgCrtr.GetComponent<Image>().color = new Color32(255,255,255,255);


			//Check if its currently activate
			if(DataPreferance.getSelectedCrtrId() == idx)
				btn.imgSelectedMark.gameObject.SetActive(true);

			//Facebook like
			if(idx == 1 && !DataPreferance.getIsCrtrUnlocked(idx)){
				// Knives 1 and 2 are shown unlocked with no price but stay shaded with a social
				// icon until the prompt marks them unlocked.
				btn.imgSocialLike.sprite = spriteFB;
				btn.imgSocialLike.gameObject.SetActive(true);

				//Add the shade to the button image
				btn.imgCrtr.GetComponent<Image>().color = new Color32(64,64,64,255);
			}else if(idx == 2 && !DataPreferance.getIsCrtrUnlocked(idx)){
				//Twitter follow
				btn.imgSocialLike.sprite = spriteTwitter;
				btn.imgSocialLike.gameObject.SetActive(true);

				//Add the shade to the button image
				btn.imgCrtr.GetComponent<Image>().color = new Color32(64,64,64,255);
			}
				

		}else{	//Or locked

			//Set available total coin
			btn.crtrPrice.text = allCharacters[idx].price.ToString();
			
			//Show shade
			btn.imgCrtr.GetComponent<Image>().color = new Color32(64,64,64,255);
		}

		//Capture local var inside loop
		int capturedNumber = idx;
		
		//Submit listener to set new button
		btn.GetComponent<Button>().onClick.AddListener(() => {
			
			//Assigning captured value to return outside
			selectedBtnID = capturedNumber;

			//Return selected btn
			selectedBtn = btn;

			ManagerSound.instance.playSound(ManagerSound.button_click); //Sound of button click
				
			//Setup the text view
			knifeWeight.text = allCharacters[capturedNumber].weigth.ToString();
			// capturedNumber is a fresh copy per iteration, so each listener reads its own index
			// rather than the final loop value.
			knifeRotationSpeed.text = allCharacters[capturedNumber].rotationSpeed.ToString();

			//Assign avater image
			if(avaterImage != null && capturedNumber < crtrImages.Length)
				avaterImage.sprite = crtrImages[capturedNumber];
				
			// Clearing every mark first keeps exactly one selection mark visible.
			UnselectAllCharacters();	//Remove sellection mark form all
							
			btn.imgSelectedMark.gameObject.SetActive(true);	//Current button selection mark
				
			//Check if its unlocked already
			if (DataPreferance.getIsCrtrUnlocked (capturedNumber)) {
				text_MultiTask.text = "PLAY";
			} else {
				// Only the label changes here; the actual purchase happens when the action button
				// is pressed.
				text_MultiTask.text = "BUY";
			}


			//Check if social like active
			if(capturedNumber == 1 && !DataPreferance.getIsCrtrUnlocked(1)){
				// Opening the prompt on click means the callback later edits selectedBtn, which
				// was just set to this button.
				showSocialLikeDialog("facebook",likeFacebook);
			}else if(capturedNumber == 2 && !DataPreferance.getIsCrtrUnlocked(2)){
				//Twitter follow
				showSocialLikeDialog("twitter",followTwitter);
			}

		});

		//Reset active scene and parent to Button container
		theBtn.SetActive (true); //Activate GM so we can see button
		// Passing false keeps the prefab's local layout values instead of converting from world
		// space.
		theBtn.transform.SetParent (btnContainerPanel,false);			//Relative Scale issue, not worried
	}

	//Calculate Button Container Height
	CalcuteButtonContainerHeight(allCharacters.Count);

	//Adding a extra line after two row so we can scroll the to end, As its unity bug
	CalcuteButtonContainerHeight(allCharacters.Count);

	//Init Scroll view
	StartCoroutine(ScrollRepositionTo(allCharacters.Count, DataPreferance.getSelectedCrtrId()));

}

//Like facebook happnd
void likeFacebook(string whatHappen){
	//Goto facebook like
	componantSettings.goToFacebookLike();

	//Unlock the facebook like character and save the data
	DataPreferance.setIsCrtrUnlocked(1,true);

	//Text changed form buy to play
	text_MultiTask.text = "PLAY";

	//Remove lock image
	selectedBtn.imgLock.gameObject.SetActive(false);

	//Deacteive price
	selectedBtn.crtrPrice.gameObject.SetActive(false);

	//Deactive social like impage
	selectedBtn.imgSocialLike.gameObject.SetActive (false);

	//Remove half transparent color
	selectedBtn.imgCrtr.GetComponent<Image> ().color = new Color32 (255, 255, 255, 255);
}

//follow twitter happnd
void followTwitter(string whatHappen){
    //Goto twitter follow
    componantSettings.goToTwitterFollow();

    //Unlock the twitter follow character and save the data
    DataPreferance.setIsCrtrUnlocked(2,true);

    //Text changed form buy to play
    text_MultiTask.text = "PLAY";

    //Remove lock image
    selectedBtn.imgLock.gameObject.SetActive(false);

    //Deacteive price
    selectedBtn.crtrPrice.gameObject.SetActive(false);

    //Deactive social like impage
    selectedBtn.imgSocialLike.gameObject.SetActive (false);

    //Remove half transparent color
    selectedBtn.imgCrtr.GetComponent<Image> ().color = new Color32 (255, 255, 255, 255);
}


/// <summary>
/// Sizes the grid container so every row fits, plus one spare cell height so the last row can
/// scroll fully into view.
/// </summary>
void CalcuteButtonContainerHeight(int totalElement){

	//Get second panel, so we can able to scroll the last row
	RectTransform secondContainer = btnContainerPanel.GetComponent<RectTransform>();

	//Y Size of a cell
	float cellSizeY = secondContainer.GetComponent<GridLayoutGroup>().cellSize.y;

	//Spacing distance
	float spaceY = secondContainer.GetComponent<GridLayoutGroup>().spacing.y;

	//How many child we are intenting to get side way
	int constCount = secondContainer.GetComponent<GridLayoutGroup>().constraintCount;

	//How many rows we will need to setup
	int totalRows = totalElement / constCount;
	
	//assume currently no odd element
	int odd = 0;

	//Check if theres any odd number
	if (totalElement % constCount != 0) {
		//if theres then add add one extra row for best fitting
		odd = 1;
	}

	//Get extra container height for fiting
	int extraPanelFit = (int)cellSizeY;

	//Calculate and get total height we need
	float y = (totalRows * cellSizeY) + (odd * cellSizeY) + (totalRows * spaceY) + extraPanelFit;

	//Get currecnt size layout
	Vector2 size = secondContainer.GetComponent<RectTransform>().sizeDelta;

	//Update new height
	size = new Vector2(size.x, y);

	//Overrite existing size stats
	secondContainer.GetComponent<RectTransform>().sizeDelta = size;
}


/// <summary>
/// Waits to the end of the frame so the layout has applied the new container height before
/// scrolling.
/// </summary>
IEnumerator ScrollRepositionTo(int totalElement, int toElement){

	//wait for a moment to get size first
	yield return new WaitForEndOfFrame ();

	// 1 at the top, falling toward 0; e.g. 10 knives and target 5 gives 1 - 5/10 = 0.5.
	// totalElement of 0 would divide by zero.
	float posPercentage = (float) (1 - ((double)toElement / totalElement));

	//Teleport scroll at the spacified point
	btnContainerScrollP.GetComponent<UnityEngine.UI.ScrollRect>().verticalNormalizedPosition = posPercentage;

}


	//Initiate Social like menu
	//One Open social panel
	public void showSocialLikeDialog(string which_platform, Action<string> callback = null){

		//Pop up to play social menu
		StartCoroutine (ManagerUI.instance.playAnimByElmevo (0, panelSocialLike, true));

		//For facebook like request
		if (which_platform == "facebook") {
			
			//Button text change
			textSocialMsg.text = "Like JetBox to Unlock"; 

			//Change sprite image fb
			btnSocialLIkeGo.GetComponent<Image>().sprite = spriteSociFB;

		} else {	//Or twitter one
			
			//Button text change
			textSocialMsg.text = "Follow JetBox to Unlock"; 

			//Change sprite image twitter
			btnSocialLIkeGo.GetComponent<Image>().sprite = spriteSociTwitter;
		}

	
		//Clean all listeners before adding new one
		btnSocialLIkeGo.onClick.RemoveAllListeners();

		//Add listner to the buttn
		btnSocialLIkeGo.onClick.AddListener(() => {	

			// Play button sound
			ManagerSound.instance.playSound(ManagerSound.button_click); 

			//Hide social panel
			StartCoroutine (ManagerUI.instance.playAnimByElmevo (0, panelSocialLike, false));

			//Call the call back so other can invoke
			if(callback != null){
				callback("clicked_yes");
			}

		});
		
		
		//Clean all listeners before adding new one
		btnSocialClose.onClick.RemoveAllListeners();
		
		//Add listner to the buttn
		btnSocialClose.onClick.AddListener(() => {	
			
			// Play button sound
			ManagerSound.instance.playSound(ManagerSound.button_click); 
			
			//Hide social panel
			StartCoroutine (ManagerUI.instance.playAnimByElmevo (0, panelSocialLike, false));

		});
		
		
		
	}	
	
	
	
}
