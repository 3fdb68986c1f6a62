/*
 * A per-frame state machine. Update calls StateLogic, which dispatches on next_AI_State to one of
 * four overridable hooks. All four hooks are empty here, and current_AI_State is not read in this
 * class.
 */
using UnityEngine;

public class BaseAI : MonoBehaviour
{

	public AI_State current_AI_State = AI_State.Idle;
	public AI_State next_AI_State = AI_State.Idle;

	public virtual void Awake ()
	{

	}

	public virtual void Update() {
	
		StateLogic ();
	}
		
	//单位状态逻辑
	public virtual void StateLogic()
	{
		switch (next_AI_State) {
		case AI_State.Idle:
			IdleState ();
			break;
		case AI_State.Hurt:
			HurtState ();
			break;
		case AI_State.Dead:
			DeadState ();
			break;
		case AI_State.Move:
			MoveState ();
			break;
		default:
			break;
		}
	}

	public virtual void IdleState ()
	{
		
	}

	public virtual void HurtState ()
	{
		
	}

	public virtual void MoveState ()
	{

	}

	public virtual void DeadState ()
	{
		
	}

}
