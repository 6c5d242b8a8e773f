/*
 * Connects to Game Center through the IOSNative plugin. Awake registers handlers on
 * GameCenterManager's dispatcher before calling init, so a handler is already attached for any
 * event that init raises. The authentication handlers and the leaderboard score handler show
 * native message boxes. The achievement handlers read the achievement data but do nothing with it.
 */
using UnityEngine;

public class GameCenterMgr : MonoBehaviour 
{
	public int hiScore = 100;
	string leaderBoardId = "grp.com.garralia.Skycraft";

	void Awake()
	{                   
		IOSNative.instance.Init(); 		
		GameCenterManager.dispatcher.addEventListener("game_center_achievements_loaded", OnAchievementsLoaded);	
		GameCenterManager.dispatcher.addEventListener("game_center_achievement_progress", OnAchievementProgress);	
		GameCenterManager.dispatcher.addEventListener("game_center_achievements_reset", OnAchievementsReset);			
		GameCenterManager.dispatcher.addEventListener("game_center_leader_board_score_loaded", OnLeaderBoarScoreLoaded);
		GameCenterManager.dispatcher.addEventListener("game_center_player_authenticated", OnAuth);
		GameCenterManager.dispatcher.addEventListener("game_center_player_authentification_failed", OnAuthFailed);
		// Comes last so that every listener above is attached before initialization starts.
		GameCenterManager.init();		                    
	}
	
	void OnClickLeaderBoard()
	{
		// Opens the native leaderboard view for the board in leaderBoardId.
		GameCenterManager.showLeaderBoard(leaderBoardId);
	}
	
	
	void OnAchievementsLoaded() 
	{	
		foreach(AchievementTemplate tpl in GameCenterManager.achievements) {
		}
	}
	
	void OnAchievementsReset() {
	}
	
	void OnAchievementProgress(CEvent e) 
	{
		AchievementTemplate tpl = e.data as AchievementTemplate;
	}
	
	void OnLeaderBoarScoreLoaded(CEvent e) 
	{
		LeaderBoardScoreData tpl = e.data as LeaderBoardScoreData;
		// Shows the loaded board's id and score in a native alert.
		IOSNative.showMessage("Leader Board " + tpl.leaderBoardId, "Score: " + tpl.leaderBoardScore);
	}

	void OnAuth() 
	{
		IOSNative.showMessage("Player Authed ", "ID: " + GameCenterManager.player.playerId + "\nName: " + GameCenterManager.player.displayName);      
	}
	
	void OnAuthFailed() 
	{
		IOSNative.showMessage("Game Center ", "Player auntification failed");      
	}


}
