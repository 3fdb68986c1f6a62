/*
 * Each frame, eases the camera toward the character's position plus posDifference with SmoothDamp.
 * The catch-up time is about smoothTime seconds.
 */
using UnityEngine;

public class CameraFollowTest : MonoBehaviour
{

	public Transform character;
	public Vector3 posDifference;
	public float  smoothTime = .5f;
	private Vector3 cameraVelocity = Vector3.zero;
	
	void Update (){
		
		Vector3 characterOffset = character.position + posDifference;
		
//SmoothDamp方式实现对物体的平滑跟随
		transform.position = Vector3.SmoothDamp (transform.position, characterOffset, ref cameraVelocity, smoothTime);

	}
}
