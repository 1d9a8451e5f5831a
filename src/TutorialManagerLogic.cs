using UnityEngine;

/// <summary>
/// Runs the dodge tutorial; GameManagerLogic enables it only in tutorial mode.
/// </summary>
public class TutorialManagerLogic : MonoBehaviour
{
}
