using UnityEngine;
using UnityEngine.UI;

// The parts of a day's button in the daily gift list, filled in by ManagerUIGift.
public class ItemButtonGift : MonoBehaviour {
	public Text giftDayNumber;
	public Text giftValue;
	public Image imgGift;
	public Image imgSelectedMark;
	public Image imgBgAnimation;
	public Image imgCollectedTick;
	public Image imgCollectedShade;
}
