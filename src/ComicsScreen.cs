/// <summary>
/// Shows each page for pageDisplayDuration seconds in turn, then fires onComicsScreenDone.
/// </summary>
public class ComicsScreen : UnityEngine.MonoBehaviour {
 // a pointer to the comic pages
 public ComicPage[] comicPagesArray;
 public float pageDisplayDuration = 1.5f;
    
  public delegate void ComicsScreenDoneDelegate();
 // delegate to handle events when the final comic has finished rendering
 public ComicsScreenDoneDelegate onComicsScreenDone;
 
 /// <summary>
 /// -1 means no page shown yet. The first DisplayNextComic call moves it to 0.
 /// </summary>
 private int currentComicIndex = -1;
 private bool invokeNextComicDisplay;
 private float timeComicDisplayed;
 
 [UnityEngine.HideInInspector]
 public UISprite[] comicSprites { get; private set; }
 
 // Use this for initialization
 void Awake(){
  comicSprites = GetComponentsInChildren<UISprite>();
  
  if (comicPagesArray != null && comicPagesArray.Length > 0){
   // hide all the comic pages
   foreach (ComicPage comicPage in comicPagesArray){
    NGUITools.SetActive(comicPage.gameObject, false);
   }
  }
 }
 
 /// <summary>
 /// Resets the sequence each time the screen is enabled. Only Start shows the first page, and Start
 /// runs once.
 /// </summary>
 void OnEnable(){
  currentComicIndex = -1;
  invokeNextComicDisplay = false;
  timeComicDisplayed = 0.0f;
 }
 
 void OnDisable(){
 }
 
 // Use this for initialization
 void Start(){
  DisplayNextComic();
 }
  
  // Update is called once per frame
 void Update(){
  // Uses real time, so pages still advance while the game is paused.
  if (invokeNextComicDisplay && UnityEngine.Time.realtimeSinceStartup - timeComicDisplayed > pageDisplayDuration){
   invokeNextComicDisplay = false;
   DisplayNextComic();
  }
 }
 
 // get the next comic
 private void DisplayNextComic(){
  // With no pages the done callback fires at once.
  if (comicPagesArray == null || comicPagesArray.Length == 0){
   // no comic pages to display
   EndComicsScreen();
   return;
  }
  
  if (currentComicIndex < 0){
   currentComicIndex = 0;
  } else {
   // for subsequent pages, disable the previous page
   NGUITools.SetActive(comicPagesArray[currentComicIndex].gameObject, false);
   currentComicIndex++;
  }
  
  if (currentComicIndex < comicPagesArray.Length){
   // enable the current page
   NGUITools.SetActive(comicPagesArray[currentComicIndex].gameObject, true);
   
   // set up the timer for the next page
   invokeNextComicDisplay = true;
   timeComicDisplayed = UnityEngine.Time.realtimeSinceStartup;
  } else {
   // we are done with the screen
   EndComicsScreen();
  }
 }
 
 private void EndComicsScreen(){
  if (onComicsScreenDone != null){
   onComicsScreenDone();
  }
 }
}
