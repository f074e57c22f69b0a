/*
 * Keeps three robots in three columns and tracks which colour stands in which column. The order
 * array maps each column to a colour, and a bot is found from its colour as bots[(int) colour -
 * 1]. A swap changes order at once and then moves the two bots over several frames in a coroutine,
 * guarded by the isSwapping flags. Row checks, the beat glow and the death animations all read
 * order, and Update fades the glow that SetBeat starts.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class BotController : MonoBehaviour {

	public GameObject[] bots;
	private float beatFreq = 0;	//bot's glasses will glow in this frequency, amount of 0 - 1
	private float swapTime = 0.5f;
	
	/// <summary>
	/// Column-to-colour map: order[c] is the colour of the bot in column c, and rows are compared
	/// against it index by index.
	/// </summary>
	private eTileType[] order = new eTileType[3];
	/// <summary>
	/// One lock per column; a swap sets both of its columns and DoSwap clears all three when it
	/// ends. Column 1 belongs to both swaps, so only one swap can run at a time.
	/// </summary>
	private bool[] isSwapping = new bool[3];
	/// <summary>
	/// Indexed by bot, not by column; Jump flips it after each leap, and PlayDieAnimation picks the
	/// stop clip from it.
	/// </summary>
	private int[] jumpState = new int[3]; //0 = left, 1 = right
	private float[] waitTime = new float[3];
	
	/// <summary>
	/// One BotElement array per bot, in bot order, filled in Awake; Update reads element 0, so each
	/// bot needs at least one element.
	/// </summary>
	private List<BotElement[]> botElements = new List<BotElement[]>();

	void Awake () {
		for(int i = 0; i < 3; i++) {
			botElements.Add(bots[i].transform.GetComponentsInChildren<BotElement>());
		}
	}

	//0 = red, 1 = green, 2 = blue
	public eTileType GetBotType(int i){
		return order[i];
	}
	
	public void SetDefaultOrder(){
		order = new eTileType[3];
		order[0] = eTileType.red;
		order[1] = eTileType.green;
		order[2] = eTileType.blue;
	
		for(int i = 0; i < 3; i++) {
			//set bot default position
			Vector3 vec = bots[i].transform.localPosition;
			// Column x is COLUMN_DISTANCE * (i - 1), giving -D, 0 and +D for columns 0, 1 and 2;
			// the swaps move bots between these same values.
			vec.x = MapGenerator.COLUMN_DISTANCE * (i - 1);
			bots[i].transform.localPosition = vec;
		}
		
		// Clearing every flag also makes any running DoSwap stop on its next frame.
		isSwapping[0] = isSwapping[1] = isSwapping[2] = false;
		
		// Random.Range with ints excludes the top, so each bot starts leaping to a random side, 0
		// or 1.
		jumpState[0] = Random.Range(0,2);
		jumpState[1] = Random.Range(0,2);
		jumpState[2] = Random.Range(0,2);
		
		waitTime[0] = 0.0f;
		waitTime[1] = 0.5f;
		waitTime[2] = 1.0f;
		
	}
	
	private float CalculateAnimSpeed(float speed, float dist){
		//determines the speed of animation
		return speed * (0.666666f / dist);
	}

	private IEnumerator DoSwap(GameObject bot1, GameObject bot2, float pos0, float pos1, float speed, float dist){
	    //jump_left_1 --> jump_left_3
	    //jump_right_1 --> jump_right_3
		
	    int jumpAnimRightIdx = Random.Range(1,4);
		// Range(1,4) gives 1 to 3; right clip 3 forces left clip 3, otherwise the left clip is 1
		// or 2.
		int jumpAnimLeftIdx = jumpAnimRightIdx == 3? 3: Random.Range(1,3);
		bot1.animation.CrossFade("jump_right_" + jumpAnimRightIdx, 0.2f);
		bot2.animation.CrossFade("jump_left_" + jumpAnimLeftIdx, 0.2f);

		//determine the speed of animation
		float animSpeed = CalculateAnimSpeed(speed, dist);
		// All six jump clips on both bots get the speed, whichever clips were picked.
		bot2.animation["jump_left_3"].speed = animSpeed;
		bot2.animation["jump_left_2"].speed = animSpeed;
		bot2.animation["jump_left_1"].speed = animSpeed;
		bot2.animation["jump_right_3"].speed = animSpeed;
		bot2.animation["jump_right_2"].speed = animSpeed;
		bot2.animation["jump_right_1"].speed = animSpeed;
		
		bot1.animation["jump_left_3"].speed = animSpeed;
		bot1.animation["jump_left_2"].speed = animSpeed;
		bot1.animation["jump_left_1"].speed = animSpeed;
		bot1.animation["jump_right_3"].speed = animSpeed;
		bot1.animation["jump_right_2"].speed = animSpeed;
		bot1.animation["jump_right_1"].speed = animSpeed;
		float swapSpeed = animSpeed;
		// t runs from 0 to 1 at swapSpeed per second, so the move takes about 1 / swapSpeed
		// seconds; animSpeed 1.0 gives 1.3, about 0.77 s.
		swapSpeed += 0.3f;	//shorter swap for fastness
	
		float t = 0;
		while(t <= 1.0f){
			// SetDefaultOrder clears all flags, which stops a running swap here before it moves
			// the bots again.
			if(!isSwapping[0] && !isSwapping[1] && !isSwapping[2]) {
				yield break; //die = no more swap
			}
			Vector3 locPos = bot1.transform.localPosition;
			// bot1 goes from pos0 to pos1 while bot2 goes the other way, so the two cross.
			locPos.x = Mathf.Lerp(pos0, pos1, t);
			bot1.transform.localPosition = locPos;
			
			locPos = bot2.transform.localPosition;
			locPos.x = Mathf.Lerp(pos1, pos0, t);
			bot2.transform.localPosition = locPos;			
			
			t += swapSpeed * Time.deltaTime;
			yield return 0;
		}
	    // t usually passes 1 on its last step, so both bots are snapped to their exact end
	    // positions.
	    Vector3 bot1Pos = bot1.transform.localPosition;
	    bot1Pos.x = pos1;
	    bot1.transform.localPosition = bot1Pos;
	    Vector3 bot2Pos = bot2.transform.localPosition;
	    bot2Pos.x = pos0;
	    bot2.transform.localPosition = bot2Pos;		
		
		isSwapping[0] = isSwapping[1] = isSwapping[2] = false;
		
	}
	
	public bool SwapLeft(float speed, float dist){
		if(isSwapping[0] || isSwapping[1]){
			// Returns false and changes nothing while either column is still swapping.
			return false;
		} 
		isSwapping[0] = isSwapping[1] = true;
		
		// order changes before the bots move, so row checks made during the swap already use the
		// new columns.
		eTileType t1 = order[0];
		eTileType t2 = order[1];
		order[0] = t2;
		order[1] = t1;
		
		// bot1 leaves column 0 and moves right to column 1, and bot2 moves left.
		StartCoroutine(DoSwap(bots[(int) t1 - 1], bots[(int) t2 - 1],
		                      -MapGenerator.COLUMN_DISTANCE, 0, speed, dist));
		return true;
	}
	
	public bool SwapRight(float speed, float dist){
		if(isSwapping[1] || isSwapping[2]){
			return false;
		} 
		isSwapping[1] = isSwapping[2] = true;
		
		eTileType t1 = order[1];
		eTileType t2 = order[2];
		order[1] = t2;
		order[2] = t1;
		
		StartCoroutine(DoSwap(bots[(int) t1 - 1], bots[(int) t2 - 1], 
		                      0, MapGenerator.COLUMN_DISTANCE, speed, dist));		
		return true;
	}
	
	//in menu
	public void PlayMenuStartAnim(){
		foreach(GameObject b in bots) {
			b.animation["start"].speed = 0.95f;
			b.animation.Play("start");
		}
		
	}
	
	public void Jump(float speed){
		for(int i=0; i< bots.Length; i++) {
			string animName = jumpState[i] == 0? "leap_left" : "leap_right";
			// After leap_left the state becomes 1, which PlayDieAnimation reads as stop_left.
			jumpState[i] = 1 - jumpState[i];
			
			// Leap clips are timed to cover one ROW_LENGTH at the given speed.
			bots[i].animation[animName].speed = CalculateAnimSpeed(speed,
			    MapGenerator.ROW_LENGTH);
			bots[i].animation.Stop();
			bots[i].animation.CrossFade(animName, 0.2f);
		}
	}

	//true = match, false = hit the wall
	public bool IsMatchPattern(Row row){
		// Fails on the first column where both tile and bot have a colour and they differ; none on
		// either side passes. row.tiles may hold no more than order's three entries.
		for(int i=0;i<row.tiles.Length;i++){
			if(order[i] != row.tiles[i].type
			  && row.tiles[i].type != eTileType.none
			  && order[i] != eTileType.none){
				return false;
			}
		}
		return true;
	}
	
	//color match = beat, so need this to glow for a while
	public void SetBeat(Row row, float freq){
	
		for(int i=0;i<row.tiles.Length;i++){
			if(order[i] == row.tiles[i].type
			  && row.tiles[i].type != eTileType.none
			  && order[i] != eTileType.none){
				// Only bots whose column matches a coloured tile get the new glow value.
				SetBeat((int) order[i] - 1, freq);
			}
		}
	
		beatFreq = freq;
		
	}
	
	void SetBeat(int i, float freq){
		foreach(BotElement be in botElements[i]) {
			be.SetBeat(freq);
		}
		
	}
	
	//no match
	public void PlayDieAnimation(Row row){
	    for (int i=0;i<row.tiles.Length;i++) {
	        if (order[i] != row.tiles[i].type
	          && row.tiles[i].type != eTileType.none
	          && order[i] != eTileType.none) {
	            // Range(1,3) picks die_1 or die_2.
	            bots[(int) order[i] - 1].animation.Play("die_" + Random.Range(1,3));
	
	            //if row tile has specific color
	            GameObject g = Gamelogic.instance.gameOverTileIndicators[(int) row.tiles[i].type - 1];
				g.transform.position = new Vector3(
					MapGenerator.COLUMN_DISTANCE * (i - 1),
					0,
					row.distance
				);
				StartCoroutine(g.GetComponent<GameOverTile_anim>().Play());
	
	        }else {
	            // Other bots play the stop clip for the side of their last leap.
	            string animName = jumpState[(int) order[i] - 1]==1? "stop_left" : "stop_right";
	            bots[(int) order[i] - 1].animation.Play(animName);
	        }
	
	    }
	
	}
	
	void Update(){
		if(beatFreq > 0){
			// Fades by 4 per second, so a beat of 1 goes dark after 0.25 s, and the last pass
			// pushes 0.
			beatFreq -= Time.deltaTime * 4;
			if(beatFreq < 0){
				beatFreq = 0;
			}
			
			for(int i=0;i<botElements.Count;i++) {
				// Only bots whose first element still reports a nonzero lastBeatFreq are updated.
				if(botElements[i][0].lastBeatFreq != 0) {
					SetBeat(i, beatFreq);
				}
			}
		}
		
	}

}
