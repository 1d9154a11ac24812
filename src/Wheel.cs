/*
 * Animates one slot reel of ten head sprites placed CARD_LENGTH apart on a circular strip
 * WHEEL_LENGTH long. StartRolling sets the state, speeds and the distance to roll. Update then
 * runs a state machine: a backward wind-up in PRE, constant speed in RUNNING while roll_length
 * shrinks, and in REVERSE the speed ramps through zero before snapping to a whole card in DONE.
 * Three cards before the end, the landing card is swapped for slot_result. Sprite objects are
 * recycled through spritePool. Each frame places the five visible cards from current_pos, scaling
 * and fading them away from the centre.
 */
using UnityEngine;
using System.Collections;

public class Wheel : MonoBehaviour {
	public const int STATE_NONE=0;
	public const int STATE_PRE=1;
	public const int STATE_RUNNING=2;
	public const int STATE_REVERSE=3;
	public const int STATE_DONE=4;
	
	public const int CARD_LENGTH=180;
	/// <summary>
	/// Ten cards of 180 units make 1800.
	/// </summary>
	const int WHEEL_LENGTH=10*CARD_LENGTH;//card count equal 10
	int state=-1;
	int[] arr=new int[10];
	UISprite[] sprite_arr=new UISprite[10];

	public float roll_length;
	float current_pos=0;
	float speed=0;
	float pre_speed=0;
	float offset_x=0;
	/// <summary>
	/// Update draws slot i at relative_x + offset_x - i * CARD_LENGTH, so slot 1 sits near x = 0.
	/// </summary>
	float relative_x=CARD_LENGTH;
	float speed_accel=0;

	/// <summary>
	/// Holds inactive head objects returned by RemoveChild; AllocSprite takes the oldest before
	/// instantiating a new one.
	/// </summary>
	ArrayList spritePool = new System.Collections.ArrayList ();
	public GameObject headPrefab;
	void AddChild(UISprite sprite)
	{
		if(sprite!=null)
		{
			GameObject go=sprite.gameObject;
			go.transform.parent=transform;
			// Parked far off-screen until Update positions it.
			go.transform.localPosition=new Vector3(-1000,-1000,0);
			go.transform.rotation=Quaternion.identity;
			go.transform.localScale=Vector3.one;
			go.SetActiveRecursively(true);
		}
	}

	UISprite AllocSprite(int index)
	{
		GameObject go = null;
		
		if (spritePool.Count <= 0) {
			go = Instantiate (headPrefab) as GameObject;
		} else {
			go = spritePool [0] as GameObject;
			spritePool.RemoveAt (0);
		}
		UISprite sprite =go.transform.Find ("head").GetComponent<UISprite> ();
		sprite.spriteName = "head" + index;
		sprite.MakePixelPerfect ();
		// The icon is set on the child "head", but the root's UISprite is returned, and that is
		// the one Update moves and fades.
		return go.GetComponent<UISprite>();
	}
	
	int slot_result=0;
	bool is_re_reverse=false;


	public void Awake()
	{
		state=STATE_NONE;
		current_pos=0;
		Clear();

		relative_x=CARD_LENGTH;
		for(int i=0;i<10;i++)
		{
			// Random icons, where a repeat of the previous card is shifted by 2 modulo 7, so 6
			// after 6 becomes 1.
			arr[i]=Mathf.FloorToInt(Random.value*7);
			if(i>0 && arr[i]==arr[i-1])
				arr[i]=(arr[i]+2)%7;
			UISprite sprite;
			sprite_arr[i]=sprite=AllocSprite(arr[i]);
			AddChild(sprite);
		}
		LogUtils.w("wheel awake:");
	}
	void Clear()
	{
		for(int i=0;i<sprite_arr.Length;i++)
		{
			if(sprite_arr[i]!=null)
			{
				RemoveChild(sprite_arr[i]);
				sprite_arr[i]=null;
			}
		}
	}
	void RemoveChild(UISprite sprite)
	{
		if(sprite!=null)
		{
			sprite.gameObject.SetActiveRecursively(false);
			spritePool.Add(sprite.gameObject);
		}
	}

	public void setCurrentShowIcon(int slot_result)
	{
		current_pos=0;
		// At position 0, card 1 is the one drawn at x = 0.
		RemoveChild(sprite_arr[1]);
		UISprite sprite;
		sprite_arr[1]=sprite=AllocSprite(slot_result);
		AddChild(sprite);
	}

	public void StartRolling(float length,int result,int state_init)
	{
		slot_result=result;
		state=state_init;
		roll_length=length;
		// 180*500/180 = 500, so speed is -750 and pre_speed lies between 0.75 and 1.25 times
		// speed.
		speed_accel=CARD_LENGTH*500/180;
		speed= -speed_accel*1.5f;
		pre_speed=(Random.value*2+3.0f)*speed/4;
	}

	public void SetResult(int result)
	{
		slot_result=result;
		// The remaining roll becomes the offset into the current card plus three cards; at
		// position 1000 that is 100 + 540 = 640.
		roll_length=(current_pos%CARD_LENGTH)+CARD_LENGTH*3;
	}

	public int GetState()
	{
		return state;
	}

	void ChangePos(float diff)
	{
		current_pos+=diff;
		// Only one wrap is applied, so the result stays inside [0, WHEEL_LENGTH] only while diff
		// is shorter than a lap.
		if(current_pos<0)
			current_pos+=WHEEL_LENGTH;
		if(current_pos>WHEEL_LENGTH)
			current_pos-=WHEEL_LENGTH;
	}
	void Update () 
	{
		float dt=Time.deltaTime;
		if(state==STATE_PRE){
			// pre_speed starts negative and rises by -speed per second, so the strip moves one
			// way, then the other, until pre_speed reaches -speed.
			if(pre_speed<-speed)
			{
				float distance=dt*pre_speed;
				ChangePos(-distance);
				roll_length-=distance;
				pre_speed-=dt*speed;
			}else{
				state=STATE_RUNNING;
			}
		}else if(state==STATE_RUNNING){
			float distance=dt*speed;
			ChangePos(distance);

			roll_length+=distance;
			if(roll_length<=CARD_LENGTH*3)
			{
				state=STATE_REVERSE;
				is_re_reverse=false;

				UISprite sprite;
				
				int result=(int)(current_pos-roll_length+WHEEL_LENGTH+2)/CARD_LENGTH;
				// The double modulo keeps the card index in 0..9 even when the division gives a
				// negative value.
				result=((result+1)%10+10)%10;

				arr[result]=slot_result;
				RemoveChild(sprite_arr[result]);
				
				sprite_arr[result]=sprite=AllocSprite(slot_result);
				AddChild(sprite);
			}
		}else if(state==STATE_REVERSE){
			speed+=dt*speed_accel;
			float distance=dt*speed;
			ChangePos(distance);
			
			roll_length+=distance;
			// A positive distance means the rising speed has reversed the direction.
			if(!is_re_reverse && distance>0){
				//will change direction
				is_re_reverse=true;
			}
			if(roll_length<0){
				is_re_reverse=true;// in case of down speed is not enough
			}
			
			if(is_re_reverse && roll_length>0){
				ChangePos(-distance);
				roll_length-=distance;

				// Truncates to a multiple of CARD_LENGTH so the reel rests on a whole card.
				current_pos=((int)((current_pos-roll_length+2)/CARD_LENGTH))*CARD_LENGTH;
				state=STATE_DONE;
			}
		}
		ChangePos(0);
		int card_num=(int)(current_pos/CARD_LENGTH);
		offset_x=current_pos-card_num*CARD_LENGTH;
		for(int i=0;i<10;i++)
		{
			int index=(i+card_num+10)%10;
			if(sprite_arr[index]!=null)
			{
				if(i>4)
				{
					sprite_arr[index].gameObject.SetActiveRecursively(false);	
					continue;
				}
				float relative_x=this.relative_x+this.offset_x-i*CARD_LENGTH;

				// Scale runs from 1.0 at the centre to 0.8 one card away; alpha fades to 0 at 300
				// units, so x = 90 gives scale 0.9 and alpha 0.7.
				float scale=Mathf.Clamp((CARD_LENGTH-Mathf.Abs(relative_x))*0.2f/CARD_LENGTH,0,0.2f)+0.8f;
				sprite_arr[index].gameObject.SetActiveRecursively(true);
				sprite_arr[index].transform.localPosition=new Vector3(relative_x,0,0);
				sprite_arr[index].alpha=Mathf.Clamp01(1-Mathf.Abs(relative_x)/300f);
				sprite_arr[index].transform.localScale=new Vector3(scale,scale,1);
			}
		}
	}
}
