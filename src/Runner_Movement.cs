/*
 * Tracks the runner's speed, distance and elapsed time and drives the HUD speed, target, distance
 * and time displays. LateUpdate moves the current speed toward a clamped target at a fixed rate
 * and chooses the run or sprint animation. Update adds distance only in obstacle and finish-line
 * modes, based on SpeedUsedForDistance, and adds unscaled real time except while paused. Setting
 * maxSpeedInKph tweens the speed bar wider and pulses a glow for the tween's duration. The
 * StringBuilder's internal string is read through reflection, so the HUD label can be given the
 * same string every frame.
 */
using UnityEngine;
using System.Text;
using System.Reflection;

public class Runner_Movement : IgnoreTimeScale
{
	/// <summary>
	/// Rate of speed change in kph per second of scaled game time, applied in UpdateSpeed.
	/// </summary>
	private const float speedIncrementPerSecond = 5;
	private TweenAlpha tweenAlphaSpeedBarGlowComponent = null;

	private float _maxSpeedInKph;
	public float speedBarLevelingDuration = 1.5f;
	public float initialMaxSpeedInKph = 10;
	private float initialSpeedBarScale;
	public float scaleIncrementOfSpeedBar = 0.09f;
	/// <summary>
	/// Setting the maximum widens the speed bar: x scale = (max - initialMax) * scaleIncrement +
	/// initialScale. With an initial max of 10, a new max of 11, an increment of 0.09 and an
	/// initial scale of 1, this gives 1.09. The glow ping-pongs at a quarter of the duration and is
	/// switched off by StopSpeedBarGlow after the full duration.
	/// </summary>
	public float maxSpeedInKph
	{
		get
		{
			return _maxSpeedInKph;
		}
		set
		{
			_maxSpeedInKph = value;

			Vector3 toScale = GlobalPointer.hudSpeedBar.transform.localScale;
			toScale.x = (_maxSpeedInKph - initialMaxSpeedInKph) * scaleIncrementOfSpeedBar + initialSpeedBarScale;

			TweenScale newTween = TweenScale.Begin(GlobalPointer.hudSpeedBar.gameObject, speedBarLevelingDuration, toScale);
			newTween.method = UITweener.Method.Linear;
			newTween.ignoreTimeScale = false;

			NGUITools.SetActive(GlobalPointer.hudSpeedBarGlow.gameObject, true);
		
			tweenAlphaSpeedBarGlowComponent = TweenAlpha.Begin(GlobalPointer.hudSpeedBarGlow.gameObject, speedBarLevelingDuration/4, 1);
			tweenAlphaSpeedBarGlowComponent.from = 0f;
			tweenAlphaSpeedBarGlowComponent.to = 1f;
			tweenAlphaSpeedBarGlowComponent.method = UITweener.Method.Linear;
			tweenAlphaSpeedBarGlowComponent.ignoreTimeScale = false;
			tweenAlphaSpeedBarGlowComponent.style = UITweener.Style.PingPong;

			Invoke("StopSpeedBarGlow", speedBarLevelingDuration);
		}
	}
	private float _currentSpeedInKph;
	public float currentSpeedInKph
	{
		get
		{
			return _currentSpeedInKph;
		}
		set
		{
			_currentSpeedInKph = value;
		}
	}
	private float _targetSpeedInKph;
	public float targetSpeedInKph
	{
		get
		{
			return _targetSpeedInKph;
		}
		set
		{
			// The target is clamped to 0..maxSpeedInKph at assignment; changing the maximum later
			// does not clamp it again.
			_targetSpeedInKph = Mathf.Clamp(value, 0, maxSpeedInKph);
		}
	}
	
	[HideInInspector]
	public bool waitingForStart = false;
	/// <summary>
	/// HUD values shown before the start; Update divides them by maxSpeedInKph to get bar ratios.
	/// </summary>
	public float waitingForStartCurrentSpeedHudValue = 0;
	public float waitingForStartTargetSpeedHudValue = 0;

	// Distance Info
	public float currentDistanceInKm
	{
		get;
		private set;
	}
	
	// Time Info
	public float currentTime
	{
		get;
		private set;
	}
	private StringBuilder timeString;
	private string timeStringInternal;
	
	// Slow motion Info
	public float sprintSpeedInKph = 9;
	public float slowSpeedLimitInKph = 9;
	public bool isInSlowSpeed
	{
		get
		{
			return currentSpeedInKph < slowSpeedLimitInKph;
		}
	}

	void StopSpeedBarGlow()
	{
		if(tweenAlphaSpeedBarGlowComponent)
		{
			tweenAlphaSpeedBarGlowComponent.enabled = false;
			tweenAlphaSpeedBarGlowComponent = null;
		}
		NGUITools.SetActive(GlobalPointer.hudSpeedBarGlow.gameObject, false);
	}
	
	void Awake()
	{
		_currentSpeedInKph = 0;
		_targetSpeedInKph = currentSpeedInKph;

		// A capacity and maximum of 5 fits exactly the "mm:ss" text that UpdateHud writes.
		timeString = new StringBuilder(5, 5);
		
		// Reads the private "_str" field of StringBuilder. If the runtime has no such field,
		// timeStringInternal stays null and UpdateHud falls back to ToString.
		FieldInfo field_str = this.timeString.GetType().GetField("_str", BindingFlags.Instance | BindingFlags.NonPublic);
		
		if(field_str != null)
		{
			timeStringInternal = (string)field_str.GetValue(this.timeString);
		}
		if(timeStringInternal == null)
		{
			Debug.LogError("Cannot use the string builder internal string");
		}
	}
	
	protected override void OnEnable()
	{
		base.OnEnable();
		
		currentDistanceInKm = 0;
		currentTime = 0;
		
		if(GlobalPointer.hudSpeedBar)
		{
			// The bar's starting scale is recorded here and used as the baseline by the
			// maxSpeedInKph setter.
			initialSpeedBarScale = GlobalPointer.hudSpeedBar.transform.localScale.x;
		}
		else
		{
			initialSpeedBarScale = 1;
		}
		
		// The backing field is assigned directly so that enabling resets the maximum without
		// starting the bar tween or the glow.
		_maxSpeedInKph = initialMaxSpeedInKph;
	}

	void OnDisable()
	{
		currentDistanceInKm = 0;
		currentTime = 0;
	}
	
	// Use this for initialization
	void Start()
	{
		
	}

	bool ShouldUpdateDistance()
	{
		bool retValue = false;

		// Should update distance only in chase mode or in final sprint mode
		if(GlobalPointer.gameManager.currentActiveGameMode == GameManagerLogic.GameModeType.ObstacleMode
		   || GlobalPointer.gameManager.currentActiveGameMode == GameManagerLogic.GameModeType.FinishLineMode)
		{
			retValue = true;
		}

		return retValue;
	}

	void Update()
	{
		// Unscaled frame time supplied by the IgnoreTimeScale base, so the clock keeps running
		// during slow motion.
		float realTimeDelta = UpdateRealTimeDelta();
	
		if(waitingForStart)
		{
			UpdateHud(waitingForStartCurrentSpeedHudValue/maxSpeedInKph, waitingForStartTargetSpeedHudValue/maxSpeedInKph, 0, 0);
		}
		else
		{
			if(ShouldUpdateDistance())
			{
				currentDistanceInKm += CalculateDistanceIncrease();
				// Distance never exceeds the marathon length, so distanceRatio stays within 0..1.
				currentDistanceInKm = Mathf.Clamp(currentDistanceInKm, 0, GlobalPointer.gameManager.marathonDistanceInKm);
			}

			// The clock stops while the game is paused or time is frozen.
			if(Mathf.Approximately(Time.timeScale, 0) || GlobalPointer.gameManager.gamePaused)
			{
				realTimeDelta = 0;
			}
		
			currentTime += realTimeDelta;
		
			float speedRatio = (currentSpeedInKph / maxSpeedInKph);
			float speedTargetRatio = (targetSpeedInKph / maxSpeedInKph);
			float distanceRatio = (currentDistanceInKm / GlobalPointer.gameManager.marathonDistanceInKm);
				
			UpdateHud(speedRatio, speedTargetRatio, distanceRatio, currentTime);
		}
	}
	
	void LateUpdate()
	{
		if(!waitingForStart)
		{
			// Speed is stepped after Update, so the HUD and distance in this frame use the
			// previous frame's speed.
			UpdateSpeed();
			
			// If speed at zero, let runnerManager know, usually ending level
			if(targetSpeedInKph <= 0)
			{
				// Called on every LateUpdate while the target stays at or below zero, not only
				// once.
				GlobalPointer.runnerManager.SpeedReachedZero();
			}
		}
	}

	void UpdateHud(float speedRatio, float speedTargetRatio, float distanceRatio, float currentTime)
	{
		if(GlobalPointer.hudSpeedBar)
		{
			GlobalPointer.hudSpeedBar.sliderValue = speedRatio;
		}

		if(GlobalPointer.hudSpeedTargetBar)
		{
			GlobalPointer.hudSpeedTargetBar.fillAmount = speedTargetRatio;
		}
		
		if(GlobalPointer.hudDistanceBar)
		{
			GlobalPointer.hudDistanceBar.sliderValue = distanceRatio;
		}

		System.TimeSpan span = System.TimeSpan.FromSeconds(currentTime);
		
		timeString.Length = 0;
	
		// There seem to be memory allocation issue when using totalMinutes, so use Hours and Minutes separately 
		int minutesToDisplay = span.Minutes;
		int secondsToDisplay = span.Seconds;
		
		// Only minutes and seconds are shown, so a run of an hour or more is displayed as 60:00.
		if(span.Hours > 0)
		{
			minutesToDisplay = 60;
			secondsToDisplay = 0;
		}
		
		GlobalUtils.AppendDoubleDigitNumberToStringBuffer(timeString, minutesToDisplay);
		timeString.Append(":");
		GlobalUtils.AppendDoubleDigitNumberToStringBuffer(timeString, secondsToDisplay);
		
		if(GlobalPointer.hudTimeDisplay)
		{
			// The same string instance is assigned every frame while the builder rewrites its
			// contents, so MarkAsChanged is needed to make the label rebuild.
			if(timeStringInternal != null)
			{
				// Previous method will cause memory allocation
				GlobalPointer.hudTimeDisplay.text = timeStringInternal;

				GlobalPointer.hudTimeDisplay.MarkAsChanged();
			}
			else
			{
				// Previous method will cause memory allocation
				string timeStringCaclculated = timeString.ToString();
				GlobalPointer.hudTimeDisplay.text = timeStringCaclculated;
			}
		}
	}
	
	void UpdateSpeed()
	{
		// Moves toward the target by 5 kph per second. At 0.02 s per frame the step is 0.1 kph; a
		// gap smaller than that snaps straight to the target, so there is no overshoot.
		if(!Mathf.Approximately(currentSpeedInKph, targetSpeedInKph))
		{
			// Need to speed up or slow down
			float speedIncrement = Mathf.Abs(speedIncrementPerSecond) * Time.deltaTime;
			
			if(Mathf.Abs(currentSpeedInKph - targetSpeedInKph) < speedIncrement)
			{
				currentSpeedInKph = targetSpeedInKph;
			}
			else
			{
				if(currentSpeedInKph > targetSpeedInKph)
				{
					speedIncrement *= -1;
				}

				currentSpeedInKph += speedIncrement;
			}
		}
		
		// Update run animtion
		if(currentSpeedInKph > sprintSpeedInKph)
		{
			GlobalPointer.runnerAnimationPlayer.SetCurrentRunType(Runner_AnimationPlayer.RunnerAnimationType.Sprint);
		}
		else
		{
			GlobalPointer.runnerAnimationPlayer.SetCurrentRunType(Runner_AnimationPlayer.RunnerAnimationType.Run);
		}
	}

	float SpeedUsedForDistance()
	{
		// In obstacle and finish-line modes, speed is raised to a floor of (minTimeBeforeBoss /
		// maxTimeBeforeBoss) * maxSpeed. For example, 30 / 60 with a max of 12 gives 6 kph. In
		// every other mode the result is 0, so no distance is added.
		float percentSpeedBeforeBoss = GlobalPointer.gameManager.minTimeBeforeBoss / GlobalPointer.gameManager.maxTimeBeforeBoss;

		// Limit speed during obstacle and boss mode
		float usedSpeed = currentSpeedInKph;
		float minSpeedNeeded = percentSpeedBeforeBoss * maxSpeedInKph;

		// During obstacle mode, runner will be roughly in the same place, no slow down due to hitting obstacle
		// During finish line mode, runner decide to go in house and stay there, no more running
		if(GlobalPointer.gameManager.currentActiveGameMode == GameManagerLogic.GameModeType.ObstacleMode
		   || GlobalPointer.gameManager.currentActiveGameMode == GameManagerLogic.GameModeType.FinishLineMode)
		{
			// Has to travel at least a certain speed to not get closer to the truck
			if(currentSpeedInKph < minSpeedNeeded)
			{
				usedSpeed = minSpeedNeeded;
			}
		}
		else
		{	
			// During boss fight and victory mode, runner is at a set distance from the truck, should not get further
			// During end level mode, runner stopped due to dialog box
			usedSpeed = 0;
		}

		return usedSpeed;
	}
	
	public float CalculateDistanceIncrease()
	{
		float deltaTime = Time.deltaTime;
		
		// Calculate current speed to display
		float usedSpeed = SpeedUsedForDistance();
		// Despite its name, this constant is 3600, the number of seconds in an hour; dividing kph
		// by it gives km per second. At 12 kph and 0.02 s per frame, that is about 0.0000667 km.
		const float HoursInASecond = 60 * 60;
		float speedInKmPerSecs = usedSpeed/HoursInASecond;
		float distanceInKmTravelledForTheFrame = speedInKmPerSecs * deltaTime;

		return distanceInKmTravelledForTheFrame;
	}

	public float TimeForPlayerToFinishAtCurrentSpeed()
	{
		float distanceLeftInKm = GlobalPointer.gameManager.marathonDistanceInKm - GlobalPointer.runnerMovement.currentDistanceInKm;
		const float HoursInASecond = 60 * 60;
		float speedInKmPerSecs = SpeedUsedForDistance()/HoursInASecond;
		
		// Distance = Time * Speed  ->  Time = Distance / Speed
		float timeNeeded = distanceLeftInKm / speedInKmPerSecs;
		return timeNeeded;
	}

	/// <summary>
	/// Both display conversions divide by 1.6; the unit strings below are chosen by the same
	/// GlobalValues.displayInMiles flag.
	/// </summary>
	const float KphToMphConversion = 1.6f;
	public float GetSpeedToDisplay()
	{
		float speed = currentSpeedInKph;
		if(GlobalValues.displayInMiles)
		{
			speed /= KphToMphConversion;
		}

		return speed;
	}

	string GetSpeedUnitToDisplay()
	{
		string speedUnit = "kph";
		if(GlobalValues.displayInMiles)
		{
			speedUnit = "mph";
		}

		return speedUnit;
	}

	const float KmToMileConversion = 1.6f;
	public float GetDistanceToDisplay()
	{
		float distance = currentDistanceInKm;
		if(GlobalValues.displayInMiles)
		{
			distance /= KmToMileConversion;
		}

		return distance;
	}
	
	string GetDistanceUnitToDisplay()
	{
		string distanceUnit = "km";
		if(GlobalValues.displayInMiles)
		{
			distanceUnit = "miles";
		}

		return distanceUnit;
	}
}
