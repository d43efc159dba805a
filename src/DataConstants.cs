using UnityEngine;

// Fixed values of the game, and small helpers about the platform, colours and textures.
public static class DataConstants {

	public static WaitForSeconds delay1s = new WaitForSeconds(1);
	public static WaitForSeconds delay3s = new WaitForSeconds(3);
	public static string PlayerTag = "Player";

	// Store pages of the game, and of its developer
	public static string app_android_url = "https://play.google.com/store/apps/details?id=YOUR_PACKAGE_NAME";
	public static string app_ios_url = "https://itunes.apple.com/app/idYOUR_APPSTORE_ID";
	public static string app_tizen_url = "https://www.tizenstore.com/YOUR_TIZEN_APP_ID";
	public static string dev_android_url = "https://play.google.com/store/apps/developer?id=YOUR_DEVELOPER_NAME";
	public static string dev_ios_url = "https://itunes.apple.com/developer/idYOUR_DEVELOPER_ID";
	public static string dev_tizen_url = "https://www.tizenstore.com/YOUR_TIZEN_SELLER_ID";

	public static bool isAndroid() { return Application.platform == RuntimePlatform.Android; }
	public static bool isIOS() { return Application.platform == RuntimePlatform.IPhonePlayer; }
	public static bool isTizen() { return Application.platform == RuntimePlatform.TizenPlayer; }
	public static bool hasInternet() { return Application.internetReachability != NetworkReachability.NotReachable; }

	// Asks Android's package manager; a package that is not installed throws
	public static bool checkPackageAppIsPresent(string packageName) {
		if (!isAndroid()) return false;
		try {
			AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
			activity.Call<AndroidJavaObject>("getPackageManager").Call<AndroidJavaObject>("getPackageInfo", packageName, 0);
			return true;
		} catch (System.Exception) {
			return false;
		}
	}

	// Background themes: theme i is entry i of each array
	public static string[] bgTopColors = { "#1B2A49", "#FF7E5F", "#41295A", "#134E5E", "#8E0E00" };
	public static string[] bgBottomColors = { "#4A6FA5", "#FEB47B", "#2F0743", "#71B280", "#1F1C18" };
	public static string[] foregroundColors = { "#0E1A30", "#5B2333", "#1A0526", "#0B2E22", "#2B0A05" };
	public static string[] GlowFog_1Colors = { "#7FB3FF", "#FFD29D", "#C471F5", "#B8F2B0", "#FF6A4D" };

	// "#RRGGBB" to an opaque Color
	public static Color convertToColor(string hex) {
		int v = System.Convert.ToInt32(hex.TrimStart('#'), 16);
		return new Color(((v >> 16) & 255) / 255f, ((v >> 8) & 255) / 255f, (v & 255) / 255f, 1);
	}

	// A copy without the given percent of rows at the top and at the bottom (rows count from the bottom)
	public static Texture2D cropTexture(Texture2D source, int cropTopPercent, int cropBottomPercent) {
		int w = source.width, bottom = source.height * cropBottomPercent / 100;
		int h = source.height - source.height * cropTopPercent / 100 - bottom;
		Color[] pixels = new Color[w * h];
		System.Array.Copy(source.GetPixels(), bottom * w, pixels, 0, w * h);
		Texture2D cropped = new Texture2D(w, h, TextureFormat.ARGB32, false);
		cropped.SetPixels(pixels);
		cropped.Apply();
		return cropped;
	}
}
