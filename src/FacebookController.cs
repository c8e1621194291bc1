/*
 * Connects the game to Facebook through the Unity SDK to log in, check granted permissions, sync
 * the player's highscore and build a top-five leaderboard with profile pictures. A ranking refresh
 * runs as a callback chain. CheckScore reads the player's stored score, then CheckScoreCallback
 * either posts the local highscore or takes the remote one, then GetScores fetches the app's
 * scores, and finally the picture walk saves each ranked user's photo before handing the list to
 * RankController. The updatingRanking flag makes CheckScore ignore calls while a chain is running,
 * and updateRanking holds a refresh until a publish login succeeds. Picture downloads share
 * friendsPicturesDownloaded and lastFriendId, so they run one request at a time.
 */
using System.Collections.Generic;
using Facebook.Unity;
using System.Linq;
using System;
using UnityEngine;
using UnityEngine.UI;
using System.IO;


public class FacebookController : MonoBehaviour
{

	string userName;
	/// <summary>
	/// Rebuilt on each scores response; holds at most five entries, in the order the scores
	/// endpoint returns them.
	/// </summary>
	public List<FacebookUser> rankedUsers;
	public RankController rankController;
	public GameObject WooshRanking;
	public BraraVo.Localization localization;
	/// <summary>
	/// HandleCheckPermissions looks only at the first entry, so this list needs at least one.
	/// </summary>
	public List<string> PublishPermissions;
	/// <summary>
	/// HandleCheckPermissions indexes entries 0 to 2 directly, so this list needs at least three;
	/// fewer throws, and the catch there logs out.
	/// </summary>
	public List<string> ReadPermissions;
	public Dictionary<string, object> grantedPermissions;
	public GameObject TutorialWooshie;
	public Text TutorialWooshieText;

	#region Unity Functions

	void Start(){
		// No other FB call may run before init finishes, so the session check waits for
		// OnInitComplete.
		FB.Init(OnInitComplete,null);
		updatingRanking = false;
		rankedUsers = new List<FacebookUser>();	
	}

	#endregion

	#region Init/Login/Logout

	private void OnInitComplete(){
		Debug.Log("FB Init Complete");
		Debug.Log("Wooshie Translated");

		// A session restored at init is checked against its granted permissions before use.
		if(FB.IsLoggedIn){
			FB.API("me/permissions",HttpMethod.GET,HandleCheckPermissions);
		}
	}

	/// <summary>
	/// Unlike UpdateRanking, this starts no login when offline; it only marks the refresh as
	/// pending for a later successful publish login.
	/// </summary>
	public void AutoUpdateRanking(){
		if(!FB.IsLoggedIn){
			Debug.LogWarning("Facebook Not connected");
			updateRanking = true;
			return;
		}else{
			WooshRanking.SetActive(true);
			CheckScore();
		}
	}

	public void UpdateRanking(){
		if(!FB.IsLoggedIn){
			FBLogin();
			updateRanking = true;
		}else{
			WooshRanking.SetActive(true);
			CheckScore();
		}
	}

	public void FBLogin(){
		if(!FB.IsLoggedIn){
			// Both login requests are issued back to back; only the publish callback resumes a
			// pending ranking refresh.
			FB.LogInWithPublishPermissions(PublishPermissions,HandleResultPublish);
			FB.LogInWithReadPermissions(ReadPermissions,HandleResultRead);
		}else{
			FB.API("me/permissions",HttpMethod.GET,HandleCheckPermissions);
		}

	}

	//verifica se concedemos as permissoes
	public void HandleCheckPermissions(IResult result){
		// On an error the session is dropped with a logout rather than retried.
		if(string.IsNullOrEmpty(result.Error)){
			Debug.Log("Hello From Facebook");
			try{
				Dictionary<string,object> data = result.ResultDictionary as Dictionary<string,object>;
				List<object> results = data["data"] as List<object>;
				data = new Dictionary<string,object>();
				List<Dictionary<string,object>> permissions = new List<Dictionary<string,object>>();
				Dictionary<string,object> myPermissions,readPermissions;
				myPermissions = new Dictionary<string, object>();
				readPermissions = new Dictionary<string, object>();

				bool checkPublish,checkRead;
				checkPublish = false;
				checkRead = false;
				// checkRead and checkPublish make each permission kind trigger at most one new
				// login request per response.
				for(int a = 0; a < results.Count;a++){
					data = results[a] as Dictionary<string,object>;
					if(!checkRead){
						if(data.ContainsKey(ReadPermissions[0]) || data.ContainsKey(ReadPermissions[1]) || data.ContainsKey(ReadPermissions[2])){
							// Any status whose text lacks "granted", for example "declined", asks
							// again for the whole read set.
							if(!data["status"].ToString().Contains("granted")){
								checkRead = true;
								Debug.Log("Read Permissions failure");
								FB.LogInWithReadPermissions(ReadPermissions,HandleResultRead);
							}
							// While no read re-login has been issued, a record matching a read
							// permission is not checked against the publish permission.
							continue;
						}
					}

					if(checkPublish==false && data.ContainsKey(PublishPermissions[0])){
						if(!data["status"].ToString().Contains("granted")){
							checkPublish = true;
							Debug.Log("Publish Permissions failure");
							FB.LogInWithPublishPermissions(PublishPermissions,HandleResultPublish);
						}
					}

				}
			}catch(Exception ex){
				FB.LogOut();
				Debug.LogError("Facebook Check Permissions Error: "+ex.Message);
			}
		}else{
			FB.LogOut();
		}

	}

	/// <summary>
	/// A non-empty raw result counts as success; the pending flag is cleared before CheckScore so
	/// the deferred refresh runs once.
	/// </summary>
	protected void HandleResultPublish(IResult result) {
		if (result == null) {
			return;
		}

		if (!string.IsNullOrEmpty(result.Error)) {
			Debug.Log("Publish Error = "+result.Error);
		}else {
			if (result.Cancelled) {
				return;
			} else if (!string.IsNullOrEmpty(result.RawResult)) {
				Debug.Log("Publish Success!");
				if(updateRanking){
					updateRanking=false;
					CheckScore();
				}
			}

		}
	}

	/// <summary>
	/// Only logs; unlike the publish callback it never resumes a pending refresh.
	/// </summary>
	protected void HandleResultRead(IResult result) {

		if (!string.IsNullOrEmpty(result.Error)) {
			Debug.Log("Read Error = "+result.Error);
		} else {
			if (result.Cancelled) {
				return;
			} else if (!string.IsNullOrEmpty(result.RawResult)) {
				Debug.Log("Read Success!");
			}
		}
	}
	#endregion

	#region Get profile info

	private void GetPicture(){
		FB.API("/me/picture?type=large",HttpMethod.GET,ProfilePhotoCallback);
	}

	private void GetUserData(){
		FB.API("/me",HttpMethod.GET,UserDataCallback);
	}

	private void UserDataCallback(IGraphResult result){
		if(string.IsNullOrEmpty(result.Error)){
			Dictionary<string,object> data = result.ResultDictionary as Dictionary<string,object>;
			userName = data["name"].ToString();
		}
	}

	/// <summary>
	/// Writes under a fixed file name, so each call replaces the previous photo.
	/// </summary>
	private void ProfilePhotoCallback(IGraphResult result){
		if(string.IsNullOrEmpty(result.Error)){
			if(result.Texture != null){


				//SAVE PICTURE
				string path = Application.persistentDataPath;
				Debug.Log("ProfilePhoto raw text = "+result.Texture.name);

				// The folder must exist before WriteAllBytes, hence CreateDirectory in the second
				// branch.
				if(Directory.Exists(path+"/profiles")){
					File.WriteAllBytes(path+"/profiles/teste.png",result.Texture.EncodeToPNG());
				}else{
					Directory.CreateDirectory(path+"/profiles");
					File.WriteAllBytes(path+"/profiles/teste.png",result.Texture.EncodeToPNG());
				}

			}

		}

	} 
	#endregion

	#region  Get Scores

	/// <summary>
	/// updatingRanking is true from CheckScore until the chain ends in success or error;
	/// updateRanking marks a refresh requested while logged out.
	/// </summary>
	bool updatingRanking;
	bool updateRanking;

	private void GetScores(){

		if(!FB.IsLoggedIn) 	
			return;
		FB.API("/"+FB.AppId+"/scores",HttpMethod.GET,GetScoresCallback);


	}

	private void GetScoresCallback(IGraphResult result){
		if(string.IsNullOrEmpty(result.Error)){
			rankedUsers = new List<FacebookUser>();

			Dictionary<string,object> data = result.ResultDictionary as Dictionary<string,object>;
			//Coloca aqui os usuarios que estão nos 5 primeiros lugares
			List<object> users = (List<object>) data["data"];
			if(users.Count>0){
				data = users[0] as Dictionary<string,object>;

			}else{
				Application.Quit();
			}
			PlayerPrefs.SetString("Ranking",result.RawResult);



			for(int a=0;a<users.Count;a++){
				// Caps the list at five: with 8 users, indexes 0 to 4 are added and the loop
				// stops.
				if(a>=5){
					a = users.Count;
					break;
				}
				data = users[a] as Dictionary<string,object>;

				rankedUsers.Add(new FacebookUser());
				// Index a matches the entry just added, since the list starts empty and grows by
				// one per pass.
				rankedUsers[a].highscore = data["score"].ToString();

				// Each score record nests a user object holding the name and id.
				data = data["user"] as Dictionary<string,object>;

				rankedUsers[a].userName = data["name"].ToString();
				rankedUsers[a].userID = data["id"].ToString();


			}

			GetRankedUsersPicture();
		}else{
			updatingRanking = false;
			WooshRanking.SetActive(false);
			Debug.Log(result.Error);
		}
	}

	/// <summary>
	/// Starts the sequential picture walk at index 0, so rankedUsers must have at least one entry.
	/// </summary>
	private void GetRankedUsersPicture(){
		friendsPicturesDownloaded=0;
		lastFriendId = rankedUsers[0].userID;
		DownloadFriendPicture(rankedUsers[0].userID);
	}

	/// <summary>
	/// Index of the next ranked user to handle; lastFriendId is the id of the pending request, so
	/// the callback knows which file to write.
	/// </summary>
	private int friendsPicturesDownloaded;
	private string lastFriendId;

	private void DownloadFriendPicture(string id){
		Debug.Log("Friends Downloaded "+friendsPicturesDownloaded);
		if(friendsPicturesDownloaded>rankedUsers.Count){
			//Coloca aqui as imagens depois de terem acabado de ser baixadas
			rankController.UpdateRanks(rankedUsers);
			updatingRanking = false;
			return;
		}
		string path = Application.persistentDataPath;

		// Cached pictures skip the request: the counter advances and the walk recurses. With 5
		// users all cached it reaches 5 and hands the ranks to RankController.
		if(File.Exists(path+"/profiles/"+id+".png")){
			Debug.Log("Foto Ja Existe");
			lastFriendId = id;
			friendsPicturesDownloaded++;
			if(friendsPicturesDownloaded<rankedUsers.Count){
				DownloadFriendPicture(rankedUsers[friendsPicturesDownloaded].userID);
			}else{
				rankController.UpdateRanks(rankedUsers);
				updatingRanking = false;
			}
			return;
		}

		lastFriendId = id;
		// The answer arrives in FriendsPhotoCallback, which continues the walk.
		FB.API("/"+id+"/picture?type=large",HttpMethod.GET,FriendsPhotoCallback);
	}


	private void FriendsPhotoCallback(IGraphResult result){

		// Ignores callbacks that arrive after the walk has finished.
		if(friendsPicturesDownloaded>=rankedUsers.Count){
			return;
		}

		if(string.IsNullOrEmpty(result.Error) && result.Texture != null){


			//SAVE PICTURE
			string path = Application.persistentDataPath;
			// Files are named by user ID, the same path DownloadFriendPicture checks for cached
			// pictures.
			if(Directory.Exists(path+"/profiles")){
				File.WriteAllBytes(path+"/profiles/"+lastFriendId+".png",result.Texture.EncodeToPNG());
				Debug.Log("File created at = "+path+"/profiles");
			}else{
				Debug.Log("CreatingFolder at "+path+"/profiles");
				Directory.CreateDirectory(path+"/profiles");
				File.WriteAllBytes(path+"/profiles/"+lastFriendId+".png",result.Texture.EncodeToPNG());
			}
		}else{
			// No picture came: the walk moves past this user, who keeps the default picture.
			friendsPicturesDownloaded++;
		}

		// A saved picture does not raise the counter, so the next call uses the same index
		// as this request and finds the file.
		if(friendsPicturesDownloaded<rankedUsers.Count){
			// Any exception from indexing or the recursive call ends the walk and shows the ranks
			// gathered so far.
			try{
				lastFriendId = rankedUsers[friendsPicturesDownloaded].userID;
				DownloadFriendPicture(lastFriendId);
			}catch(System.Exception){
				Debug.Log("Argument out of range");
				updatingRanking = false;
				rankController.UpdateRanks(rankedUsers);
			}
		}else{
			rankController.UpdateRanks(rankedUsers);
			updatingRanking = false;
		}

	} 
	#endregion

	#region Post Scores


	/// <summary>
	/// Does nothing when logged out; otherwise runs the same check-and-post chain as a refresh.
	/// </summary>
	public void PostScore(int score){
		if(!FB.IsLoggedIn){
			return;
		}
		//Submit the score
		CheckScore();


	}

	public void CheckScore(){
		if(!updatingRanking){
			updatingRanking = true;
			// The player's own stored score decides whether a new one is posted.
			FB.API("/me/scores",HttpMethod.GET,CheckScoreCallback);
		}
	}

	bool postScore;


	private void CheckScoreCallback(IGraphResult result){

		if(string.IsNullOrEmpty(result.Error)){
			Dictionary<string,object> data = result.ResultDictionary as Dictionary<string,object>;

			if(data.ContainsKey("data")){
				Debug.Log("Check score contains Data");
			}
			List<object> users = data["data"] as List<object>;
			// An empty list means no score is stored yet, so the else branch posts the local
			// highscore.
			if(!string.IsNullOrEmpty(data["data"].ToString()) && users.Count>0){
				data = users[0] as Dictionary<string,object>;
				int score = int.Parse(data["score"].ToString());
				// Local 120 against remote 90 posts 120; local 90 against remote 120, or a tie,
				// passes the remote value to EndGameScoreData and fetches the leaderboard without
				// posting.
				if(DataController.Instance.Highscore>score){
					WWWForm newForm = new WWWForm();
					newForm.AddField("score",DataController.Instance.Highscore);
					FB.API("/me/scores",HttpMethod.POST,PostScoreCallback,newForm);
				}else{
					//LEVou O HIGHSCORE
					DataController.Instance.EndGameScoreData(score);
					GetScores();
				}


			}else{
				WWWForm newForm = new WWWForm();
				newForm.AddField("score",DataController.Instance.Highscore);
				FB.API("/me/scores",HttpMethod.POST,PostScoreCallback,newForm);
			}

		}else{
			// Clearing the flag lets the next CheckScore start a new chain.
			updatingRanking = false;
			WooshRanking.SetActive(false);
		}

	}

	private void PostScoreCallback(IGraphResult result){
		if(string.IsNullOrEmpty(result.Error)){
			Debug.Log("Sucesso ao enviar resultado");
			// Records in PlayerPrefs that this player has posted a score.
			PlayerPrefs.SetString("OldUser","True");
			GetScores();
		}else{
			WooshRanking.SetActive(false);
			updatingRanking = false;

			Debug.Log("Send result error = "+result.RawResult);
		}


	}
	#endregion

	#region Share

	public void PostHighscoreToFeed(){
		string text = localization.LanguageDictionary["Facebook-ShareLink"];

		// Shares a fixed link and image with the localized text and an empty title.
		FB.ShareLink(new System.Uri("https://www.facebook.com/examplegamestudio"),text,string.Empty,new System.Uri("http://studio.example/images/GeoPediaLogo.png"),PostHighscoreCallback);
	}

	/// <summary>
	/// Only logs the outcome; nothing else depends on the share result.
	/// </summary>
	private void PostHighscoreCallback(IShareResult result){
		if(string.IsNullOrEmpty(result.Error)){
			Debug.Log("Sucesso!");
		}else{
			Debug.Log("Sharing error = "+result.Error);
		}
	}
	#endregion



	private void OnApplicationQuit(){
		// The Facebook session is ended whenever the app quits.
		FB.LogOut();
	}
}
