/// <summary>
/// Marks a comic page object. Has no behaviour of its own.
/// </summary>
public class ComicPage : UnityEngine.MonoBehaviour {
 // Use this for initialization
 void Start(){}
 
 // Update is called once per frame
 void Update(){}
}
