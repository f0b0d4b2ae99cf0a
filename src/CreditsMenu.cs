/*
 * Runs a credits screen that shows one page texture and one photo texture at a time, cycling
 * through six entries. Start resets to the first entry and starts a coroutine that advances the
 * page about every five seconds. OnGUI lets the player step pages by hand, go home, or open
 * external links on certain pages. Manual steps set a flag that the coroutine reads to restart its
 * wait, so an automatic advance does not follow right after a click. Escape leads back to the
 * title scene.
 */
using UnityEngine;
using System.Collections;

public class CreditsMenu : TPObject
{
	public GUISkin skin;

	public Material PageMaterial;
	public Material PhotoMaterial;
	
	/// <summary>
	/// Index into both name tables; it wraps to 0 past maxPage-1, and to maxPage-1 below 0.
	/// </summary>
	protected int nowPage;
	protected int maxPage;
	
	/// <summary>
	/// Pages and photos are matched by index, so both tables must keep the same length and order;
	/// maxPage is taken from this table alone.
	/// </summary>
	static string[] PagesName={
		"Interface/Textures/credits_page_Evnolor",
		"Interface/Textures/credits_page_Staff2",
		"Interface/Textures/credits_page_Calrilix",
		"Interface/Textures/credits_page_Garravel",
		"Interface/Textures/credits_page_TelbeLor",
		"Interface/Textures/credits_page_IxvoNo",
	};
	
	static string[] PhotosName={
		"Interface/Textures/credits_photo_Evnolor",
		"Interface/Textures/credits_photo_Staff2",
		"Interface/Textures/credits_photo_Calrilix",
		"Interface/Textures/credits_photo_Garravel",
		"Interface/Textures/credits_photo_TelbeLor",
		"Interface/Textures/credits_photo_IxvoNo",
	};
	
	/// <summary>
	/// Set by the Previous and Next buttons, and cleared by Thread_ChangePage when it restarts its
	/// countdown.
	/// </summary>
	private bool bPageChangedByPlayer=false;
	
	IEnumerator Thread_ChangePage(TPCode t)
	{
		while(true)
		{
			// Fifty idles of 0.1 seconds give about five seconds per page. A manual change sets i
			// back to 0, and after the loop's increment 49 idles remain, about 4.9 seconds.
			for(int i=0;i<50;i++)
			{
				yield return t.Idle(0.1f);
				if(bPageChangedByPlayer)
				{
					bPageChangedByPlayer=false;
					i=0;
				}
			}
			nowPage++;
			if(nowPage>=maxPage)
				nowPage=0;
			ChangePage();
		}
	}
	

	void Start () {
		TPScreenBase.CameraAdjust(Camera.main);		
		TPScreenBase.GUISkin(skin);
		
		nowPage=0;
		maxPage=CreditsMenu.PagesName.Length;
		
		ChangePage();
		

		NewThread(new TPThread(Thread_ChangePage));
		
		TPBase.MusicObject.Play(0,true);
		
	}
	
	/// <summary>
	/// Loads both textures for nowPage from Resources and puts them on the shared materials;
	/// nowPage must already be in range.
	/// </summary>
	public void ChangePage()
	{		
		PageMaterial.SetTexture("_MainTex",Resources.Load(CreditsMenu.PagesName[nowPage],typeof(Texture2D)) as Texture2D);
		PhotoMaterial.SetTexture("_MainTex",Resources.Load(CreditsMenu.PhotosName[nowPage],typeof(Texture2D)) as Texture2D);
		TPUnity.GarbageCollection();
	}
	
	void OnGUI()
	{
		GUI.skin	= skin;

		if(GUI.Button(TPScreenBase.Rect(282,223,189,99),string.Empty,"Home")){
			TPBase.SoundObject.Play((int)ClickedSound.Button4);
			CashCrazy.LoadNextLevel("title");
		}
		
		if(GUI.Button(TPScreenBase.Rect(84,230,84,54),string.Empty,"Previous")){
			TPBase.SoundObject.Play((int)ClickedSound.Button4);
			nowPage--;
			if(nowPage<0)
				nowPage=maxPage-1;
			ChangePage();
			bPageChangedByPlayer=true;
		}
		if(GUI.Button(TPScreenBase.Rect(166,230,84,54),string.Empty,"Next")){
			TPBase.SoundObject.Play((int)ClickedSound.Button4);
			nowPage++;
			if(nowPage>=maxPage)
				nowPage=0;
			ChangePage();
			bPageChangedByPlayer=true;
		}
		
		
		// Page 0 and page 5, the last of the six, carry extra link buttons placed in the same grid
		// spots.
		if(nowPage==0)
		{
			if(GUI.Button(TPScreenBase.Rect(86,116,90,30),string.Empty,"facebook")){
				TPBase.SoundObject.Play((int)ClickedSound.Button4);
				Application.OpenURL("http://www.facebook.com/pages/ExampleStudio");
			}
			
			if(GUI.Button(TPScreenBase.Rect(186,116,90,30),string.Empty,"blog")){
				TPBase.SoundObject.Play((int)ClickedSound.Button4);
				Application.OpenURL("http://blog.examplestudio.example");
			}
			
			if(GUI.Button(TPScreenBase.Rect(86,154,90,30),string.Empty,"twitter")){
				TPBase.SoundObject.Play((int)ClickedSound.Button4);
				Application.OpenURL("http://twitter.com/examplestudio");
			}
			
			if(GUI.Button(TPScreenBase.Rect(186,154,90,30),string.Empty,"plurk")){
				TPBase.SoundObject.Play((int)ClickedSound.Button4);
				Application.OpenURL("http://www.plurk.com/examplestudio");
			}			
		}
		else if(nowPage==5)
		{
			if(GUI.Button(TPScreenBase.Rect(86,116,90,30),string.Empty,"web")){
				TPBase.SoundObject.Play((int)ClickedSound.Button4);
				Application.OpenURL("http://artist.example");
			}
		}
	}
	
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			AndroidBack();
		}
	}
	
	/// <summary>
	/// Plays the back sound and returns to the title scene, the same target as the Home button.
	/// </summary>
	void AndroidBack()
	{
		TPBase.SoundObject.Play((int)ClickedSound.Button2);
		Debug.Log("Android Back<==============Credits");
		CashCrazy.LoadNextLevel("title");
	}
}
