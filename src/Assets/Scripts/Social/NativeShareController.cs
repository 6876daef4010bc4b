/*
 * Starts Android share intents through AndroidSocialGate with a fixed title, an image and a
 * package hint per network, and passes leaderboard requests on to GPSController. Each
 * parameterless share method sends the default shareText, and the string overloads take custom
 * text such as a formatted SHARE_LEVEL_TEXT.
 */
using UnityEngine;

public class NativeShareController : MonoBehaviour {
	
	public Texture2D textureFB, textureTT, textureGP;
	
	string shareTitle = "Poo Escape";
	string shareText = "Just played in #PooEscape. Beat me: http://link.example/pooescape";
	
	/// <summary>
	/// {0} is a string.Format slot for the level.
	/// </summary>
	public static string SHARE_LEVEL_TEXT = "Just passed {0} level in #PooEscape. Beat me: http://link.example/pooescape";
	

	void Awake(){
		DontDestroyOnLoad(gameObject);
	}
	
	public void ShareOnFB(){ 
		ShareOnFB(shareText);
	}
	
	public void ShareOnFB(string text){ 
		AndroidSocialGate.StartShareIntent(shareTitle, text, this.textureFB, "facebook.katana");
	}
	
	public void ShareOnTwitter(){ 
		ShareOnTwitter(shareText);
	}
	public void ShareOnTwitter(string text){ 
		AndroidSocialGate.StartShareIntent(shareTitle, text, this.textureTT, "twi");
	}
	
	public void ShareOnInstagram(){ 
		ShareOnInstagram(shareText);
	}
	
	public void ShareOnInstagram(string text){ 
		// Instagram uses the Facebook image, not a texture of its own.
		AndroidSocialGate.StartShareIntent(shareTitle, text, this.textureFB, "insta");
	}
	public void ShareGeneric(){ 
		ShareGeneric(shareText);
	}
	
	public void ShareGeneric(string text){ 
		// Passes an empty package hint and reuses the Facebook image.
		AndroidSocialGate.StartShareIntent(shareTitle, text, this.textureFB, string.Empty);
	}
	
	
	public void ShowLeaderBoards(){
		GPSController.ShowLeaderBoard();
	}

}
