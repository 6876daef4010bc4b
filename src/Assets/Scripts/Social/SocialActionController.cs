/*
 * Runs a social menu: in Awake it finds its "social_buttons" child and the NativeShareController
 * on the scene object named "share_manager", so that object must already exist. Each share action
 * forwards to that controller, keeps the buttons visible and logs a design analytics event. The
 * leaderboard and achievement actions go to GPSController and log no event.
 */
using UnityEngine;

public class SocialActionController : MonoBehaviour {
	
	GameObject socialButtons;
	
	NativeShareController shareController;
	
	void Awake(){
		socialButtons = GameUtils.FindChild(gameObject, "social_buttons");
		shareController = GameObject.Find("share_manager").GetComponent<NativeShareController>();
	}
	
	
	public void MainButtonPressed(){
		// Has the same effect as ShowButtons.
		socialButtons.SetActive(true);
	}
	
	public void HideButtons(){
		socialButtons.SetActive(false);
	}
	public void ShowButtons(){
		socialButtons.SetActive(true);
	}	
	
	public void ShareOnFB(){
		shareController.ShareOnFB();
		ShowButtons();
		GA.API.Design.NewEvent(AnalyticsParams.DSGN_SHARE_FB);
	}
	
	public void ShareOnTwitter(){
		shareController.ShareOnTwitter();
		ShowButtons();
		GA.API.Design.NewEvent(AnalyticsParams.DSGN_SHARE_TT);
	}
	
	public void ShareOnInstagram(){	
		shareController.ShareOnInstagram();
		ShowButtons();
		GA.API.Design.NewEvent(AnalyticsParams.DSGN_SHARE_INSTA);
	}
	
	public void ShareGeneric(){
		shareController.ShareGeneric();
		ShowButtons();
		GA.API.Design.NewEvent(AnalyticsParams.DSGN_SHARE_GENERIC);
	}
	
	public void ShowLeaderBoard(){
		GPSController.ShowLeaderBoard();
		// Logs no analytics event, unlike the share actions.
		ShowButtons();
	}
	
	public void ShowAchievements(){
		GPSController.ShowAchievements();
		ShowButtons();
	}

}
