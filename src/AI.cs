/*
 * Walks the object back and forth along autoWayPoints in a coroutine that runs once per frame. On
 * arrival at a waypoint, Patrol picks the next index and aims the toRotate helper at that
 * waypoint. The body then turns toward toRotate's yaw. Only once the two yaws are within 1 degree
 * is toRotate re-attached and the body moved forward.
 */
using UnityEngine;
using System.Collections;

public class AI : MonoBehaviour
{
	public WayPoint[] autoWayPoints;
	public AIState currentAIState = AIState.AI_Patrol;
	public Vector3 aiTargetPos;
	public int currentPoint;
	private bool reverseMove;

	public GameObject toRotate;
	void Start ()
	{
		// autoWayPoints must be non-empty and currentPoint must be a valid index before the first
		// target is read.
		aiTargetPos = autoWayPoints [currentPoint].autoWayPoint;
				StartCoroutine(Patrol());
	}

	IEnumerator Patrol(){
		
		while (true) {
			//路径点切换逻辑
			if(Vector3.Distance(transform.position,aiTargetPos)<0.0001f){
				
				// Ping-pong: at either end the direction flips. A single waypoint keeps index 0.
				if(currentPoint == autoWayPoints.Length-1){
					reverseMove = true;
				}
				else if(currentPoint == 0){
					
					reverseMove = false;
				}
				if(reverseMove == true){
					currentPoint--;
				}else{
					currentPoint++;
				}
				currentPoint = Mathf.Clamp (currentPoint, 0, autoWayPoints.Length - 1);
				aiTargetPos = autoWayPoints [currentPoint].autoWayPoint;
				// toRotate is detached so LookAt turns it alone. Its rotation then becomes the
				// heading the body slerps toward.
				toRotate.transform.parent = null;
				toRotate.transform.LookAt(autoWayPoints[currentPoint].transform.position);
			}
		
		
			RotateToPosition (autoWayPoints[currentPoint].transform);
			yield return 1;
		}
	}

	void RotateToPosition(Transform _trans){
		if (Mathf.Abs (toRotate.transform.rotation.eulerAngles.y - transform.rotation.eulerAngles.y) > 1) {

			transform.rotation = Quaternion.Slerp (transform.rotation, toRotate.transform.rotation, Time.deltaTime * 10);

		} else {
			toRotate.transform.parent = transform;
			toRotate.transform.localPosition = Vector3.zero;
			MoveToPosition(aiTargetPos);

		}
	}


	void MoveToPosition (Vector3 _position)
	{
		
		// MoveTowards with Time.deltaTime as the step moves the body 1 unit per second.
		transform.position = Vector3.MoveTowards (transform.position, _position, Time.deltaTime);
		GetComponent<Animation> ().Play ("walk01");
		//速度控制
		GetComponent<Animation> () ["walk01"].speed = 3f;

	}
}
