/*
 * This MonoBehaviour drives a tag button that swaps the main and sub characters. Init reads both
 * character indices, hides the button when there is no sub character, and sets the sprites and
 * property tints. OnClicked fires the Click animation, accepting only clicks more than 0.5 s
 * apart. OnAnimActive, when invoked, flips which character is shown as main and asks the unit
 * manager to tag. Update advances the timers and runs TagBtnAlarm, which waits, then shows the
 * hand and blinks the alarm objects, then resets them.
 */
using UnityEngine;

public class CharacterChange : MonoBehaviour
{
	enum ePropertypeIndex
	{
		RED = 0,
		BLUE,
	}

	public tk2dSprite mainSprite;
	public tk2dSprite subSprite;
	public Animator animator;
	public tk2dSpriteAnimator tagAni1;
	public tk2dSpriteAnimator tagAni2;
	public GameObject[] alarmGroup01;
	public GameObject[] alarmGroup02;
	public GameObject hand;

	/// <summary>
	/// Flipped by each OnAnimActive; true means the sub character is currently shown in the main
	/// slot.
	/// </summary>
	bool clicked;
	int mainChar;
	int subChar;
	GameObject alarmObj01;
	GameObject alarmObj02;
	float alarmStartTime;
	float alarmTime;
	float alarmShowTime;
	/// <summary>
	/// Starts at 1 so that the very first click passes the 0.5 s debounce in OnClicked.
	/// </summary>
	float touchChar = 1f;
	/// <summary>
	/// Seconds since the last accepted click attempt, exposed through TagTime.
	/// </summary>
	float tagTime = 1f;

	public float TagTime
	{
		get { return tagTime; }
	}

	public bool Alarm { get; set; }

	public void Init()
	{
		mainChar = DataManager.Instance.GetInGameData.mainCharIndex;
		subChar = DataManager.Instance.GetInGameData.subCharIndex;

		// A sub index of zero or less means there is no second character, so the whole button is
		// hidden.
		if( subChar <= 0 )
		{
			gameObject.SetActive( false );
			return;
		}

		mainSprite.SetSprite( "Tag_" + mainChar );
		subSprite.SetSprite( "Tag_" + subChar );

		Properties( tagAni1.GetComponent<tk2dSprite>(), mainChar, true );
		Properties( tagAni2.GetComponent<tk2dSprite>(), subChar, false );

		InitAlarmData();
	}

	void OnEnable()
	{
		if( DataManager.Instance == null ) return;
	}

	void Update()
	{
		touchChar += GameTimer.smoothDeltaTime;
		tagTime += GameTimer.smoothDeltaTime;

		TagBtnAlarm();
	}

	void OnClicked()
	{
		if( !UnitControlManager.Instance.TagAble ) return;

		if( InputManager.Instance != null )
			InputManager.Instance.TouchUI = true;

		// Reset on every click the manager allows, even one the debounce below then rejects.
		tagTime = 0f;

		if( touchChar <= 0.5f ) return;

		touchChar = 0f;
		tagTime = 0f;

		animator.SetTrigger( "Click" );
		GameSceneManager.Instance.gameSound.PlayOneShotAudio( "Click_team", eSoundType.FX );

		CloseAllAlarmSprite();
	}

	void OnBtnUp()
	{
		if( InputManager.Instance != null )
			InputManager.Instance.TouchUI = false;
	}

	void OnAnimActive()
	{
		clicked = !clicked;

		// An odd number of toggles puts the sub character in the main slot; an even number
		// restores the original order.
		if( clicked )
			MainCharacter( "Tag_" + subChar, "Tag_" + mainChar, false );
		else
			MainCharacter( "Tag_" + mainChar, "Tag_" + subChar, true );

		UnitControlManager.Instance.TagCharacter();
	}

	void MainCharacter( string str1, string str2, bool click )
	{
		mainSprite.SetSprite( str1 );
		subSprite.SetSprite( str2 );
	}

	void Properties( tk2dSprite sprite, int index, bool main = false )
	{
		int propertyIndex = DataManager.Instance.GetCharacterUnitData( index ).PropertyIndex;

		// Property 1 picks alarm slot 0 and property 2 picks slot 1, each with its own tint. Any
		// other value changes neither the tint nor the alarm object.
		switch( propertyIndex )
		{
			case 1:
				CaculationColor( sprite, 255f, 90f, 90f );
				if( main )
					alarmObj01 = alarmGroup01[0];
				else
					alarmObj02 = alarmGroup02[0];
				break;
			case 2:
				CaculationColor( sprite, 86f, 176f, 253f );
				if( main )
					alarmObj01 = alarmGroup01[1];
				else
					alarmObj02 = alarmGroup02[1];
				break;
		}
	}

	/// <summary>
	/// Turns 0–255 channel values into the 0–1 range, so 90 becomes about 0.353. The alpha channel
	/// is left as it was.
	/// </summary>
	void CaculationColor( tk2dSprite sprite, float r, float g, float b )
	{
		Color color = sprite.color;
		color.r = r / 255f;
		color.g = g / 255f;
		color.b = b / 255f;
		sprite.color = color;
	}

	void InitAlarmData()
	{
		Alarm = false;
		// Waits 1.85 s before showing anything, then blinks for 5 s, toggling every 0.15 s.
		alarmStartTime = 1.85f;
		alarmTime = 5f;
		alarmShowTime = 0.15f;
	}

	/// <summary>
	/// Hides every alarm object and the hand, then resets the timers and clears Alarm. A click also
	/// calls this.
	/// </summary>
	void CloseAllAlarmSprite()
	{
		for( int i = 0; i < alarmGroup01.Length; ++i )
			alarmGroup01[i].SetActive( false );

		for( int i = 0; i < alarmGroup02.Length; ++i )
			alarmGroup02[i].SetActive( false );

		alarmObj01.SetActive( false );
		alarmObj02.SetActive( false );
		hand.SetActive( false );

		InitAlarmData();
	}

	void TagBtnAlarm()
	{
		// The alarm runs only while Alarm is true and the stage select index is 14 or less.
		if( !Alarm || DataManager.Instance.GetInGameData.stageSelectIndex > 14 ) return;

		if( alarmStartTime >= 0f )
		{
			alarmStartTime -= GameTimer.smoothDeltaTime;
		}
		else if( alarmTime >= 0f )
		{
			hand.SetActive( true );
			alarmTime -= GameTimer.smoothDeltaTime;
			alarmShowTime -= GameTimer.smoothDeltaTime;

			if( alarmShowTime <= 0f )
			{
				// alarmObj02 copies alarmObj01's new state so the two blink together, each on for
				// 0.15 s and off for 0.15 s.
				alarmObj01.SetActive( !alarmObj01.activeSelf );
				alarmObj02.SetActive( alarmObj01.activeSelf );
				alarmShowTime = 0.15f;
			}
		}
		else
		{
			// Once the blink period ends, everything is hidden and Alarm is cleared, so it will
			// not repeat until Alarm is set again.
			CloseAllAlarmSprite();
		}
	}
}
