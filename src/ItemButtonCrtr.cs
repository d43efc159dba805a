using UnityEngine;
using UnityEngine.UI;

// The parts of a knife button in the shop, filled in by ManagerCrtrSelection.
public class ItemButtonCrtr : MonoBehaviour {
	public Text crtrIdNumber;
	public Text crtrPrice;
	public Image imgCrtr;
	public Image imgSocialLike;
	public Image imgSelectedMark;
	public Image imgLock;
}
