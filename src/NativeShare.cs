/*
 * Captures a screenshot by rendering a cloned camera into a render texture, then crops it, writes
 * it as a PNG and hands it to the Android share sheet through JNI intents. It can also blend the
 * capture over a background texture. ShareForHome goes CaptureScreenOrCamView, then
 * ShareTextAndImageDirect, then ShareInAndroid. GameOverShareWithCombine returns a blended texture
 * through its callback instead. Start must run before the invite panel works, because it wires the
 * invite-friends buttons. Those buttons open URL schemes for email, SMS and messaging apps, each
 * with the store link chosen for the platform.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NativeShare : MonoBehaviour {
  /// <summary>
  /// The camera is used only as a template: each capture instantiates a clone, so this instance can
  /// stay disabled.
  /// </summary>
  [Header("Require 2 files in plugin/ios:", order = 0)]
  [Space(-10, order = 1)]
  [Header("iosNativeShare.m, iosNativeShare.h", order = 2)]
  [Space(10, order = 2)]
  public Camera CameraSShot;
  /// <summary>
  /// Shown only while a capture with targetPanel 0 runs, and it needs a child named best_score_f
  /// that has a Text component.
  /// </summary>
  public GameObject panelSHomeShot;
  /// <summary>
  /// The same as panelSHomeShot, but for targetPanel 1, and it needs the same best_score_f child.
  /// </summary>
  public GameObject panelSMargeText;
  public Texture2D shareLocalImage;
  
  [Header("Invite Friends")]
  public GameObject panelInviteFriends;
  /// <summary>
  /// Kept under persistentDataPath, so every image share overwrites this one file.
  /// </summary>
  string screenshotImageName = "screenshot.png";
  /// <summary>
  /// Static, so the game-over screenshot outlives this component until destroyScreenshotData
  /// releases it.
  /// </summary>
  public static Texture2D screenshotTex2D = null;

  /// <summary>
  /// Frees the native memory of the shared static texture, so nothing may use screenshotTex2D after
  /// this call.
  /// </summary>
  public void destroyScreenshotData() {
    Destroy(screenshotTex2D);
  }
  // Start is called before the first frame update
  void Start() {
    // Kept off so the template camera does not render every frame, since captures use a clone of
    // it.
    CameraSShot.gameObject.SetActive(false);
    // Listeners are added once here, and calling this again would make each button fire twice.
    registerButtonForSpecificAppShare();
  }

  //==
  public void ShareTextAndImageDirect(string shareTitle, string shareMessage, Texture2D texture2D, int cropTopPercent, int cropBottomPercent) {
    // The crop percentages go to DataConstants.cropTexture, and the copy it returns is encoded
    // here.
    Texture2D croppedTexture = DataConstants.cropTexture(texture2D, cropTopPercent, cropBottomPercent);
    byte[] textureBytes = croppedTexture.EncodeToPNG();
    string imagePath = Application.persistentDataPath + "/" + screenshotImageName;
    // WriteAllBytes replaces any earlier file, and if it throws, the share below never happens.
    File.WriteAllBytes(imagePath, textureBytes);
    // Only the cropped copy is released here, so the caller still owns texture2D.
    Destroy(croppedTexture);
    // ShareInAndroid works only through AndroidJavaClass, so this path needs the Android player.
    ShareInAndroid(shareTitle, shareMessage, imagePath);
  }
  //============================
  public void ShareTextOnly(string shareTitle, string shareMessage) {
    // A null path selects the text/plain branch, so no EXTRA_STREAM is attached.
    ShareInAndroid(shareTitle, shareMessage, null);
  }
  //==
  public void ShareForHome(string shareTitle, string shareMessage, int ScoreToPrint) {
    // The score is written before the capture starts, so it appears in the rendered panel.
    panelSHomeShot.transform.Find("best_score_f").GetComponent<Text>().text = ScoreToPrint + "";
    // Panel 0, camera view only and opaque RGB24, because this image is cropped and shared
    // directly without blending.
    StartCoroutine(CaptureScreenOrCamView(CameraSShot, 0, true, false, (Texture2D imgTexture) => {
      ShareTextAndImageDirect(shareTitle, shareMessage, imgTexture, 10, 10);
      // Destroyed only after ShareTextAndImageDirect has already encoded and written its own
      // cropped copy.
      Destroy(imgTexture);
    }));
  }
  //==
  public void GameOverShareWithCombine(Texture2D bgTexture, int ScoreToPrint, Action<Texture2D> onCombineComplete) {
    panelSMargeText.transform.Find("best_score_f").GetComponent<Text>().text = ScoreToPrint + "";
    // Panel 1 with ARGB32, so the overlay keeps the alpha that CombineTextures needs for blending.
    StartCoroutine(CaptureScreenOrCamView(CameraSShot, 1, true, true, (Texture2D overlayTexture) => {
      // CombineTextures returns a new texture that the callback now owns, while bgTexture stays
      // with the caller.
      onCombineComplete(CombineTextures(bgTexture, overlayTexture));
      Destroy(overlayTexture);
    }));
  }
  //==
  public void takeScreenshotAny(Camera CamToShot, int targetPanel, bool isCamViewOnly, bool isTransparent, Action<Texture2D> onComplete) {
    // The callback owns the texture it receives, and a targetPanel other than 0 or 1 toggles no
    // panel.
    StartCoroutine(CaptureScreenOrCamView(CamToShot, targetPanel, isCamViewOnly, isTransparent, (Texture2D theTex) => {
      onComplete(theTex);
    }));
  }
  //== 
  IEnumerator CaptureScreenOrCamView(Camera camToShot, int targetPanel, bool isCamViewOnly, bool isTransparent, Action<Texture2D> onShotComplete) {
    // to show the panels if camToShot was disabled
    if (targetPanel == 0) {
      // The panels are turned on before rendering so the clone can draw them.
      panelSHomeShot.SetActive(true);
    }
    if (targetPanel == 1) {
      panelSMargeText.SetActive(true);
    }

    // A clone is used so that setting targetTexture never touches the template camera.
    GameObject tempCamObject = Instantiate(camToShot.gameObject);
    Camera cam = tempCamObject.GetComponent<Camera>();
    // The clone is activated because the template is inactive and the copy keeps that state.
    tempCamObject.SetActive(true);

    Texture2D tex;
    if (isTransparent) {
      // ARGB32 keeps the alpha channel, while RGB24 drops it, which is fine for opaque shares.
      tex = new Texture2D(Screen.width, Screen.height, TextureFormat.ARGB32, false);
    }
    else {
      tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
    }
    // The render texture matches Screen width and height, so the full-size ReadPixels below stays
    // inside it, and 24 is the depth buffer bit count.
    RenderTexture rendTexture = new RenderTexture(Screen.width, Screen.height, 24);
    // The active target is saved so it can be restored once the pixels have been read.
    RenderTexture oldRendTex = RenderTexture.active;
    cam.targetTexture = rendTexture;
    // Render draws the clone's view into rendTexture right away instead of waiting for the normal
    // camera pass.
    cam.Render();
    //-----------
    yield return new WaitForEndOfFrame();
    //-----------
    if (isCamViewOnly) {
      // With isCamViewOnly, ReadPixels reads the clone's render texture; otherwise it reads
      // whatever target is active at end of frame, usually the full screen.
      RenderTexture.active = cam.targetTexture;
    }
    tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
    // Apply uploads the read pixels to the GPU so the texture can be drawn or encoded.
    tex.Apply();

    // The previous target is restored and targetTexture cleared before destroying rendTexture, so
    // nothing still points at it.
    RenderTexture.active = oldRendTex;
    cam.targetTexture = null;
    Destroy(rendTexture);
    // disable the panels if camToShot was disabled
    if (targetPanel == 0) {
      // The panels are hidden again once their pixels have been copied.
      panelSHomeShot.SetActive(false);
    }
    if (targetPanel == 1) {
      panelSMargeText.SetActive(false);
    }

      //-----------
      yield return new WaitForEndOfFrame();
      //-----------     
      onShotComplete(tex);
      // The callback runs before the clone is destroyed, one frame after the panels were hidden.
      Destroy(tempCamObject);
      Destroy(cam);
   }
  //==
  public Texture2D CombineTextures(Texture2D Background, Texture2D Overlay) {
    //Create a new texture to hold the combined result
    Texture2D combiedTexture = new Texture2D(Background.width, Background.height, TextureFormat.ARGB32, false);
    // Calculating difference
    Vector2 diff = new Vector2((combiedTexture.width - Overlay.width) / 2, (combiedTexture.height - Overlay.height) / 2);

    // Blends Overlay, centred, over a copy of Background with premultiplied "over": out =
    // overlay*a + dest*(1-a). For example, a 1080x1920 background under a 1080x1600 overlay gives
    // diff = (0, 160).
    combiedTexture.SetPixels(Background.GetPixels());
    for (int i = 0; i < Overlay.height; ++i) {
      for (int j = 0; j < Overlay.width; ++j) {
        // The overlay colour is multiplied by its own alpha and then its alpha is put back, so c
        // holds premultiplied RGB with the source alpha.
        Color c = Overlay.GetPixel(j, i) * Overlay.GetPixel(j, i).a;
        c.a = Overlay.GetPixel(j, i).a;
        Color d = combiedTexture.GetPixel(j + (int)diff.x, i + (int)diff.y) * (1 - c.a);
        // For example, red at alpha 0.5 over opaque blue gives c=(0.5,0,0,0.5) and
        // d=(0,0,0.5,0.5), so the result is (0.5,0,0.5,1).
        combiedTexture.SetPixel(j + (int)diff.x, i + (int)diff.y, d + c);
      }
    }
    // Apply is called once after all SetPixel calls, so the GPU upload happens a single time.
    combiedTexture.Apply();

    // The new texture belongs to the caller, who must Destroy it.
    return combiedTexture;
  }

  //==
  void ShareInAndroid(string shareTitle, string shareMessage, string imagePath) {
   // Builds an ACTION_SEND intent through JNI, since Unity has no built-in Android share API.
   AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
   AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
   intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

   // With a path, the intent becomes an image share with the file URI in EXTRA_STREAM; otherwise
   // it stays plain text.
   if (imagePath != null) {
     intentObject.Call<AndroidJavaObject>("setType", "image/*");
     AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
     AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + imagePath);
     intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
   }
   else {
     intentObject.Call<AndroidJavaObject>("setType", "text/plain");
   }

   // The title goes into both EXTRA_SUBJECT and EXTRA_TITLE, so receivers that read either one get
   // it.
   intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), shareTitle);
   intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), shareTitle);
   intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareMessage);

   AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
   AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
   // createChooser wraps the intent so the system shows an app picker with that heading instead of
   // a default handler.
   AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "WOW! Blue Pine Studio");
   currentActivity.Call("startActivity", chooser);
  }

  //==
  void registerButtonForSpecificAppShare() {
    // The iOS URL is the default; Android and then Tizen override it, so if both checks pass,
    // Tizen wins.
    string store_url = DataConstants.app_ios_url;
    if (DataConstants.isAndroid()) {
      store_url = DataConstants.app_android_url;
    }
    if (DataConstants.isTizen()) {
      store_url = DataConstants.app_tizen_url;
    }
    // Each of these paths must exist, or Find returns null and GetComponent throws.
    Button buttonEmail = panelInviteFriends.transform.Find("PanelHolder/BtnEmail").GetComponent<Button>();
    Button buttonMessage = panelInviteFriends.transform.Find("PanelHolder/BtnMessage").GetComponent<Button>();
    Button buttonFB_Messenger = panelInviteFriends.transform.Find("PanelHolder/BtnFB_Messenger").GetComponent<Button>();
    Button buttonWhatsApp = panelInviteFriends.transform.Find("PanelHolder/BtnWhatsApp").GetComponent<Button>();
    Button buttonViber = panelInviteFriends.transform.Find("PanelHolder/BtnViber").GetComponent<Button>();
    Button buttonClose = panelInviteFriends.transform.Find("PanelHolder/BtnClose").GetComponent<Button>();
    // Each closure captures store_url as it was chosen at registration time.
    buttonEmail.onClick.AddListener(() => {
      shareUsingEmailApp("Check out the game\n"+store_url);
    });
    buttonMessage.onClick.AddListener(() => {
      shareUsingMessageApp("Check out the game\n"+store_url);
    });
    buttonFB_Messenger.onClick.AddListener(() => {
      shareUsingFB_Messenger("Check out the game\n"+store_url);
    });
    buttonWhatsApp.onClick.AddListener(() => {
      shareUsingWhatsApp("Check out the game\n"+store_url);
    });
    buttonViber.onClick.AddListener(() => {
      shareUsingViberApp("Check out the game\n"+store_url);
    });
    buttonClose.onClick.AddListener(() => {
      panelInviteFriends.SetActive(false);
    });
  }

  //======
  public void shareUsingEmailApp(string message) {
    string subject = Application.productName + " from Blue Pine Studio";
    // Subject and body are escaped so that spaces and the newline survive in the mailto query.
    string emailMessage = "mailto:?subject=" + Uri.EscapeDataString(subject) + "&body=" + Uri.EscapeDataString(message);
    Application.OpenURL(emailMessage);
  }

  public void shareUsingMessageApp(string message) {
    // An empty recipient yields "sms:?body=...", so the user picks the contact.
    string to = string.Empty;
    string message_url = string.Format("sms:{0}?body={1}", to, Uri.EscapeDataString(message));
    Application.OpenURL(message_url);
  }

  //--
  public void shareUsingFB_Messenger(string message) {
    string fb_uri = string.Format("fb-messenger://invite", Uri.EscapeDataString(message));
    // The link opens only if one of the two package names is reported as installed; otherwise a
    // dialog is shown.
    if (DataConstants.checkPackageAppIsPresent("com.facebook.orca") || DataConstants.checkPackageAppIsPresent("com.facebook.mlite")) {
      Application.OpenURL(fb_uri);
    }
    else {
      ManagerUI.instance.showAnyDialogMsg("Facebook Messenger", "You do not use FB Messenger!", null);
    }
  }

  public void shareUsingWhatsApp(string message) {
    // The escaped message goes in the text query, and the link opens only if the package check
    // passes.
    string whatsapp_uri = string.Format("whatsapp://send?text={0}", Uri.EscapeDataString(message));
    if (DataConstants.checkPackageAppIsPresent("com.whatsapp")) {
      Application.OpenURL(whatsapp_uri);
    }
    else {
      ManagerUI.instance.showAnyDialogMsg("WhatsApp", "You do not use WhatsApp!", null);
    }
  }

  public void shareUsingViberApp(string message) {
    // The escaped message goes in the forward link's text query, and the link opens only if the
    // package check passes.
    string _uri = string.Format("viber://forward?text={0}", Uri.EscapeDataString(message));
    if (DataConstants.checkPackageAppIsPresent("com.viber.voip")) {
      Application.OpenURL(_uri);
    }
    else {
      ManagerUI.instance.showAnyDialogMsg("Viber!", "You do not use Viber!", null);
    }
  }

}
