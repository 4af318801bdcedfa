/*
 * Pages through tutorial textures loaded from the Tutorial resources folder and sorted by name,
 * ignoring case. Start wires the left, right and exit clicks, then calls refresh. refresh loads
 * the textures once, picks the start page and clears the scene parameter that can jump to a page.
 * refreshPage draws the page, hides the arrows at the ends, updates the counter and can refresh
 * the tutorial overlay.
 */
using UnityEngine;
using System.Collections.Generic;

public class Help : MonoBehaviour {
	public bool autoLoadMap = true;
	public MouseListener leftButton;
	public MouseListener rightButton;	
	public MouseListener exitButton;
	public SpriteFont pages;
	public NewSprite tutorialSpr;
	int currentPage = 0;
	int numPages = 0;
	List<Texture2D> allTextures;
	public bool autoRefreshTutorial = false;
	
	// Use this for initialization
	void Start () {
		leftButton.mouseClickFunc += delegate() {
				currentPage--;
				refreshPage(true);
			};
		rightButton.mouseClickFunc += delegate() {
				currentPage++;
				refreshPage(true);
			};
		exitButton.mouseClickFunc += delegate() {
				exit();
			};
		refresh(autoRefreshTutorial);
	}
	
	/// <summary>
	/// When allTextures is still null, refresh has not yet loaded the textures, so the redraw is
	/// skipped.
	/// </summary>
	void OnEnable(){
		if(allTextures != null){
			refreshPage(true);
		}
	}
	
	public void refresh(bool refreshTutorial){
		currentPage = 1;
		if(allTextures == null){
			Object[] textures = Resources.LoadAll("Tutorial", typeof(Texture2D));
			allTextures = new List<Texture2D>();
			foreach(Object tex in textures){
				allTextures.Add( (Texture2D)tex);
			}
			numPages = allTextures.Count;
			allTextures.Sort(delegate (Texture2D x, Texture2D y) {
				return string.Compare(x.name, y.name, true);
			});
		}
		switch(Singleton<SceneParameter>.instance.getString("helpPage", "")){
			case "dragon":
				// The page stays at 1 unless the helpPage parameter is "dragon".
				currentPage = 16;
				break;
			
		}
		Singleton<SceneParameter>.instance.setString("helpPage", "");
		refreshPage(refreshTutorial);
	}
	
	private void refreshPage(bool refreshTutorial){
		// Pages are numbered from 1, so page 1 shows allTextures[0].
		tutorialSpr.setTexture(allTextures[currentPage-1]);
		
		leftButton.gameObject.SetActive (currentPage != 1);
		// Hiding an arrow at its end keeps button clicks from moving currentPage below 1 or above
		// numPages.
		rightButton.gameObject.SetActive (currentPage != numPages);
		pages.text = currentPage + "/" + numPages;
		tutorialSpr.refresh();
		
		if(refreshTutorial)
		{
			Tutorial.instance.refresh(allTextures[currentPage - 1].name, 
				transform, tutorialSpr.scaleX, tutorialSpr.scaleY, true);
		}
	}
	
	private void exit(){
		if(autoLoadMap)
		{
			Application.LoadLevel("selectScene");
		}
	}
}
