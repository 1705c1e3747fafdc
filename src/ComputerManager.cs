/*
 * Runs an in-game computer as a state machine: interacting moves the player to the desk, where a
 * search is built by picking autocomplete suggestions drawn from the titles of the unlocked posts,
 * and picking a full title opens that post's question and answer page. Leaving a post fires its
 * event id, which can add more posts, start the book swarm, or enable the light switch and run a
 * dialog. searchHistory and selectionHistory are parallel stacks with one entry per picked
 * suggestion, popped by backspace. Keys are read only while DialogManager reports inactive, and
 * the view eases toward a fixed stand point in both the search and page states.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using RenreVel;
using UnityEngine;
using UnityEngine.UI;

public class ComputerManager : FSM {
	public Text searchField;
	public Text[] searchSuggestionText;
	public Image[] searchSuggestionHighlight;
	public Image suggestionsBack;
	public Transform playerStandLoc;
	public GameObject suggestionsBox;
	public GameObject searchBar;
	public GameObject yahooPage;
	public GameObject blankSearchPage;
	public GameObject computerControls;
	public Text yahooShortQuestion;
	public Text yahooLongQuestion;
	public Text yahooAnswer;
	[SerializeField] private Interactable lightSwitch;

	//sounds
	[SerializeField] private AudioClip[] keySounds;

	/// <summary>
	/// Titles searchable right now; reset to the starting set in InitStart and extended once per
	/// unlock event.
	/// </summary>
	private List<Post> availablePosts = new List<Post>();
	/// <summary>
	/// An empty eventId means leaving the post triggers nothing; other values are acted on by
	/// HandleEvent.
	/// </summary>
	private Post[] articlesStartingSearch = new Post[] {
		new Post("Why don't my parents want to talk to me?",
				 "My mom and dad used to call me every day but now they don't",
				 "You should try calling your parents to make sure they arent dead...",
				 ""),
		new Post("I have a painful lump in armpit?",
				 "I have a painful lump in my armpit and it won't go away it is not a zit or mosquito bite...",
				 "There is a good chance you have an infection. You should make sure you are washing thuroughly and shaving carefuly. There is also a likelyhood that it could be cancer.",
				 ""),
		new Post("I can't get my dog to stop barking?",
				 "My stupid dog keeps barking and barking and will not stop how to I make him shut up?",
				 "Grab a glass of water next time your dog starts to bark. When it barks throw the water at it. Repeat this until it understands your commands",
				 ""),
		new Post("I can't stop feeling bad",
				 "Not sure what's wrong. But I can't stop thinking about bad things.",
				 "Have you tried stop feeling bad? But seriously, you should see a therapist.",
				 ""),
		new Post("I have dreams where Im driving and breaks dont work",
				 "I keep having this dream where I'm driving but the breaks dont work. What does it mean?",
				 "If you are driving in your dreams it means you feel in control, but when the breaks are broken you feel like you are losing control. Maybe you're losing control of something in your life.",
				 ""),
		new Post("Why don't my bathroom lights work?",
				 "they were working yesterday and all my other lights work so what's wrong?",
				 "Check your breaker wires. One of them might be loose.",
				 ""),
		new Post("How do I printscreen using a mac?", 
				 "??",
				 "Command + shift + 4",
				 ""),
		new Post("How do I delete my internet history??", 
				 "I just looked at porn on my moms laptop an I dont know how to delete the history! HELP!!!",
				 "You can't delete it, dude. You gotta destroy the laptop.",
				 "")
	};
	/// <summary>
	/// Added by the unlockBooks event; three of these carry unlockGhosts.
	/// </summary>
	private Post[] articlesBooksFalling = new Post[] {
		new Post("Why don't my books stay on my shelf?", "Whenever I put my books on my shelf, they fall off. Why does it do that?", "you should throw your books away. reaing is for nerds.", ""),
		new Post("I can't get my books to stay still?", "Whenever I put them down, they crawl accross the room and squeek!", "You probably got rats, dude. Put out some mouse traps.", ""),
		new Post("I have a problem with stuff moving by itself?", "I'm not even touching it or anything. My things keep floating around and junk. help!!1", "Sounds like some voodoo stuff to me. You should do get a witchdoctor or something.", "unlockGhosts"),
		new Post("Why don't my stuff stay still?", "All of my furniture and stuff keeps moving around on its own. What is wrong?", "You got ghosts, bro!!! You need to perform an exorcism.", "unlockGhosts"),
		new Post("How do I know if I'm being haunted?", "What are the symptoms of a haunting? Because I think I'm being haunted right now.", "things move around on their own, creepy voices, lights dont work right... ", "unlockGhosts"),
		new Post("How do I keep things from moving?", "My things keep moving around and I can't never find anything I need! Please help!", "You should probably declutter your life and find a spot for everything you have.", "")
	};
	/// <summary>
	/// Added by unlockGhosts; the last three fire lightSwitch.
	/// </summary>
	private Post[] articlesGhosts = new Post[] {
		new Post("I have some voodoo stuff going on?", "There's all these creepy sounds and my TV keeps changing chanels!!!", "Sounds like when my grandma had spirits messing with her. If you can get their attention, you can ask them to stop", ""),
		new Post("I can't get ghosts to leave my house?", "Im too scared to sleep at night because of the ghost in my room. Please help me!", "Why would you want the ghosts to leave??", ""),
		new Post("Why don't the ghosts in my house like me?", "I just want to be their friend but they are so mean to me. What do I do?", "you should try being an annoying jerk back so they know how it feels", ""),
		new Post("I have a ghost I want to piss off?", "I think the ghosts like me, so I want to be annoying to them, what do I do?", "when I want to annoy my sister I flip the light switch over and over. Gets to her every time", "lightSwitch"),
		new Post("I can't get spirits to pay attention to me?", "I want to talk to the ghost but a ouija board isnt working... What else can I try?", "Try turning the lights on and off over and over. Spirits have bad eyesight so they can only see light and cant read a ouija board.", "lightSwitch"),
		new Post("How do I get rid of a ghost?", "I started experiencing a haunting and I want it to stop.", "I read in a book once that ghosts dont like it if you mess with the light switch.", "lightSwitch")
	};

	private static ComputerManager instance;

	/// <summary>
	/// Stack of picked search strings whose bottom is the "..." placeholder pushed in OffStart; its
	/// top is the current search.
	/// </summary>
	private List<string> searchHistory = new List<string>();
	/// <summary>
	/// Parallel to searchHistory: the highlighted suggestion at each level, so backing out restores
	/// the earlier highlight.
	/// </summary>
	private List<int> selectionHistory = new List<int>();
	private string currentSearchString = "";
	private int selectionIndex = 0;

	private Post currentPost;

	private List<string> currentSuggestions;

	[SerializeField] private Interactable interactable;
	private float pitch = 0;
	private float yaw = 0;
	private bool hasShownControls = false;
	private bool bookArticlesUnlocked = false;
	private bool ghostArticlesUnlocked = false;
	private bool lightSwitchConversationTriggered = false;

	/// <summary>
	/// Each branch is guarded by its own flag, so reading several posts with the same event id
	/// never adds a post set twice or restarts its effects.
	/// </summary>
	public void HandleEvent(string eventId){
		if(eventId == "unlockGhosts"){
			if(!ghostArticlesUnlocked){
				ghostArticlesUnlocked = true;
				availablePosts.AddRange(articlesGhosts);
				BookSwarm.StartSwarming();
				StartCoroutine(DialogScript.WaitDisplayComputerGhostInfo(this));
			}
		}
		else if(eventId == "unlockBooks"){
			if(!bookArticlesUnlocked){
				bookArticlesUnlocked = true;
				availablePosts.AddRange(articlesBooksFalling);
			}
		}
		else if(eventId == "lightSwitch"){
			if(!lightSwitchConversationTriggered){
				lightSwitchConversationTriggered = true;
				lightSwitch.Enable();
				// The conversation returns to Searching, so the player stays at the desk.
				Player.SetScriptMode();
				// On the Escape path of ShowPageUpdate this runs after Player.SetPlayerMode and Go
				// to Off, so the player is taken back into script mode and this state replaces
				// Off; on the Backspace path it replaces the Searching state just requested.
				Go(LightswitchConversationStart, LightswitchConversationUpdate);
			}
		}
	}
	/// <summary>
	/// True for every state other than Off, including Init and the conversation state.
	/// </summary>
	public static bool IsActive(){
		return instance.GetStateStart() != instance.OffStart;
	}
	private class Post {
		public string title = "Title";
		public string question = "Question";
		public string answer = "Answer";
		public string eventId = "";

		public Post(){
			
		}
		public Post(string title, string question, string answer, string eventId){
			this.title = title;
			this.question = question;
			this.answer = answer;
			this.eventId = eventId;
		}
	}
	private void Awake(){
		instance = this;
		computerControls.SetActive(false);
	}
	protected override IEnumerator InitStart(){
		foreach(Image image in searchSuggestionHighlight){
			image.gameObject.SetActive(false);
		}
		// Only the starting posts are searchable until an event adds more.
		availablePosts = new List<Post>();
		availablePosts.AddRange(articlesStartingSearch);

		// The light switch stays unusable until the lightSwitch event enables it.
		lightSwitch.Disable();

		Go(OffStart, OffUpdate);
		yield break;
	}
	protected override void InitUpdate(){
		
	}

	private IEnumerator OffStart(){
		suggestionsBox.SetActive(false);
		yahooPage.SetActive(false);
		searchBar.SetActive(true);
		blankSearchPage.SetActive(true);
		computerControls.SetActive(false);

		interactable.Enable();
		// The "..." placeholder is the root search: CleanString strips it to an empty string, so
		// every available title matches it as a prefix.
		searchField.text = "...";
		currentSearchString = "...";
		searchHistory = new List<string>();
		searchHistory.Add(currentSearchString);
		selectionHistory = new List<int>();
		selectionHistory.Add(0);

		pitch = 0;
		yaw = 0;
		Cursor.lockState = CursorLockMode.Locked;
		yield break;
	}
	private void OffUpdate(){

	}
	/// <summary>
	/// Invoked for the desk interactable; the controls hint shows only until the player first backs
	/// out of a post.
	/// </summary>
	public void PlayerInteract(Interactable interactable){
		this.interactable.Disable();
		Player.SetScriptMode();

		if(!hasShownControls){
			computerControls.SetActive(true);
		}

		Go(SearchingStart, SearchingUpdate);

		//sound
		SoundManager.PlayOneShot(keySounds, Random.Range(0.5f, 1.0f), Random.Range(0.8f, 1.2f));
	}
	private string CleanString(string str){
		return str.ToLower().Replace("!","").Replace("?","").Replace("...","").Replace(".","").Trim();
	}
	private string GetNextWordInResult(string search, string result){
		string cleanedResult = CleanString(result);
		string cleanedSearch = CleanString(search);
		string cleanedWordsAfterSearch = cleanedResult.Remove(0,cleanedSearch.Length).Trim();
		if(cleanedWordsAfterSearch.Contains(" ")){
			return cleanedWordsAfterSearch.Substring(0,cleanedWordsAfterSearch.IndexOf(" "));
		}
		else{
			return "";
		}
	}
	/// <summary>
	/// Exact raw equality returns true at once; otherwise the cleaned prefixes are compared, and a
	/// beginning longer than the string never matches. The prefix need not end on a word boundary.
	/// </summary>
	private bool DoesStringBeginWith(string str, string beginning){
		if(str == beginning) return true;

		string cleanedString = CleanString(str);
		string cleanedBeginning = CleanString(beginning);

		if(cleanedBeginning.Length > cleanedString.Length) return false;
		
		string cleanedSubsection = cleanedString.Substring(0,cleanedBeginning.Length);
		return cleanedBeginning == cleanedSubsection;
	}
	/// <summary>
	/// Only a suggestion equal to a whole title finds a post; lumped suggestions ending in " ..."
	/// return null and keep the player searching.
	/// </summary>
	private Post GetPostFromTitle(string title){
		foreach(Post post in availablePosts){
			if(post.title == title){
				return post;
			}
		}
		return null;
	}
	/// <summary>
	/// Rebuilds and redraws currentSuggestions from currentSearchString. Five or more matching
	/// titles are grouped by the word after the search: a group collapses to its longest shared
	/// word prefix plus " ...", a lone title is offered whole. E.g. at the root with the eight
	/// starting posts this gives "why don't my ...", "i ..." and "how do i ...".
	/// </summary>
	private void UpdateCurrentSearchSuggestions(){
		currentSuggestions = new List<string>();

		//With fewer than 5 matches, show them all as they are
		List<string> possibleResults = new List<string>();
		foreach(Post p in availablePosts){
			if(DoesStringBeginWith(p.title, currentSearchString)){
				possibleResults.Add(p.title);
			}
		}
		if(possibleResults.Count < 5){
			currentSuggestions.AddRange(possibleResults);
			possibleResults.Clear();
		}

		// Each pass takes the first remaining title, removes every later title that shares its
		// next word, then removes the first one, so the loop ends once every title has been used.
		while(possibleResults.Count > 0){
			//There might be really good options
			string firstResult = possibleResults[0];
			string next = GetNextWordInResult(currentSearchString, firstResult);
			List<string> similarResults = new List<string>();
			// Walking backward keeps indices valid while removing, and stopping above 0 leaves
			// firstResult in place.
			for(int i=possibleResults.Count-1; i>0; i--){
				string iResult = possibleResults[i];
				if(next == GetNextWordInResult(currentSearchString,iResult)){
					similarResults.Add(iResult);
					possibleResults.RemoveAt(i);
				}
			}

			string nextButDamnGood;
			if(similarResults.Count > 0){
				//lump them together
				string bestString = CleanString(currentSearchString);
				string testString = CleanString(currentSearchString) + " " + next;
				bool testIsValid = true;
				// Adds one word of firstResult at a time while every similar title still begins
				// with the test string. E.g. from the root with "Why don't my parents..." and "Why
				// don't my bathroom lights...", "why", "don't" and "my" pass and "parents" fails,
				// leaving "why don't my".
				while(testIsValid){

					foreach(string result in similarResults){
						if(!DoesStringBeginWith(result,testString)){
							testIsValid = false;
							break;
						}
					}
					if(testIsValid){
						bestString = testString;
						next = GetNextWordInResult(bestString,firstResult);
						testString = bestString + " " + next;
						if(next == ""){
							break;
						}
					}
					else{
						break;
					}
				}
				// Picking this entry makes it the search string, and CleanString drops the
				// trailing " ..." so the next round matches on the shared prefix.
				nextButDamnGood = bestString.Trim() + " ...";
			}
			else{
				nextButDamnGood = firstResult;
			}
			currentSuggestions.Add(nextButDamnGood);
			possibleResults.RemoveAt(0);
		}

		//update viewport
		searchField.text = currentSearchString.ToLower();
		for(int i=0; i<searchSuggestionText.Length;i++){
			Text text = searchSuggestionText[i];
			// Suggestions past the number of text slots are kept in the list but not shown.
			if(i >= currentSuggestions.Count){
				text.gameObject.SetActive(false);
			}
			else{
				text.gameObject.SetActive(true);
				text.text = currentSuggestions[i].ToLower();
			}
		}

		//make the box the right size
		RectTransform backgroundRect = suggestionsBack.GetComponent<RectTransform>();
		// The background grows 10 units per suggestion.
		backgroundRect.sizeDelta = new Vector2(backgroundRect.sizeDelta.x, currentSuggestions.Count * 10);

		//handle highlight indexing
		selectionIndex = selectionHistory.Last();
	}
	private void UpdatePlayerTransform(){
		// Mouse look is limited to a small offset from the stand point's rotation: pitch -15 to 3
		// degrees, yaw -10 to 10.
		pitch = Mathf.Clamp(pitch - Input.GetAxis("Mouse Y") * 0.5f, -15, 3);
		yaw = Mathf.Clamp(yaw + Input.GetAxis("Mouse X"), -10, 10);
		Quaternion lookOffset = Quaternion.Euler(pitch,yaw,0);

		// Position and rotation ease toward the stand point by a factor of 3 times the frame time
		// each frame, rather than snapping.
		Player.Get().transform.position = Vector3.Lerp(Player.Get().transform.position, playerStandLoc.position, 3 * Time.deltaTime);
		Player.Get().transform.rotation = Quaternion.Lerp(Player.Get().transform.rotation, playerStandLoc.rotation * lookOffset, 3 * Time.deltaTime);
		// Looking along its own forward with world up removes any roll left by the blended
		// rotation.
		Player.Get().transform.LookAt(Player.Get().transform.position + Player.Get().transform.forward, Vector3.up);
		PlayerEyes.cam.transform.localRotation = Quaternion.Lerp(PlayerEyes.cam.transform.localRotation, Quaternion.identity, 3 * Time.deltaTime);
	}
	private IEnumerator SearchingStart(){
		UpdateCurrentSearchSuggestions();

		suggestionsBox.SetActive(true);
		blankSearchPage.SetActive(false);
		yahooPage.SetActive(false);
		searchBar.SetActive(true);
		yield break;
	}
	private void SearchingUpdate(){
		UpdatePlayerTransform();

		if(DialogManager.IsInactive()){
			//player input
			if(Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S)){
				// Clamped to the highlight slots here and to the suggestion count below, so the
				// index stays within both.
				selectionIndex = Mathf.Clamp(selectionIndex+1, 0, searchSuggestionHighlight.Length-1);
			}
			if(Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W)){
				selectionIndex = Mathf.Clamp(selectionIndex-1, 0, searchSuggestionHighlight.Length-1);
			}
			selectionIndex = Mathf.Clamp(selectionIndex, 0, currentSuggestions.Count-1);
			// Saving into the top history slot lets backspace into this level restore the
			// highlight.
			selectionHistory[selectionHistory.Count-1] = selectionIndex;

			if(Input.GetKeyDown(KeyCode.Return)){
				//sound
				SoundManager.PlayOneShot(keySounds, Random.Range(0.5f, 1.0f), Random.Range(0.8f, 1.2f));

				// Picking pushes a new history level; a whole title then also opens its post,
				// while a lumped suggestion just narrows the list.
				currentSearchString = currentSuggestions[selectionIndex];
				searchHistory.Add(currentSearchString);
				selectionHistory.Add(0);
				UpdateCurrentSearchSuggestions();

				currentPost = GetPostFromTitle(currentSearchString);
				if(currentPost != null){
					suggestionsBox.SetActive(false);
					Go(ShowPageStart,ShowPageUpdate);
					return;
				}
			}
			//esc
			if(Input.GetKeyDown(KeyCode.Escape)){
				Player.SetPlayerMode();
				Go(OffStart, OffUpdate);
				return;
			}
			//backspace
			if(Input.GetKeyDown(KeyCode.Backspace)){
				//sound
				SoundManager.PlayOneShot(keySounds, Random.Range(0.5f, 1.0f), Random.Range(0.8f, 1.2f));

				// Backspace at the root level leaves the computer instead of popping.
				if(searchHistory.Count > 1){
					searchHistory.RemoveAt(searchHistory.Count-1);
					selectionHistory.RemoveAt(selectionHistory.Count-1);
				}
				else{
					Player.SetPlayerMode();
					Go(OffStart, OffUpdate);
					return;
				}
				currentSearchString = searchHistory[searchHistory.Count-1];
				UpdateCurrentSearchSuggestions();
			}
		}

		//handle all the highlights
		for(int i=0; i<searchSuggestionHighlight.Length; i++){
			searchSuggestionHighlight[i].gameObject.SetActive(i == selectionIndex);
		}
	}
	private IEnumerator ShowPageStart(){
		yahooPage.SetActive(true);
		searchBar.SetActive(false);

		//update the viewport
		yahooShortQuestion.text = currentPost.title;
		yahooLongQuestion.text = currentPost.question;
		yahooAnswer.text = currentPost.answer;
		yield break;
	}
	private void ShowPageUpdate(){
		UpdatePlayerTransform();

		if(DialogManager.IsInactive()){
			//esc
			if(Input.GetKeyDown(KeyCode.Escape)){
				Player.SetPlayerMode();
				Go(OffStart, OffUpdate);
				// A post's event fires when the player leaves it, by Escape here or Backspace
				// below.
				if(currentPost.eventId != ""){
					HandleEvent(currentPost.eventId);
				}
				return;
			}
			if(Input.GetKeyDown(KeyCode.Backspace) && DialogManager.IsInactive()){
				//sound
				SoundManager.PlayOneShot(keySounds, Random.Range(0.5f, 1.0f), Random.Range(0.8f, 1.2f));

				//backspace
				if(searchHistory.Count > 1){
					searchHistory.RemoveAt(searchHistory.Count-1);
					selectionHistory.RemoveAt(selectionHistory.Count-1);
				}
				currentSearchString = searchHistory[searchHistory.Count-1];
				UpdateCurrentSearchSuggestions();
				Go(SearchingStart, SearchingUpdate);

				if(currentPost.eventId != ""){
					HandleEvent(currentPost.eventId);
				}
				// The controls hint is hidden for good after the first return from a post;
				// PlayerInteract checks this flag.
				hasShownControls = true;
				computerControls.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Holds the computer in a state whose update reads no input while the dialog runs, then
	/// resumes searching.
	/// </summary>
	private IEnumerator LightswitchConversationStart(){
		yield return StartCoroutine(DialogScript.WaitDisplayComputerDone(this));
		Go(SearchingStart, SearchingUpdate);
		yield break;
	}
	private void LightswitchConversationUpdate(){

	}

	private IEnumerator ElectronicsConversationStart(){
		yield return StartCoroutine(DialogScript.WaitDisplayComputerDone(this));
		Go(SearchingStart, SearchingUpdate);
		yield break;
	}
	private void ElectronicsConversationUpdate(){

	}
}
