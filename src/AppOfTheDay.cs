/*
 * Shows a cross-promotion "app of the day" icon button. The external reply reaches
 * AppOfTheDayReady through a handler that finds this object by name. The value "NOAPPOFDAY", which
 * Start and OnEnable also pass, makes askAppOfDayAgain wait and ask again. A four-field reply
 * stores the click target and starts loadAppOfTheDayIcon. getIcon instead picks an entry by weight
 * from a cached or bundled list and refreshes the cache in the background, and getTryCount is
 * shared by both paths.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using System.Collections.Generic;
using AndroidPlugin;

public class AppOfTheDay : MonoBehaviour {

	public List<AppOfTheDayItem> lstIOS;
	public AppOfTheDayItem currentAppOfDayIos;

	public UITexture spriteButton;

	private string url=string.Empty;
	private string url2click=string.Empty;
	public  bool succesLoad=false;
	private string idAppOfDay = string.Empty;
	public GameObject target;
	public string callback;

	private static AppOfTheDay instance = null;
	public static AppOfTheDay Instance{
		get{return instance;} 
	}
	/// <summary>
	/// Attempt counter: askAppOfDayAgain stops past 20 and getIcon past 2, and OnEnable resets it
	/// to 0.
	/// </summary>
	private int getTryCount=0;

	private void Start () {
		if (!gameObject) {
			return;
		}
		Debug.Log("Appofday start... "+gameObject.name);
		AppOfTheDayReady("NOAPPOFDAY");
	}

	public void AppOfTheDayReady(string AppOfDayParams){
		instance = this;
		Debug.Log("params : " + AppOfDayParams);
		if (AppOfDayParams == "NOAPPOFDAY") {
			StartCoroutine(askAppOfDayAgain());
			return;
		}
		
		// The expected form is four fields joined by "§". Field 0 is not read, 1 is the icon URL,
		// 2 is the id logged on click and 3 is the URL opened on click.
		string[] arrParams = AppOfDayParams.Split("§".ToCharArray());
		for (int i=0; i<arrParams.Length; i++) {
			Debug.Log("param " + i + " = " + arrParams[i]);
		}

		// Any other field count leaves the button as it is and schedules no retry.
		if (arrParams.Length != 4) {
			Debug.Log("APPOFTHEDAY MISSING PARAMS !!! : "+arrParams.Length);
			return;
		}


		url = arrParams [1];
		Debug.Log ("Load Icon URL : " + url);
		idAppOfDay = arrParams [2];
		url2click = arrParams [3];
		
		StartCoroutine (loadAppOfTheDayIcon (url));
		
		gameObject.SetActiveRecursively (true);
	}

	/// <summary>
	/// Each call sends one request after a one-second delay; the 21st call resets the counter
	/// instead of asking.
	/// </summary>
	private IEnumerator askAppOfDayAgain(){
		yield return new WaitForSeconds (1f);
		getTryCount++;
		if(getTryCount>20){
			getTryCount=0;
			yield break;
		}
		Mmusia.sendAppOfTheDay ();
	}
	
	private void getIcon(bool forceLocal) {
		getTryCount++;
		if (getTryCount > 2) {
			return;
		}
		if (succesLoad) {
			return;
		}
		
		// A second component copies the registered instance's texture and destroys itself, so only
		// one instance loads.
		if (instance != null && instance != this) {
			spriteButton.mainTexture=instance.spriteButton.mainTexture;
			Destroy (this);
			return;
		}
		instance=this;
		
		lstIOS=new List<AppOfTheDayItem>();
		// Each line reads as package;app name;store id;icon URL;weight, and lines with any other
		// field count are skipped.
		if (File.Exists(Application.persistentDataPath+"/appofdayios") && !forceLocal) {
			string text = File.ReadAllText(Application.persistentDataPath+"/appofdayios");
			string[] lines = text.Split("\n".ToCharArray());
			// A cached file with fewer than three lines, or with no usable entries, is deleted and
			// the bundled Resources copy is parsed instead.
			if(lines.Length<3){
				File.Delete(Application.persistentDataPath+"/appofdayios");
				getIcon(true);
				return;
			}
			for(int i=0;i<lines.Length;i++){
				
				if(lines[i] != string.Empty ){
					string[] parts = lines[i].Split(";".ToCharArray());
					if(parts.Length == 5 ){
						lstIOS.Add ( new AppOfTheDayItem(parts[3],parts[0],parts[1],parts[2],int.Parse(parts[4])));
					}
				} 
			}
			if(lstIOS.Count==0){
				File.Delete(Application.persistentDataPath+"/appofdayios");
				getIcon(true);
				return;
			}
		}else {
			TextAsset dataAppOfDay =(TextAsset) Resources.Load("appofdayios", typeof(TextAsset));
			string[] lines = dataAppOfDay.text.Split("\n".ToCharArray());
			for(int i=0;i<lines.Length;i++){
				if(lines[i] != string.Empty ){
					string[] parts = lines[i].Split(";".ToCharArray());
					if(parts.Length == 5 ){
						lstIOS.Add ( new AppOfTheDayItem(parts[3],parts[0],parts[1],parts[2],int.Parse(parts[4])));
					}
				} 
			}
		}
		
		string currentPackage = PluginScript.Instance.getPName();
		// Removes the entry for the running app so it is never promoted to itself.
		lstIOS = lstIOS.FindAll(x => x.PackageName != currentPackage);
		
		// Gives each entry a cumulative range: weights 3 and 1 give ranges 0-3 and 3-4, for a
		// total of 4.
		int totalWeight = 0;
		for(int i=0;i<lstIOS.Count;i++){
			lstIOS[i].WeightStart = totalWeight;
			totalWeight += lstIOS[i].Weight;
			lstIOS[i].WeightEnd = totalWeight;
		}
		// Range(0,4) returns 0 to 3, so randomAD is 1 to 4. A value of 3 falls in the first range,
		// because bounds are inclusive and the first match wins, and 4 falls in the second.
		int randomAD = UnityEngine.Random.Range(0,totalWeight)+1;
	
		for(int i=0;i<lstIOS.Count;i++){
			if(lstIOS[i].WeightStart<= randomAD && lstIOS[i].WeightEnd>= randomAD){
				currentAppOfDayIos=lstIOS[i];
				break;
			}
		}
		
		// No range matches when every weight is 0, so a uniform pick is used instead.
		if(currentAppOfDayIos==null){
			Debug.LogWarning("App Of The Day Empty with Weight Method !");
			currentAppOfDayIos = lstIOS[UnityEngine.Random.Range(0,lstIOS.Count)];
		}
		
		StartCoroutine(loadAppOfTheDayIcon(currentAppOfDayIos.Icon));
		
		// The downloaded list is only written to the cache, so it takes effect on the next
		// getIcon.
		StartCoroutine(loadAppListFromWeb());
		succesLoad=true;
	}

	private void OnEnable () {
		if (currentAppOfDayIos == null) {
			getTryCount=0;
			AppOfTheDayReady("NOAPPOFDAY");
		}
	}

	public void OnClick()
    {
		// A literal "null" string from the reply counts as no link.
		if (url2click != string.Empty && url2click !="null") {
			Mmusia.logAppOfDayClick(idAppOfDay);
			Application.OpenURL(url2click);
		}
	}
	
	private IEnumerator loadAppListFromWeb(){
        WWW www = new WWW("http://api.appstudio.example/ios/appofdayios.txt");
		yield return www;
		if (www.error == null) {
			string txt = www.text;
			System.IO.File.WriteAllText(Application.persistentDataPath+"/appofdayios",txt);
		}
	}
	
	private IEnumerator loadAppOfTheDayIcon(string url){
		WWW www = new WWW(url);
		yield return www;
		if (www.error == null) {
			spriteButton.mainTexture = www.texture;
			// Lets another object react once the texture is set; a failed download hides the whole
			// button instead.
			if(target!=null && !string.IsNullOrEmpty(callback)){
				target.SendMessage(callback,SendMessageOptions.DontRequireReceiver);
			}
		} else {
			gameObject.SetActiveRecursively(false);
		}
	}
	
	
	/// <summary>
	/// One promoted app. WeightStart and WeightEnd are filled in by getIcon during the weighted
	/// draw.
	/// </summary>
	public class AppOfTheDayItem{
		
		public string Icon;
		public string PackageName;
		public string AppName;
		public string AppStoreID;
		public int Weight;
		public int WeightStart;
		public int WeightEnd;
		public AppOfTheDayItem(string icon,string packageName,string appName,string appStoreID,int weight){
			Icon=icon;
			PackageName=packageName;
			AppName = appName;
			AppStoreID=appStoreID;
			Weight=weight;
		}
	}
}
