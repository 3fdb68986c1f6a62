/*
 * A zombie driven by a hand-written state machine. Except in Game_Over, Update runs the handler
 * for nextState. Each handler fires its animation trigger once when nextState differs from state,
 * then picks the next state. The zombie walks toward the player until within sightRadius, idles
 * there facing the player, flinches for 0.3 s when hit, and dies at zero health.
 * MonsterPointerManager spawns it, and Init must run before it updates. While touching the player
 * it sits in the player's contact list, which drives ApplyDamage. Death counts combo, score and
 * coins, then recycles it.
 */
using UnityEngine;
using System.Collections;

//状态跳转暂时是采用1.0的切换方式(在Update中。逻辑驱动).查看其他方式具体如下
//https://unity3d.com/cn/learn/tutorials/topics/interface-essentials/state-machine-behaviours?playlist=30089

public class Zombie : MonoBehaviour
{
	public AudioSource audioSource;
	public AudioClip damageSound;
	public AudioClip deadSound;
	public BloodEffect bloodEffect;
	public float maxHealth = 10f;
	public float rotateSpeed = 20f;
	public float moveSpeed = 0.01f;

	public EnemyType ememyType;
	public float currentHealth;
	//记录最后一次碰撞信息
	public Collision currentCollision;
	//造成伤害的间隔时间
	public float currentInterval;
	//自身的collider保障死亡的时候不再能被攻击
	private Collider thisCollider;
	/// <summary>
	/// The Player that lists this zombie on contact and stores lastKillTime. It is set in Init and
	/// again on each Player collision.
	/// </summary>
	private Player playerDamage;

	public bool isDead;

	public	GameObject	model;

	/// <summary>
	/// The last state whose entry step ran. Comparing it with nextState lets each handler act on
	/// entry only once.
	/// </summary>
	private	EnemyState      state = EnemyState.Move;
	/// <summary>
	/// The flinch countdown. Extra hits during a flinch set nextState to Hut again but do not
	/// restart it.
	/// </summary>
	private float           hurtTime = 0.3f;

	private float				currentMoveSpeed;
	private float				currentRotateSpeed;


	private Transform	player;
	private CharacterController	controller;
	private Animator	animator;

	public EnemyState nextState;


	private	float			speed = 2f;
	/// <summary>
	/// A flat distance, ignoring height, under which the zombie stops and idles.
	/// </summary>
	private	float			sightRadius = 3f;

	EnemyInfo enemyInfo;

	#region 生命周期函数

	void Awake ()
	{
		thisCollider = GetComponent<CapsuleCollider> ();

	}

	/// <summary>
	/// Re-arms a pooled zombie. It takes stats from enemy info ID 0 and a random walk variant from
	/// 0 to 2. It starts in Idle with nextState Move, so the first Update fires the Walk trigger.
	/// </summary>
	public void Init (float hpRatio)
	{
		enemyInfo = EnemyManager.instance.GetEnemyInfoByID (0);

		if (MonsterPointerManager.instance.player != null) {
			playerDamage = MonsterPointerManager.instance.player.GetComponent<Player>();
		}
		animator = model.GetComponent<Animator> ();
		player = MonsterPointerManager.instance.player;
		controller = GetComponent<CharacterController> ();

		currentMoveSpeed = enemyInfo.MoveSpeed;
		currentRotateSpeed = enemyInfo.RotateSpeed;
		animator.SetInteger ("WalkType", Random.Range (0, 3));
		state = EnemyState.Idle;
		nextState = EnemyState.Move;
		// Clear disables these, and re-enabling them lets a recycled zombie be hit and moved
		// again.
		thisCollider.enabled = true;
		controller.enabled = true;
		// Example: HP 10 with hpRatio 1.5 gives 15 health.
		currentHealth = enemyInfo.HP * hpRatio;
	}

	void Update ()
	{
		if (CommonDefine.CurrentGameState == Game_State.Game_Over)
			return;
		ControlLogic ();
	}

	#endregion

	#region 控制怪物逻辑

	/// <summary>
	/// 怪物的逻辑控制
	/// </summary>
	private void ControlLogic ()
	{
		switch (nextState) {
		case EnemyState.Idle:
			IdleState ();
			break;
		case EnemyState.Move:
			MoveState ();
			break;
		case EnemyState.Hut:
			HurtState ();
			break;
		case EnemyState.Dead:
			DeadState ();
			break;
		case EnemyState.None:
			NoneState ();
			break;

		}
	}

	private void MoveState ()
	{
		if (nextState != state) {
			
			state = nextState;
			animator.SetTrigger ("Walk");
		}

		// During Game_Over_CG walkers switch to Idle, and IdleState then never sends them back to
		// Move.
		if(CommonDefine.CurrentGameState == Game_State.Game_Over_CG){
			nextState = EnemyState.Idle;
			return;
		}
		
		//判断距离
		if (Vector3.Distance (transform.position, new Vector3 (player.position.x, transform.position.y, player.position.z)) < sightRadius) {
			// Reaching sightRadius switches to Idle, but the zombie still moves and turns on this
			// frame.
			nextState = EnemyState.Idle;
		}

		MoveToPosition ();

		RotateAndMoveToPosition ();
	}

	private void IdleState ()
	{
		if (nextState != state) {
			
			state = nextState;
			animator.SetTrigger ("Idle");
		}

		// Health is rechecked on idle frames so a zombie at zero health moves on to Dead.
		if (currentHealth <= 0) {
			nextState = EnemyState.Dead;
			return;
		}

		if (CommonDefine.CurrentGameState != Game_State.Game_Over_CG && Vector3.Distance (transform.position, new Vector3 (player.position.x, transform.position.y, player.position.z)) >= sightRadius) {
			nextState = EnemyState.Move;
		}

		RotateAndMoveToPosition ();
	}

	private void DeadState ()
	{
		if (nextState != state) {

			state = nextState;
			// Runs once on entry: other coroutines stop and the Dead sequence starts. Later frames
			// in Dead do nothing.
			StopAllCoroutines ();
			StartCoroutine (Dead ());
		}
	}

	private void HurtState ()
	{
		if (nextState != state) {
			state = nextState;
			animator.SetTrigger ("Hurt");
		}
		if (currentHealth < 0) {
			nextState = EnemyState.Dead;
			return;
		}

		hurtTime -= Time.deltaTime;
		// After 0.3 s the zombie resumes Idle or Move, depending on its distance to the player.
		if (hurtTime <= 0) {
			hurtTime = 0.3f;
			
			if (Vector3.Distance (transform.position, new Vector3 (player.position.x, transform.position.y, player.position.z)) < sightRadius) {
				nextState = EnemyState.Idle;
			} else {
				nextState = EnemyState.Move;
			}
		}
		RotateAndMoveToPosition ();
	}

	private void NoneState ()
	{
		if (nextState != state) {

			state = nextState;
		}
	}
	/// <summary>
	/// 怪物转向和移动
	/// </summary>
	private void RotateAndMoveToPosition ()
	{
		//转向
		Vector3 temp = player.position - model.transform.position;
		// Yaw and roll come from the direction to the player while the model's own pitch is kept.
		// Slerp by deltaTime * currentRotateSpeed eases the turn.
		Vector3 lookAngles = new Vector3(model.transform.eulerAngles.x, Quaternion.LookRotation (temp).eulerAngles.y, Quaternion.LookRotation (temp).eulerAngles.z);
		model.transform.rotation = Quaternion.Slerp (model.transform.rotation, Quaternion.Euler(lookAngles), Time.deltaTime * currentRotateSpeed);
	}

	private void MoveToPosition ()
	{
		//移动
		Vector3 temp = player.position - transform.position;
		Vector3 dir = new Vector3(temp.x,0,temp.z);
		// Normalizing only beyond length 1 slows the zombie within 1 unit. Example: 0.5 away, it
		// moves at half speed.
		if (dir.sqrMagnitude > 1) {
			dir.Normalize ();
		}
		// SimpleMove takes a speed per second and applies gravity itself.
		controller.SimpleMove (dir * currentMoveSpeed);
	}
	#endregion

	#region 受到伤害与碰撞的处理
	/// <summary>
	/// Ignored once the Dead handler has run. A killing blow goes straight to Dead with no sound or
	/// blood. Otherwise it plays the hit sound, spawns blood 2 units up and starts the flinch.
	/// </summary>
	public void ApplyDamage (DamageInfo _damageInfo)
	{
		//如果当前是死亡状态  直接返回
		if (state == EnemyState.Dead)
		{
			return;
		}
		currentHealth -= _damageInfo.damage;

		//死亡
		if (currentHealth <= 0) {
			nextState = EnemyState.Dead;
			return;
		}
		//播放声音
		audioSource.PlayOneShot (damageSound, 0.2f);
		Vector3 hurtEffectPos = new Vector3 (transform.position.x, transform.position.y + 2, transform.position.z);
		ShowDamageEffect(hurtEffectPos,transform.rotation);
		nextState = EnemyState.Hut;
	}
		
	void OnCollisionEnter (Collision collision)
	{
		
		// Only objects tagged Player register this zombie in that player's contact list.
		switch (collision.gameObject.tag) {
		case "Player":

			currentCollision = collision;
			//获取伤害脚本
			playerDamage = currentCollision.gameObject.GetComponent<Player>();
			//添加到碰撞列表
			playerDamage.AddToActiveEnemyList(this);
			break;
		default:
			break;
		}
	}

	//使怪物始终保持和镰形碰撞成一百的角度
	public	void CollisionAngle()
	{
		if(currentCollision.gameObject.tag == "Player"&&!isDead)
		{
			ContactPoint cp = currentCollision.contacts[0];

			Quaternion rotate = Quaternion.FromToRotation(Vector3.up,cp.normal);
			Quaternion turnRotation = new Quaternion();

			if(cp.normal.x >= 0.1f){
				Vector3 result = new Vector3(0,rotate.eulerAngles.y - 180,0);
				turnRotation.eulerAngles = result;
			}else if(cp.normal.x < 0.1f && cp.normal.x > -0.1f){
				Vector3 result;
				if(cp.normal.z > 0){
					result = new Vector3(0,rotate.eulerAngles.y + 90,0);

				}else{
					result = new Vector3 (0, rotate.eulerAngles.y - 90, 0);
				}
				turnRotation.eulerAngles = result;
			}else{
				Vector3 result = new Vector3 (0, rotate.eulerAngles.y, 0);
				turnRotation.eulerAngles = result;
			}
		}	
	}

	void OnCollisionExit (Collision collision)
	{
		if (collision.gameObject.tag == "Player") {
			
			// Uses whichever playerDamage was set last, by Init or by a collision.
			playerDamage.RemoveFromActiveEnemyList (this);
		}
	}
	/// <summary>
	/// 播放被击打效果
	/// </summary>
	/// <param name="_showPos">Show position.</param>
	GameObject 	effectBlood;
	private void ShowDamageEffect(Vector3 _showPos,Quaternion _rotation){
		// Blood comes from the resource pool, and no effect shows if the spawn returns null.
		effectBlood = UResourceManager.Spawn ("Effect", "Blood");
		if (effectBlood != null) {
			effectBlood.transform.position = _showPos;
			effectBlood.transform.rotation = _rotation;
		}
	}
	#endregion

	#region 死亡逻辑处理

	private	IEnumerator	Dead ()
	{
		// Kills within 2 s of the previous one extend ComboNum. Example: kills at 10.0 s and 11.5
		// s give 2, and a third at 14 s resets it to 1.
		if (Time.time - playerDamage.lastKillTime < 2) {
			CommonDefine.ComboNum++;
		} else {
			CommonDefine.ComboNum = 1;
		}

		playerDamage.lastKillTime = Time.time;

		audioSource.PlayOneShot (deadSound, 0.5f);
		animator.SetTrigger ("Dead");
		//关卡分数记录
		ScoreManager.instance.AddTempScore (1);

		//掉落金币
		DropManager.instance.SpawnCoins (1, transform.position);
		GameController.instance.RefreshScore ();

		//(死亡动画播完之后让他消失)
		yield return		new WaitForSeconds (0.6f);
		// After the 0.6 s death animation the zombie leaves the contact list. It is recycled
		// before the manager prunes inactive entries.
		playerDamage.RemoveFromActiveEnemyList (this);
		gameObject.Recycle ();
		//怪物死亡通知怪物管理回收怪物
		MonsterPointerManager.instance.RemoveInActiveMonster ();
	}

	/// <summary>
	/// 清空函数
	/// </summary>
	public void Clear(){
		// An immediate teardown without the death sequence, so there is no combo, score or coins.
		// Colliders go off first so the zombie cannot be hit meanwhile.
		thisCollider.enabled = false;
		controller.enabled = false;
		if(playerDamage != null){
			playerDamage.RemoveFromActiveEnemyList(this);
		}

		gameObject.Recycle ();
		MonsterPointerManager.instance.RemoveInActiveMonster ();

	}
	#endregion
}
