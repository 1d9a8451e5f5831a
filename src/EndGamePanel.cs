/// <summary>
/// An empty component that carries no state or behaviour.
/// </summary>
public class EndGamePanel : UnityEngine.MonoBehaviour {
 
}
