/*
 * A spinning-top player. Swipes add spin, the spin decays under drag that depends on speed, and
 * zombies in contact take damage on per-zombie countdowns. Init must run first to load the user's
 * level-scaled stats and spawn the model. Update reads swipes in Game_Start and Game_Run. In
 * Game_Run it also applies Q boosts, decay, rotation, sound pitch and contact damage, and switches
 * to Game_Over_CG once GameEnd reports true. Zombies join the contact list on collision, and
 * weapon triggers hit through OnWeaponTriggerEnemy.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;

public class Player : MonoBehaviour
{
	#region 变量 字段
	
	/// <summary>
	/// 玩家属性信息
	/// </summary>
	private PlayerInfo info;

	private CharacterController controller;

	/// <summary>
	/// The model's rotation rate in degrees per second. It is kept between 0 and maxSpinSpeed by
	/// the swipe clamp, OnClick and StartSpin.
	/// </summary>
	public float currentSpinSpeed;
	/// <summary>
	/// The highest spin reached, capped at maxSpinSpeed. It is the denominator of spinRatio.
	/// </summary>
	public float currentMaxSpin;
	private float maxSpinSpeed;

	public Transform spinEffect;
	public GameObject model;

	/// <summary>
	/// Spin as a fraction of maxSpinSpeed. It stretches the contact-damage countdown in
	/// CheckEnemyList.
	/// </summary>
	public float spinSpeedRate;

	public float spinRestance;

	[HideInInspector]
	public bool gameStart;

	private float restance;

	//攻击力
	[HideInInspector]
	public float attackValue;
	//攻击间隔
	private float damageMaxInterval;//最大间隔
	//滑铲后最近击杀时间

	public float lastKillTime;

	//造成的伤害信息
	private DamageInfo damageInfo;
	//伤害值
	private float damageValue;
	//暴击率
	private float critRatio;

	//角色模型父节点
	public Transform modelParent;

	//伤害范围的Cube
	public Transform damageCubeCollider;	
	[HideInInspector]
	public int touchCount = 5;
	private float lastTime;
	//手指滑动开始坐标
	private Vector3 fingerStartPos;
	//每次点击的旋转速度
	private float lastSpinSpeed;
	//手指滑动的距离
	private float fingerMoveDistance;

	//当前碰撞到角色的怪物列表
	private List<Zombie> currentEnemyList = new List<Zombie> ();

	//重力移动
	private float gravityMoveSpeed = 4f;

	public bool isNoRestance;

	public float spinRatio;
	#endregion

	#region	生命周期函数

	public void Awake ()
	{
		//获取控制器组件
		controller = GetComponent<CharacterController> ();
	}
	
	public void Init ()
	{
		info = PlayerInfoManager.instance.GetPlayerInfoByID (UserDefine.UserID);

		#region 阻力减小
		restance = GetPropertyValue (info.Restance);
		#endregion

		attackValue = GetPropertyValue (info.Attack);
		damageMaxInterval = GetPropertyValue (info.AttackInterval);
		maxSpinSpeed = GetPropertyValue (info.SpinSpeed);

		touchCount = 5;
		CreateModel ();

		// One DamageInfo is reused for every hit, and its damage is overwritten before each use.
		damageInfo = new DamageInfo (attackValue, DamageType.AttackDamage, gameObject);
		damageValue = attackValue;
		#region 阻力减小
		spinRestance = restance;
		#endregion

		critRatio = GetPropertyValue (info.CritRatio);
	}

	/// <summary>
	/// 生成角色模型
	/// </summary>
	private void CreateModel ()
	{
		// A previous model goes back to the pool first, so repeated Init calls do not stack
		// models.
		if (model != null) {
			model.transform.parent = null;
			//回收对象
			UResourceManager.ReSpawn (model);
			model = null;
		}
		model = UResourceManager.Spawn ("Player", info.ModelID);
		if (model != null) {
			model.transform.parent = modelParent;
			model.transform.localPosition = Vector3.zero;
		}
	}

	/// <summary>
	/// 每帧更新
	/// </summary>
	void Update ()
	{
		// Swipes are read in both Game_Start and Game_Run, but spin, damage and the end check
		// only in Game_Run.
		if (CommonDefine.CurrentGameState != Game_State.Game_Run && CommonDefine.CurrentGameState != Game_State.Game_Start)
			return;

		//手指滑动获取旋转速度
		FingerSlideSpin ();

		//检测是否当前游戏结束
		if (CommonDefine.CurrentGameState != Game_State.Game_Run)
			return;
		if (Input.GetKeyDown(KeyCode.Q))
        {
			OnClick ();
        }
		StartSpin ();//自然旋转
		CheckEnemyList ();

		if (GameEnd ()) {
			CommonDefine.CurrentGameState = Game_State.Game_Over_CG;
		}
	}

	#endregion

	#region 角色行为逻辑

	/// <summary>
	/// 获取属性值
	/// </summary>
	/// <returns>The property value.</returns>
	/// <param name="_property">Property.</param>
	private float GetPropertyValue (PlayerPropertity _property)
	{
		//获取升级信息
		float result = PlayerInfoManager.instance.GetPropertyValueByCurrentLevel (_property.ProGrow, info.GetPropertyCurrentLevel (_property), _property.baseValue);

		return result;
	}


	/// <summary>
	/// 游戏是否开始
	/// </summary>
	/// <returns><c>true</c>, if start was gamed, <c>false</c> otherwise.</returns>
	public bool GameStart ()
	{
		return gameStart;
	}

	/// <summary>
	/// 游戏是否结束
	/// </summary>
	/// <returns><c>true</c>, if end was gamed, <c>false</c> otherwise.</returns>
	public bool GameEnd ()
	{
		if (touchCount > 0 || currentSpinSpeed > 0)
			return false;
		return true;
	}

	/// <summary>
	/// 得到金币
	/// </summary>
	/// <param name="_num">Number.</param>
	public void ApplyGetCoin (int _num)
	{
		CoinManager.instance.AddCurrentCoin (_num);
		GameRunPanel.instance.RefreshCoinShow ();
	}
	#endregion
	/// <summary>
	/// 手指滑动玩家旋转起来
	/// </summary>
	private void FingerSlideSpin ()
	{
		// With no touches left, this returns before reading input and before the clamps below.
		if (touchCount <= 0)
			return;
		//手指滑动获取旋转速度
		if (Input.touchCount > 0) {

			// Began and Ended are read only for touch 0, and only when it is not over UI. A swipe
			// that starts or ends on UI therefore does not count.
			if (!IsPointerOverUIObject (Input.GetTouch (0).position)) {
				if (Input.GetTouch (0).phase == TouchPhase.Began) {
					lastTime = Time.time;
					fingerStartPos = Input.GetTouch (0).position;
				}
			}
			if (!IsPointerOverUIObject (Input.GetTouch (0).position)) {
				// Speed is the horizontal distance over the hold time. Example: 300 px in 0.5 s
				// adds 600, then the total is clamped to maxSpinSpeed.
				if (Input.GetTouch (0).phase == TouchPhase.Ended) {
					Debug.LogError ("Enter...");
					//获取鼠标滑动距离
					fingerMoveDistance = Mathf.Abs (Input.GetTouch (0).position.x - fingerStartPos.x);
					//只有鼠标滑动的距离大于50时候 才设置速度
					if (fingerMoveDistance > 50) {
						//滑动的距离/滑动的时间=速度
						lastSpinSpeed = fingerMoveDistance / (Time.time - lastTime);
						//可能会同时有好多个手指触屏  所以应该多次赋值
						currentSpinSpeed += lastSpinSpeed;
						//用于速度球的展示
						if (currentMaxSpin < currentSpinSpeed) {
							currentMaxSpin = currentSpinSpeed;
						}
						// touchCount is still 5 only before any swipe or click has been spent.
						if(touchCount == 5){
							GameController.instance.HideGamePanelUI();
						}
					//记次数
						touchCount -- ;

					}
				}
			}

		}

		//保证旋转速度赋值的时候不会超过最大值
		if (currentSpinSpeed > maxSpinSpeed) {
			currentSpinSpeed = maxSpinSpeed;
		}
		//当计算一次的速度超过了允许的最大值 让他等于最大值
		if (currentMaxSpin > maxSpinSpeed) {
			currentMaxSpin = maxSpinSpeed;
		}
	}

	/// <summary>
	/// 检测手指碰触UI
	/// </summary>
	/// <returns><c>true</c>, if over user interface object was pointered, <c>false</c> otherwise.</returns>
	/// <param name="screenPosition">Screen position.</param>
	public bool IsPointerOverUIObject(Vector2 screenPosition)
	{
		// Raycasts through every EventSystem raycaster at the point; any hit counts as being over
		// UI.
		PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
		eventDataCurrentPosition.position = new Vector2(screenPosition.x, screenPosition.y);
		List<RaycastResult> results = new List<RaycastResult>();
		EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
		return results.Count > 0;
	}

	/// <summary>
	/// 自然旋转
	/// </summary>
	private void StartSpin ()
	{
		// Drag depends on the speed band: below 30% of max it is 3x restance, above 70% it is 1x,
		// and in between it is 2x. Example with restance 1 at 60 fps: a slow spin loses 3 * 150 /
		// 60 = 7.5 per frame.
		if (currentSpinSpeed < maxSpinSpeed * .3f) {
			spinRestance = restance * 3;
		} else if (currentSpinSpeed > maxSpinSpeed * .7f) {   
			spinRestance = restance * 1;
		} else {
			spinRestance = restance * 2;
		}

		// With isNoRestance set, the spin never decays on its own.
		if(isNoRestance){
			spinRestance = 0;
		}

		//根据阻力改变当前的速度
		currentSpinSpeed -= spinRestance * 1 * Time.deltaTime * 150;

		//判定当前速度是否小于零有 当前速度就等于零
		if (currentSpinSpeed < 0) {
			currentSpinSpeed = 0;
		}

		//UI进度条设置
		spinRatio = currentMaxSpin > 0 ? currentSpinSpeed / currentMaxSpin : 0;
		//不同转速对应的怪物镰刀转速比
		spinSpeedRate = currentSpinSpeed / maxSpinSpeed;
		//自转状态
		modelParent.Rotate (new Vector3 (0, 1, 0) * Time.deltaTime * currentSpinSpeed, Space.Self);

		SetSpinSound();

	}

	/// <summary>
	/// 陀螺仪移动
	/// </summary>
	private Vector3 directiton;
	private void GravityMove ()
	{
		directiton = Vector3.zero;
		// The Windows editor uses the keyboard axes and other platforms use the accelerometer's x
		// and y. Each value is scaled by 10 into SimpleMove speed on x and z.
		if (Application.platform == RuntimePlatform.WindowsEditor) {
			directiton.x = Input.GetAxis ("Horizontal") * 10f;
			directiton.z = Input.GetAxis ("Vertical") * 10f;
		} else {
			directiton.x = Input.acceleration.x * 10f;
			directiton.z = Input.acceleration.y * 10f;

		}

		controller.SimpleMove (directiton);
	}


	public void OnClick ()
	{
		// Marks the game started, spends a touch without checking how many remain, and adds a flat
		// 500 spin clamped to maxSpinSpeed.
		if (!gameStart) {
			gameStart = true;
		}

		touchCount--;

		currentSpinSpeed += 500;
		if (currentSpinSpeed >= maxSpinSpeed) {
			currentSpinSpeed = maxSpinSpeed;
		}

		if(!isMusic){
			isMusic = true;
		}
	}



	#region 声效处理
	private bool isMusic;
	private void SetSpinSound(){

		if (currentSpinSpeed > 0) {
			
			// Pitch grows with speed from 0.5. Example: a spin of 500 gives (500 + 500) / 1000 =
			// 1.0; a stopped spin sets 0.
			SetAudioPit((currentSpinSpeed+500) / 1000);
			
		} else {
			
			SetAudioPit(0);
		}

	}
	/// <summary>
	/// 设置声音的播放速度
	/// </summary>
	/// <param name="_value">Value.</param>
	private void SetAudioPit(float _value){

		MusicManager.instance.SetSoundTimes (_value);
	}
	#endregion

	#region 碰撞处理
	/// <summary>
	/// 检测当前碰撞怪物列表的所有怪物
	/// </summary>
	private void CheckEnemyList(){
		
		if (currentEnemyList == null || currentEnemyList.Count == 0)
			return;

		Zombie tempEnemy = null;
		for (int i = 0; i < currentEnemyList.Count; i++) {
			
			tempEnemy = currentEnemyList [i];
			// Entries that compare null are skipped but stay in the list.
			if (tempEnemy == null)
				continue;

			//达到一定的转的速度才行
			if (currentSpinSpeed > 100) {
				// Countdowns tick only above 100 spin, so slow spins deal no contact damage.
				tempEnemy.currentInterval -= Time.deltaTime;
				// After a hit, the zombie's countdown becomes damageMaxInterval * (2 -
				// spinSpeedRate). Example: with a 0.5 s interval, full spin waits 0.5 s and half
				// spin waits 0.75 s.
				if (tempEnemy.currentInterval <= 0) {
					//设置伤害
					damageInfo.damage = damageValue;

					// A critRatio of 0 never crits. A crit doubles damageValue and shakes the
					// camera.
					if(UnityEngine.Random.Range(0,1.0f) < critRatio){
						damageInfo.damage = damageValue * 2;
						//暴击震镜头
						GameController.instance.ShakeCamera();
					}
					//造成伤害
					tempEnemy.ApplyDamage (damageInfo);
					//重设间隔时间
					tempEnemy.currentInterval = damageMaxInterval * (1+(1-spinSpeedRate));
				}
			}
		}
	}

	/// <summary>
	/// 添加活动的怪物到列表
	/// </summary>
	/// <param name="_enemy">Enemy.</param>
	public void AddToActiveEnemyList (Zombie _enemy)
	{
		// Duplicates are not checked. A zombie added twice ticks twice per frame, and one Remove
		// call takes out only one copy.
		currentEnemyList.Add (_enemy);
	}

	/// <summary>
	/// 把失活的怪物移除(也可以在怪物死亡时机调用)
	/// </summary>
	/// <param name="_enemy">Enemy.</param>
	public void RemoveFromActiveEnemyList (Zombie _enemy)
	{
		
		if (currentEnemyList != null && currentEnemyList.Count > 0 && currentEnemyList.Contains (_enemy)) {
			currentEnemyList.Remove (_enemy);
		}
	}

	//旋转伤害脚本触发处理
	public void OnWeaponTriggerEnemy (GameObject go)
	{
		// Trigger hits bypass the per-zombie countdown, and objects without a Zombie component are
		// ignored.
		Zombie enemy = go.GetComponent<Zombie> ();
		if (enemy == null)
			return;
		
		//设置伤害
		damageInfo.damage = attackValue;
		damageInfo.damageType = DamageType.AttackDamage;

		// The crit chance is recomputed from info on each hit, and a roll equal to it still crits.
		if(UnityEngine.Random.Range(0,1.0f) <= GetPropertyValue(info.CritRatio)){
			//暴击震镜头
			GameController.instance.ShakeCamera();

			damageInfo.damage = attackValue * 2;
		}
				
		//造成伤害
		enemy.ApplyDamage (damageInfo);
	}

    #endregion
}
