/*
 * Shows one game entry with its name, player count and icon, and refreshes the icon when the
 * shared GameIcoDown event reports a download for the same game id. A static CurrSelect tracks the
 * highlighted entry, so selecting one restores the previous entry's background.
 */
using UnityEngine;

public class GameItem : MonoBehaviour 
{
	[SerializeField]UILabel lbgame;
	[SerializeField]UILabel lbNum;
	[SerializeField]UITexture txico;
	gameitem thisval;
	
	bool IsAddEvent;
	static GameItem CurrSelect = null;
	[SerializeField]UISprite bgimg;
	public void Show(gameitem val)
	{
		if(val == null){
			gameObject.SetActive (false);
			return;
		}
		gameObject.SetActive (true);
		// The handler is attached once per object and detached in OnDestroy, so repeated Show
		// calls do not stack subscriptions.
		if(!IsAddEvent){
			gameid.GameIcoDown +=new DownGameIcoCallBack(gameId_GameIcoDown);
			IsAddEvent = true;
		}
		
		thisval = val;
		lbNum.text = string.Empty;
		lbgame.text = thisval.item.name;
		showpnum ();
		txico.mainTexture = thisval.item.GetGameIco();
	}

	void showpnum()
	{
		// The id string must be numeric or int.Parse throws; the count label stays empty when
		// LBSOper has no entry for the id.
		int gameid = int.Parse (thisval.item.id);
		if (LBSOper.gamePNum.ContainsKey (gameid)) {
			lbNum.text = LBSOper.gamePNum[gameid];
		}
	}



	void OnDestroy()
	{
		if(IsAddEvent){
			gameid.GameIcoDown -=new DownGameIcoCallBack(gameId_GameIcoDown);
			IsAddEvent = false;
		}
	}

	void gameId_GameIcoDown (gameid item)
	{
		// Ignores downloads for other games, and any download that arrives while this entry is
		// hidden or unbound.
		if(!enabled || !gameObject.activeSelf || thisval==null || thisval.item.id!=item.id)
		{
			return;
		}
		txico.mainTexture = item.GetGameIco();
	}
	public void sm_click()
	{
		if (thisval != null) {			
			// Only games whose state is "2" open the button panel, but any click still highlights
			// the entry.
			if(thisval.item.state=="2")
			{
				MyFriendPanel.Self.ShowGameBtns(thisval);
			}
			Show_Select();
		}
	}

	 void OnDrag()
	{
		MyFriendPanel.Self.DragGame ();
	}
	void Show_Select()
	{
		bgimg.spriteName = "gback1";
		if(CurrSelect != null && CurrSelect!=this )
		{
			CurrSelect.Hide_Select();		
		}
		CurrSelect = this;
	}
	
	void Hide_Select()
	{
		bgimg.spriteName = "gback2";
	}
}
