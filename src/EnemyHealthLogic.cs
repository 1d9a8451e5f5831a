/*
 * Tracks an enemy's health and drives two HUD bars: a fill that jumps to current health at once
 * and a slider that trails it, falling 20 units per second. Damage goes through DecreaseHealth,
 * and reaching zero flips isDead, which calls the overridable GoToDeadMode.
 * SetHealthUIPositionObject tells the HUD bar which transform to sit beside.
 */
using UnityEngine;

public class EnemyHealthLogic : MonoBehaviour 
{
	private const float damageDisplayIncrementPerSecond = 20.0f;
	
	private float damageHealthDisplay = 0.0f;
	
	public float maxHealth = 100.0f;
	
	private float _currentHealth;
	private bool _isDead = false;
	
	public bool allowDisplayUpdate = true;
	
	public bool isDead {
		set {
			// GoToDeadMode runs only on a false-to-true change, so setting true again does
			// nothing.
			if(_isDead != value) {
				_isDead = value;
				if(_isDead) {
					GoToDeadMode();
				}
			}
		}
		
		get {
			return _isDead;
		}
	}
	
	//This is to be used moreso as a logger and to update the UI display of the health bar with clamping
	public float currentHealth {
		private set {
			_currentHealth = value;
			
			// The trailing value never stays below real health, so healing shows at once on the
			// slider.
			if(damageHealthDisplay < _currentHealth) {
				damageHealthDisplay = _currentHealth;
			}
			
			if(!isDead && _currentHealth <= 0.0f) {
				isDead = true;
			}
		}
		
		get {
			return _currentHealth;
		}
	}
	
	//Positioning variables
	private GameObject healthUiPositionObject = null;
	
	//Not moving GameObject to lock positioning on a specific point after detaching from the transform
	private GameObject tmpHealthUiPositionObjectNotMoving = null;
	
	//Monobehavior methods
	public virtual void Awake () 
	{
	}
	
	public virtual void OnEnable () 
	{		
		// Health refills on every enable, so a pooled enemy comes back alive at full health.
		_isDead = false;
		currentHealth = maxHealth;
	}
		
	public virtual void OnDisable () 
	{
		if(tmpHealthUiPositionObjectNotMoving) {
			GameObject.Destroy(tmpHealthUiPositionObjectNotMoving);
		}
		
		if(GlobalPointer.hudEnemyHealthBar && allowDisplayUpdate) {
			UIRelativePositionToTarget positionScript = GlobalPointer.hudEnemyHealthBar.gameObject.GetComponent<UIRelativePositionToTarget>();
			
			if(positionScript)
			{
				positionScript.targetTransform = null;
			}
		}
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{
		// Example: with maxHealth 100, a hit from 100 to 70 sets the fill to 0.7 at once, while
		// the slider eases from 1.0 to 0.7 over 1.5 seconds. A step may dip under current health
		// for one frame before the else branch snaps it back.
		if(damageHealthDisplay > currentHealth) {
			damageHealthDisplay -= damageDisplayIncrementPerSecond * Time.deltaTime;
		}
		else {
			damageHealthDisplay = currentHealth;
		}
		
		UpdateDisplay();
	}
	
	private void UpdateDisplay() 
	{
		if(allowDisplayUpdate) {
			GlobalPointer.hudEnemyHealthBar.sliderValue = damageHealthDisplay/maxHealth;
			GlobalPointer.hudEnemyHealthTargetBar.fillAmount = currentHealth/maxHealth;
		}
	}
	
	public void DecreaseHealth(float decreaseValue)
	{
		// Death can trigger here, before clamping, since any value at or below zero flips isDead.
		// The clamp then raises negatives to zero and caps heals at maxHealth.
		currentHealth -= decreaseValue;
		
		currentHealth = Mathf.Clamp(currentHealth, 0.0f, maxHealth);
		
		UpdateDisplay();
	}

	public void SetHealthUIPositionObject(GameObject positionObject, bool followObject) 
	{
		if(allowDisplayUpdate) {
			if(!tmpHealthUiPositionObjectNotMoving) {
				tmpHealthUiPositionObjectNotMoving = new GameObject();
				tmpHealthUiPositionObjectNotMoving.name = "tmpHealthUIPositionObjectNotMoving";
			}

			UIRelativePositionToTarget positionScript = GlobalPointer.hudEnemyHealthBar.gameObject.GetComponent<UIRelativePositionToTarget>();

			if(!positionObject) {
				healthUiPositionObject = null;
				if(positionScript) {
					positionScript.targetTransform = null;
				}
				return;
			}

			// Following uses the live transform. Otherwise the position is copied once into the
			// reusable parked object, so the bar stays put while the enemy moves.
			if(followObject) {
				healthUiPositionObject = positionObject;
			}
			else {
				healthUiPositionObject = tmpHealthUiPositionObjectNotMoving;
				healthUiPositionObject.transform.position = positionObject.transform.position;
			}

			if(positionScript) {
				positionScript.targetTransform = healthUiPositionObject.transform;
			}
		}
	}
	
	public virtual void GoToDeadMode()
	{
	}
}
