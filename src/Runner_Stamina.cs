/// <summary>
/// Holds the runner's stamina as integers: the current value is clamped to 0..currentMaxStamina,
/// which is itself clamped to 0..maxPossibleStamina.
/// </summary>
public class Runner_Stamina : UnityEngine.MonoBehaviour
{
	private int _currentStamina;
	public int currentStamina
	{
		get
		{
			return _currentStamina;
		}
		private set
		{
			_currentStamina = UnityEngine.Mathf.Clamp(value, 0, currentMaxStamina);
		}
	}
	private int _currentMaxStamina;
	public int currentMaxStamina
	{
		get
		{
			return _currentMaxStamina;
		}
		private set
		{
			_currentMaxStamina = UnityEngine.Mathf.Clamp(value, 0, maxPossibleStamina);
		}
	}

	public int maxPossibleStamina = 16;
	public int initialStaminaValue = 10;
	
	public int throwAttackStaminaCost = 1;
	public int dashAttackStaminaCost = 2;
	public int stompAttackStaminaCost = 3;
	
	public int restStaminaAmountRecoved = 2;

	void Awake()
	{
		// The maximum is set first so that the clamp on currentStamina uses it. With the defaults,
		// both values start at 10.
		currentMaxStamina = initialStaminaValue;
		currentStamina = initialStaminaValue;
	}
	
	public void DecreaseStamina(int staminaAmount)
	{
		currentStamina -= staminaAmount;
	}

	public void IncreaseStamina(int staminaAmount)
	{
		currentStamina += staminaAmount;
	}

	public void IncreaseMaxStamina(int staminaAmount)
	{
		// Raising the maximum does not refill current stamina; only IncreaseStamina adds to it.
		currentMaxStamina += staminaAmount;
	}
}
