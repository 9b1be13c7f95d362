/*
 * Shows the last ten dice results as rows of three die sprites and a coloured total. setDices
 * fills rows 0 to 9 from a ten-by-three array. Rows 4 to 9 and their totals are shown or hidden
 * together with the background height and the collider size, and onButtonPressed toggles them. The
 * panel therefore starts collapsed, showing rows 0 to 3.
 */
using UnityEngine;

public class ZSHistoryFrm : MonoBehaviour
{
	public UISprite background;
	public UISprite[] dices0;
	public UISprite[] dices1;
	public UISprite[] dices2;
	public UISprite[] dices3;
	public UISprite[] dices4;
	public UISprite[] dices5;
	public UISprite[] dices6;
	public UISprite[] dices7;
	public UISprite[] dices8;
	public UISprite[] dices9;
	public UILabel[] values;
	public BoxCollider boxCollider;
	private bool isDisplaying;
	/// <summary>
	/// Panel heights for the collapsed and expanded states. Each is divided by the local y scale,
	/// so the scaled height matches these values.
	/// </summary>
	public int backgroundMinHeight = 119;
	public int backgroundMaxHeight = 249;
	string diceExt = "_45";
	
	void Start ()
	{
		isDisplaying = false;
		hide ();
	}
	
	/// <summary>
	/// Expects at least ten rows and three columns. Row n goes to the sprite array dicesN and to
	/// values[n].
	/// </summary>
	public void setDices (int[,] dices)
	{
		int i = 0;
		update (dices0, dices, i++);
		update (dices1, dices, i++);
		update (dices2, dices, i++);
		update (dices3, dices, i++);
		update (dices4, dices, i++);
		update (dices5, dices, i++);
		update (dices6, dices, i++);
		update (dices7, dices, i++);
		update (dices8, dices, i++);
		update (dices9, dices, i++);
	}
	
	private void update (UISprite[] diceSprites, int[,] dices, int index)
	{
		int i = 0;
		diceSprites [i].spriteName = dices [index, i] + diceExt;
		i++;
		diceSprites [i].spriteName = dices [index, i] + diceExt;
		i++;
		diceSprites [i].spriteName = dices [index, i] + diceExt;
		
		i = 0;
		// The i++ in each term runs left to right, so the terms read columns 0, 1 and 2 in turn.
		int count = dices [index, i++] + dices [index, i++] + dices [index, i++];
		values [index].text = count.ToString ();
		
		// Yellow marks three equal dice, red a total of 11 or more, and green 10 or less. For
		// example, 2, 2 and 2 is yellow even though its total is 6.
		if (dices [index, 0] == dices [index, 1] && dices [index, 1] == dices [index, 2]) {
			values [index].color = new Color (1, 1, 0);
		} else if (count >= 11) {
			values [index].color = new Color (1, 0, 0);
		} else {
			values [index].color = new Color (0, 1, 0);
		}
	}
	
	public void show ()
	{
		int i = 4;
		updateDisplay (true, dices4, values [i++]);
		updateDisplay (true, dices5, values [i++]);
		updateDisplay (true, dices6, values [i++]);
		updateDisplay (true, dices7, values [i++]);
		updateDisplay (true, dices8, values [i++]);
		updateDisplay (true, dices9, values [i++]);
		
		background.height = (int)(backgroundMaxHeight / background.transform.localScale.y);
		// Places the collider center half the height below its pivot. -backgroundMaxHeight / 2 is
		// integer division done before dividing by the float scale, so 249 gives -124.
		boxCollider.center = new Vector3 (boxCollider.center.x, -backgroundMaxHeight / 2 / boxCollider.transform.localScale.y);
		boxCollider.size = new Vector3 (boxCollider.size.x, backgroundMaxHeight);
	}
	
	public void hide ()
	{
		int i = 4;
		updateDisplay (false, dices4, values [i++]);
		updateDisplay (false, dices5, values [i++]);
		updateDisplay (false, dices6, values [i++]);
		updateDisplay (false, dices7, values [i++]);
		updateDisplay (false, dices8, values [i++]);
		updateDisplay (false, dices9, values [i++]);
		
		background.height = (int)(backgroundMinHeight / background.transform.localScale.y);
		boxCollider.center = new Vector3 (boxCollider.center.x, -backgroundMinHeight / 2 / boxCollider.transform.localScale.y);
		boxCollider.size = new Vector3 (boxCollider.size.x, backgroundMinHeight);
	}
	
	private void updateDisplay (bool isDisplay, UISprite[] diceSprites, UILabel value)
	{
		int i = 0;
		diceSprites [i++].gameObject.SetActive (isDisplay);
		diceSprites [i++].gameObject.SetActive (isDisplay);
		diceSprites [i++].gameObject.SetActive (isDisplay);
		value.gameObject.SetActive (isDisplay);
	}
	
	/// <summary>
	/// Start sets isDisplaying to false and collapses the panel, so the first press expands it.
	/// </summary>
	public void onButtonPressed ()
	{
		if (isDisplaying) {
			isDisplaying = false;
			hide ();
		} else {
			isDisplaying = true;
			show ();
		}
	}
}
