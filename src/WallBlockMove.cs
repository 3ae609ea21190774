/*
 * Moves a wall block on each physics step unless the game is paused or the booster panel is
 * showing. InitModeMove records the start position, mode, speed and limits. FixedUpdate then
 * either bounces the whole object between offsets from its start or, in the elevator modes,
 * scrolls its children vertically and wraps them around a fixed band. The child list is created in
 * Awake, so InitModeMove must run after Awake; calling it again resets the motion.
 */
using UnityEngine;
using System.Collections;

public class WallBlockMove : MonoBehaviour
{
	private float speedMove = 0f;
	/// <summary>
	/// For the bounce modes these limits are offsets from startPosition, not world coordinates; the
	/// elevator modes replace the Y pair with world values.
	/// </summary>
	private float limitMaxY = 0f;
	private float limitMinY = 0f;
	private float limitMaxX = 0f;
	private float limitMinX = 0f;
	private ModeMove startModeMove = ModeMove.None;
	private Vector3 startPosition = Vector3.zero;
	private float startPositionY = 0;
	private ModeMove curMode = ModeMove.None;
	private GameController gc;
	private ArrayList ListChildrens;
	
	// Use this for initialization
	void Awake ()
    {
        // Needs an object tagged GameController that carries a GameController component.
        gc = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
		ListChildrens = new ArrayList();
	}
	
	// Use this for initialization
	void Start ()
    {
		
	}
	
	public void InitModeMove(ModeMove mmStartModeMove, float fSpeedMove, float fMinX, float fMaxX, float fMinY, float fMaxY)
	{
		startPosition = transform.position;
		startModeMove = mmStartModeMove;
		curMode = startModeMove;
		
		speedMove = fSpeedMove;
		
		limitMinX = fMinX;
		limitMaxX = fMaxX;
		limitMinY = fMinY;
		limitMaxY = fMaxY;

		// Clears the earlier selection so that a repeated init does not add the same children
		// twice.
		ListChildrens.Clear();
		
		if ((mmStartModeMove == ModeMove.ElevatorDown) || (mmStartModeMove == ModeMove.ElevatorUp))
		{
			// The elevator modes ignore the Y limits passed in and use a fixed world band from
			// -11.5 to 11.5, which is 23 units tall.
			limitMinY = -11.5f;
			limitMaxY = 11.5f;
			for (int i = 0; i < transform.childCount; i++)
			{
				Transform tr = transform.GetChild(i);
				// Children named Rains and EndPoint stay in place; every other direct child
				// scrolls.
				if((tr.name != "Rains") && (tr.name != "EndPoint"))
					ListChildrens.Add(tr);
			}
		}
	}
	
	void FixedUpdate ()
    {
		if(!gc.isPauseGame && !gc.isShowBoosterPanel)
		{
			if(curMode == ModeMove.Down)
			{
				// Inside FixedUpdate, Time.deltaTime returns the fixed step. Example: start y 0,
				// limitMinY -2, current y -1.95 and a step of 0.1 give -2.05, which is below the
				// limit, so this step moves up to -1.85 instead and the mode becomes Up.
				float curPosY = transform.position.y - Time.deltaTime * speedMove;
				if(curPosY - startPosition.y < limitMinY)
				{
					curPosY = transform.position.y + Time.deltaTime * speedMove;
					curMode = ModeMove.Up;
				}
				transform.position = new Vector3(transform.position.x, curPosY, transform.position.z);
			}
			else if(curMode == ModeMove.Up)
			{
				float curPosY = transform.position.y + Time.deltaTime * speedMove;
				// Mirror of the Down case: going past the upper offset reverses this step and
				// switches the mode.
				if(curPosY - startPosition.y > limitMaxY)
				{
					curPosY = transform.position.y - Time.deltaTime * speedMove;
					curMode = ModeMove.Down;
				}
				transform.position = new Vector3(transform.position.x, curPosY, transform.position.z);
			}
			else if(curMode == ModeMove.Left)
			{
				float curPosX = transform.position.x - Time.deltaTime * speedMove;
				if(curPosX - startPosition.x < limitMinX)
				{
					curPosX = transform.position.x + Time.deltaTime * speedMove;
					curMode = ModeMove.Right;
				}
				transform.position = new Vector3(curPosX, transform.position.y, transform.position.z);
			}
			else if(curMode == ModeMove.Right)
			{
				float curPosX = transform.position.x + Time.deltaTime * speedMove;
				if(curPosX - startPosition.x > limitMaxX)
				{
					curPosX = transform.position.x - Time.deltaTime * speedMove;
					curMode = ModeMove.Left;
				}
				transform.position = new Vector3(curPosX, transform.position.y, transform.position.z);
			}
			else if(curMode == ModeMove.ElevatorDown)
			{
				for (int i = 0; i < ListChildrens.Count; i++)
				{
					Transform tr = (Transform)ListChildrens[i];
				
					float curPosY = tr.position.y - Time.deltaTime * speedMove;
					if(curPosY < limitMinY)
					{
						// Wraps by the band height: a child at -11.48 with a step of 0.05 reaches
						// -11.53, which is below -11.5, so it jumps to 11.47.
						curPosY += Mathf.Abs(limitMinY) + Mathf.Abs(limitMaxY);
					}
					tr.position = new Vector3(tr.position.x, curPosY, tr.position.z);
				}
			}
			else if(curMode == ModeMove.ElevatorUp)
			{
				for (int i = 0; i < ListChildrens.Count; i++)
				{
					Transform tr = (Transform)ListChildrens[i];
				
					float curPosY = tr.position.y + Time.deltaTime * speedMove;
					if(curPosY > limitMaxY)
					{
						// Upward wrap by the same 23 units sends a child that passes 11.5 back
						// near the bottom.
						curPosY -= Mathf.Abs(limitMinY) + Mathf.Abs(limitMaxY);
					}
					tr.position = new Vector3(tr.position.x, curPosY, tr.position.z);
				}
			}
		}
    }

    private void Update()
    {

    }
}
