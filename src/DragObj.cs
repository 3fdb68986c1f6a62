/*
 * While the linked Player spins faster than 0.1, moves this object in the ground plane to the
 * world point under the latest touch. Its starting height is kept fixed.
 */
using UnityEngine;

public class DragObj : MonoBehaviour
{
	private Transform t;
	private Camera mainCam = null;
	private Vector3 offset;
	private float posY;//固定移动模型点的Y坐标
	public Player moveControl;

	private Vector2 mousePos;  //移动终点
	void Start ()
	{
		t = transform;
		posY = transform.position.y;
		mainCam = Camera.main;

		// Until a touch arrives, the target is the screen centre, so a spinning object is drawn
		// there.
		mousePos = new Vector2 (Screen.width*0.5f,Screen.height*0.5f);
	}

	void OnMouseDown()
	{

	}

	void Update()
	{
		// When no finger is down, the last known touch position is reused.
		if (moveControl.currentSpinSpeed > 0.1f) {
			if(Input.touchCount>0){
				mousePos = Input.GetTouch (0).position;
			}
			/**
	        *这里的x是物体z轴的坐标，就是屏幕上的x轴坐标到unity里的z轴距离摄像机的距离
	        *mousePos.y是屏幕上y轴的坐标，就是点击或长按的位置
	        *mainCam.WorldToScreenPoint(t.position).z是物体到摄像机的距离
	        *就是点击后的坐标经过转换和物体坐标一致
	        **/
			float x = mainCam.WorldToScreenPoint(t.position).z;

			t.position = new Vector3 (
				(
					mainCam.ScreenToWorldPoint (new Vector3 (mousePos.x, mousePos.y, x)) + offset
				).x, posY, 
				(
					mainCam.ScreenToWorldPoint (new Vector3 (mousePos.x, mousePos.y, x)) + offset
				).z
			);
		}
	}
}
